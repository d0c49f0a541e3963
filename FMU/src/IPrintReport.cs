using FMUDataModel;

namespace FMU
{
    /// <summary>
    /// Prints a printer's font list as a report.
    /// </summary>
    public interface IPrintReport
    {
        /// <summary>
        /// Prints the fonts with the printer's address and the header on each page and the footer
        /// under the table.
        /// </summary>
        void Print(FontListData pFontList, string pIPAddr, string pHeader, string pFooter);
    }
}
