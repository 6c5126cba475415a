using System;
using System.ComponentModel.DataAnnotations;

namespace Common.Sqlite.Service.Shared.Models
{
    /// <summary>
    /// The layout fields repeat BaseMaterial's, so a detail keeps placement apart from its
    /// Material.
    /// </summary>
    public class SampleDetail
    {
        [Key]
        public string SampleDetailID { get; set; } = Guid.NewGuid().ToString("N");

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public float Opacity { get; set; }

        public string Foreground { get; set; }

        public string Background { get; set; }

        public bool IsVisibility { get; set; }

        public bool IsEnabled { get; set; }

        public string SourcePath { get; set; }

        /// <summary>
        /// The declared type is abstract, so the object held is a subclass.
        /// </summary>
        public BaseMaterial Material { get; set; }
    }
}
