/*
 * Tests for ExcelControl. Each test makes a blank .xlsx, writes through SetValueToCellRange,
 * OverwriteValueToCellRange, sheet, merge and formatting calls, and then checks the saved parts
 * with Files.Part and Files.Values. Reads through the book itself (GetSheetName, GetCellListExcel)
 * return null until OpenPackage has been called, so those tests open the package first, and most
 * wrap it in a using block. Cell types used here are 0 for text, stored in the shared strings
 * part, and 1 for numbers. Row and cell order in sheetData is checked after each write.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using OXMLControl.Excel;
using Xunit;

namespace OXMLControl.Tests
{
    public class ExcelControlTests
    {
        const string Sheet1 = "/xl/worksheets/sheet1.xml";

        /// <summary>
        /// In these tests type 0 ends up as a shared-string cell (t="s") and type 1 as a number. A
        /// height above zero becomes the row's ht with customHeight set.
        /// </summary>
        static ExcelCell Cell(int type, string value, string formula = null, double height = 0)
        {
            ExcelCell cell = new ExcelCell();
            cell.type = type;
            cell.value = value;
            cell.formula = formula;
            cell.height = height;
            return cell;
        }

        static ExcelControl NewBook()
        {
            ExcelControl book = new ExcelControl(Files.TempPath(".xlsx"));
            Assert.True(book.CreateBlankXlsxFile());
            return book;
        }

        /// <summary>
        /// Loads the part from the file on disk, so it only sees what the book has already saved.
        /// </summary>
        static XmlDocument Sheet(ExcelControl book, string part = Sheet1)
        {
            return Files.Part(book.GetFileName(0), part);
        }

        [Fact]
        public void WritesAndReadsBackSheetsAndStrings()
        {
            ExcelControl book = NewBook();
            Assert.True(book.SetValueToCellRange("Sheet1", "A1", new ExcelCell[,] { { Cell(0, "name"), Cell(1, "3") } }));
            Assert.True(book.AddWorkSheet("Second", 2));
            Assert.True(book.SetValueToCellRange("Second", "B2", new ExcelCell[,] { { Cell(0, "other") } }));

            XmlDocument workbook = Files.Part(book.GetFileName(0), "/xl/workbook.xml");
            // The new sheet is second in the list with sheetId 2. Its rId5 follows the
            // relationships the blank workbook already holds on workbook.xml.
            Assert.Equal("Second,2,rId5", Files.Values(workbook, "//w:sheet[2]/@name|//w:sheet[2]/@sheetId|//w:sheet[2]/@r:id"));
            using (book)
            {
                Assert.True(book.OpenPackage());
                Assert.Equal("Second", book.GetSheetName(1));
                Assert.Equal("Sheet1", book.GetSheetName(0));
                // An empty sheet name lists all sheets in order, as DictionaryEntry pairs of
                // reference and text. B1 holds the number 3 and is not listed, so only text cells
                // are expected.
                ArrayList all = book.GetCellListExcel("");
                Assert.Equal(new object[] { new DictionaryEntry("A1", "name"), new DictionaryEntry("B2", "other") }, all.ToArray());
                Assert.Single(book.GetCellListExcel("Second"));
            }
        }

        class SheetParts : ExcelControl
        {
            public SheetParts(string fileName) : base(fileName) { }
            /// <summary>
            /// Exposes the protected GetWorkSheetPart so the test can call it.
            /// </summary>
            public WorksheetPart Part(string sheetName) { return GetWorkSheetPart(sheetName); }
        }

        [Fact]
        public void AWorksheetPartIsUsableWhileThePackageIsOpen()
        {
            // Opens a file that another book wrote. Until OpenPackage is called, Part returns null
            // even for a sheet that exists.
            SheetParts book = new SheetParts(NewBook().GetFileName(0));
            Assert.Null(book.Part("Sheet1"));
            using (book)
            {
                Assert.True(book.OpenPackage());
                Assert.Null(book.Part("Nope"));
                XmlDocument sheet = new XmlDocument();
                // The part's stream can be read only while the package is open, which is why this
                // sits inside the using block.
                sheet.Load(book.Part("Sheet1").GetStream());
                Assert.Equal("worksheet", sheet.DocumentElement.LocalName);
            }
        }

        [Fact]
        public void CreatesAWorkbookFromGivenBytes()
        {
            byte[] bytes = File.ReadAllBytes(NewBook().GetFileName(0));
            ExcelControl book = new ExcelControl(Files.TempPath(".xlsx"));
            Assert.True(book.CreateBlankXlsxFile(bytes));
            Assert.Equal(bytes, File.ReadAllBytes(book.GetFileName(0)));
            // TempPath("") is a fresh directory name that was never created, so writing a.xlsx
            // inside it must throw exactly System.Exception.
            Assert.Throws<Exception>(() => new ExcelControl(Path.Combine(Files.TempPath(""), "a.xlsx")).CreateBlankXlsxFile());
        }

        [Fact]
        public void RenamesASheet()
        {
            ExcelControl book = NewBook();
            Assert.True(book.ChangeSheetName("Sheet1", "Data"));
            // After the rename "Sheet1" no longer exists, so a second rename from it returns
            // false.
            Assert.False(book.ChangeSheetName("Sheet1", "Other"));
            book.OpenPackage();
            Assert.Equal("Data", book.GetSheetName(0));
            book.ClosePackage();
        }

        [Fact]
        public void ConvertsColumnNumbersAndLetters()
        {
            // Base-26 columns with no zero digit: 27 is AA (26 + 1), 702 is ZZ (26·26 + 26), 703
            // is AAA, and 16384 (XFD) is the last column. The reverse conversion is checked with
            // lowercase letters.
            int[] numbers = { 1, 26, 27, 702, 703, 1378, 16384 };
            string[] letters = { "A", "Z", "AA", "ZZ", "AAA", "AZZ", "XFD" };
            for (int i = 0; i < numbers.Length; i++)
            {
                Assert.Equal(letters[i], ExcelControl.ConvertNumberToA1Formula(numbers[i]));
                Assert.Equal(numbers[i], ExcelControl.ConvertA1FormulaToNumber(letters[i].ToLower()));
            }
            // One past XFD gives null, and four letters or an empty string give -1.
            Assert.Null(ExcelControl.ConvertNumberToA1Formula(16385));
            Assert.Equal(-1, ExcelControl.ConvertA1FormulaToNumber("AAAA"));
            Assert.Equal(-1, ExcelControl.ConvertA1FormulaToNumber(""));
        }

        [Fact]
        public void SetValueWritesStringsNumbersFormulasAndHeights()
        {
            ExcelControl book = NewBook();
            // The grid is placed with its top-left at B3, so row one covers B3:D3 and row two
            // covers B4:D4.
            ExcelCell[,] cells = {
                { Cell(0, "name"), Cell(1, "1.5"), Cell(1, "", "B1*2") },
                { Cell(0, "next", null, 20), Cell(1, "abc"), Cell(1, "NaN", "A1") }
            };
            Assert.True(book.SetValueToCellRange("Sheet1", "B3", cells));
            XmlDocument sheet = Sheet(book);
            Assert.Equal("3,4", Files.Values(sheet, "//w:row/@r"));
            Assert.Equal("B3,C3,D3", Files.Values(sheet, "//w:row[@r='3']/w:c/@r"));
            // B3 is a shared-string cell whose value is string index 0, the first text written.
            Assert.Equal("s,0", Files.Values(sheet, "//w:c[@r='B3']/@t|//w:c[@r='B3']/w:v"));
            Assert.Equal("1.5", Files.Values(sheet, "//w:c[@r='C3']/w:v"));
            // The element text is only the formula, so a formula cell with an empty value gets no
            // v element.
            Assert.Equal("B1*2", Files.Values(sheet, "//w:c[@r='D3']"));
            // a number cell that holds no number and no formula is left out; NaN with a formula is an error
            Assert.Equal("B4,D4", Files.Values(sheet, "//w:row[@r='4']/w:c/@r"));
            Assert.Equal("e,A1,#DIV/0!", Files.Values(sheet, "//w:c[@r='D4']/@t|//w:c[@r='D4']/*"));
            // A height of 20 on any cell of the second grid row sets ht="20" and customHeight="1"
            // on row 4.
            Assert.Equal("20,1", Files.Values(sheet, "//w:row[@r='4']/@ht|//w:row[@r='4']/@customHeight"));
            XmlDocument strings = Files.Part(book.GetFileName(0), "/xl/sharedStrings.xml");
            // Both count and uniqueCount are 2, for the two texts in order.
            Assert.Equal("2,2,name,next", Files.Values(strings, "/w:sst/@count|/w:sst/@uniqueCount|//w:t"));
            // an existing row stays where it is and takes a cell in column order; a new row goes before the rows below it
            Assert.True(book.SetValueToCellRange("Sheet1", "A3", new ExcelCell[,] { { Cell(1, "5") } }));
            Assert.True(book.SetValueToCellRange("Sheet1", "A1", new ExcelCell[,] { { Cell(1, "1") } }));
            sheet = Sheet(book);
            // Row 1 is inserted ahead of the existing row 3, and row 3 takes A3 ahead of its B3.
            Assert.Equal("1,3,4", Files.Values(sheet, "//w:row/@r"));
            Assert.Equal("A3,B3,C3,D3", Files.Values(sheet, "//w:row[@r='3']/w:c/@r"));
        }

        [Fact]
        public void WritesCellsIntoAWorkbookWithoutStrings()
        {
            ExcelControl book = NewBook();
            // Removes the shared strings part and its relationship, so the following writes must
            // work on a workbook that starts without one.
            using (Package package = Package.Open(book.GetFileName(0)))
            {
                PackagePart workbook = package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative));
                // The relationship type is the r namespace followed by "/sharedStrings". The first
                // relationship of that type is deleted before its part.
                workbook.DeleteRelationship(workbook.GetRelationshipsByType(Files.Ns.LookupNamespace("r") + "/sharedStrings").First().Id);
                package.DeletePart(new Uri("/xl/sharedStrings.xml", UriKind.Relative));
            }
            Assert.True(book.SetValueToCellRange("Sheet1", "A1", new ExcelCell[,] { { Cell(0, "name"), Cell(1, "2") } }));
            Assert.True(book.OverwriteValueToCellRange("Sheet1", "A2", new ExcelCell[,] { { Cell(0, "next") } }));
            using (book)
            {
                book.OpenPackage();
                // Both texts can be read back, whether they went in through SetValueToCellRange or
                // through OverwriteValueToCellRange.
                Assert.Equal(new object[] { new DictionaryEntry("A1", "name"), new DictionaryEntry("A2", "next") }, book.GetCellListExcel("Sheet1").ToArray());
            }
        }

        [Fact]
        public void OverwriteReplacesCellsAndInsertsRowsAndCellsInOrder()
        {
            ExcelControl book = NewBook();
            book.SetValueToCellRange("Sheet1", "A1", new ExcelCell[,] { { Cell(1, "1"), Cell(1, "2") } });
            book.SetValueToCellRange("Sheet1", "C3", new ExcelCell[,] { { Cell(1, "3") } });
            book.SetValueToCellRange("Sheet1", "A2", new ExcelCell[,] { { Cell(0, "text") } });
            // A default ExcelCell leaves the cell under it as it was. Here A1 keeps 1, B1 becomes
            // 7 and C1 becomes the text "new".
            ExcelCell[,] cells = {
                { new ExcelCell(), Cell(1, "7"), Cell(0, "new") },
                { Cell(1, "8"), new ExcelCell(), new ExcelCell() },
                { Cell(1, "9", null, 30), new ExcelCell(), new ExcelCell() }
            };
            Assert.True(book.OverwriteValueToCellRange("Sheet1", "A1", cells));
            XmlDocument sheet = Sheet(book);
            Assert.Equal("1,2,3", Files.Values(sheet, "//w:row/@r"));
            Assert.Equal("A1,B1,C1", Files.Values(sheet, "//w:row[@r='1']/w:c/@r"));
            // C1's value is 1 because "new" is the second shared string; "text" in A2 took index
            // 0.
            Assert.Equal("1,7,1", Files.Values(sheet, "//w:row[@r='1']/w:c/w:v"));
            // A3 is new and is inserted before the existing C3.
            Assert.Equal("A3,C3", Files.Values(sheet, "//w:row[@r='3']/w:c/@r"));
            // a text cell that becomes a number loses its string type
            Assert.Equal("8", Files.Values(sheet, "//w:c[@r='A2']/@t|//w:c[@r='A2']/w:v"));
            // Row 3 gets the height 30 that its first cell carried.
            Assert.Equal("30", Files.Values(sheet, "//w:row[@r='3']/@ht"));
        }

        [Fact]
        public void CancelStopsWritingCells()
        {
            ExcelControl book = NewBook();
            // With Cancel set, both write methods return false and the sheet gets no cells.
            book.Cancel = true;
            Assert.False(book.SetValueToCellRange("Sheet1", "A1", new ExcelCell[,] { { Cell(1, "1") } }));
            Assert.False(book.OverwriteValueToCellRange("Sheet1", "A1", new ExcelCell[,] { { Cell(1, "1") } }));
            Assert.Equal("", Files.Values(Sheet(book), "//w:c/@r"));
        }

        [Fact]
        public void MergesCellsAfterTheSheetData()
        {
            ExcelControl book = NewBook();
            Assert.True(book.SetMargeCell("Sheet1", "A4", "C4"));
            Assert.True(book.SetMargeCell("Sheet1", "A5", "B5"));
            Assert.False(book.SetMargeCell("Nope", "A1", "B1"));
            XmlDocument sheet = Sheet(book);
            // mergeCells is expected directly after sheetData, with its count kept equal to the
            // number of merged ranges.
            Assert.Equal("mergeCells", sheet.SelectSingleNode("//w:sheetData", Files.Ns).NextSibling.LocalName);
            Assert.Equal("2,A4:C4,A5:B5", Files.Values(sheet, "//w:mergeCells/@count|//w:mergeCell/@ref"));
        }

        [Fact]
        public void SetsTheConditionalFormattingRange()
        {
            ExcelControl blank = NewBook();
            // The blank workbook has no conditionalFormatting element, so there is nothing to
            // update and the call returns false.
            Assert.False(blank.SetConditionalFormattingRange("Sheet1", "A1", "B2"));
            using (Package package = Package.Open(blank.GetFileName(0)))
            {
                PackagePart part = package.GetPart(new Uri(Sheet1, UriKind.Relative));
                XmlDocument sheet = new XmlDocument();
                sheet.Load(part.GetStream());
                // The namespace is declared on the added element so that it lands in the
                // spreadsheet namespace and matches the w: queries.
                sheet.DocumentElement.InnerXml += "<conditionalFormatting sqref=\"A1\" xmlns=\"" + Files.Ns.LookupNamespace("w")
                    + "\"><cfRule type=\"cellIs\" priority=\"1\" operator=\"greaterThan\"><formula>5</formula></cfRule></conditionalFormatting>";
                // FileMode.Create truncates the part before the edited sheet is saved into it.
                sheet.Save(part.GetStream(FileMode.Create));
            }
            ExcelControl book = new ExcelControl(Files.TempPath(".xlsx"));
            // A second book is built from the edited bytes, since the blank book's file was
            // changed outside ExcelControl.
            book.CreateBlankXlsxFile(File.ReadAllBytes(blank.GetFileName(0)));
            Assert.True(book.SetConditionalFormattingRange("Sheet1", "A1", "C9"));
            // The existing sqref "A1" is replaced by the whole given range.
            Assert.Equal("A1:C9", Files.Values(Sheet(book), "//w:conditionalFormatting/@sqref"));
        }

        [Fact]
        public void WithoutAnOpenPackageNoSheetIsRead()
        {
            ExcelControl book = NewBook();
            // Without OpenPackage both readers return null rather than throwing.
            Assert.Null(book.GetSheetName(0));
            Assert.Null(book.GetCellListExcel(""));
        }

        [Fact]
        public void DebugLogAppends()
        {
            string log = Files.TempPath(".log");
            // The workbook path is never created; debug_log only writes to the log path it is
            // given.
            ExcelControl book = new ExcelControl("a.xlsx");
            book.debug_log(log, "one ");
            book.debug_log(log, "two");
            // Each call appends its text as it is, with no separator or line break.
            Assert.Equal("one two", File.ReadAllText(log));
        }
    }
}
