using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FMU.ViewModel;
using FMUDataModel;
using static FMU.ViewModel.Statemanager;

namespace FMU.View
{
    /// <summary>
    /// UserControl that lets the user choose which font types of the selected printer are exported
    /// </summary>
    public partial class ExportFontTypeSelection : UserControl , IView
    {
        private ExportFontTypeSelectionVM _viewModel;
        public IViewModelServices _viewModelServices;
        /// <summary>
        /// Holds the last checked radio button name, passed on at OK; it stays null if no button
        /// was ever checked.
        /// </summary>
        private string FontSelectFlag = null;
        private bool _bPCL = false;
        private bool _bPS = false;
        private bool _bPSANDPCL = false;
        /// <summary>
        /// The view model and services are stored before InitializeComponent, and the radio buttons
        /// are set only after it, once the named controls exist.
        /// </summary>
        public ExportFontTypeSelection(IViewModelServices viewModelService, IViewModel viewModel)
        {            
            _viewModel = viewModel as ExportFontTypeSelectionVM;
            _viewModelServices = viewModelService;
            InitializeComponent();
            SetRadioButtonStatus();
        }
        
        void SetRadioButtonStatus()
        {
            {
                // Only ReadyToSend fonts count. A PSANDPCL font sets all three flags,
                // because it can be exported as PS, PCL or both.
                foreach (FontData font in PrinterDataManager._selectedPrinter.FontList)
                {

                    if (font.PersistenceType == FontData.SupportedPersistenceType.ReadyToSend)
                    {
                        if (font.TargetPDLType == FontData.SupportedPDLType.PSANDPCL)
                        {
                            _bPSANDPCL = _bPS = _bPCL = true;
                        }

                        if (font.TargetPDLType == FontData.SupportedPDLType.PS)
                        {
                            _bPS = true;
                        }

                        if (font.TargetPDLType == FontData.SupportedPDLType.PCL)
                        {
                            _bPCL = true;
                        }
                    }
                    
                }

                // Radio buttons enabled here match the font types found. When no ReadyToSend fonts
                // are present, none of these branches apply and the buttons keep their XAML defaults.
                if (_bPSANDPCL && _bPS && _bPCL)
                {
                    PSANDPCL.IsEnabled = PS.IsEnabled = PCL.IsEnabled = true;
                    // The radio buttons are wired to Checked, so setting IsChecked here also sets
                    // FontSelectFlag to the default choice.
                    PSANDPCL.IsChecked = true;
                }
                else if (!_bPSANDPCL && _bPS && !_bPCL)
                {
                    PSANDPCL.IsEnabled = false;
                    PS.IsEnabled = true;
                    PCL.IsEnabled = false;
                    PS.IsChecked = true;
                }
                else if (!_bPSANDPCL && !_bPS && _bPCL)
                {
                    PSANDPCL.IsEnabled = false;
                    PS.IsEnabled = false;
                    PCL.IsEnabled = true;
                    PCL.IsChecked = true;
                }
                else if (!_bPSANDPCL && _bPS && _bPCL)
                {
                    PSANDPCL.IsEnabled = true;
                    PSANDPCL.IsChecked = true;
                    PS.IsEnabled = PCL.IsEnabled = true;
                }
            }
        }
        private void PSANDPCL_Click(Object sender, RoutedEventArgs e)
        {
            FontSelectFlag = "PSANDPCL";
        }
        private void PS_Click(Object sender, RoutedEventArgs e)
        {
            FontSelectFlag = "PS";
        }
        private void PCL_Click(Object sender, RoutedEventArgs e)
        {
            FontSelectFlag = "PCL";
        }
        private void Ok_Click(Object sender, RoutedEventArgs e)
        {
            // The chosen font type name is handed on so that the file is created for the matching
            // font types.
            _viewModelServices.GetPrinterDataManager().getSaveFontListName(FontSelectFlag);  //ID 51218,51221.This value is sent to create UI file for respective font types.
        }
        private void Close_Click(Object sender, RoutedEventArgs e)
        {
            // Cancel goes back to printer selection without passing any state or data.
            _viewModelServices.GetStateManager().GoToState(FMUState.PRINTER_SELECTION, null, null);
        }

        #region IView Implementation
        /// <summary>
        /// Returns whether the view is expanded horizontally, needed for page transition animation
        /// </summary>
        /// <returns>whether the view is expanded horizontally</returns>
        public bool IsExpandedView()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Resets the site to default site
        /// </summary>
        public void ResetViewSize()
        {
        }
    }
}
