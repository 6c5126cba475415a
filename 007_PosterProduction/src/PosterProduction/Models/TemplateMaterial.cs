using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Sqlite.Service.Shared.Enums;

namespace PosterProduction.Models
{
    /// <summary>
    /// 模板（内置模板或用户保存的作品）
    /// </summary>
    public class TemplateMaterial
    {
        public string SampleID { get; set; }

        public string SampleName { get; set; }

        /// <summary>
        /// 缩略图
        /// </summary>
        public string Base64 { get; set; }

        public BackgroundType BackgroundType { get; set; }

        public string Background { get; set; }

        /// <summary>
        /// 是否为用户保存的作品（数据库中的模板）
        /// </summary>
        public bool IsUserCustom { get; set; }

        private ImageSource _thumbnail;
        /// <summary>
        /// 列表中显示的缩略图
        /// </summary>
        public ImageSource Thumbnail
        {
            get
            {
                // Decoded once on first read and then cached; stays null while Base64 is empty.
                if (_thumbnail == null && !string.IsNullOrEmpty(Base64))
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad reads the whole stream during EndInit, so the MemoryStream is not
                    // needed afterwards.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    // Decoded at 300 pixels wide to limit memory; height follows the aspect ratio.
                    bitmap.DecodePixelWidth = 300;
                    // Text up to the first comma, such as a data URI prefix, is dropped; with no
                    // comma, IndexOf gives -1 and the whole string is decoded.
                    bitmap.StreamSource = new MemoryStream(Convert.FromBase64String(Base64.Substring(Base64.IndexOf(",") + 1)));
                    bitmap.EndInit();
                    // Freezing lets other threads use the bitmap.
                    bitmap.Freeze();
                    _thumbnail = bitmap;
                }
                return _thumbnail;
            }
        }
    }
}
