using System;
using System.ComponentModel.DataAnnotations;

namespace Common.Sqlite.Service.Shared.Models
{
    /// <summary>
    /// A text snippet offered in the text menu.
    /// </summary>
    public class CommonCopywriting
    {
        [Key]
        public string ID { get; set; } = Guid.NewGuid().ToString("N");

        public string Content { get; set; }

        public bool IsBuiltIn { get; set; }

        /// <summary>
        /// Local time the object was made, written so that text order is time order.
        /// </summary>
        public string AddTime { get; set; } = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
    }
}
