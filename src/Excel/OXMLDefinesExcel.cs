/*
 * Holds fixed strings and integers for building SpreadsheetML parts: XML namespace URIs, attribute
 * names, the allowed text of several attribute enumerations, two chart codes and tables of
 * hexadecimal strings. Every value is a public static readonly field of a sealed class nested in
 * OXMLDefinesExcel, so callers reach it through a two-level path such as
 * OXMLDefinesExcel.ST_BorderStyle.thin. Nothing here changes state or has methods, so no call
 * order applies. Because the fields are readonly rather than const, they are read at run time:
 * they cannot be case labels in a switch, and callers see a changed value without being
 * recompiled.
 */
using System;

namespace OXMLControl.Excel
{
    /// <summary>
    /// The outer class has no members of its own; it only groups the nested classes. It keeps the
    /// public default constructor, but no value here depends on an instance.
    /// </summary>
    public class OXMLDefinesExcel
    {
        /// <summary>
        /// Chart kinds are plain int codes rather than an enum, so any int can be passed where a
        /// chart kind is expected and nothing checks it against these two values; compare with ==
        /// or if chains, since a switch cannot use them as labels.
        /// </summary>
        public sealed class ChartType
        {
            public static readonly int bar = 0;
            /// <summary>
            /// The two codes only need to differ for comparisons to work. Because 0 is also the
            /// default of an int field, a chart kind that was never set reads as equal to bar.
            /// </summary>
            public static readonly int line = 1;
        }
        /// <summary>
        /// XML namespace matching is an exact string comparison, so changing any of these URIs,
        /// even in letter case or by adding a trailing slash, puts the written elements in a
        /// namespace that spreadsheet readers do not recognise.
        /// </summary>
        public sealed class NameSpace
        {
            /// <summary>
            /// The SpreadsheetML main namespace is shared by workbook, worksheet, styles and
            /// shared-strings markup, not only by worksheets.
            /// </summary>
            public static readonly string worksheet = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            /// <summary>
            /// Attributes in this namespace carry relationship Ids that link one package part to
            /// another through that part's relationships file.
            /// </summary>
            public static readonly string relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            /// <summary>
            /// drawing and drawing2 are two distinct namespaces: the first holds the sheet-side
            /// anchors that place a drawing on the grid, the second the shared DrawingML shapes and
            /// text inside it. Swapping them yields elements that readers skip or reject.
            /// </summary>
            public static readonly string drawing = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
            public static readonly string drawing2 = "http://schemas.openxmlformats.org/drawingml/2006/main";
            /// <summary>
            /// Chart markup inside a chart part uses this namespace, alongside the DrawingML main
            /// namespace held in drawing2.
            /// </summary>
            public static readonly string chart = "http://schemas.openxmlformats.org/drawingml/2006/chart";
        }
        /// <summary>
        /// Each string here equals its field name and is an attribute name of the color type, not
        /// an attribute value. XML attribute names are case-sensitive, so the exact spelling
        /// matters when writing or looking one up.
        /// </summary>
        public sealed class CT_Color
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.colortype_attributes.aspx
            public static readonly string auto = "auto";
            /// <summary>
            /// indexed, rgb and theme each pick a color by a different means, and tint is a
            /// separate attribute that adjusts the color picked.
            /// </summary>
            public static readonly string indexed = "indexed";
            public static readonly string rgb = "rgb";
            public static readonly string theme = "theme";
            public static readonly string tint = "tint";
        }
        /// <summary>
        /// These are attribute names of the cell alignment element. horizontal and vertical take
        /// their values from ST_HorizontalAlignment and ST_VerticalAlignment below; the rest take
        /// numbers or booleans.
        /// </summary>
        public sealed class CT_CellAlignment
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.cellalignment_attributes.aspx

