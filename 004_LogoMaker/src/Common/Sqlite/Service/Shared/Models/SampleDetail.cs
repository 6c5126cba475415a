/*
 * One layer of a template. It holds the layer index, a content kind, placement, size, rotation,
 * opacity and colours. Its content fields cover text with font settings, a source path, Base64
 * data and a material object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Common.Sqlite.Service.Shared.Enums;

namespace Common.Sqlite.Service.Shared.Models
{
    public class SampleDetail
    {
        /// <summary>
        /// ID is the row key. Each new instance gets its own 32-hex-digit value, separate from
        /// SampleDetailID, which also starts as a fresh value until a caller sets it.
        /// </summary>
        [Key]
        public string ID { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// The SampleID of the template the layer belongs to, so many details share it.
        /// </summary>
        public string SampleDetailID { get; set; } = Guid.NewGuid().ToString("N");

        public int LayerIndex { get; set; }

        public ContentType ContentType { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// This is a double here, while BaseMaterial stores opacity as a float.
        /// </summary>
        public double Opacity { get; set; }

        public string Foreground { get; set; }

        public string Background { get; set; }

        public bool IsVisibility { get; set; }

        public bool IsEnabled { get; set; }

        public string SourcePath { get; set; }

        /// <summary>
        /// Typed as the abstract base. The context registers PictureMaterial in the model as the
        /// kind that gets stored.
        /// </summary>
        public BaseMaterial Material { get; set; }

        public string Base64 { get; set; }

        public int Angle { get; set; }

        public string Content { get; set; }

        public int FontSize { get; set; }

        public string FontName { get; set; }

        public bool IsBold { get; set; }

        public bool IsItalic { get; set; }

        public bool IsUnderLine { get; set; }

        public int LineHeight { get; set; }
    }
}
