using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the printer list: the selected printer's fonts, the busy indicator while they
    /// are read, and the toolbar's screens.
    /// </summary>
    public class PrinterSelectionVM : IViewModel, INotifyPropertyChanged
    {
        private IViewModelServices _viewModelServices;
        private ObservableCollection<FontData> _fontList = new ObservableCollection<FontData>();
        private Visibility _printListCountStatus = Visibility.Hidden;
        private Visibility _isUpdatingFontsComplete = Visibility.Collapsed;

        /// <summary>
        /// The flag the printer list was opened with; shared by every instance.
        /// </summary>
        public static string PCLPSFlagValue;

        public PrinterSelectionVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        /// <summary>
        /// The selected printer's fonts, in the order of its font list.
        /// </summary>
        public ObservableCollection<FontData> FontList
        {
            get { return _fontList; }
            set
            {
                if (_fontList != value)
                {
                    _fontList = value;
                    OnPropertyChanged("FontList");
                }
            }
        }

        public Visibility PrintListCountStatus
        {
            get { return _printListCountStatus; }
            set
            {
                if (_printListCountStatus != value)
                {
                    _printListCountStatus = value;
                    OnPropertyChanged("PrintListCountStatus");
                }
            }
        }

        /// <summary>
        /// Visible while the selected printer's fonts are read.
        /// </summary>
        public Visibility IsUpdatingFontsComplete
        {
            get { return _isUpdatingFontsComplete; }
            set
            {
                if (_isUpdatingFontsComplete != value)
                {
                    _isUpdatingFontsComplete = value;
                    OnPropertyChanged("IsUpdatingFontsComplete");
                }
            }
        }

        /// <summary>
        /// Shows the fonts of the printer, or none when it is null.
        /// </summary>
        public void PopulateFonts(PrinterData printer)
        {
            FontList = printer == null ? new ObservableCollection<FontData>() : new ObservableCollection<FontData>(printer.FontList);
        }

        public void OnAddPrinter_Click()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_PRINTERS);
        }

        public void OnBarcodeUtility_Click()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.BARCODE_UTILITY);
        }

        public void OnAppSettings_Click()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.APP_SETTINGS);
        }

        /// <summary>
        /// The edit screen takes the font from the printer data manager; the list scrolls back to
        /// it afterwards.
        /// </summary>
        public void OnEditFont(FontData font)
        {
            _viewModelServices.GetPrinterDataManager()._selectedFontitem = font;
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.EDIT_FONT_OPTIONS);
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