            public static readonly string horizontal = "horizontal";
            public static readonly string indent = "indent";
            public static readonly string justifyLastLine = "justifyLastLine";
            public static readonly string readingOrder = "readingOrder";
            public static readonly string relativeIndent = "relativeIndent";
            /// <summary>
            /// shrinkToFit and wrapText both take booleans, so their values are written as
            /// attribute text rather than drawn from a class in this file.
            /// </summary>
            public static readonly string shrinkToFit = "shrinkToFit";
            public static readonly string textRotation = "textRotation";
            public static readonly string vertical = "vertical";
            public static readonly string wrapText = "wrapText";
        }
        /// <summary>
        /// Values for the style attribute of a border edge. The first field is named dastDot while
        /// its string is dashDot, so code must use the name dastDot to get that value.
        /// </summary>
        public sealed class ST_BorderStyle
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.borderstylevalues.aspx
            public static readonly string dastDot = "dashDot";
            public static readonly string dashDotDot = "dashDotDot";
            public static readonly string dashed = "dashed";
            public static readonly string dotted = "dotted";
            /// <summary>
            /// The field is spelled Double because double is a C# keyword and cannot be a plain
            /// identifier; the string it holds stays lowercase, as the attribute value requires.
            /// </summary>
            public static readonly string Double = "double";
            public static readonly string hair = "hair";
            public static readonly string medium = "medium";
            public static readonly string mediumDashDot = "mediumDashDot";
            public static readonly string mediumDashDotDot = "mediumDashDotDot";
            public static readonly string mediumDashed = "mediumDashed";
            /// <summary>
            /// The text none also appears in ST_FontScheme, ST_UnderlineValues and ST_PatternType
            /// as separate fields, so comparing strings alone cannot tell which group a value came
            /// from.
            /// </summary>
            public static readonly string none = "none";
            public static readonly string slantDashDot = "slantDashDot";
            public static readonly string thick = "thick";
            public static readonly string thin = "thin";
        }
        /// <summary>
        /// Values for the scheme setting of a font; the three strings are distinct, so a read value
        /// can be matched against them with ordinal string equality.
        /// </summary>
        public sealed class ST_FontScheme
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.fontschemevalues.aspx

            public static readonly string major = "major";
            public static readonly string minor = "minor";
            public static readonly string none = "none";
        }
        /// <summary>
        /// Underline values for a font. Double is capitalised for the same keyword reason as in
        /// ST_BorderStyle, while its string stays "double".
        /// </summary>
        public sealed class ST_UnderlineValues
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.underlinevalues.aspx

            public static readonly string Double = "double";
            public static readonly string doubleAccounting = "doubleAccounting";
            public static readonly string none = "none";
            public static readonly string single = "single";
            public static readonly string singleAccounting = "singleAccounting";
        }
        /// <summary>
        /// These values set the vertical position of a text run within its line and are separate
        /// from ST_VerticalAlignment, which positions a whole cell's content.
        /// </summary>
        public sealed class ST_VerticalAlignRun
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.verticalalignrunvalues.aspx

            public static readonly string baseline = "baseline"; /// Bottom aligns the baseline of the subscript or superscript.
            public static readonly string subscript = "subscript"; /// Aligns the text to the bottom.
            public static readonly string superscript = "superscript"; /// Aligns the text to the top of the subscript or superscript.
        }
        #region Fills
        /// <summary>
        /// Values for the patternType attribute of a pattern fill; each string must match the
        /// enumeration spelling exactly, including case.
        /// </summary>
        public sealed class ST_PatternType
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.patterntypevalues.aspx
            public static readonly string darkDown = "darkDown";
            public static readonly string darkGray = "darkGray";
            public static readonly string darkGrid = "darkGrid";
            public static readonly string darkHorizontal = "darkHorizontal";
            public static readonly string darkTrellis = "darkTrellis";
            public static readonly string darkUp = "darkUp";
            public static readonly string darkVertical = "darkVertical";
            /// <summary>
            /// In gray0625 and gray125 the digits are part of the token itself; the value is
            /// written as the whole string and never parsed as a number.
            /// </summary>
            public static readonly string gray0625 = "gray0625";
            public static readonly string gray125 = "gray125";
            public static readonly string lightDown = "lightDown";
            public static readonly string lightGray = "lightGray";
            public static readonly string lightGrid = "lightGrid";
            public static readonly string lightHorizontal = "lightHorizontal";
            public static readonly string lightTrellis = "lightTrellis";
            public static readonly string lightUp = "lightUp";
            public static readonly string lightVertical = "lightVertical";
            public static readonly string mediumGray = "mediumGray";
            public static readonly string none = "none";
            public static readonly string solid = "solid";
        }
        #endregion
        /// <summary>
        /// Values for the horizontal alignment attribute listed in CT_CellAlignment. center,
        /// distributed and justify hold the same text as fields in ST_VerticalAlignment, so the
        /// attribute name, not the value, tells the axis apart.
        /// </summary>
        public sealed class ST_HorizontalAlignment
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.horizontalalignmentvalues.aspx

            public static readonly string center = "center"; /// Centers the current cell
            public static readonly string centerContinuous = "centerContinuous"; /// Centers the current cell across selection.
            public static readonly string distributed = "distributed"; /// Centers the current cell, with additional formatting.
            public static readonly string fill = "fill"; /// Repeates the current cell to fill the column.
            public static readonly string general = "general"; /// Aligns according to data type
            public static readonly string justify = "justify"; /// Justifies the current cell.
            public static readonly string left = "left"; /// Aligns current cell to the left.
            public static readonly string right = "right"; /// Aligns current cell to the right.
        }
        /// <summary>
        /// Values for the vertical alignment attribute; the middle position is spelled center, as
        /// in the horizontal set.
        /// </summary>
        public sealed class ST_VerticalAlignment
        {
            // Source: http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.verticalalignmentvalues.aspx

            public static readonly string bottom = "bottom"; /// Aligns the text to the botom.
            public static readonly string center = "center"; /// Aligns the text to the center.
            public static readonly string distributed = "distributed"; /// Spreads out the text evenly in the column.
            public static readonly string justify = "justify"; /// Text is aligned to fill the entire height of the cell.
            public static readonly string top = "top"; /// Aligns the text to the top.
        }
        /// <summary>
        /// Fixed arrays of six-character hexadecimal strings with no leading # sign, read by index
        /// starting at 0; an index past the end throws IndexOutOfRangeException. static readonly
        /// fixes only the array reference: any code can still overwrite an element, and because
        /// each array is shared by all callers, such a write is seen everywhere afterwards.
        /// </summary>
        public sealed class AutoColor
        {
            // Source: http://colorschemedesigner.com
            public static readonly string[] Blue = new string[] {
                "2D4C72",
                "2F4F77",
                "31537B",
                "33567F",
                "355984",
                "375C89",
                "395F8D",
                "3A6190",
                "3C6494",
                "3E6697",
                "40699C",
                "416C9F",
                "436EA2",
                "4470A5",
                "4572A8",
                "4774AB",
                "4877AF",
                "4A79B2",
                "4B7BB4",
                "4C7DB7",
                "4D7FBA",
                "4F81BD",
                "5C87BF",
                "668DC2",
                "7093C4",
                "7898C6",
                "809DC9",
                "8AA3CC",
                "90A8CE",
                "97ACD0",
                "9DB1D2",
                "A3B5D4",
                "AABAD7",
                "AFBED9",
                "B4C2DB",
                "B9C6DD",
                "BDC9DF",
                "C2CDE1",
                "C8D1E4",
                "CCD5E6",
                "D0D8E8",
                "D4DBE9",
                "D8DFEB"
            };
            /// <summary>
            /// Red has 43 entries, the same count as Blue, Green, Purple, SkyBlue and Orange, so
            /// one index from 0 to 42 stays within bounds for all six arrays.
            /// </summary>
            public static readonly string[] Red = new string[] {
                "742D2B",
                "792F2D",
                "7D312F",
                "823331",
                "863533",
                "8B3836",
                "8F3A37",
                "933B39",
                "963D3B",
                "9A3E3C",
                "9E413E",
                "A1423F",
                "A54341",
                "A84542",
                "AB4644",
                "AE4845",
                "B24947",
                "B44B48",
                "B74C49",
                "BA4D4A",
                "BD4E4B",
                "C0504D",
                "C25C5A",
                "C56765",
                "C7706F",
                "C97977",
                "CB817F",
                "CE8A89",
                "D09190",
                "D29796",
                "D49D9C",
                "D6A3A2",
                "D9AAA9",
                "DBAFAF",
                "DDB4B4",
                "DFB9B8",
                "E1BEBD",
                "E2C2C2",
                "E5C8C7",
                "E7CCCC",
                "E8D0D0",
                "EAD4D4",
                "ECD8D8"
            };
            /// <summary>
            /// Green follows the same layout as Red and Blue: 43 entries, with its last element at
            /// index 42.
            /// </summary>
            public static readonly string[] Green = new string[] {
                "5C7133",
                "607535",
                "647A38",
                "687E3A",
                "6B823C",
                "70873F",
                "738B40",
                "768F42",
                "799244",
                "7C9646",
                "7F9A48",
                "829D4A",
                "85A04B",
                "87A34D",
                "8AA64E",
                "8CA950",
                "8FAD52",
                "91B053",
                "94B255",
                "96B556",
                "98B857",
                "9BBB59",
                "9FBE64",
                "A3C06D",
                "A7C276",
                "ABC57E",
                "AFC785",
                "B4CA8E",
                "B7CD94",
                "BBCF9A",
                "BED1A0",
                "C1D3A6",
                "C6D6AC",
                "C9D8B1",
                "CCDAB6",
                "CFDCBB",
                "D2DEBF",
                "D5E0C4",
                "D9E3C9",
                "DBE5CD",
                "DEE7D1",
                "E1E9D5",
                "E3EBD9"
            };
            /// <summary>
            /// Purple's last entry, at index 42, is "000000", as are the last entries of SkyBlue
            /// and Orange; Blue, Red and Green end with other values, so code that reads the final
            /// element gets different kinds of result depending on the array.
            /// </summary>
            public static readonly string[] Purple = new string[] {
                "4B3A61",
                "4F3C65",
                "523F69",
                "55416D",
                "584470",
                "5B4775",
                "5E4978",
                "614B7B",
                "634D7E",
                "664F81",
                "695185",
                "6B5388",
                "6D558B",
                "6F578D",
                "715890",
                "735A92",
                "765C96",
                "785E98",
                "7A5F9A",
                "7C619D",
                "7E629F",
                "8064A2",
                "866DA6",
                "8C76AA",
                "927DAD",
                "9784B1",
                "9C8BB4",
                "A393B9",
                "A799BC",
                "AC9FBF",
                "B0A4C2",
                "B4A9C5",
                "BAB0C9",
                "BEB4CC",
                "C2B9CF",
                "C5BDD2",
                "C9C2D4",
                "CDC6D7",
                "D1CBDB",
                "D5CFDD",
                "D8D3E0",
                "DBD7E2",
                "000000"
            };
            /// <summary>
            /// SkyBlue has 43 entries, so an index such as 21 falls in the middle of the table and
            /// 42 reaches the "000000" at its end.
            /// </summary>
            public static readonly string[] SkyBlue = new string[] {
                "2A6778",
                "2C6C7C",
                "2E7081",
                "307486",
                "32778A",
                "347C8F",
                "368093",
                "378397",
                "39869B",
                "3A899F",
                "3C8DA3",
                "3E90A7",
                "3F93AA",
                "4196AD",
                "4299B0",
                "439BB3",
                "459FB7",
                "46A2BA",
                "47A4BD",
                "48A6C0",
                "4AA9C2",
                "4BACC6",
                "58AFC8",
                "64B2CA",
                "6DB6CC",
                "76B9CE",
                "7EBCD0",
                "88C0D2",
                "8FC2D4",
                "96C5D6",
                "9CC8D8",
                "A1CBDA",
                "A9CEDC",
                "AED1DE",
                "B3D3E0",
                "B8D6E1",
                "BDD8E3",
                "C1DBE5",
                "C7DEE7",
                "CBE0E9",
                "D0E3EA",
                "D4E5EC",
                "000000"
            };
            /// <summary>
            /// Orange has 43 entries, ending in "000000" at index 42, like Purple and SkyBlue.
            /// </summary>
            public static readonly string[] Orange = new string[] {
                "965927",
                "9D5D29",
                "A2612B",
                "A8642D",
                "AD682E",
                "B46C30",
                "B96F32",
                "BD7233",
                "C27535",
                "C67736",
                "CB7A38",
                "D07E3A",
                "D4803B",
                "D8833C",
                "DC853D",
                "E0873F",
                "E58B40",
                "E88D41",
                "EC8F42",
                "EF9143",
                "F39345",
                "F79646",
                "F79B54",
                "F79F60",
                "F8A36B",
                "F8A774",
                "F8AB7C",
                "F9B186",
                "F9B48D",
                "F9B894",
                "F9BB9A",
                "FABFA0",
                "FAC3A8",
                "FAC7AD",
                "FACAB2",
                "FBCDB7",
                "FBD0BC",
                "FBD3C1",
                "FBD7C7",
                "FCDACB",
                "FCDDCF",
                "FCE0D3",
                "000000"
            };
            /// <summary>
            /// Excel2003Color holds 39 entries, fewer than the other arrays, so valid indexes run
            /// from 0 to 38. An index that works for the 43-entry arrays, such as 40, throws here,
            /// and taking index % Length keeps it in range: 40 % 39 gives 1.
            /// </summary>
            public static readonly string[] Excel2003Color = new string[] {
                "3366FF",
                "FF0000",
                "800080",
                "339966",
                "33CCCC",
                "FF9900",
                "969696",
                "99CC00",
                "0000FF",
                "800000",
                "666699",
                "008000",
                "008080",
                "FF6600",
                "808080",
                "808000",
                "00CCFF",
                "FF00FF",
                "993366",
                "00FF00",
                "00FFFF",
                "FFCC00",
                "C0C0C0",
                "FFFF00",
                "000080",
                "000000",
                "333399",
                "003300",
                "003366",
                "993300",
                "333333",
                "333300",
                "99CCFF",
                "FF99CC",
                "CC99FF",
                "CCFFCC",
                "CCFFFF",
                "FFCC99",
                "FFFF99"
            };
        }
    }
}
