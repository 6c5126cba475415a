/*
 * The stored kind of material, which carries its picture as Base64.
 */
using System;

namespace Common.Sqlite.Service.Shared.Models
{
    public class PictureMaterial:BaseMaterial
    {
        public override Type MaterialType => typeof(PictureMaterial);

        public string Base64 { get; set; }
    }
}
