using System.Linq;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the reminder shown after a send about the TrueType fonts the user asked to
    /// send in the other language as well (the memory fonts).
    /// </summary>
    public class TrueTypeFontReminderVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public TrueTypeFontReminderVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        /// <summary>
        /// The reminder, naming the fonts.
        /// </summary>
        public string Description
        {
            get
            {
                return string.Format(TextResources.TextResources.IDS_TTF_REMINDER,
                    string.Join(", ", _viewModelServices.GetPrinterDataManager().GetMemoryFontItems().Select(font => font.FontName)));
            }
        }

        /// <summary>
        /// The fonts wait in the selected printer's list again, now in the other language, and
        /// the Install button is offered.
        /// </summary>
        public void OnOK()
        {
            PrinterDataManager printerDataManager = _viewModelServices.GetPrinterDataManager();
            foreach (FontData font in printerDataManager.GetMemoryFontItems())
            {
                font.TargetPDLType = font.TargetPDLType == FontData.SupportedPDLType.PS ? FontData.SupportedPDLType.PCL : FontData.SupportedPDLType.PS;
                printerDataManager.GetSelectedPrinterItem().FontList.Add(font);
            }
            printerDataManager.GetMemoryFontItems().Clear();
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
            printerDataManager.NotifyFontListUpdated(true);
        }

        /// <summary>
        /// Back to the printer list without sending them again.
        /// </summary>
        public void OnCancel()
        {
            PrinterDataManager printerDataManager = _viewModelServices.GetPrinterDataManager();
            printerDataManager.GetMemoryFontItems().Clear();
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
            printerDataManager.NotifyFontListUpdated(false);
        }
    }
}
