namespace zentero.data.json
{
    /// <summary>
    /// Marks a class the server's json replies (and their cached copies) are read into.
    /// </summary>
    public interface IJsonDataBase
    {
    }
}
