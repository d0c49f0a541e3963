/*
 * Code-behind for a TrueType font reminder dialog that passes its Cancel and OK clicks straight to
 * the view model's OnCancel and OnOK. The view model is cast with `as`, so one of another type
 * leaves the field null. IsExpandedView and ResetViewSize throw NotSupportedException, so callers
 * must not use this view for size handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using FMU.ViewModel;
using FMUController;
using FMUDataModel;
using FMUSnmpUtil;

namespace FMU.View
{
    public partial class TrueTypeFontReminderUserControl : UserControl, IView
    {
        private TrueTypeFontReminderVM _viewModel;            

        public TrueTypeFontReminderUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
           this._viewModel = viewModel as TrueTypeFontReminderVM;
           this.InitializeComponent();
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

        public Boolean IsExpandedView()
        {
            throw new NotSupportedException();
        }

        public void ResetViewSize()
        {
            throw new NotSupportedException();
        }

    }
}
