using System.Reflection;

namespace FMUController
{
    /// <summary>
    /// The version of the FMU core component.
    /// </summary>
    public class VersionData
    {
        public string GetCurrentVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
