namespace FMU.ViewModel
{
    /// <summary>
    /// What every view model and view is handed: the shared printer data and the screen changes.
    /// </summary>
    public interface IViewModelServices
    {
        PrinterDataManager GetPrinterDataManager();

        Statemanager GetStateManager();
    }
}
