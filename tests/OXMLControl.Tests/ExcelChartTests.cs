/*
 * Tests for ExcelChart that build a blank workbook, add a drawings part to a sheet and then chart
 * parts through it, and read the saved package back with the Files helpers. Each part is reached
 * by following relationships: from the sheet to the drawing, and from the drawing's frame r:ids to
 * each chart. The blank drawings part has to exist before CreateDrawingsPart is called. The shared
 * Info data has a blank middle row and a NaN value, so the assertions also pin down how gaps are
 * handled.
 */
using System;
using System.Xml;
using OXMLControl.Excel;
using Xunit;

namespace OXMLControl.Tests
{
    public class ExcelChartTests
    {
        static ExcelChart NewChart()
        {
            ExcelChart chart = new ExcelChart(Files.TempPath(".xlsx"));
            chart.CreateBlankXlsxFile();
            return chart;
        }

        /// <summary>
        /// Builds an anchor from column 0, row 0 to column 8, row 8 with zero offsets. The id
        /// becomes the frame's cNvPr id (DrawsABarAndALineChart expects "2,3") and rid is the
        /// relationship id the frame is given.
        /// </summary>
        static ExcelChart.DrawingInfo Place(string id, string rid)
        {
            ExcelChart.DrawingInfo place = new ExcelChart.DrawingInfo();
            place.validdata = true;
            place.fromCol = place.fromRow = place.fromColOff = place.fromRowOff = "0";
            place.toCol = place.toRow = "8";
            place.toColOff = place.toRowOff = "0";
            place.id = id;
            place.name = "Chart " + id;
            place.rid = rid;
            return place;
        }

        /// <summary>
        /// Three rows whose middle entry is blank in every array, and a "NaN" in the last row. The
        /// tests expect the blank row to produce no series and the NaN to be written as an empty
        /// value.
        /// </summary>
        static ExcelChart.ChartInfo Info(int type, string title)
        {
            ExcelChart.ChartInfo info = new ExcelChart.ChartInfo();
            info.type = type;
            info.title = title;
            info.rowName = new string[] { "Apple", "", "Pear" };
            info.rowNameRef = new string[] { "Sheet1!$A$2", "", "Sheet1!$A$4" };
            info.colName = new string[] { "Jan", "Feb" };
            info.colNameRef = "Sheet1!$B$1:$C$1";
            info.value = new string[,] { { "10", "20" }, { "", "" }, { "5", "NaN" } };
            info.valueRef = new string[] { "Sheet1!$B$2:$C$2", "", "Sheet1!$B$4:$C$4" };
            return info;
        }

        [Fact]
        public void BlankDrawingsPartOnlyOnce()
        {
            ExcelChart chart = NewChart();
            string path = chart.GetFileName(0);
            // An unknown sheet name gives false rather than an exception.
            Assert.False(chart.CreateBlankDrawingsPart("Nope", "rId1"));
            Assert.True(chart.CreateBlankDrawingsPart("Sheet1", "rId1"));
            // Reads the drawing relationship id from the sheet's drawing element and resolves it,
            // so the check does not depend on which id the code chose.
            string rid = Files.Values(Files.Part(path, "/xl/worksheets/sheet1.xml"), "//w:drawing/@r:id");
            string drawing = Files.Target(path, "/xl/worksheets/sheet1.xml", rid);
            Assert.NotNull(Files.Part(path, drawing).SelectSingleNode("/xdr:wsDr", Files.Ns));
            // xUnit's Assert.Throws needs exactly System.Exception, so a second drawings part on
            // the same sheet must fail with that type and not a subclass.
            Assert.Throws<Exception>(() => chart.CreateBlankDrawingsPart("Sheet1", "rId2"));
        }

