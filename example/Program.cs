/*
 * Reads or writes an Office file named by the single command-line argument, choosing the path by
 * the file type that OXMLControl reports. For a workbook path it builds a new workbook: a blank
 * package, then one added style, a five-row table, a merged title and a bar chart, before it
 * reopens the package and prints the cells back. For a presentation it swaps in a PPTControl. Any
 * other known type is opened and printed as a document. Exit codes are 2 for bad usage, 1 for an
 * unreadable file, and 0 otherwise.
 */
using System;
using System.Collections;
using System.IO;
using OXMLControl.Excel;
using OXMLControl.PPT;

namespace OXMLControl.Example
{
    /// <summary>
    /// Makes a workbook (.xlsx), or prints what a document (.docx) or a presentation (.pptx) holds.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// In the table below, type 0 goes with text labels and empty cells, and type 1 with
        /// numbers and the formula.
        /// </summary>
        static ExcelCell Cell(int type, string value, string formula, int style)
        {
            ExcelCell cell = new ExcelCell();
            cell.type = type;
            cell.value = value;
            cell.formula = formula;
            cell.style = style;
            return cell;
        }

        static void MakeWorkbook(string path)
        {
            ExcelChart book = new ExcelChart(path);
            // The blank package has to exist before any of the style, cell or chart calls below
            // touch it.
            book.CreateBlankXlsxFile();

            ExcelStyle.StyleFont font = new ExcelStyle.StyleFont();
            font.b = true;
            font.name = "Calibri";
            ExcelStyle.StyleBorder border = new ExcelStyle.StyleBorder();
            border.bottom = OXMLDefinesExcel.ST_BorderStyle.thin;
            ExcelStyle.StyleFill fill = new ExcelStyle.StyleFill();
            fill.patternType = OXMLDefinesExcel.ST_PatternType.solid;
            fill.colorStyle = OXMLDefinesExcel.CT_Color.rgb;
            fill.colorValue = "FFDDEBF7";
            // A second object on the same path adds font, border and fill as one style; the
            // returned index marks the header row, while other cells use style 0.
            int header = new ExcelStyle(path).AddStyleSettingsToStylePart(font, border, fill);
            Console.WriteLine("header style: " + header);

            // table[0,0] lands on A1, so row r, column c goes to the cell r+1 rows down and c
            // across; for example table[4,1] becomes B5, and its formula adds B3 and B4 (10 + 5 =
            // 15).
            ExcelCell[,] table = new ExcelCell[,] {
                { Cell(0, "Fruit sales", null, 0), Cell(0, null, null, 0), Cell(0, null, null, 0) },
                { Cell(0, "Fruit", null, header), Cell(0, "Jan", null, header), Cell(0, "Feb", null, header) },
                { Cell(0, "Apple", null, 0), Cell(1, "10", null, 0), Cell(1, "20", null, 0) },
                { Cell(0, "Pear", null, 0), Cell(1, "5", null, 0), Cell(1, "15", null, 0) },
                { Cell(0, "Jan total", null, 0), Cell(1, null, "SUM(B3:B4)", 0), Cell(0, null, null, 0) }
            };
            Console.WriteLine("table: " + book.SetValueToCellRange("Sheet1", "A1", table));
            // The title spans A1 to C1; the two empty cells in the table's first row fill out that
            // merged range.
            Console.WriteLine("merge: " + book.SetMargeCell("Sheet1", "A1", "C1"));

            // The rid here must match the "rId1" passed to CreateBlankDrawingsPart below, which
            // ties the anchor to that drawing.
            ExcelChart.DrawingInfo place = new ExcelChart.DrawingInfo();
            place.validdata = true;
            place.fromCol = "4";
            place.fromColOff = "0";
            place.fromRow = "1";
            place.fromRowOff = "0";
            place.toCol = "10";
            place.toColOff = "0";
            place.toRow = "16";
            place.toRowOff = "0";
            place.id = "2";
            place.name = "Chart 1";
            place.rid = "rId1";
            // Each series pairs a rowName with a row of values, and each reference points at the
            // cells the table filled; for example value[0] is {10, 20}, the same numbers as in
            // Sheet1!$B$3:$C$3.
            ExcelChart.ChartInfo chart = new ExcelChart.ChartInfo();
            chart.validdata = true;
            chart.type = OXMLDefinesExcel.ChartType.bar;
            chart.title = "Fruit sales";
            chart.rowName = new string[] { "Apple", "Pear" };
            chart.rowNameRef = new string[] { "Sheet1!$A$3", "Sheet1!$A$4" };
            chart.colName = new string[] { "Jan", "Feb" };
            chart.colNameRef = "Sheet1!$B$2:$C$2";
            chart.value = new string[,] { { "10", "20" }, { "5", "15" } };
            chart.valueRef = new string[] { "Sheet1!$B$3:$C$3", "Sheet1!$B$4:$C$4" };
            // The blank drawing part is made first, and then CreateDrawingsPart places the chart
            // in it.
            Console.WriteLine("drawing: " + book.CreateBlankDrawingsPart("Sheet1", "rId1"));
            Console.WriteLine("chart: " + book.CreateDrawingsPart("Sheet1", new ExcelChart.DrawingInfo[] { place }, new ExcelChart.ChartInfo[] { chart }));

            // The package is opened only after all writing is done, so the cell list printed below
            // shows what was saved.
            book.OpenPackage();
            Console.WriteLine("sheet: " + book.GetSheetName(0));
            foreach (DictionaryEntry cell in book.GetCellListExcel("Sheet1"))
            {
                Console.WriteLine(cell.Key + ": " + cell.Value);
            }
            book.Dispose();
        }

