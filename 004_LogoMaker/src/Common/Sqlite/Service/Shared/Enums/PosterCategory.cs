namespace Common.Sqlite.Service.Shared.Enums
{
    /// <summary>
    /// Template category; its number is the gallery tab that lists the template.
    /// </summary>
    public enum PosterCategory
    {
        Daysign
    }
}
