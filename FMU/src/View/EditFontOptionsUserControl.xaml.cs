/*
 * Code-behind for a font options editor that shows the view model's target PDL in three radio
 * buttons and writes the user's choice back to it. The constructor first checks the button that
 * matches TargetPDL. It then unchecks and disables the PS and PCL choices wherever the conversion
 * flags or the printer lack that PDL, so these later checks override the first. The PCL ID field
 * is hidden whenever PCL is not a target, and the arrow, OK and Cancel clicks are forwarded to the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FMU.ViewModel;
using FMUDataModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl that lets the user choose the target PDL of a font and edit its options
    /// </summary>
    public partial class EditFontOptionsUserControl : UserControl, IView
    {
        private EditFontOptionsVM _viewModel;
        public EditFontOptionsUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            // InitializeComponent creates the named controls from the XAML, so it has to run
            // before any of them are touched below.
            InitializeComponent();
            // The constructor depends on the passed view model being an EditFontOptionsVM, since
            // every later step reads from this field.
            _viewModel = viewModel as EditFontOptionsVM;
            // A TargetPDL outside these three cases leaves all three buttons unchecked.
            switch (_viewModel.TargetPDL)
            {
                case FontData.SupportedPDLType.PCL:
                    rbPCL.IsChecked = true;
                    break;
                case FontData.SupportedPDLType.PS:
                    rbPS.IsChecked = true;
                    FontPCLID.Visibility = Visibility.Hidden;
                    break;
                case FontData.SupportedPDLType.PSANDPCL:
                    rbPSPCL.IsChecked = true;
                    break;
            }

            // The PDL choice panel is shown only when the source font is TTF or PCL; otherwise it
            // is hidden.
            if (_viewModel.FontPDL == FontData.SupportedPDLType.TTF || _viewModel.FontPDL == FontData.SupportedPDLType.PCL)
            {
                this.TTF_PDLSelection.Visibility = Visibility.Visible;
            }
            else
            {
                TTF_PDLSelection.Visibility = Visibility.Hidden;
            }
            // A missing eFONT_PS bit or a printer without PS support removes both choices that
            // include PS. For example, with TargetPDL PSANDPCL and no PS support, the switch
            // checks rbPSPCL and this block clears it, leaving only PCL selectable and no button
            // checked.
            if((((_viewModel.TTFSupportedConversion & TrueTypeFontUtility.eSUPPORTEDFONTTYPE.eFONT_PS) != TrueTypeFontUtility.eSUPPORTEDFONTTYPE.eFONT_PS) || !_viewModel.IsPSSupported))
            {
                rbPSPCL.IsChecked = rbPS.IsChecked = false;
                rbPSPCL.IsEnabled = rbPS.IsEnabled = false;
            }
            // The same rule applies to PCL, and it also hides the PCL ID field because no PCL
            // target remains.
            if ((((_viewModel.TTFSupportedConversion & TrueTypeFontUtility.eSUPPORTEDFONTTYPE.eFONT_PCL) != TrueTypeFontUtility.eSUPPORTEDFONTTYPE.eFONT_PCL) || !_viewModel.IsPCLSupported))
            {
                rbPSPCL.IsChecked = rbPCL.IsChecked = false;
                rbPSPCL.IsEnabled = rbPCL.IsEnabled = false;
                FontPCLID.Visibility = Visibility.Hidden;
            }
            // Only the pair of buttons that serves the font edited is shown.
            pOkButton.Visibility = pCancelButton.Visibility = _viewModel.IsPrinterFont ? Visibility.Visible : Visibility.Collapsed;
            OkButton.Visibility = CancelButton.Visibility = _viewModel.IsPrinterFont ? Visibility.Collapsed : Visibility.Visible;
        }

        #region UI_Events
        public void OnlyPS_Click(Object sender, RoutedEventArgs e)
        {
            // The PCL ID field follows whether PCL is among the targets: PS alone hides it, while
            // the other two handlers show it.
            _viewModel.TargetPDL = FontData.SupportedPDLType.PS;
            FontPCLID.Visibility = Visibility.Hidden;
        }
        public void OnlyPCL_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.TargetPDL = FontData.SupportedPDLType.PCL;
            FontPCLID.Visibility = Visibility.Visible;
        }

        public void PSandPCL_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.TargetPDL = FontData.SupportedPDLType.PSANDPCL;
            FontPCLID.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Both arrow handlers forward to the view model without touching any control here.
        /// </summary>
        public void UpArrow_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnUpArrowClick();
        }

        public void DownArrow_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnDownArrowClick();
        }

        public void Cancel_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        public void OK_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnOK();
        }
       
        /// <summary>
        /// These handlers belong to the printer-font button pair and call the view model's separate
        /// pOnCancel and pOnOK paths.
        /// </summary>
        public void pCancel_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.pOnCancel();
        }

        public void pOK_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.pOnOK();
        }
        
        #endregion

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
