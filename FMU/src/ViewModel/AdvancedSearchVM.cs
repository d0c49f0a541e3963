using System.ComponentModel;
using System.Net;
using System.Net.Sockets;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the advanced search: the subnet mask and gateway the add-printers screen searches.
    /// </summary>
    public class AdvancedSearchVM : IViewModel, INotifyPropertyChanged
    {
        private IViewModelServices _viewModelServices;
        private string _subnetMask;
        private string _gateway;

        public AdvancedSearchVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        public string SubnetMask
        {
            get { return _subnetMask; }
            set
            {
                if (_subnetMask != value)
                {
                    _subnetMask = value;
                    OnPropertyChanged("SubnetMask");
                }
            }
        }

        public string Gateway
        {
            get { return _gateway; }
            set
            {
                if (_gateway != value)
                {
                    _gateway = value;
                    OnPropertyChanged("Gateway");
                }
            }
        }

        /// <summary>
        /// Opens the add-printers screen on the hosts of the gateway's subnet, once both entries
        /// are IPv4 addresses; else tells which one is not.
        /// </summary>
        public void OnOK()
        {
            if (!IsIPv4Address(SubnetMask))
            {
                (_viewModelServices as FMUControllers).ShowMessage(TextResources.TextResources.IDS_INVALID_SUBNET_MASK);
            }
            else if (!IsIPv4Address(Gateway))
            {
                (_viewModelServices as FMUControllers).ShowMessage(TextResources.TextResources.IDS_INVALID_GATEWAY);
            }
            else
            {
                _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_PRINTERS, Gateway.Trim(), SubnetMask.Trim());
            }
        }

        /// <summary>
        /// Back to the add-printers screen, which searches the local network again.
        /// </summary>
        public void OnCancel()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_PRINTERS);
        }

        /// <summary>
        /// Four dotted numbers from 0 to 255; IPAddress.TryParse alone also takes forms such as
        /// "10" or "10.1".
        /// </summary>
        private static bool IsIPv4Address(string text)
        {
            IPAddress address;
            text = (text ?? string.Empty).Trim();
            return text.Split('.').Length == 4 && IPAddress.TryParse(text, out address) && address.AddressFamily == AddressFamily.InterNetwork;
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
