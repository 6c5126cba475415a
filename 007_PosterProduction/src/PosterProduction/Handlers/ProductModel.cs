/*
 * Holds one product's data as read from and written to JSON, plus members for the UI. The four
 * JsonProperty members carry the stored data, including a dictionary of per-language information
 * and a Base64 thumbnail. DisplayName and Description are not marked for JSON and raise
 * PropertyChanged on every set, even when the value is unchanged. ThumbBitmapSource turns the
 * stored Base64 text into an image on demand.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace PosterProduction.Handlers
{
    public class ProductModel : INotifyPropertyChanged
    {
        #region property

        private string _displayName;
        private string _description;
        #endregion
        #region serialize property;

        [JsonProperty("FieldName")]
        public string FieldName { get; set; }

        [JsonProperty("ProductHyperLink")]
        public string ProductHyperLink { get; set; }

        [JsonProperty("MultiLanguageDictionary")]
        public Dictionary<string, ProductInformationModel> MultiLanguageDictionary { get; set; }

        [JsonProperty("ThumbBase64")]
        public string ThumbBase64 { get; set; }
        #endregion
        /// <summary>
        /// PropertyChanged;
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// DisplayName;
        /// </summary>
        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                //产品类更新事件;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayName)));
            }
        }
        /// <summary>
        /// Description;
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                //产品描述更新事件;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
            }
        }

        /// <summary>
        /// Changing ThumbBase64 raises no notification for this property, so bindings do not
        /// refresh on their own.
        /// </summary>
        public BitmapSource ThumbBitmapSource
        {
            get
            {
                // Null, empty or whitespace-only text gives no image instead of a decode error.
                if (string.IsNullOrWhiteSpace(ThumbBase64))
                {
                    return null;
                }
                // Decoding runs on every get, so each read builds a new BitmapImage; text that is
                // not valid Base64 makes FromBase64String throw FormatException.
                var bitArray = System.Convert.FromBase64String(ThumbBase64);
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(bitArray);
                bitmap.EndInit();
                return bitmap;
            }
        }

    }

}
