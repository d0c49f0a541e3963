using FMU.View;
using FMUDataModel;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace FMU.ViewModel
{
    /// <summary>
    /// Owns the current screen: builds a fresh view model and view for each state change, puts the
    /// view into the content container, and tells the registered listeners.
    /// </summary>
    public class Statemanager
    {
        private IViewModelServices _viewModelServices;
        private IContentContainer _contentContainer;
        /// <summary>
        /// Defaults to PRINTER_SELECTION, the first enum member, until the first state change.
        /// </summary>
        private FMUState _state;
        /// <summary>
        /// Only one level of history is kept, so going back twice returns to the screen the first
        /// back left.
        /// </summary>
        private FMUState _Prevstate;
        /// <summary>
        /// Never read or filled in this class; each state change builds a new mapping instead of
        /// reusing one.
        /// </summary>
        private Dictionary<FMUState, Tuple<IViewModel, IView>> _viewModelMappings = new Dictionary<FMUState, Tuple<IViewModel, IView>>();
        private List<IStateChangedListener> _stateChangedListener = new List<IStateChangedListener>();

        /// <summary>
        /// The order of the members sets their numeric values, so adding new members at the end
        /// keeps existing values unchanged.
        /// </summary>
        public enum FMUState
        {
            /// <summary>
            /// Printer selection page/screen
            /// </summary>
            PRINTER_SELECTION,
            /// <summary>
            /// Page/Screen that allows inputting new printer address.
            /// </summary>
            ADD_PRINTERS,
            /// <summary>
            /// Page/Screen that allows to add truetype font files.
            /// </summary>
            ADD_FONTS,
            /// <summary>
            /// Sub Screen/State that shows the font information.(Not Used)
            /// </summary>
            INFO,
            ERROR,
            ABOUT,
            /// <summary>
            /// Page/Screen that shows the font send status.
            /// </summary>
            SENDING_STATUS,
            BARCODE_UTILITY,
            TTF_REMINDER,
            TTF_ALERT,
            EDIT_FONT_OPTIONS,
            ADD_FONTS_SELECTION,
            ADVANCED_SEARCH,
            EXPORTFONT,
            EXPORT_SENDING_STATUS,
            OVERWRITE_CONFIRMATION,

            //FMU 3.0.3.1
            APP_SETTINGS,

            //FMU 3.0.5
            PJLACCESSCONTROL_ALERT
        };
        public Statemanager(IViewModelServices viewModelServices, IContentContainer contentContainer)
        {
            _viewModelServices = viewModelServices;
            _contentContainer = contentContainer;
        }

        /// <summary>
        /// Must be called after construction; until then no content is shown and no listener is
        /// notified.
        /// </summary>
        public void Initialize()
        {
            GoToState(FMUState.PRINTER_SELECTION);
        }

        // The gateway IP and subnet are passed on to the printer selection and add printers pages.
        private Tuple<IViewModel,IView> GetViewModelMapping(FMUState state,string gatewayIP, string subnetMask)
        {
            Tuple<IViewModel, IView> viewModelMapping = null;

            // Each case builds a new view model and view, so no screen keeps its values when the
            // user leaves it and comes back.
            switch (state)
            {
                case FMUState.PRINTER_SELECTION:
                    // Both branches build the same pair; only the gateway argument given to the
                    // user control differs, and null is passed when no gateway was given.
                    if (gatewayIP != null)
                    {
                        PrinterSelectionVM printerSelectionVM = new PrinterSelectionVM(_viewModelServices);
                        PrinterListUserControl printerListUserControl = new PrinterListUserControl(_viewModelServices, printerSelectionVM, gatewayIP);
                        printerListUserControl.DataContext = printerSelectionVM;

                        viewModelMapping = new Tuple<IViewModel, IView>(printerSelectionVM, printerListUserControl);
                    }
                    else
                    {
                        PrinterSelectionVM printerSelectionVM = new PrinterSelectionVM(_viewModelServices);
                        PrinterListUserControl printerListUserControl = new PrinterListUserControl(_viewModelServices, printerSelectionVM, null);
                        printerListUserControl.DataContext = printerSelectionVM;

                        viewModelMapping = new Tuple<IViewModel, IView>(printerSelectionVM, printerListUserControl);
                    }
                    break;
                case FMUState.ADD_PRINTERS:
                    // Three constructor forms: gateway and subnet, gateway only, or neither. The
                    // subnet is ignored unless a gateway is also given. AddPrintersVM takes the
                    // subnet mask before the gateway, as FMURoot.DiscoverDevice(subnet, gateway) does.
                    if (gatewayIP != null && subnetMask != null)
                    {
                        AddPrintersVM addPrintersVM = new AddPrintersVM(_viewModelServices, subnetMask, gatewayIP);
                        AddPrintersUserControl addPrintersUserControl = new AddPrintersUserControl(_viewModelServices, addPrintersVM);
                        addPrintersUserControl.DataContext = addPrintersVM;

                        viewModelMapping = new Tuple<IViewModel, IView>(addPrintersVM, addPrintersUserControl);
                    }
                    else if(gatewayIP != null  && subnetMask == null)
                    {
                        // With only a gateway, the all-ones mask stands in for the subnet.
                        AddPrintersVM addPrintersVM = new AddPrintersVM(_viewModelServices, "255.255.255.255", gatewayIP);
                        AddPrintersUserControl addPrintersUserControl = new AddPrintersUserControl(_viewModelServices, addPrintersVM);
                        addPrintersUserControl.DataContext = addPrintersVM;

                        viewModelMapping = new Tuple<IViewModel, IView>(addPrintersVM, addPrintersUserControl);

                    }
                    else
                    {
                        AddPrintersVM addPrintersVM = new AddPrintersVM(_viewModelServices);
                        AddPrintersUserControl addPrintersUserControl = new AddPrintersUserControl(_viewModelServices, addPrintersVM);
                        addPrintersUserControl.DataContext = addPrintersVM;

                        viewModelMapping = new Tuple<IViewModel, IView>(addPrintersVM, addPrintersUserControl);
                    }
                    break;
                // Shown as a modal dialog that blocks until it closes. No mapping is returned, so
                // the caller must not use the result for this state.
                case FMUState.ABOUT:
                    AboutVM aboutVM = new AboutVM(_viewModelServices);
                    AboutWindow aboutWin = new AboutWindow();
                    aboutWin.DataContext = aboutVM;
                    // Returns only after the About window closes.
                    aboutWin.ShowDialog();
                    break;
                case FMUState.SENDING_STATUS:
                    SendingStatusVM sendingStatusVM = new SendingStatusVM(_viewModelServices);
                    SendingStatusUserControl sendingStatusUserControl = new SendingStatusUserControl(_viewModelServices, sendingStatusVM);
                    sendingStatusUserControl.DataContext = sendingStatusVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(sendingStatusVM, sendingStatusUserControl);
                    break;
                case FMUState.BARCODE_UTILITY:
                    IntelligentBarcodeUtilityVM barcodeUtilityVM = new IntelligentBarcodeUtilityVM(_viewModelServices);
                    BarcodeUtilityUserControl barcodeUtilityUserControl = new BarcodeUtilityUserControl(_viewModelServices, barcodeUtilityVM);
                    barcodeUtilityUserControl.DataContext = barcodeUtilityVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(barcodeUtilityVM, barcodeUtilityUserControl);
                    break;
                //FMU 3.0.3.1
                case FMUState.APP_SETTINGS:
                    AppSettingsVM appSettingsVM = new AppSettingsVM(_viewModelServices);
                    AppSettingsUserControl appSettingsUserControl = new AppSettingsUserControl(_viewModelServices, appSettingsVM);
                    appSettingsUserControl.DataContext = appSettingsVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(appSettingsVM, appSettingsUserControl);
                    break;
                //end FMU 3.0.3.1

                case FMUState.TTF_ALERT:
                    TrueTypeFontAlertVM trueTypeFontAlertVM = new TrueTypeFontAlertVM(_viewModelServices);
                    TrueTypeFontAlertUserControl trueTypeFontAlertUserControl = new TrueTypeFontAlertUserControl(_viewModelServices, trueTypeFontAlertVM);
                    trueTypeFontAlertUserControl.DataContext = trueTypeFontAlertVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(trueTypeFontAlertVM, trueTypeFontAlertUserControl);
                    break;
                case FMUState.EXPORT_SENDING_STATUS:
                    ExportsendingStatusVM exportSendingStatusVM = new ExportsendingStatusVM(_viewModelServices);
                    ExportSendingStatusUserControl exportSendingStatusUserControl = new ExportSendingStatusUserControl(_viewModelServices, exportSendingStatusVM);
                    exportSendingStatusUserControl.DataContext = exportSendingStatusVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(exportSendingStatusVM, exportSendingStatusUserControl);
                    break;
                case FMUState.TTF_REMINDER:
                    TrueTypeFontReminderVM ttfReminder = new TrueTypeFontReminderVM(_viewModelServices);
                    TrueTypeFontReminderUserControl ttfReminderControl = new TrueTypeFontReminderUserControl(_viewModelServices, ttfReminder);
                    ttfReminderControl.DataContext = ttfReminder;

                    viewModelMapping = new Tuple<IViewModel, IView>(ttfReminder, ttfReminderControl);
                    break;
                case FMUState.EDIT_FONT_OPTIONS:
                    EditFontOptionsVM editFontOptionsVM = new EditFontOptionsVM(_viewModelServices);
                    EditFontOptionsUserControl editFontOptionsControl = new EditFontOptionsUserControl(_viewModelServices, editFontOptionsVM);
                    editFontOptionsControl.DataContext = editFontOptionsVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(editFontOptionsVM, editFontOptionsControl);
                    break;
                case FMUState.ADD_FONTS_SELECTION:
                    AddFontsSelectionVM addfontsSelectionVM = new AddFontsSelectionVM(_viewModelServices);
                    AddFontsSelectionUserControl addFontsSelectionUserControl = new AddFontsSelectionUserControl(_viewModelServices, addfontsSelectionVM);
                    addFontsSelectionUserControl.DataContext = addfontsSelectionVM;


                    viewModelMapping = new Tuple<IViewModel, IView>(addfontsSelectionVM, addFontsSelectionUserControl);
                    break;
                case FMUState.ADD_FONTS:
                    FontBrowserVM fontBrowserVM = new FontBrowserVM(_viewModelServices);
                    FontBrowserUserControl fontBrowserUserControl = new FontBrowserUserControl(_viewModelServices, fontBrowserVM);
                    fontBrowserUserControl.DataContext = fontBrowserVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(fontBrowserVM, fontBrowserUserControl);
                    break;
                case FMUState.ADVANCED_SEARCH:
                    AdvancedSearchVM advancedSrchVM = new AdvancedSearchVM(_viewModelServices);
                    AdvancedSearch advancedSearch = new AdvancedSearch(_viewModelServices, advancedSrchVM);
                    advancedSearch.DataContext = advancedSrchVM;
                   
                    viewModelMapping = new Tuple<IViewModel, IView>(advancedSrchVM, advancedSearch);
                    break;
                case FMUState.EXPORTFONT:
                    ExportFontTypeSelectionVM exportfonttypeselectionvm = new ExportFontTypeSelectionVM(_viewModelServices);
                    ExportFontTypeSelection exportfonttypeselection = new ExportFontTypeSelection(_viewModelServices, exportfonttypeselectionvm);
                    exportfonttypeselection.DataContext = exportfonttypeselectionvm;

                    viewModelMapping = new Tuple<IViewModel, IView>(exportfonttypeselectionvm, exportfonttypeselection);
                    break;

                case FMUState.OVERWRITE_CONFIRMATION:
                    OverwriteConfirmationVM overwriteConfirmationVM = new OverwriteConfirmationVM(_viewModelServices);
                    OverwriteConfirmationUserControl overwriteConfirmationUserControl = new OverwriteConfirmationUserControl(_viewModelServices, overwriteConfirmationVM);
                    overwriteConfirmationUserControl.DataContext = overwriteConfirmationVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(overwriteConfirmationVM, overwriteConfirmationUserControl);
                    break;
                //FMU 3.0.5 - PJL File Access Control
                case FMUState.PJLACCESSCONTROL_ALERT:
                    PJLFileAccessAlertVM pjlfileacessalertVM = new PJLFileAccessAlertVM(_viewModelServices);
                    PJLFileAccessAlertUserControl pjlfileacessalertuserControl = new PJLFileAccessAlertUserControl(_viewModelServices, pjlfileacessalertVM);
                    pjlfileacessalertuserControl.DataContext = pjlfileacessalertVM;

                    viewModelMapping = new Tuple<IViewModel, IView>(pjlfileacessalertVM, pjlfileacessalertuserControl);
                    break;

                // Unlisted states, such as INFO and ERROR, show this message and return
                // a null mapping.
                default:
                    System.Windows.MessageBox.Show("State " + state.ToString() + " is not yet supported.", "Unimplemented Code");
                    break;
            }
            // Null for ABOUT and for every unsupported state.
            return viewModelMapping;
        }

        /// <summary>
        /// To display the state where you were before the barcode utility
        /// ex. you were editing fonts so when you exit in the barcode utility  it will goes back to edit font options
        /// </summary>
        /// <returns></returns>
        public FMUState GetCurrentState()
        {
            // Callers read this before moving to another screen so they can come back to it later,
            // for example after the barcode utility.
            return _state;
        }

        /// <summary>
        /// Stores the page prior to Barcode Utility Menu
        /// so user can go back to that page when he closes the barcode utility menu
        /// </summary>
        public void GotoPreviousState()
        {
            // GoToState saves the current state again first, so calling this twice in a row
            // switches between the same two screens.
            GoToState(_Prevstate);
        }

        // The optional parameters identify the gateway IP address or the subnet.
        public void GoToState(FMUState state,string gatewayIP = null, string subnetMask = null)
        {
            // A failed state change is only logged, so callers are never told that the screen did
            // not change.
            try
            {
                Logger.Log("ContentManager: State change requested for " + state.ToString());
                ProcessStateChangeRequest(state, gatewayIP, subnetMask);
            }
            catch (Exception ex)
            {
                Logger.Log("ContentManager: Error Occured in new state " + state.ToString() + "-" + ex.Message, Logger.Severity.Error);
            }
        }

        /// <summary>
        /// Only PRINTER_SELECTION has a next state; from any other screen this call does nothing.
        /// </summary>
        public void GoToNextState()
        {
            if(_state == FMUState.PRINTER_SELECTION)
            {
                GoToState(FMUState.ADD_PRINTERS);
            }
        }

        // The gateway IP and subnet are used for the printer pages.
        private void ProcessStateChangeRequest(FMUState state, string gatewayIP, string subnetMask)
        {
            // The view model and view are built before the ABOUT check, because that build is what
            // opens the About dialog.
            Tuple<IViewModel, IView> viewMapping = GetViewModelMapping(state, gatewayIP, subnetMask);

            //3.2.8	- When a tool button to restore previous Export Wizard page is used, 
            //the "Backup Options" warning page erroneously displays the next time a button is used to
            //export default font resources from a printer.
            //The About page is shown as a dialog, so the current state and content stay unchanged.
            if (state == FMUState.ABOUT)
                return;

            // Set before SetContent, so if showing the content throws, _state already holds the
            // new state while the old view stays on screen. The screen left is kept only for a
            // real change, not for ABOUT or a view that could not be built.
            _Prevstate = _state;
            _state = state;
            // A null mapping from an unsupported state throws here, and GoToState catches and logs
            // the exception.
            _contentContainer.SetContent(viewMapping.Item2);

            // Listeners hear about the change only after the new content is in place.
            NotifyListeners();
        }

        /// <summary>
        /// Adding the same listener twice has no effect, so it is notified once per change.
        /// </summary>
        public void RegisterStateChangedListener(IStateChangedListener listener)
        {
            // Contains uses the listener's Equals, so two different objects that compare equal
            // count as one listener.
            if(_stateChangedListener.Contains(listener) == false)
            {
                _stateChangedListener.Add(listener);
            }
        }

        private void NotifyListeners()
        {
            // Listeners are called in the order they registered. Registering a listener from
            // inside OnStateChanged changes the list during this loop, which throws
            // InvalidOperationException.
            foreach(IStateChangedListener listener in _stateChangedListener)
            {
                listener.OnStateChanged(_state);
            }
        }
    }
}
