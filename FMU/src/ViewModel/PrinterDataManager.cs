using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using FMU.ViewModel.Data;
using FMUController;
using FMUDataModel;
using Microsoft.Win32;

namespace FMU.ViewModel
{
    /// <summary>
    /// The printer data the screens share: the saved printers, the selected printer and font, and
    /// the fonts queued for sending.
    /// </summary>
    public class PrinterDataManager
    {
        public FMURoot _fmuRoot;

        /// <summary>
        /// The printer whose fonts are shown and sent.
        /// </summary>
        public static PrinterData _selectedPrinter;

        /// <summary>
        /// Restored when the printer list is shown again; the first printer is selected at start.
        /// </summary>
        public int _selectedPrinterIndex = 0;

        /// <summary>
        /// One-shot request to read the selected printer's fonts again on the next selection.
        /// </summary>
        public bool _bRefreshselectedPrinterFonts = false;

        /// <summary>
        /// The font the printer list scrolls to when it is shown again, and the font being edited.
        /// </summary>
        public FontData _selectedFontitem;

        /// <summary>
        /// The fonts of one send, with their states; the status screens show this collection.
        /// </summary>
        public ObservableCollection<SendingItem> _fontsToSend = new ObservableCollection<SendingItem>();

        /// <summary>
        /// The barcode utility's install, remove or test print, or an export to file; the window's
        /// Back and Close wait for it.
        /// </summary>
        public Thread _backgroundInstallationThread;

        /// <summary>
        /// The case the overwrite confirmation asks about; set just before that screen is shown.
        /// </summary>
        public EnumCollection.OverwriteConfirmation _overwriteConfirmation;

        /// <summary>
        /// Path of the last exported font file.
        /// </summary>
        public string _exportFilePath;

        /// <summary>
        /// The fonts chosen in the font browser, with the options they are sent with, until they
        /// join the selected printer's font list.
        /// </summary>
        public List<FontData> _fontsToAdd = new List<FontData>();

        /// <summary>
        /// False when the chosen fonts are taken as they are (low-end devices): they offer no edit.
        /// </summary>
        public bool _bEditFontsToAdd = true;

        /// <summary>
        /// The chosen font whose options are being edited; null while the edit serves a font of
        /// the printer list (_selectedFontitem).
        /// </summary>
        public FontData _editFontToAdd;

        /// <summary>
        /// The font options waiting for the overwrite confirmation (PCL_FONT_ID case).
        /// </summary>
        public EditFontOptionsVM _fontOptionsToConfirm;

        /// <summary>
        /// TrueType fonts the user asked to be reminded to send in the other language as well; each
        /// becomes a memory font once it has been sent.
        /// </summary>
        public List<FontData> _remindFontItems = new List<FontData>();

        private List<FontData> _memoryFontItems = new List<FontData>();
        private FMUControllers _fmuControllers;

        public PrinterDataManager(FMUControllers fmuControllers)
        {
            _fmuControllers = fmuControllers;
        }

        /// <summary>
        /// Height of the primary screen in pixels.
        /// </summary>
        public int ScreenResolutionHeight
        {
            get { return (int)SystemParameters.PrimaryScreenHeight; }
        }

        /// <summary>
        /// A new collection of the saved printers on each call, so a list bound to it shows the
        /// printers as they are now.
        /// </summary>
        public ObservableCollection<PrinterData> GetPrinterItems()
        {
            return new ObservableCollection<PrinterData>(_fmuRoot.GetPrinterList());
        }

        public PrinterData GetSelectedPrinterItem()
        {
            return _selectedPrinter;
        }

        public void UpdateSelectedPrinterItems(PrinterData printer)
        {
            _selectedPrinter = printer;
        }

        /// <summary>
        /// The fonts of the last send that the user asked to be reminded about (_remindFontItems);
        /// while it holds any, the window's Back button opens the TrueType reminder.
        /// </summary>
        public List<FontData> GetMemoryFontItems()
        {
            return _memoryFontItems;
        }

