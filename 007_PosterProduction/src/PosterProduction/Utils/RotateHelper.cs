using System;
using System.Windows;
using System.Windows.Media;

namespace PosterProduction.Utils
{
    /// <summary>
    /// 旋转助手
    /// </summary>
    public class RotateHelper
    {
        /// <summary>
        ///  计算鼠标旋转的角度 0-360度
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static int Angle(Point o, Point s, Point e)
        {
            // Atan2 gives each ray's direction from o in radians, -π..π, so the difference lies
            // between -2π and 2π.
            double dblAngle1 = Math.Atan2(s.Y - o.Y, s.X - o.X);

            double dblAngle2 = Math.Atan2(e.Y - o.Y, e.X - o.X);

            double dblAngle = (dblAngle2 - dblAngle1) * 180 / Math.PI;
            // A negative sweep is wrapped by a full turn so the result stays in 0..360; e.g. -30°
            // becomes 330°.
            if (dblAngle2 - dblAngle1 < 0)
            {
                dblAngle += 360;
            }

            // "F0" rounds to a whole degree before parsing; a sweep just under 360 can still round
            // up to 360.
            return int.Parse(dblAngle.ToString("F0"));

        }

        /// <summary>
        /// 一个点根据一定角度旋转 负数为逆时针旋转
        /// </summary>
        /// <param name="center">中心点</param>
        /// <param name="po">旋转的点</param>
        /// <param name="angle">旋转的角度</param>
        /// <returns></returns>
        public static Point PointRotateCenter(Point center, Point po, float angle)
        {
            // WPF matrices apply appends left to right, so the point is moved to the origin,
            // rotated, then moved back.
            Matrix temMatrix = new Matrix();
            temMatrix.Translate(-center.X, -center.Y);  //设置 画布的中心点。
            // Positive degrees turn clockwise on screen because WPF's Y axis points down.
            temMatrix.Rotate(angle);   //设置 画布的旋转角度。
            temMatrix.Translate(center.X, center.Y); //设置 画布的中心点，为默认位置。
            return temMatrix.Transform(po);   //返回  旋转后的坐标点。
        }


        /// <summary>
        /// 当知道旋转后某个点的坐标，求旋转之前该点的坐标
        /// 说明：旋转后的 因为需要计算的是之前的坐标 所以顺逆对换
        /// cosθ   -sinθ
        /// sinθ cosθ
        /// </summary>
        /// <param name="center">中心点</param>
        /// <param name="p1">当前点坐标</param>
        /// <param name="angle">角度</param>
        /// <returns>返回旋转前的坐标</returns>
        public static Point PointRotate(Point center, Point p1, double angle)
        {
            Point p2 = new Point();
            // This is the inverse of the rotation above: sin terms swap sign, undoing a turn by
            // angle.
            double ang = angle * Math.PI / 180.0;
            double x = (p1.X - center.X) * Math.Cos(ang) + (p1.Y - center.Y) * Math.Sin(ang) + center.X;
            double y = -(p1.X - center.X) * Math.Sin(ang) + (p1.Y - center.Y) * Math.Cos(ang) + center.Y;

            // The cast truncates toward zero, so 3.9 becomes 3 and -3.9 becomes -3.
            p2.X = (int)x;
            p2.Y = (int)y;
            return p2;

        }

        /// <summary>
        /// 计算旋转前图片坐标
        /// </summary>
        /// <param name="sz"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Point PointRotateBefore(Size sz, Point po, float angle)
        {
            Point returnpo = new Point();
            double ang = angle * Math.PI / 180.0;
            double x = po.X - (sz.Width / 2) + (sz.Width / 2) * Math.Cos(ang) - (sz.Height / 2) * Math.Sin(ang);
            double y = -(po.Y + (sz.Height / 2) - (sz.Height / 2) * Math.Cos(ang) - (sz.Width / 2) * Math.Sin(ang));

            // Convert.ToInt32 rounds half to even, unlike the truncation in PointRotate; 2.5
            // becomes 2.
            returnpo.X = Convert.ToInt32(x);
            returnpo.Y = Convert.ToInt32(y);
            return returnpo;
        }

    }
}
