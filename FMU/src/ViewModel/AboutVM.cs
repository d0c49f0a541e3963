namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the About window: the program's title and version.
    /// </summary>
    public class AboutVM : IViewModel
    {
        public AboutVM(IViewModelServices viewModelServices)
        {
            Title = TextResources.TextResources.IDS_FMU_CAPTION;
            Version = string.Format(TextResources.TextResources.IDS_FMU_VERSION, viewModelServices.GetPrinterDataManager()._fmuRoot.Version());
        }

        public string Title { get; private set; }

        public string Version { get; private set; }
    }
}
