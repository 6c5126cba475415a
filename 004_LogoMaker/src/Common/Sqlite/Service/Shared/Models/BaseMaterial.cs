/*
 * Abstract base for a layer's material. It holds a string key, a name, position, size, opacity,
 * colours and flags, and each subclass reports its own type through MaterialType.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Common.Sqlite.Service.Shared.Models
{
    public abstract class BaseMaterial
    {
        public abstract Type MaterialType { get; }

        /// <summary>
        /// Guid format "N" gives 32 hex digits with no dashes, so every new instance already has
        /// its own key.
        /// </summary>
        [Key]
        public string MaterialID { get; set; } = Guid.NewGuid().ToString("N");

        public string Name { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public float Opacity { get; set; }

        public string Foreground { get; set; }

        public string Background { get; set; }

        public bool IsVisibility { get; set; }

        public bool IsEnabled { get; set; }
    }
}