        [Fact]
        public void DrawsABarAndALineChart()
        {
            ExcelChart chart = NewChart();
            string path = chart.GetFileName(0);
            // With no placements and no charts there is nothing to draw, and the call returns
            // false.
            Assert.False(chart.CreateDrawingsPart("Sheet1", new ExcelChart.DrawingInfo[0], new ExcelChart.ChartInfo[0]));
            chart.CreateBlankDrawingsPart("Sheet1", "rId1");
            ExcelChart.ChartInfo line = Info(OXMLDefinesExcel.ChartType.line, "Line");
            line.max = "30";
            line.min = "5";
            line.colorChanged = true;
            line.labelViewed = true;
            line.color = new string[] { "FF0000", "", "00FF00" };
            Assert.True(chart.CreateDrawingsPart("Sheet1", new ExcelChart.DrawingInfo[] { Place("2", "rId1"), Place("3", "rId2") },
                new ExcelChart.ChartInfo[] { Info(OXMLDefinesExcel.ChartType.bar, "Bar"), line }));

            string drawing = "/xl/drawings/drawing1.xml";
            XmlDocument frames = Files.Part(path, drawing);
            // Each frame's id comes from its Place id, in the order the DrawingInfo array gives
            // them.
            Assert.Equal("2,3", Files.Values(frames, "//xdr:graphicFrame/xdr:nvGraphicFramePr/xdr:cNvPr/@id"));
            string[] rids = Files.Values(frames, "//xdr:graphicFrame//c:chart/@r:id").Split(',');
            Assert.Equal(2, rids.Length);

            XmlDocument bar = Files.Part(path, Files.Target(path, drawing, rids[0]));
            Assert.Equal("Bar", Files.Values(bar, "//c:title//a:t"));
            // The blank middle row gives no series, but idx keeps each row's own index: Apple is 0
            // and Pear is 2, not 1.
            Assert.Equal("Apple,Pear", Files.Values(bar, "//c:barChart/c:ser/c:tx//c:v"));
            Assert.Equal("0,2", Files.Values(bar, "//c:barChart/c:ser/c:idx/@val"));
            // the series come before the axis ids
            Assert.Equal("ser", bar.SelectSingleNode("//c:barChart/c:axId", Files.Ns).PreviousSibling.LocalName);
            Assert.Equal("Jan,Feb", Files.Values(bar, "//c:ser[1]/c:cat//c:v"));
            // The second series is Pear. Its val holds the formula reference, then the value "5",
            // then an empty value where the data said "NaN", so the joined text ends with a comma.
            Assert.Equal("Sheet1!$B$4:$C$4,5,", Files.Values(bar, "//c:ser[2]/c:val//c:f|//c:ser[2]/c:val//c:v"));

            XmlDocument lines = Files.Part(path, Files.Target(path, drawing, rids[1]));
            Assert.Equal("Line", Files.Values(lines, "//c:title//a:t"));
            Assert.Equal("10,20", Files.Values(lines, "//c:lineChart/c:ser[1]/c:val//c:v"));
            Assert.Equal("ser", lines.SelectSingleNode("//c:lineChart/c:axId", Files.Ns).PreviousSibling.LocalName);
            // The union is returned in document order, so "30,5" also means max comes before min
            // inside the scaling element.
            Assert.Equal("30,5", Files.Values(lines, "//c:valAx/c:scaling/c:max/@val|//c:valAx/c:scaling/c:min/@val"));
            // The second series takes color[2] ("00FF00"), the entry for its own row, since the
            // blank row between is skipped. showVal is "1" because labelViewed is set.
            Assert.Equal("00FF00,1", Files.Values(lines, "//c:ser[2]/c:spPr/a:ln//a:srgbClr/@val|//c:ser[2]/c:dLbls/c:showVal/@val"));
        }

        [Fact]
        public void SampleChartPart()
        {
            ExcelChart chart = NewChart();
            string path = chart.GetFileName(0);
            // Writes a ready-made sample chart. Both the sheet's drawing relationship and the
            // drawing's chart relationship are expected to be rId1.
            Assert.True(chart.CreateBlankChartPartTest("Sheet1", "rId1"));
            string drawing = Files.Target(path, "/xl/worksheets/sheet1.xml", "rId1");
            XmlDocument sample = Files.Part(path, Files.Target(path, drawing, "rId1"));
            Assert.Equal("10,50,100", Files.Values(sample, "//c:barChart/c:ser/c:val//c:v"));
        }
    }
}
