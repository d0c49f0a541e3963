namespace FMUDataModel
{
    /// <summary>
    /// Reads and writes the values of an INI file.
    /// </summary>
    public interface IConfigParser
    {
        int MaxCharInLine { get; set; }
        string FilePath { get; set; }
        string GetValue(string header, string key, string valueDefault);
        string[] GetValue(string header, ref string[] keys, string valueDefault);
        string[] GetSectionHeaders(int maxSize);
        bool WriteValue(string header, string key, string valueDefault);
    }
}
