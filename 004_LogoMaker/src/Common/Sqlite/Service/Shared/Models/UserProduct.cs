/*
 * A saved user output: a file name, a directory and Base64 content. Its creation time comes from
 * the local clock when the object is constructed.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Common.Sqlite.Service.Shared.Models
{
    public class UserProduct
    {
        [Key]
        public string ProductID { get; set; } = Guid.NewGuid().ToString("N");

        public string FileName { get; set; }

        public DateTime CreateTime { get; set; } = DateTime.Now;

        public string AbsoluteDirectory { get; set; }

        public string Base64 { get; set; }
    }
}
