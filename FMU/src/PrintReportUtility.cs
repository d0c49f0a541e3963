/*
 * Prints a font list as a paged table through the WinForms print dialog. Print checks the IP text
 * and the list, computes the page count, picks a Letter or A4 paper size and starts printing. The
 * PrintDocument then raises printDoc_PrintPage once per page, and each call draws a header, up to
 * fifty rows and a footer, in millimetres. Instance fields carry state between calls:
 * currentPageNo counts pages, itemCount marks the next row, and topY and bottomY hold the table's
 * first and last horizontal lines.
 */
using FMUDataModel;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using FMU.TextResources;
using System.Windows.Forms;

namespace FMU
{
    /// <summary>
    /// This class takes care of print the FontList.
    /// </summary>
    public class PrintReportUtility : IPrintReport
    {
     
       #region Private Members

        /// <summary>
        /// These are layout sizes in millimetres once the page unit is set, except
        /// MaximumFontsPerPage, which is a row count. The five column widths add up to 190, so with
        /// leftMargin 10 the table's right edge lands on rightMargin 200, where the horizontal
        /// lines end.
        /// </summary>
        private static class ReportConstants
        {
            public const int MaximumFontsPerPage = 50;
            public const int PageRightOffset = 25;
            public const int FontNameColumnWidth = 70;
            public const int ResourceTypeColumnWidth = 30;
            public const int FontIDColumnWidth = 30;
            public const int PersistenceColumnWidth = 30;
            public const int StorageColumnWidth = 30;
            /// <summary>
            /// Each row advances the vertical offset by TableLineOffset plus TableFontOffset, 0.5 +
            /// 4 = 4.5 mm, so a full page of 50 rows takes 225 mm below the header.
            /// </summary>
            public const float TableLineOffset = 0.5f;
            public const float TableFontOffset = 4f;
            public const float TableHeadOffset = 5f;
            public const float TableFootOffset = 5f;
        }


        private PrintDocument printDoc;
        private string ipAddress;
        private string reportHeader;
        private string reportFooter;
        private FontListData fontList;

        // page desinging
        private float topMargin, leftMargin, rightMargin;
        /// <summary>
        /// itemCount is the index of the next font to print and keeps its value across pages, so
        /// each page continues where the previous one stopped.
        /// </summary>
        private int totalPage, currentPageNo, itemCount;
        /// <summary>
        /// topY and bottomY are the y positions of the first and the most recent horizontal lines.
        /// PrintVerticalLine spans between them, and PrintFooter writes just below bottomY.
        /// </summary>
        private float topY, bottomY;
        String systemFontName;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PrintReportUtility()
        {
            this.topMargin = 10;
            this.leftMargin = 10;
            this.rightMargin = 200;
            totalPage = 0;
            currentPageNo = 0;
            itemCount = 0;
            topY = 0;
            bottomY = 0;
            systemFontName = System.Drawing.SystemFonts.DefaultFont.SystemFontName;

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method print the FontList data
        /// </summary>
        /// <param name="pFontList">FonteList collection</param>
        /// <param name="pIPAddr">IP address for printed report header</param>
        /// <param name="pHeader">Header for FontList report </param>
        /// <param name="pFooter">Footer for FontList report</param>
        public void Print(FontListData pFontList, string pIPAddr, string pHeader, string pFooter)
        {
            this.ipAddress = pIPAddr;
            // An empty IP address or an empty list logs an error and returns before any printing
            // object or dialog is created.
            if (this.ipAddress.Length <= 0)
            {
                Logger.Log("Given IP address is empty, hence Print Report is not supported", Logger.Severity.Error);
                return;
            }
            
            this.fontList = pFontList;            
            if (this.fontList.Count <= 0)
            {
                Logger.Log("FontList Data is empty hence Print Report is not supported", Logger.Severity.Error);
                return;
            }

            // find total number of page of printing
            this.totalPage = this.fontList.Count / ReportConstants.MaximumFontsPerPage;

            // check reminder, if it is so add one more page
            if ((this.fontList.Count % ReportConstants.MaximumFontsPerPage) > 0)
                this.totalPage++;

            this.reportFooter = pFooter;
            this.reportHeader = pHeader;

            // Setup the document
            this.printDoc = new PrintDocument();
            // The handler is attached before Print is called, because PrintDocument.Print raises
            // PrintPage repeatedly until a handler sets HasMorePages to false.
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);

            PrintDialog printDialog = new PrintDialog();
            PrinterSettings settings = new PrinterSettings();

            // A default paper of Letter or A4 is kept; any other is replaced below.
            if (printDoc.PrinterSettings.DefaultPageSettings.PaperSize.Kind != PaperKind.Letter && printDoc.PrinterSettings.DefaultPageSettings.PaperSize.Kind != PaperKind.A4)
            {
                PaperSize pageSize = new PaperSize();

                // Walks the printer's paper list and stops on the first Letter or A4. If none
                // matches, pageSize keeps the last entry; if the list is empty, it keeps the blank
                // PaperSize made above.
                for (int i = 0; i < printDoc.PrinterSettings.PaperSizes.Count; i++)
                {
                    pageSize = printDoc.PrinterSettings.PaperSizes[i];
                    if (pageSize.Kind == PaperKind.Letter || pageSize.Kind == PaperKind.A4)
                    {
                        break;
                    }
                }

                settings.DefaultPageSettings.PaperSize = pageSize;
            }

            printDialog.Document = printDoc;

            // The document's paper size is taken from settings in every case, including when the
            // default paper was already Letter or A4 and settings was not changed.
            printDialog.Document.DefaultPageSettings.PaperSize = settings.DefaultPageSettings.PaperSize;

            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                printDoc.Print();
            }
            // The dialog and the document are disposed whether or not the user confirmed, so each
            // Print call builds a new PrintDocument.
            printDialog.Dispose();
            printDoc.Dispose();
        }

