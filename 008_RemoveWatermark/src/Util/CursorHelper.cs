using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Input;

namespace RemoveWatermark.Util
{
    /// <summary>
    /// 画笔、橡皮擦的圆形光标
    /// </summary>
    public static class CursorHelper
    {
        /// <summary>
        /// 画一个直径为 size 的圆
        /// </summary>
        public static Bitmap Cur(int size, Color color)
        {
            // One extra pixel each way, because the ellipse's right and bottom edges land on pixel
            // index size.
            var bmp = new Bitmap(size + 1, size + 1, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(color, 1))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.DrawEllipse(pen, 0, 0, size, size);
            }
            return bmp;
        }

        /// <summary>
        /// 由图片生成光标（.cur 格式，内嵌 png），热点为 (xHot, yHot)
        /// </summary>
        public static Cursor CreateCursor(Bitmap bmp, uint xHot, uint yHot)
        {
            byte[] png;
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            var cur = new MemoryStream();
            var w = new BinaryWriter(cur);
            // Cursor file header: reserved 0, type 2 for a cursor, and one image.
            w.Write((short)0);
            w.Write((short)2);
            w.Write((short)1);
            // A size of 256 or more is stored as 0, which the format reads as 256.
            w.Write((byte)(bmp.Width >= 256 ? 0 : bmp.Width));
            w.Write((byte)(bmp.Height >= 256 ? 0 : bmp.Height));
            w.Write((byte)0);
            w.Write((byte)0);
            // In a cursor entry, the planes and bit-count fields hold the hotspot x and y.
            w.Write((short)xHot);
            w.Write((short)yHot);
            w.Write(png.Length);
            // Image data starts at byte 22: the 6-byte header plus one 16-byte entry.
            w.Write(22);
            w.Write(png);
            w.Flush();
            // Rewound so Cursor reads from the start.
            cur.Position = 0;
            return new Cursor(cur);
        }
    }
}
