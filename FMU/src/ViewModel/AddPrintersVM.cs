using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using FMUController;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the add-printers screen: discovery on the local network, or a search of the
    /// given subnet, and adding printers to the saved list.
    /// </summary>
    public class AddPrintersVM : IViewModel, INotifyPropertyChanged
    {
        private IViewModelServices _viewModelServices;
        private FMURoot _fmuRoot;
        private string _subnetMask;
        private string _gateway;
        private ObservableCollection<PrinterData> _discoveredPrinters = new ObservableCollection<PrinterData>();
        private Visibility _discoveryProgressVisibility = Visibility.Collapsed;
        private string _discoveryStatus;
        private bool _isDiscovering;

        /// <summary>
        /// Searches the local network.
        /// </summary>
        public AddPrintersVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            _fmuRoot = viewModelServices.GetPrinterDataManager()._fmuRoot;
        }

        /// <summary>
        /// Searches the hosts of gateway AND subnetMask, in the order FMURoot.DiscoverDevice takes
        /// them.
        /// </summary>
        public AddPrintersVM(IViewModelServices viewModelServices, string subnetMask, string gateway)
            : this(viewModelServices)
        {
            _subnetMask = subnetMask;
            _gateway = gateway;
        }

        /// <summary>
        /// The printers found so far and those added by IP, each address once.
        /// </summary>
        public ObservableCollection<PrinterData> DiscoveredPrinters
        {
            get { return _discoveredPrinters; }
        }

        /// <summary>
        /// Visible until the search ends.
        /// </summary>
        public Visibility DiscoveryProgressVisibility
        {
            get { return _discoveryProgressVisibility; }
            set
            {
                if (_discoveryProgressVisibility != value)
                {
                    _discoveryProgressVisibility = value;
                    OnPropertyChanged("DiscoveryProgressVisibility");
                }
            }
        }

        /// <summary>
        /// Tells that the search runs, or that it found nothing.
        /// </summary>
        public string DiscoveryStatus
        {
            get { return _discoveryStatus; }
            set
            {
                if (_discoveryStatus != value)
                {
                    _discoveryStatus = value;
                    OnPropertyChanged("DiscoveryStatus");
                }
            }
        }

        /// <summary>
        /// Starts the search this screen was built for: the subnet sweep when a gateway was given,
        /// else local discovery with the automatic extended search, which also asks the hosts
        /// around this machine that a broadcast does not reach.
        /// </summary>
        public void StartDiscovery()
        {
            _fmuRoot.DiscoveredDevice += OnDiscoveredDevice;
            _fmuRoot.PrinterDiscoveryComplete += OnDiscoveryComplete;
            _isDiscovering = true;
            DiscoveryProgressVisibility = Visibility.Visible;
            DiscoveryStatus = TextResources.TextResources.IDS_SEARCHING_PRINTERS;
            if (_gateway != null)
            {
                _fmuRoot.DiscoverDevice(_subnetMask, _gateway);
            }
            else
            {
                _fmuRoot.DiscoverDevice(true);
            }
        }

        /// <summary>
        /// Stops this screen's search, once, whichever way the screen is left. The handlers go
        /// first, so the completion that stopping raises reaches no screen.
        /// </summary>
        public void StopDiscovery()
        {
            if (!_isDiscovering)
            {
                return;
            }
            _isDiscovering = false;
            _fmuRoot.DiscoveredDevice -= OnDiscoveredDevice;
            _fmuRoot.PrinterDiscoveryComplete -= OnDiscoveryComplete;
            _fmuRoot.StopDeviceDiscovery();
            DiscoveryProgressVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Asks the address for a printer and lists it. Returns the listed printer, or null when no
        /// address was entered or, after telling the user, when no printer of a known model
        /// answered there.
        /// </summary>
        public PrinterData OnAddPrinterByIP(string ipAddress)
        {
            ipAddress = (ipAddress ?? string.Empty).Trim();
            if (ipAddress.Length == 0)
            {
                return null;
            }
            PrinterData printer = null;
            if (_fmuRoot.AddPrinter(ipAddress, ref printer))
            {
                return ShowPrinter(printer);
            }
            (_viewModelServices as FMUControllers).ShowMessage(string.Format(TextResources.TextResources.IDS_PRINTER_NOT_FOUND, ipAddress));
            return null;
        }

        /// <summary>
        /// Saves the chosen printers that are not in the list yet, and shows the printer list.
        /// </summary>
        public void OnOK(IEnumerable chosenPrinters)
        {
            StopDiscovery();
            foreach (PrinterData printer in chosenPrinters.Cast<PrinterData>().ToList())
            {
                if (printer.SavedState != PrinterData.UserSavedState.Saved)
                {
                    _fmuRoot.AddPrinter(printer);
                }
            }
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
        }

        public void OnCancel()
        {
            StopDiscovery();
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
        }

        public void OnAdvancedSearch()
        {
            StopDiscovery();
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADVANCED_SEARCH);
        }

        /// <summary>
        /// Lists the printer unless its address is listed already; returns the listed one.
        /// </summary>
        private PrinterData ShowPrinter(PrinterData printer)
        {
            PrinterData listed = _discoveredPrinters.FirstOrDefault(p => p.IPAddress == printer.IPAddress);
            if (listed == null)
            {
                _discoveredPrinters.Add(printer);
                listed = printer;
            }
            return listed;
        }

        /// <summary>
        /// Raised on a discovery thread: the printer is listed on the UI thread.
        /// </summary>
        private void OnDiscoveredDevice(object sender, object e)
        {
            PrinterData printer = e as PrinterData;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_isDiscovering)
                {
                    ShowPrinter(printer);
                }
            }));
        }

        /// <summary>
        /// Raised on a discovery thread. BeginInvoke, not Invoke: stopping joins that thread from
        /// the UI thread.
        /// </summary>
        private void OnDiscoveryComplete(object sender, object e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DiscoveryProgressVisibility = Visibility.Collapsed;
                DiscoveryStatus = _discoveredPrinters.Count == 0 ? TextResources.TextResources.IDS_NO_PRINTERS_FOUND : null;
            }));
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