        static void PrintDocument(OXMLControl document)
        {
            int count = document.GetParagraphCount();
            Console.WriteLine("Heading 1 paragraphs: " + count);
            for (int i = 0; i < count; i++)
            {
                Console.WriteLine("[" + document.GetParagraphTitle(i) + "]");
                Console.WriteLine(document.GetParagraphText(i));
            }
            Console.WriteLine("title: " + document.GetCoreFilePropaties(OXMLDefines.Properties.Title));
            Console.WriteLine("creator: " + document.GetCoreFilePropaties(OXMLDefines.Properties.Creator));
        }

        /// <summary>
        /// The text and note lists are indexed together, so notes must hold at least as many
        /// entries as texts. Slide text is written without an added line break.
        /// </summary>
        static void PrintPresentation(PPTControl presentation)
        {
            Console.WriteLine("slides: " + presentation.GetSlideCount());
            ArrayList texts = presentation.GetSlideTextList();
            ArrayList notes = presentation.GetSlideNoteList();
            for (int i = 0; i < texts.Count; i++)
            {
                Console.WriteLine("slide " + (i + 1) + ":");
                Console.Write(texts[i]);
                Console.WriteLine("note: " + notes[i].ToString().Trim());
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Example FILE.xlsx|FILE.docx|FILE.pptx");
                return 2;
            }
            string path = args[0];
            // This first object only detects the type. In the workbook branch it is never opened,
            // and for a presentation it is replaced so that the slide methods are available.
            OXMLControl file = new OXMLControl(path);
            if (file.FileType == OXMLDefines.FileType.Excel)
            {
                MakeWorkbook(path);
                return 0;
            }
            if (file.FileType == OXMLDefines.FileType.PPT)
            {
                file = new PPTControl(path);
            }
            // OpenPackage is tried only when the type is known, because the || short-circuits on
            // None.
            if (file.FileType == OXMLDefines.FileType.None || !file.OpenPackage())
            {
                Console.WriteLine("cannot read " + path + ": give an existing .docx or .pptx, or a .xlsx to make");
                return 1;
            }
            // The using disposes the file after printing; the failure branch returns before
            // reaching it.
            using (file)
            {
                if (file is PPTControl)
                {
                    PrintPresentation((PPTControl)file);
                }
                else
                {
                    PrintDocument(file);
                }
            }
            return 0;
        }
    }
}
