using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the screen that asks before something on the printer is overwritten. The case
    /// comes from the printer data manager's _overwriteConfirmation, set by the screen that asks.
    /// </summary>
    public class OverwriteConfirmationVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public OverwriteConfirmationVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        /// <summary>
        /// The question of the case being confirmed.
        /// </summary>
        public string Description
        {
            get
            {
                PrinterDataManager printerDataManager = _viewModelServices.GetPrinterDataManager();
                switch (printerDataManager._overwriteConfirmation)
                {
                    case EnumCollection.OverwriteConfirmation.BARCODE_UTILITY:
                        return string.Format(TextResources.TextResources.IDS_BARCODE_OVERWRITE, printerDataManager.GetSelectedPrinterItem().IPAddress);
                    case EnumCollection.OverwriteConfirmation.PCL_FONT_ID:
                        return string.Format(TextResources.TextResources.IDS_PCL_FONT_ID_OVERWRITE, printerDataManager._fontOptionsToConfirm.FontID, printerDataManager.GetSelectedPrinterItem().IPAddress);
                }
                return string.Empty;
            }
        }

        public void OnOK()
        {
            switch (_viewModelServices.GetPrinterDataManager()._overwriteConfirmation)
            {
                case EnumCollection.OverwriteConfirmation.BARCODE_UTILITY:
                    // The barcode screen comes back and installs the utility again.
                    IntelligentBarcodeUtilityVM.ReinstallOnOpen = true;
                    _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.BARCODE_UTILITY);
                    break;
                case EnumCollection.OverwriteConfirmation.PCL_FONT_ID:
                    // The font keeps the ID and the screen it was edited from comes back.
                    _viewModelServices.GetPrinterDataManager()._fontOptionsToConfirm.KeepOptions();
                    break;
            }
        }

        public void OnCancel()
        {
            switch (_viewModelServices.GetPrinterDataManager()._overwriteConfirmation)
            {
                case EnumCollection.OverwriteConfirmation.BARCODE_UTILITY:
                    _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.BARCODE_UTILITY);
                    break;
                case EnumCollection.OverwriteConfirmation.PCL_FONT_ID:
                    // Back to the font options, to choose another ID.
                    _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.EDIT_FONT_OPTIONS);
                    break;
            }
        }
    }
}
