/*
 * Reads and writes dates as yyyy-MM-dd HH:mm:ss, so fractional seconds and offsets are lost.
 */
using Newtonsoft.Json.Converters;
namespace ModelData.Tools
{
    public class CustomDateTimeConverter : IsoDateTimeConverter
    {
        public CustomDateTimeConverter()
        {
            //这里使用自定义日期格式，默认是ISO8601格式    
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        }
    }
}
