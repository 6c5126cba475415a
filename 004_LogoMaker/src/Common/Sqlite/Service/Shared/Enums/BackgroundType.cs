namespace Common.Sqlite.Service.Shared.Enums
{
    /// <summary>
    /// What Sample.Background holds: a colour string or an image as Base64.
    /// </summary>
    public enum BackgroundType
    {
        Color,
        Image
    }
}
