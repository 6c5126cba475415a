/*
 * Deserializes sample, sample detail and copywriting lists from embedded UTF-8 JSON resources into
 * one shared TemplateData object, built on first request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace PosterProduction.Template
{
    public class TemplateData
    {

        public List<Common.Sqlite.Service.Shared.Models.Sample> Samples;

        public List<Common.Sqlite.Service.Shared.Models.SampleDetail> SampleDetails;

        public List<Common.Sqlite.Service.Shared.Models.CommonCopywriting> CommonCopywritings;

        private static TemplateData Instance;

        private TemplateData()
        {

        }

        public static TemplateData CreateInstance()
        {
            // Only the first call reads the resources; later calls return the same object, so
            // edits to its lists are seen by every caller.
            if (Instance == null)
            {
                // If a resource holds JSON null, DeserializeObject returns null and ToList throws,
                // so Instance stays null and the next call tries again.
                Instance = new TemplateData()
                {
                    Samples = JsonConvert.DeserializeObject<IEnumerable<Common.Sqlite.Service.Shared.Models.Sample>>(Encoding.UTF8.GetString(PosterProduction.Properties.Resources.Sample)).ToList(),
                    SampleDetails = JsonConvert.DeserializeObject<IEnumerable<Common.Sqlite.Service.Shared.Models.SampleDetail>>(Encoding.UTF8.GetString(PosterProduction.Properties.Resources.SampleDetail)).ToList(),
                    CommonCopywritings = JsonConvert.DeserializeObject<IEnumerable<Common.Sqlite.Service.Shared.Models.CommonCopywriting>>(Encoding.UTF8.GetString(PosterProduction.Properties.Resources.CommonCopywritings)).ToList(),
                };
            }

            return Instance;
        }
    }
}
