namespace Common.Utilities.Enums
{
    /// <summary>
    /// Image formats ImageHandler.GenerateImage can write.
    /// </summary>
    public enum ImageType
    {
        PNG
    }
}
