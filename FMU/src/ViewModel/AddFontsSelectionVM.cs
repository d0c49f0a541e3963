using System.Collections.Generic;
using System.Windows;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the screen that lists the font files chosen in the font browser before they are added.
    /// </summary>
    public class AddFontsSelectionVM : IViewModel
    {
        private IViewModelServices _viewModelServices;
        private PrinterDataManager _printerDataManager;

        public AddFontsSelectionVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            _printerDataManager = viewModelServices.GetPrinterDataManager();
        }

        /// <summary>
        /// The chosen fonts, with the language each is sent as.
        /// </summary>
        public List<FontData> FontList
        {
            get { return _printerDataManager._fontsToAdd; }
        }

        /// <summary>
        /// The edit button of each font; a low-end device takes the fonts as they are.
        /// </summary>
        public Visibility EditButtonVisibility
        {
            get { return _printerDataManager._bEditFontsToAdd ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// The font options screen edits the font and comes back here.
        /// </summary>
        public void OnEditFont(FontData font)
        {
            _printerDataManager._editFontToAdd = font;
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.EDIT_FONT_OPTIONS);
        }

        /// <summary>
        /// The chosen fonts join the selected printer's list, waiting to be sent, and the Install
        /// button is offered.
        /// </summary>
        public void OnOK()
        {
            PrinterData printer = _printerDataManager.GetSelectedPrinterItem();
            foreach (FontData font in FontList)
            {
                printer.FontList.Add(font);
            }
            FontList.Clear();
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
            _printerDataManager.NotifyFontListUpdated(true);
        }

        /// <summary>
        /// Back to the font browser to choose again.
        /// </summary>
        public void OnCancel()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_FONTS);
        }
    }
}
