using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using FMU.ViewModel;
using FMUController;
using FMUDataModel;
using static FMUDataModel.FontData;
using FMUSnmpUtil;

namespace FMU.View
{
    public partial class TrueTypeFontAlertUserControl : UserControl, IView
    {
        private TrueTypeFontAlertVM _viewModel;            

        public TrueTypeFontAlertUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
           // Must be given a TrueTypeFontAlertVM; any other type leaves this null and every
           // handler below throws NullReferenceException.
           this._viewModel = viewModel as TrueTypeFontAlertVM;
           this.InitializeComponent();
           // The view model's language starts checked, which also names the other language in the
           // reminder box.
           (_viewModel.TargetPDL == SupportedPDLType.PCL ? rbPCL : rbPS).IsChecked = true;
        }


        /// <summary>
        /// Cancel Button Click Event
        /// </summary>
        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();            
        }

        /// <summary>
        /// Ok Button Click Event
        /// </summary>
        public void OK_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnOK();
        }

        /// <summary>
        /// Radio button Checked Event
        /// </summary>
        public void PS_Click(object sender, RoutedEventArgs e)
        {
            // Wired to Checked, so it runs when the radio becomes selected, not on every click.
            _viewModel.TargetPDL = SupportedPDLType.PS;
            // The reminder text names the other language: choosing PS offers a reminder about PCL,
            // and the reverse below.
            cbRemindMe.Content = String.Format(TextResources.TextResources.IDS_REMIND_ME, "PCL");
        }

        /// <summary>
        /// Radio button Checked Event
        /// </summary>
        public void PCL_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.TargetPDL = SupportedPDLType.PCL;            
            cbRemindMe.Content = String.Format(TextResources.TextResources.IDS_REMIND_ME, "PS");
        }
        
        /// <summary>
        /// RemindMe Checked
        /// </summary>
        public void RemindMe_Checked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked are separate events, so both handlers are needed to keep
            // isRemindMe in step with the box.
            _viewModel.isRemindMe = true;
        }

        /// <summary>
        /// RemindMe Unchecked
        /// </summary>
        public void RemindMe_UnChecked(object sender, RoutedEventArgs e)
        {
            _viewModel.isRemindMe = false;
        }

        public Boolean IsExpandedView()
        {
            // This dialog has no expanded or resizable state; callers must not use the IView
            // sizing members on it.
            throw new NotSupportedException();
        }

        public void ResetViewSize()
        {
            throw new NotSupportedException();
        }

    }
}
