namespace Common.Sqlite.Service.Shared.Enums
{
    /// <summary>
    /// What a SampleDetail layer is.
    /// </summary>
    public enum ContentType
    {
        Text,
        Image,
        Other
    }
}
