namespace FMUDataModel
{
    /// <summary>
    /// Gives the profile of a printer model from the system object id the printer reports.
    /// </summary>
    public interface IPrinterProfileInfo
    {
        PrinterProfileData GetData(string sysObjId);
    }
}
