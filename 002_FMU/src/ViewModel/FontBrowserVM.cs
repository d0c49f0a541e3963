using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the font browser: the folder shown, its font files, back and forward, and
    /// search.
    /// </summary>
    public class FontBrowserVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public FontBrowserVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            DirectoryInfo = string.Empty;
        }

        /// <summary>
        /// The full path of the folder shown.
        /// </summary>
        public string DirectoryInfo { get; set; }

        public void OpenDirectory(string path)
        {
        }

        public void OnSearchBoxEnterClick(string text)
        {
        }

        public void OnOK(ref FontFilesList fontFiles)
        {
        }

        public void OnCancel()
        {
        }

        public void OnBackClick()
        {
        }

        public void OnForwardClick()
        {
        }
    }
}
