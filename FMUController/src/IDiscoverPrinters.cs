using System;
using FMUDataModel;

namespace FMUController
{
    /// <summary>
    /// Finds printers on the network and reports each one found and the end of the search.
    /// </summary>
    public interface IDiscoverPrinters
    {
        bool AutoExtendNetworkSearch { get; set; }
        void EventHandleMethods(EventHandler<object> singleDeviceDiscoverEvent, EventHandler<object> discoveryCompleteEvent);
        PrinterListData GetDiscoveredPrinterList();
        void DiscoverPrinters();
        void DiscoverPrinters(string strSubnet, string strGateway);
        bool AddPrinter(string strIPAddress, ref PrinterData printer);
        void StopPrinterDiscovery();
    }
}