        /// <summary>
        /// True when the caller knows a font now waits to be sent or removed; otherwise the
        /// selected printer's fonts decide whether the Install button is offered.
        /// </summary>
        public void NotifyFontListUpdated(bool bValidFontSelected)
        {
            if (bValidFontSelected)
            {
                _fmuControllers.IsValidFontSelected = true;
            }
            else
            {
                _fmuControllers.OnFontListChange(_selectedPrinter != null ? _selectedPrinter.FontList : null);
            }
        }

        /// <summary>
        /// While the PJL access alert applies to the selected printer, asks the printer again (off
        /// the UI thread) whether fonts may be added and deleted, since the user may have turned
        /// file access on in its web page meanwhile.
        /// </summary>
        public void CheckAndUpdatePJLFileAccessControlAlertRequired()
        {
            PrinterData printer = _selectedPrinter;
            if (_fmuRoot == null || printer == null || !printer.PJLFileAccessAlertRequired)
            {
                return;
            }
            new Thread(() =>
            {
                printer.PJLFileAccessAlertRequired = !_fmuRoot.IsAddDeleteFontSupported(printer);
            }).Start();
        }

        public bool isBarcodeThreadAlive()
        {
            return _backgroundInstallationThread != null && _backgroundInstallationThread.IsAlive;
        }

        /// <summary>
        /// Opens the folder of the last exported font file.
        /// </summary>
        public void ShowExportFontFiles()
        {
            if (!string.IsNullOrEmpty(_exportFilePath))
            {
                Process.Start("explorer.exe", Path.GetDirectoryName(_exportFilePath));
            }
        }

        /// <summary>
        /// Asks where to save the fonts waiting to be sent, then writes them there off the UI thread
        /// while the export status screen shows each font's state. "PS" or "PCL" writes TrueType
        /// fonts in that language; "PSANDPCL" (or no choice) keeps each font's own target.
        /// </summary>
        public void getSaveFontListName(string fontType)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = TextResources.TextResources.IDS_EXPORT_FILE_FILTER;
            saveFileDialog.DefaultExt = ".exp";
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            // The controller keeps an export path only when it contains ".exp", and appends each
            // font to the file, so a file the user chose to replace is removed first.
            string exportFilePath = saveFileDialog.FileName;
            if (Path.GetExtension(exportFilePath) != ".exp")
            {
                exportFilePath = Path.ChangeExtension(exportFilePath, ".exp");
            }
            if (File.Exists(exportFilePath))
            {
                File.Delete(exportFilePath);
            }
            _exportFilePath = exportFilePath;

            PrinterData printer = _selectedPrinter;
            _fontsToSend.Clear();
            foreach (FontData font in printer.FontList)
            {
                if (font.PersistenceType == FontData.SupportedPersistenceType.ReadyToSend)
                {
                    _fontsToSend.Add(new SendingItem(font, EnumCollection.State.WAITING_TO_EXPORT));
                }
            }
            _fmuControllers.GetStateManager().GoToState(Statemanager.FMUState.EXPORT_SENDING_STATUS);

            // The worker changes only the items' states; the collection itself stays on the UI
            // thread. The window's Back waits for this thread.
            List<SendingItem> exportItems = new List<SendingItem>(_fontsToSend);
            _backgroundInstallationThread = new Thread(() =>
            {
                foreach (SendingItem exportItem in exportItems)
                {
                    exportItem.FontState = EnumCollection.State.EXPORTING;
                    FontData.SupportedPDLType typeFlag = fontType == "PS" ? FontData.SupportedPDLType.PS
                        : fontType == "PCL" ? FontData.SupportedPDLType.PCL : exportItem._fontItem.TargetPDLType;
                    bool exported = false;
                    try
                    {
                        exported = _fmuRoot.ExportFontListToFile(printer, exportItem._fontItem, exportFilePath, typeFlag) == FontUtility.eFontErrorCode.eSuccess;
                    }
                    catch (System.Exception ex)
                    {
                        Logger.Log(ex);
                    }
                    exportItem.FontState = exported ? EnumCollection.State.EXPORT_FONT_COMPLETED : EnumCollection.State.EXPORT_FONT_FAILED;
                }
            });
            _backgroundInstallationThread.Start();
        }
    }
}
