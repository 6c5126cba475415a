/*
 * Data record for one text entry, with identifier, built-in flag and timestamp.
 */
namespace PosterProduction.Models
{
    public class Copywriting
    {
        public string ID { get; set; }

        public bool IsBuiltIn { get; set; }

        public string Content { get; set; }

        public string AddTime { get; set; }
    }
}
