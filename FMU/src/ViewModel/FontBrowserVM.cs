using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the font browser: the folder shown, its font files, back and forward, and
    /// search.
    /// </summary>
    public class FontBrowserVM : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The folder shown last, where the browser opens again; the system's fonts folder at first.
        /// </summary>
        private static string _lastFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        private IViewModelServices _viewModelServices;
        private PrinterDataManager _printerDataManager;
        private FontFilesList _folderFiles = new FontFilesList();
        private FontFilesList _fontFiles = new FontFilesList();
        private Stack<string> _backFolders = new Stack<string>();
        private Stack<string> _forwardFolders = new Stack<string>();

        public FontBrowserVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            _printerDataManager = viewModelServices.GetPrinterDataManager();
            DirectoryInfo = string.Empty;
            LoadFolder(_lastFolder);
        }

        /// <summary>
        /// The full path of the folder shown.
        /// </summary>
        public string DirectoryInfo { get; set; }

        /// <summary>
        /// The folders and font files of the folder shown, narrowed by the search text.
        /// </summary>
        public FontFilesList FontFiles
        {
            get { return _fontFiles; }
            private set
            {
                _fontFiles = value;
                OnPropertyChanged("FontFiles");
            }
        }

        public void OpenDirectory(string path)
        {
            string currentFolder = DirectoryInfo;
            if (LoadFolder(path))
            {
                _backFolders.Push(currentFolder);
                _forwardFolders.Clear();
            }
        }

        /// <summary>
        /// Shows the items of the folder whose names hold the text; an empty text shows them all.
        /// </summary>
        public void OnSearchBoxEnterClick(string text)
        {
            FontFilesList found = new FontFilesList();
            found.AddRange(_folderFiles.Where(item => item.FileName.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0));
            FontFiles = found;
        }

        /// <summary>
        /// The chosen font files become the fonts to add, typed by the controller, each with a PCL
        /// font ID that no font of the printer has and sent as every language it can take. A
        /// low-end device takes TrueType fonts in one language, which the TrueType alert asks for.
        /// </summary>
        public void OnOK(ref FontFilesList fontFiles)
        {
            PrinterData printer = _printerDataManager.GetSelectedPrinterItem();
            List<FontData> fontsToAdd = _printerDataManager._fontsToAdd;
            fontsToAdd.Clear();
            _printerDataManager._bEditFontsToAdd = fontFiles.TrueForAll(file => file.EditFontButton);
            int nextFontID = printer.FontList.Select(font => font.FontID).Concat(new int[] { 0 }).Max() + 1;
            foreach (FontFilesData file in fontFiles)
            {
                FontData font = new FontData();
                font.FontFilePath = file.FileFullPath;
                if (_printerDataManager._fmuRoot.GetFontType(ref font))
                {
                    // The folder list already took away the conversions the printer cannot take
                    // or holds already.
                    font.TTFSupportedConversion = file.TTFSupportedConversion;
                    switch (font.TTFSupportedConversion)
                    {
                        case FontData.eTTFSupportedConversion.PS | FontData.eTTFSupportedConversion.PCL:
                            font.TargetPDLType = FontData.SupportedPDLType.PSANDPCL;
                            break;
                        case FontData.eTTFSupportedConversion.PS:
                            font.TargetPDLType = FontData.SupportedPDLType.PS;
                            break;
                        case FontData.eTTFSupportedConversion.PCL:
                            font.TargetPDLType = FontData.SupportedPDLType.PCL;
                            break;
                        default:
                            font.TargetPDLType = font.PDLType;
                            break;
                    }
                    font.FontID = nextFontID++;
                    font.PersistenceType = FontData.SupportedPersistenceType.ReadyToSend;
                    fontsToAdd.Add(font);
                }
            }
            bool bChooseLanguage = printer.isLowEndDevice() && fontsToAdd.Any(font => font.TargetPDLType == FontData.SupportedPDLType.PSANDPCL);
            _viewModelServices.GetStateManager().GoToState(bChooseLanguage ? Statemanager.FMUState.TTF_ALERT : Statemanager.FMUState.ADD_FONTS_SELECTION);
        }

        public void OnCancel()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
        }

        public void OnBackClick()
        {
            if (_backFolders.Count > 0)
            {
                string currentFolder = DirectoryInfo;
                if (LoadFolder(_backFolders.Pop()))
                {
                    _forwardFolders.Push(currentFolder);
                }
            }
        }

        public void OnForwardClick()
        {
            if (_forwardFolders.Count > 0)
            {
                string currentFolder = DirectoryInfo;
                if (LoadFolder(_forwardFolders.Pop()))
                {
                    _backFolders.Push(currentFolder);
                }
            }
        }

        /// <summary>
        /// Lists the folder's subfolders and the font files the selected printer can take; a
        /// folder that cannot be read leaves the browser where it was.
        /// </summary>
        private bool LoadFolder(string path)
        {
            try
            {
                PrinterData printer = _printerDataManager.GetSelectedPrinterItem();
                _folderFiles = _printerDataManager._fmuRoot.GetFontNamesInFolder(path, ref printer);
            }
            catch (Exception ex)
            {
                Logger.Log("FontBrowserVM: Error Occured in reading folder " + path + "-" + ex.Message, Logger.Severity.Error, true);
                return false;
            }
            DirectoryInfo = path;
            _lastFolder = path;
            FontFiles = _folderFiles;
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
