using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Cv2 = OpenCvSharp.Cv2;
using InpaintTypes = OpenCvSharp.InpaintTypes;
using Mat = OpenCvSharp.Mat;

namespace RemoveWatermark.Util
{
    public static class ImgUtil
    {
        /// <summary>
        /// 按蒙版修复图片：蒙版中非 0 的像素用 Telea 算法（半径 1）填补
        /// </summary>
        public static Mat Inpaint(Mat src, Mat mask)
        {
            // EmptyClone gives a destination of the same size and type for Inpaint to fill.
            var dst = src.EmptyClone();
            Cv2.Inpaint(src, mask, dst, 1, InpaintTypes.Telea);
            return dst;
        }

        /// <summary>
        /// 将解码出的视频帧（Bgr24）保存为图片
        /// </summary>
        public static void SaveBitmap(FFMediaToolkit.Graphics.ImageData frame, string path)
        {
            var w = frame.ImageSize.Width;
            var h = frame.ImageSize.Height;
            using var bitmap = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                // Copied row by row because the two strides may pad differently; only w * 3 bytes
                // per row are pixels, and Format24bppRgb also stores B, G, R.
                var row = new byte[w * 3];
                for (int y = 0; y < h; y++)
                {
                    frame.Data.Slice(y * frame.Stride, row.Length).CopyTo(row);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
            }
            finally
            {
                // Unlocked in finally, so the bitmap is released before Save even if a copy
                // throws.
                bitmap.UnlockBits(data);
            }
            bitmap.Save(path, ImageFormat.Png);
        }
    }
}
