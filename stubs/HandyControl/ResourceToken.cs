// Stands in for HandyControl's ResourceToken: resource keys passed in MessageBoxInfo.
namespace HandyControl.Data
{
    public static class ResourceToken
    {
        public const string InfoBrush = "InfoBrush";

        public const string InfoGeometry = "InfoGeometry";
    }
}
