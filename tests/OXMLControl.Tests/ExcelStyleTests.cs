/*
 * Tests for ExcelStyle's additions to the styles part of a blank workbook: fonts, borders, fills
 * and cell formats. Each Add call returns the index of the new entry or -1. The index equals the
 * entry's position, so it follows the entries the blank workbook already has. Results are read
 * back from /xl/styles.xml with XPath.
 */
using System.Xml;
using OXMLControl.Excel;
using Xunit;

namespace OXMLControl.Tests
{
    public class ExcelStyleTests
    {
        static ExcelStyle NewStyle()
        {
            ExcelStyle style = new ExcelStyle(Files.TempPath(".xlsx"));
            style.CreateBlankXlsxFile();
            return style;
        }

        static XmlDocument Styles(ExcelStyle style)
        {
            return Files.Part(style.GetFileName(0), "/xl/styles.xml");
        }

        static ExcelStyle.StyleFill Fill(string pattern, string color)
        {
            ExcelStyle.StyleFill fill = new ExcelStyle.StyleFill();
            fill.patternType = pattern;
            // A fill without a colour gets an empty colour style as well, which is what
            // AFillNeedsAPatternAndAColour relies on.
            fill.colorStyle = color == "" ? "" : OXMLDefinesExcel.CT_Color.rgb;
            fill.colorValue = color;
            return fill;
        }

        [Fact]
        public void AddsFontsBordersFillsAndCellFormats()
        {
            ExcelStyle style = NewStyle();
            ExcelStyle.StyleFont font = new ExcelStyle.StyleFont();
            font.b = true;
            font.i = true;
            font.name = "Arial";
            font.sz = 14;
            font.u = OXMLDefinesExcel.ST_UnderlineValues.single;
            font.colorStyle = OXMLDefinesExcel.CT_Color.theme;
            font.colorValue = "1";
            // The blank workbook already has one font at index 0, so the new one gets index 1 and
            // the fonts count becomes 2.
            Assert.Equal(1, style.AddFontToStylePart(font));
            ExcelStyle.StyleBorder border = new ExcelStyle.StyleBorder();
            border.diagonalUp = true;
            border.left = OXMLDefinesExcel.ST_BorderStyle.thin;
            border.leftColorStyle = OXMLDefinesExcel.CT_Color.indexed;
            border.leftColorValue = "64";
            border.right = OXMLDefinesExcel.ST_BorderStyle.dastDot;
            border.bottom = OXMLDefinesExcel.ST_BorderStyle.thick;
            Assert.Equal(1, style.AddBorderToStylePart(border));
            // The blank workbook has two fills (index 0 and 1), so the new fills get indexes 2 and
            // 3.
            Assert.Equal(2, style.AddFillToStylePart(Fill("solid", "FFFF0000")));
            Assert.Equal(3, style.AddFillToStylePart(Fill("lightGray", "FF00FF00")));
            ExcelStyle.StyleXf xf = new ExcelStyle.StyleXf();
            xf.fontId = 1;
            xf.applyFont = true;
            xf.alignmentStyle = OXMLDefinesExcel.CT_CellAlignment.horizontal;
            xf.alignmentValue = OXMLDefinesExcel.ST_HorizontalAlignment.center;
            xf.protectionLocked = true;
            Assert.Equal(1, style.AddCellXfToStylePart(xf));

            XmlDocument styles = Styles(style);
            // b, i, color and u as set, beside charset, family, name, scheme and sz
            Assert.Equal(9, styles.SelectNodes("//w:font[2]/*", Files.Ns).Count);
            // The theme colour "1" is written as a theme attribute, and the underline as u
            // val="single".
            Assert.Equal("2,1,Arial,14,single", Files.Values(styles, "//w:fonts/@count|//w:font[2]/w:color/@theme|//w:font[2]/w:name/@val|//w:font[2]/w:sz/@val|//w:font[2]/w:u/@val"));
            Assert.Equal("2,1,thin,64,dashDot,thick", Files.Values(styles, "//w:borders/@count|//w:border[2]/@diagonalUp|//w:border[2]/w:left/@style|//w:border[2]/w:left/w:color/@indexed|//w:border[2]/w:right/@style|//w:border[2]/w:bottom/@style"));
            // The solid fill's colour is written as fgColor and the lightGray fill's colour as
            // bgColor.
            Assert.Equal("4,FFFF0000,FF00FF00", Files.Values(styles, "//w:fills/@count|//w:fill[3]/w:patternFill/w:fgColor/@rgb|//w:fill[4]/w:patternFill/w:bgColor/@rgb"));
            // Booleans are written as "1": applyFont on the xf and locked on its protection child.
            Assert.Equal("2,1,1,center,1", Files.Values(styles, "//w:cellXfs/@count|//w:cellXfs/w:xf[2]/@fontId|//w:cellXfs/w:xf[2]/@applyFont|//w:cellXfs/w:xf[2]/w:alignment/@horizontal|//w:cellXfs/w:xf[2]/w:protection/@locked"));
        }

        [Fact]
        public void AFillNeedsAPatternAndAColour()
        {
            ExcelStyle style = NewStyle();
            // A pattern without a colour and a colour without a pattern are both refused, and the
            // fills count stays 2.
            Assert.Equal(-1, style.AddFillToStylePart(Fill("solid", "")));
            Assert.Equal(-1, style.AddFillToStylePart(Fill("lightGray", "")));
            Assert.Equal(-1, style.AddFillToStylePart(Fill("", "FFFF0000")));
            Assert.Equal("2", Files.Values(Styles(style), "//w:fills/@count"));
        }

        [Fact]
        public void StyleSettingsMakeOneCellFormat()
        {
            ExcelStyle style = NewStyle();
            ExcelStyle.StyleBorder border = new ExcelStyle.StyleBorder();
            border.top = OXMLDefinesExcel.ST_BorderStyle.medium;
            // The font, border and fill are each added first, and the new xf points at them. In
            // the blank workbook that gives fontId 1, fillId 2, borderId 1, and the xf itself is
            // index 1.
            Assert.Equal(1, style.AddStyleSettingsToStylePart(new ExcelStyle.StyleFont(), border, Fill("solid", "FF0000FF")));
            // With all three settings null, an xf is still added, with no attributes at all.
            Assert.Equal(2, style.AddStyleSettingsToStylePart(null, null, null));
            XmlDocument styles = Styles(style);
            Assert.Equal("1,2,1", Files.Values(styles, "//w:cellXfs/w:xf[2]/@fontId|//w:cellXfs/w:xf[2]/@fillId|//w:cellXfs/w:xf[2]/@borderId"));
            Assert.Equal(0, styles.SelectSingleNode("//w:cellXfs/w:xf[3]", Files.Ns).Attributes.Count);
        }
    }
}