        #endregion

        #region Implementations

        /// <summary>
        /// Handles one page. Offsets restart at zero and the Y markers are cleared, then header,
        /// table and footer are drawn in that order, because each step advances the shared offset
        /// or reads the bottomY left by the step before.
        /// </summary>
        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // reset offset
            float offset = 0;

            // reset Y axis
            this.topY = 0;
            this.bottomY = 0;

            // change unit to  milimeter 
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;

            // print header
            PrintHeader(e, ref offset);

            // print content
            PrintContent(e, ref offset);

            // print footer
            PrintFooter(e);

            // check all page printed
            if (this.currentPageNo >= this.totalPage)
            {
                e.HasMorePages = false;
            }
            else
            {
                e.HasMorePages = true;
            }
        }

        /// <summary>
        /// To print header of page
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        /// <param name="pOffset">offset for printing</param>
        private void PrintHeader(PrintPageEventArgs e, ref float pOffset)
        {
            Font headerFont = new Font(systemFontName, 12);

            // increase page number
            this.currentPageNo++;

            string pageString = string.Format(TextResources.TextResources.IDS_FMU_PAGE_OF,
                this.currentPageNo.ToString(), this.totalPage.ToString());

            string header = this.reportHeader + " (" + this.ipAddress + @")";

            // print header to page
            e.Graphics.DrawString(header, headerFont, Brushes.Black, leftMargin, topMargin);
            // The page counter is drawn 25 mm left of rightMargin, at x = 175 mm, on the same line
            // as the header text at x = 10 mm.
            e.Graphics.DrawString(pageString, headerFont, Brushes.Black, rightMargin - ReportConstants.PageRightOffset, topMargin);
            headerFont.Dispose();
            // Moving the offset 5 mm down puts the table's first horizontal line at y = 15 mm.
            pOffset = pOffset + ReportConstants.TableHeadOffset;
        }

        /// <summary>
        /// To print footer of page
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        private void PrintFooter(PrintPageEventArgs e)
        {
            Font footerFont = new Font(systemFontName, 8);
            // At this point bottomY holds the table's last horizontal line, so the footer sits 1
            // mm below the table and moves up on a short final page.
            e.Graphics.DrawString(this.reportFooter, footerFont, Brushes.Black, leftMargin, bottomY + 1);
            footerFont.Dispose();
        }

        /// <summary>
        /// To print body of page
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        /// <param name="pOffset">offset</param>
        private void PrintContent(PrintPageEventArgs e, ref float pOffset)
        {
            // create line printer
            Pen linePen = new Pen(Color.Black);
            linePen.Width = 0.2f;

            string[] headings = {TextResources.TextResources.IDS_FMU_FONT_NAME,
                TextResources.TextResources.IDS_FMU_RES_TYPE,
                TextResources.TextResources.IDS_FMU_FONT_MACRO_ID,
                TextResources.TextResources.IDS_FMU_PERSISTENCE,
                TextResources.TextResources.IDS_FMU_LOCATION };

            // print the horizontal line
            PrintHorizontalLine(e, linePen, ref pOffset);

            // get top Y of the top line
            topY = this.bottomY;

            // print Table Content
            PrintTableContent(e, headings, ref pOffset);

            string[] rowData;

            int count = 0;

            // print equal to Maximun fonts in a page
            for (int x = itemCount; x < fontList.Count; x++)
            {
                FontData rowItem = fontList[x];

                string reType = ReportDataConverter.Convert(rowItem.PDLType, rowItem.ConvertingPDLType);
                string stType = ReportDataConverter.Convert(rowItem.StorageType);
                string pType = ReportDataConverter.Convert(rowItem.PersistenceType);

                // A FontID of -2, or any PostScript font, prints an empty ID cell instead of the
                // number.
                string ID = (rowItem.FontID == -2 || rowItem.PDLType == FontData.SupportedPDLType.PS) ? "" : rowItem.FontID.ToString();

                rowData = new string[5] { rowItem.FontName, reType, ID, pType, stType };
                // Each row is preceded by its own horizontal line, which also moves bottomY to
                // that line's position.
                PrintHorizontalLine(e, linePen, ref pOffset);
                PrintTableContent(e, rowData, ref pOffset);
                this.itemCount++;

                if (count + 1 >= ReportConstants.MaximumFontsPerPage)
                    break;

                count++;
            }

            // draw bottom line
            PrintHorizontalLine(e, linePen, ref pOffset);

            // draw vertical line
            PrintVerticalLine(e, linePen);
            linePen.Dispose();
        }

        /// <summary>
        /// To print data in table
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        /// <param name="tabledata">string array for table row data</param>
        /// <param name="pOffset">ref offset</param>
        private void PrintTableContent(PrintPageEventArgs e, string[] tabledata, ref float pOffset)
        {
            // tabledata needs at least five strings, in column order: name, resource type, ID,
            // persistence, location. offset tracks the x position across the columns and pOffset
            // is the row's y position. All five cells share one y, and the row height is added
            // only once, at the end.
            float offset = 0;

            Font contentFont = AdjustFontToFitInTable(e, tabledata[0], ReportConstants.FontNameColumnWidth, ReportConstants.TableFontOffset);
            e.Graphics.DrawString(tabledata[0], contentFont, Brushes.Black, leftMargin + offset, topMargin + pOffset);
            contentFont.Dispose();
            offset += ReportConstants.FontNameColumnWidth;

            contentFont = AdjustFontToFitInTable(e, tabledata[1], ReportConstants.ResourceTypeColumnWidth, ReportConstants.TableFontOffset);
            e.Graphics.DrawString(tabledata[1], contentFont, Brushes.Black, leftMargin + offset, topMargin + pOffset);
            contentFont.Dispose();
            offset += ReportConstants.ResourceTypeColumnWidth;

            contentFont = AdjustFontToFitInTable(e, tabledata[2], ReportConstants.FontIDColumnWidth, ReportConstants.TableFontOffset);
            e.Graphics.DrawString(tabledata[2], contentFont, Brushes.Black, leftMargin + offset, topMargin + pOffset);
            contentFont.Dispose();
            offset += ReportConstants.FontIDColumnWidth;

            contentFont = AdjustFontToFitInTable(e, tabledata[3], ReportConstants.PersistenceColumnWidth, ReportConstants.TableFontOffset);
            e.Graphics.DrawString(tabledata[3], contentFont, Brushes.Black, leftMargin + offset, topMargin + pOffset);
            contentFont.Dispose();
            offset += ReportConstants.PersistenceColumnWidth;

            contentFont = AdjustFontToFitInTable(e, tabledata[4], ReportConstants.StorageColumnWidth, ReportConstants.TableFontOffset);
            e.Graphics.DrawString(tabledata[4], contentFont, Brushes.Black, leftMargin + offset, topMargin + pOffset);
            contentFont.Dispose();
            pOffset = pOffset + ReportConstants.TableFontOffset;
        }

        /// <summary>
        /// To Adjust font to fit the given table
        /// </summary>
        /// <param name="e">PrintPageEventArgs </param>
        /// <param name="stringToDisplay">string to display</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <returns>Font object</returns>
        private Font AdjustFontToFitInTable(PrintPageEventArgs e, string stringToDisplay, float width, float height)
        {
            SizeF stringSize = new SizeF();

            // default font
            float fontSize = 9.0f;

            // define the default font
            Font adjustedFont = new Font(systemFontName, fontSize);

            // measure font width and height 
            stringSize = e.Graphics.MeasureString(stringToDisplay, adjustedFont);

            // convert to int
            int intFontWidth = (int)System.Math.Round(stringSize.Width, 0);
            int intFontHeight = (int)System.Math.Round(stringSize.Height, 0);

            // Shrinks the font one point at a time until the rounded measured width fits the
            // column and the height fits the 4 mm row. Measurements are in millimetres because the
            // page unit is set before drawing. The fontSize < 2 check stops at 1 point, and that
            // font is returned even if the text still does not fit.
            while (intFontWidth > width || intFontHeight > height)
            {
                // stop the loop
                if (fontSize < 2)
                    break;

                // reduce font
                fontSize--;
                // Each replaced font is disposed here; the caller disposes the returned font after
                // drawing.
                adjustedFont.Dispose();
                adjustedFont = new Font(systemFontName, fontSize);
                stringSize = e.Graphics.MeasureString(stringToDisplay, adjustedFont);
                intFontWidth = (int)System.Math.Round(stringSize.Width, 0);
                intFontHeight = (int)System.Math.Round(stringSize.Height, 0);
            }
            return adjustedFont;
        }

        /// <summary>
        /// To print horizontal line
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        /// <param name="pPen">Pen instance</param>
        /// <param name="pOffset">ref offset</param>
        private void PrintHorizontalLine(PrintPageEventArgs e, Pen pPen, ref float pOffset)
        {
            // Draws across the full table width from leftMargin to rightMargin at the current
            // offset and records that y in bottomY. It then moves the offset 0.5 mm down so the
            // next text clears the line.
            e.Graphics.DrawLine(pPen, this.leftMargin, this.topMargin + pOffset, this.rightMargin, this.topMargin + pOffset);
            this.bottomY = this.topMargin + pOffset;
            pOffset = pOffset + ReportConstants.TableLineOffset;
        }

        /// <summary>
        /// To print vertical line
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        /// <param name="pPen">Pen instance</param>
        private void PrintVerticalLine(PrintPageEventArgs e, Pen pPen)
        {
            float offset = 0;

            //draw seperating line
            e.Graphics.DrawLine(pPen, this.leftMargin + offset, topY, this.leftMargin + offset, bottomY);
            offset += ReportConstants.FontNameColumnWidth;

            e.Graphics.DrawLine(pPen, this.leftMargin + offset, topY, this.leftMargin + offset, bottomY);
            offset += ReportConstants.ResourceTypeColumnWidth;

            e.Graphics.DrawLine(pPen, this.leftMargin + offset, topY, this.leftMargin + offset, bottomY);
            offset += ReportConstants.FontIDColumnWidth;

            e.Graphics.DrawLine(pPen, this.leftMargin + offset, topY, this.leftMargin + offset, bottomY);
            offset += ReportConstants.PersistenceColumnWidth;

            e.Graphics.DrawLine(pPen, this.leftMargin + offset, topY, this.leftMargin + offset, bottomY);
            offset += ReportConstants.StorageColumnWidth;

            e.Graphics.DrawLine(pPen, this.leftMargin + offset, topY, this.leftMargin + offset, bottomY);
        }

        #endregion
    }
}
