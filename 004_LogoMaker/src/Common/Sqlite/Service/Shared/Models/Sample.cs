/*
 * A template record: a named canvas with a Base64 preview, a size, a background and a category,
 * with its layers in SampleDetails. New templates start out enabled and free.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Common.Sqlite.Service.Shared.Enums;

namespace Common.Sqlite.Service.Shared.Models
{
    public class Sample
    {
        /// <summary>
        /// Each instance gets a fresh 32-hex-digit key, so callers need not set one before adding
        /// it.
        /// </summary>
        [Key]
        public string SampleID { get; set; } = Guid.NewGuid().ToString("N");

        public string SampleName { get; set; }

        public string Base64 { get; set; }

        public ICollection<SampleDetail> SampleDetails { get; set; }

        /// <summary>
        /// True by default, so a template is enabled and free unless a caller sets otherwise.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        public bool IsFree { get; set; } = true;

        public int CanvasWidth { get; set; }

        public int CanvasHeight { get; set; }

        public BackgroundType BackgroundType { get; set; }

        /// <summary>
        /// A colour string such as "#FFFFFFFF", or an image as Base64, as BackgroundType says.
        /// </summary>
        public string Background { get; set; }

        public PosterCategory Category { get; set; }
    }
}
