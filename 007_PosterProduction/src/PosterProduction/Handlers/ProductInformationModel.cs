using Newtonsoft.Json;

namespace PosterProduction.Handlers
{
    /// <summary>
    /// 产品在某一语言下的名称与描述
    /// </summary>
    public class ProductInformationModel
    {
        /// <summary>
        /// JSON keys are fixed, so renaming a property keeps the same key.
        /// </summary>
        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
