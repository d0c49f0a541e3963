/*
 * Checks the controller rules that FMURoot applies under its font and printer jobs. AddFont maps
 * each kind of bad input to its own error code and falls back to another send path when the raw
 * port is zero. The font list cache is dropped by every change to a printer's fonts but not by an
 * export. GetFontNamesInFolder weighs a folder's files against what a printer already holds and
 * what it takes. A found printer's languages, disk and RAM download flag come from its model and
 * storage. Each test starts its own printer on an address of its own, and uses the shared helpers
 * of ControllerTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FMUController;
using FMUDataModel;
using Xunit;
using static FMU.Tests.ControllerTests;

namespace FMU.Tests
{
    /// <summary>
    /// The rules the controller's jobs rest on: the error codes of a font send, the font list
    /// cache, which files of a folder are offered for a printer, and the model rules that set a
    /// found printer's languages, storage and RAM download.
    /// </summary>
    [Collection(ControllerCollection.Collection)]
    public class ControllerRuleTests
    {
        private readonly PrinterStandIns printers;

        public ControllerRuleTests(PrinterStandIns printers)
        {
            this.printers = printers;
        }

        private static string TempFile(string extension)
        {
            // Each call gives a new name in the temp folder, so the tests never share a file.
            return Path.Combine(Path.GetTempPath(), "fmu-" + Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void AddFontReportsEachFailureByItsCodeAndSendsByLprWhenThePrinterHasNoRawPort()
        {
            const string address = "127.0.0.33";
            this.printers.Start(address);
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);
            string fonts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts");
            string text = TempFile(".txt"), pfb = TempFile(".pfb"), ttf = TempFile(".ttf");
            File.WriteAllText(text, "not a font");
            // The first segment says it is longer than the file: its names read, but it does not convert.
            byte[] type1 = File.ReadAllBytes(Path.Combine(fonts, "TestType1B.pfb"));
            // A PFB segment starts with a six-byte header whose length field sits at offset 2.
            // Keeping 5 + length bytes ends the file one byte short of the segment, so a segment
            // of 1000 bytes would be cut to 1005 bytes where it needs 1006.
            File.WriteAllBytes(pfb, type1.Take(5 + BitConverter.ToInt32(type1, 2)).ToArray());
            // Without glyf, a TrueType font has no glyphs for PCL format 15 characters; as PostScript it still converts.
            byte[] sans = File.ReadAllBytes(Path.Combine(fonts, "TestSans.ttf"));
            // sans[5] is the low byte of the table count, and the table directory starts at 12
            // with 16 bytes per entry. With 10 tables, the first 172 bytes are searched for
            // "glyf", and the byte at +3 turns the tag into "glyx".
            sans[Encoding.ASCII.GetString(sans, 0, 12 + 16 * sans[5]).IndexOf("glyf") + 3] = (byte)'x';
            File.WriteAllBytes(ttf, sans);
            // Works like Font, but takes any path, sets no FontID and ignores GetFontType's
            // result, because the text file is no font.
            Func<string, FontData.SupportedPDLType, FontData> font = (file, target) =>
            {
                FontData data = new FontData { FontFilePath = WindowsPath(file) };
                root.GetFontType(ref data);
                data.TargetPDLType = target;
                return data;
            };

            Assert.Equal(FontUtility.eFontErrorCode.eFileExtentionNotSupprted, root.AddFont(printer, font(text, FontData.SupportedPDLType.PS)));
            Assert.Equal(FontUtility.eFontErrorCode.eInvalidPSFile, root.AddFont(printer, font(pfb, FontData.SupportedPDLType.PS)));
            // Sent as both, the PCL half fails and only the PostScript font arrives: the send is no success.
            Assert.Equal(FontUtility.eFontErrorCode.eInvalidTTFFile, root.AddFont(printer, font(ttf, FontData.SupportedPDLType.PSANDPCL)));
            // A second PrinterData for the same address, redirected to .97 where nothing answers,
            // so the send fails.
            PrinterData gone = AddPrinter(root, address);
            gone.IPAddress = "127.0.0.97";
            Assert.Equal(FontUtility.eFontErrorCode.eSendFailed, root.AddFont(gone, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS)));
            // Only the PostScript half of the damaged TrueType send reached the printer.
            Assert.Equal(new[] { "PS TestSans-Regular" }, Fonts(root, address, 1));

            // With no raw port recorded, the send has to go by LPR and still succeeds.
            printer.lPort9100 = 0;
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, Font(root, "TestBitmap.sfp", FontData.SupportedPDLType.PCL)));
            Assert.Equal(new[] { "PCL TestBitmap", "PS TestSans-Regular" }, Fonts(root, address, 2));
            File.Delete(text);
            File.Delete(pfb);
            File.Delete(ttf);
        }

        [Fact]
        public void FontListCacheIsDroppedWhenThePrintersFontsChangeOrTheListIsUnusable()
        {
            const string address = "127.0.0.34";
            this.printers.Start(address);
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);
            Assert.True(root.AddPrinter(printer));

            // An empty list is read again each time, and so is one with a blank name; a full one is kept.
            Assert.Empty(root.GetFontList(address));
            // The disk folder is created first, since the printer holds no fonts yet.
            Directory.CreateDirectory(Path.GetDirectoryName(this.printers.DiskFile(address, "0:\\fonts\\x")));
            File.WriteAllText(this.printers.DiskFile(address, "0:\\fonts\\Gothic"), "font");
            Assert.Equal("Gothic", root.GetFontList(address).Single().FontName);
            FontUtility.Cache.RemoveFontList(address);
            FontListData blank = new FontListData();
            ((List<FontData>)blank).Add(new FontData { FontName = " " });
            // A cached list whose only font has a blank name is not trusted: the next GetFontList
            // reads the printer again.
            FontUtility.Cache.AddFontList(address, blank);
            FontListData fonts = root.GetFontList(address);
            Assert.Equal("Gothic", fonts.Single().FontName);
            // A full list is kept. The same object comes back, and the saved printer holds that
            // same object too.
            Assert.Same(fonts, root.GetFontList(address));
            Assert.Same(fonts, printer.FontList);

            string export = TempFile(".exp");
            root.ExportFontListToFile(printer, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS), WindowsPath(export));
            File.Delete(export);
            // Writing an export file changes nothing on the printer, so the cache stays.
            Assert.NotNull(FontUtility.Cache.GetFontList(address));
            root.AddFont(printer, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS));
            Assert.Null(FontUtility.Cache.GetFontList(address));
            // Reloads until both fonts show up.
            Fonts(root, address, 2);
            Assert.Equal(0, root.DeleteFont(address, root.GetFontList(address)[0]));
            Assert.Null(FontUtility.Cache.GetFontList(address));
            // Fills the cache again so the next check proves that RemovePrinter drops it.
            root.GetFontList(address);
            root.RemovePrinter(root.GetPrinterList().IndexOf(printer), address);
            Assert.Null(FontUtility.Cache.GetFontList(address));
            Assert.DoesNotContain(printer, root.GetPrinterList());
        }

        [Fact]
        public void GetFontNamesInFolderOffersOnlyTheFormsThePrinterLacksAndCanTake()
        {
            const string both = "127.0.0.35";
            this.printers.Start(both);
            string folder = Path.Combine(Path.GetTempPath(), "fmu-fonts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts", "TestSans.ttf"), Path.Combine(folder, "TestSans.ttf"));
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, both);
            root.ExportFontListToFile(printer, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS), WindowsPath(Path.Combine(folder, "TestType1.exp")));
            root.AddFont(printer, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PSANDPCL));
            Fonts(root, both, 2);
            printer.FontList = root.GetFontList(both);
            PrinterData pclOnly = AddPrinter(root, Beta);

            // Each file is reduced to "type exists conversion" in ordinal order.
            // GetFontNamesInFolder takes the printer by ref, here the lambda's own parameter.
            Func<PrinterData, string[]> offered = p => root.GetFontNamesInFolder(WindowsPath(folder), ref p)
                .Select(f => f.FontType + " " + f.IsExist + " " + f.TTFSupportedConversion).OrderBy(s => s, StringComparer.Ordinal).ToArray();

            // Both forms of the TrueType font are on the first printer already.
            Assert.Equal(new[] { "EXP False None", "TTF True None" }, offered(printer));
            // The second takes PCL only: the TrueType font goes as PCL, the PostScript job not at all.
            Assert.Equal(new[] { "EXP True None", "TTF False PCL" }, offered(pclOnly));
            Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData("127.0.0.40", "Obrefen VersaLink C400", "1.3.6.1.4.1.253.8.62.1.34.4.1.1.1", "", "PS False PCL True HDD False LowEnd False")]
        [InlineData("127.0.0.41", "Obrefen VersaLink B400", "1.3.6.1.4.1.253.8.62.1.34.1.1.1.1", "flash", "PS True PCL True HDD True LowEnd False")]
        [InlineData("127.0.0.42", "Obrefen Phaser 6510", "1.3.6.1.4.1.253.8.62.1.19.4.40.1.1", "disk", "PS False PCL True HDD True LowEnd False")]
        [InlineData("127.0.0.43", "Obrefen Phaser 6600N", "1.3.6.1.4.1.253.8.62.1.19.4.37.1.1", "ramdisk", "PS False PCL False HDD False LowEnd True")]
        public void FoundPrintersLanguagesDiskAndRamDownloadFollowTheirStorageAndModel(string address, string product, string sysObjId, string storage, string expected)
        {
            // Starts a printer with the given product, sysObjId and storage. It is stopped right
            // after the add, so the expected values come from the add alone.
            this.printers.Start(address, "--product", product, "--sysobjid", sysObjId, "--storage", storage);
            PrinterData printer = AddPrinter(NewRoot(), address);
            this.printers.Stop(address);

            // Joins the four rule results in a fixed order, which matches each row's expected
            // string.
            Assert.Equal(expected, "PS " + printer.PSSupport + " PCL " + printer.PCLSupport + " HDD " + printer.HDDSupport + " LowEnd " + printer.isLowEndDevice());
        }
    }
}
