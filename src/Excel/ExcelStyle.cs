/*
 * Appends font, border, fill and cell-format (xf) records to the styles part of the spreadsheet
 * file named by myFileName. Each Add…ToStylePart call opens the file for editing, loads the styles
 * XML into an XmlDocument and finds or creates the matching collection element. It then appends
 * one child, raises the collection's count attribute and writes the XML back. It returns the new
 * record's zero-based index, or -1 on failure. AddStyleSettingsToStylePart chains these calls,
 * putting the font, border and fill indexes into a new xf and returning that xf's index.
 */
using System;
using System.IO;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;

namespace OXMLControl.Excel
{
    /// <summary>
    /// Excelの装飾に関しての機能を更新するクラス
    /// </summary>
    public class ExcelStyle : ExcelControl
    {
        #region 構造体
        /// <summary>
        /// シート<font>要素用
        /// font要素での要素
        /// </summary>
        public class StyleFont
        {
            /// <summary>
            /// bold
            /// <b/>
            /// </summary>
            public bool b = false;
            /// <summary>
            /// いわゆる文字種類
            /// <charset val="128"/>
            /// </summary>
            public int charset = 128;

            /// <summary>
            /// 「color」部分
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string colorStyle = "";

            /// <summary>
            /// 数値
            /// 0のように入力してやってください
            /// </summary>
            public string colorValue = "";

            /// <summary>
            /// いわゆるフォント種類
            /// <family val="2"/>
            /// </summary>
            public int family = 2;

            /// <summary>
            /// 文字の圧縮
            /// <condense/>
            /// boolで入力してください
            /// </summary>
            public bool condense = false;

            /// <summary>
            /// 文字の拡張
            /// <extend/>
            /// boolで入力してください
            /// </summary>
            public bool extend = false;

            /// <summary>
            /// italic(斜体)
            /// <i/>
            /// boolで入力してください
            /// </summary>
            public bool i = false;

            /// <summary>
            /// フォント名
            /// <name val="..."/>
            /// </summary>
            public string name = "";

            /// <summary>
            /// アウトライン
            /// <outline/>
            /// boolで入力してください
            /// </summary>
            public bool outline = false;

            /// <summary>
            /// いわゆるフォント
            /// <scheme val="none"/>
            /// </summary>
            public string scheme = "none";

            /// <summary>
            /// 影
            /// <shadow/>
            /// boolで入力してください
            /// </summary>
            public bool shadow = false;

            /// <summary>
            /// 取り消し線
            /// <strike/>
            /// boolで入力してください
            /// </summary>
            public bool strike = false;

            /// <summary>
            /// 文字サイズ(pt)
            /// <sz val="11"/>
            /// </summary>
            public double sz = 11;

            /// <summary>
            /// 下線
            /// <u/>
            /// noneでNothing、doubleでDouble、singleでSingleの下線が可能
            /// Doubleは一番下、
            /// 空白の場合は下線がありません
            /// </summary>
            public string u = "";

            /// <summary>
            /// 上付き・下付き
            /// <vertAlign val="superscript"/>
            /// superscriptで上付き、
            /// subscriptで下付き
            /// 空白の場合はなし
            /// </summary>
            public string vertAlign = "";
        }

        /// <summary>
        /// シート<border>要素用
        /// </summary>
        public class StyleBorder
        {
            /// <summary>
            /// 斜め下
            /// <borders diagonalDown="1">
            /// boolで入力してください
            /// </summary>
            public bool diagonalDown = false;
            /// <summary>
            /// 斜め上
            /// <borders diagonalUp="1">
            /// boolで入力してください
            /// </summary>
            public bool diagonalUp = false;
            /// <summary>
            /// 周りを囲む
            /// <borders outline="1">
            /// boolで入力してください
            /// </summary>
            public bool outline = false;

            /// <summary>
            /// 左線スタイル
            /// <left style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string left = "";
            /// <summary>
            /// 左線表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string leftColorStyle = "";
            /// <summary>
            /// 左線表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string leftColorValue = "";

            /// <summary>
            /// 右線スタイル
            /// <right style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string right = "";
            /// <summary>
            /// 右線表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string rightColorStyle = "";
            /// <summary>
            /// 右線表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string rightColorValue = "";

            /// <summary>
            /// 上線スタイル
            /// <top style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string top = "";
            /// <summary>
            /// 上線表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string topColorStyle = "";
            /// <summary>
            /// 上線表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string topColorValue = "";

            /// <summary>
            /// 下線スタイル
            /// <bottom style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string bottom = "";
            /// <summary>
            /// 下線表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string bottomColorStyle = "";
            /// <summary>
            /// 下線表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string bottomColorValue = "";

            /// <summary>
            /// 斜め線スタイル
            /// <diagonal style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string diagonal = "";
            /// <summary>
            /// 斜め線表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string diagonalColorStyle = "";
            /// <summary>
            /// 斜め線表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string diagonalColorValue = "";

            /// <summary>
            /// すべての横線のスタイル
            /// <horizontal style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string horizontal = "";
            /// <summary>
            /// すべての横線のスタイル表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string horizontalColorStyle = "";
            /// <summary>
            /// すべての横線のスタイル表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string horizontalColorValue = "";

            /// <summary>
            /// すべての縦線のスタイル
            /// <vertical style="thin">
            /// 細線はthin、中線はmedium、太線はthick
            /// 空白で何も起こりません
            /// </summary>
            public string vertical = "";
            /// <summary>
            /// すべての縦線のスタイル表色スタイル
            /// <color theme="1" indexed="*はis系"/>の*部分が入力できます。
            /// *にはThemeIDやindexの数値が来ます
            /// </summary>
            public string verticalColorStyle = "";
            /// <summary>
            /// すべての縦線のスタイル表色数値
            /// 0のように入力してやってください
            /// </summary>
            public string verticalColorValue = "";
        }

        /// <summary>
        /// シート<fill>要素用
        /// </summary>        
        public class StyleFill
        {
            /// <summary>
            /// 背景色*はフォント色同根です
            /// </summary>
            public string patternType = "";
            /// <summary>
            /// Names the single attribute written on fgColor or bgColor, such as theme, indexed or
            /// rgb. When it is empty, AddFillToStylePart returns -1 and adds no fill.
            /// </summary>
            public string colorStyle = "";
            /// <summary>
            /// Value for the attribute named by colorStyle; it is copied into the XML as given.
            /// </summary>
            public string colorValue = "";
        }

        /// <summary>
        /// シート<cellXf>要素用
        /// </summary>
        public class StyleXf
        {
            /// <summary>
            /// Both flags together decide whether AddCellXfToStylePart writes a protection child.
            /// Each true flag becomes hidden="1" or locked="1" there, and a false flag is left out
            /// rather than written as 0.
            /// </summary>
            public bool protectionHidden = false;
            public bool protectionLocked = false;

            /// <summary>
            /// Each is written on the xf as an attribute with value 1 only when true; false leaves
            /// the attribute off.
            /// </summary>
            public bool quotePrefix = false;
            public bool pivotButton = false;

            /// <summary>
            /// Each apply flag becomes an attribute with value 1 on the xf only when true. Setting
            /// fontId or fillId does not turn the matching flag on, and AddStyleSettingsToStylePart
            /// leaves all of them false.
            /// </summary>
            public bool applyNumberFormat = false;
            public bool applyFont = false;
            public bool applyFill = false;
            public bool applyBorder = false;
            public bool applyAlignment = false;
            public bool applyProtection = false;

            /// <summary>
            /// Name of the one attribute put on the alignment child, for example horizontal. An
            /// empty name means no alignment child is written, so a single xf can carry at most one
            /// alignment setting.
            /// </summary>
            public string alignmentStyle = "";
            /// <summary>
            /// Value for that attribute: alignmentStyle "horizontal" with alignmentValue "center"
            /// gives &lt;alignment horizontal="center"/&gt;.
            /// </summary>
            public string alignmentValue = "";//「0」など

            /// <summary>
            /// These ids start at -1, meaning not set. AddCellXfToStylePart writes only values of
            /// zero or more, so a -1 returned by a failed Add call drops that attribute instead of
            /// writing a negative index.
            /// </summary>
            public int numFmtId = -1;
            public int fontId = -1;
            public int fillId = -1;
            public int borderId = -1;
            public int xfId = -1;
        }
        #endregion

        /// <summary>
        /// Excelファイルを扱うかを決めるのに使用します
        /// </summary>
        /// <param name="_fileName">Excelを扱うファイル名</param>
        public ExcelStyle(string _fileName) : base(_fileName)
        {
        }

        #region EXCEL StyleController関係
        /// <summary>
        /// スタイル情報にフォント属性を追加
        /// </summary>
        /// <param name="style">フォント情報</param>
        /// <returns>新規設定のフォントIDを返す</returns>
        public int AddFontToStylePart(StyleFont style)
        {
            // Stays -1 unless the new font is appended and its index is worked out. The catch
            // below also returns -1, so a caller cannot tell a file error from an XML error.
            int fontId = -1;
            try
            {
                // Opens the package for editing. The styles part is rewritten inside this block,
                // before the document is disposed at its end. If the file cannot be opened for
                // writing, the exception lands in the catch and becomes -1.
                using (SpreadsheetDocument doc =
                     SpreadsheetDocument.Open(this.myFileName, true))
                {
                    WorkbookPart workbookPart = doc.WorkbookPart;

                    // The workbook XML is loaded only to supply a name table for the namespace
                    // manager; every query below runs against styleDoc.
                    System.Xml.XmlDocument workbookDocument = new System.Xml.XmlDocument();
                    // A null resolver stops the loader from fetching any external DTD or entity
                    // the part refers to.
                    workbookDocument.XmlResolver = null;
                    workbookDocument.Load(workbookPart.GetStream());

                    System.Xml.XmlNamespaceManager nsmgrWorkBook =
                        new System.Xml.XmlNamespaceManager(workbookDocument.NameTable);
                    //これをやってないと、名前空間のとこで死ぬ
                    nsmgrWorkBook.AddNamespace("d",
                        workbookDocument.DocumentElement.NamespaceURI);//この行は、2回目以降不要
                    // Binds the w prefix used by every query below to the same namespace constant
                    // the new elements are created in, so found elements and created elements
                    // match.
                    nsmgrWorkBook.AddNamespace("w",
                        OXMLDefinesExcel.NameSpace.worksheet);//適宜追加

                    // A workbook without a styles part leaves stylePart null. The GetStream call
                    // below then throws, and the method returns -1 rather than creating a part.
                    WorkbookStylesPart stylePart = workbookPart.WorkbookStylesPart;
                    System.Xml.XmlDocument styleDoc = new System.Xml.XmlDocument();
                    styleDoc.XmlResolver = null;
                    // The whole styles part is edited in memory. Nothing reaches the file until
                    // the Save at the end, and //w:fonts picks the first fonts element anywhere in
                    // the document.
                    styleDoc.Load(stylePart.GetStream());

                    //最初の枠になる<fonts></fonts>要素を探します
                    System.Xml.XmlNode fonts_element = styleDoc.SelectSingleNode(
                        "//w:fonts", nsmgrWorkBook);
                    //なかったならば作成します
                    if (fonts_element == null)
                    {
                        // A new collection starts with count 0, so the font added below raises it
                        // to 1 and gets index 0.
                        fonts_element = styleDoc.CreateElement(
                            "fonts", OXMLDefinesExcel.NameSpace.worksheet);
                        fonts_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        // The insertion that follows places fonts after numFmts, or first under
                        // the root when there is no numFmts. That keeps the stylesheet's element
                        // order, in which only numFmts may come before fonts.
                        fonts_element.Attributes["count"].Value = "0";
                        //スキーマの順に、前に来る要素の後ろ(なければ先頭)に入れます
                        styleDoc.DocumentElement.InsertAfter(fonts_element,
                            styleDoc.SelectSingleNode("//w:numFmts", nsmgrWorkBook));
                    }

                    //1つの<font[ ]></font>要素を作ります
                    System.Xml.XmlNode font_element = styleDoc.CreateElement(
                            "font", OXMLDefinesExcel.NameSpace.worksheet);

                    //<b/>要素であると、フォントボールドになっている
                    //<b/>
                    if (style.b == true)
                    {
                        // Children are appended in the order of these statements, so a written
                        // font lists b, charset, color, condense, extend, family, i, name,
                        // outline, scheme, shadow, strike, sz, u, vertAlign, leaving out the ones
                        // not set.
                        System.Xml.XmlNode b_element = styleDoc.CreateElement(
                        "b", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(b_element);
                    }

                    //<charset val= />要素であると、文字セットの設定がわかる
                    //<charset val="128"/>
                    System.Xml.XmlNode charset_element = styleDoc.CreateElement(
                        "charset", OXMLDefinesExcel.NameSpace.worksheet);
                    // charset, family, name, scheme and sz are written on every call, even at
                    // their defaults. With the StyleFont defaults that is charset 128, family 2,
                    // an empty name, scheme none and sz 11.
                    charset_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                    charset_element.Attributes["val"].Value = style.charset.ToString();
                    font_element.AppendChild(charset_element);

                    //<color [] /> -- font属性に対するcolor情報を入手していない時には飛ばす
                    if (style.colorStyle != null && style.colorStyle != "")
                    {
                        // Both null and empty skip the color, so a colorValue set without a
                        // colorStyle writes nothing.
                        System.Xml.XmlNode color_element = styleDoc.CreateElement(
                            "color", OXMLDefinesExcel.NameSpace.worksheet);
                        // The attribute's name comes from colorStyle itself: colorStyle "theme"
                        // with colorValue "1" gives <color theme="1"/>.
                        color_element.Attributes.Append(styleDoc.CreateAttribute(style.colorStyle));
                        color_element.Attributes[style.colorStyle].Value = style.colorValue;
                        font_element.AppendChild(color_element);
                    }

                    //<condense /> -- font属性に対するcondense(文字の圧縮)があるかを調べる
                    //設定されているならば<condense />が入る
                    if (style.condense)
                    {
                        System.Xml.XmlNode condense_element = styleDoc.CreateElement(
                            "condense", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(condense_element);
                    }

                    //<extend /> -- font属性に対するextend(文字の拡張)があるかを調べる
                    //設定されているならば<extend />が入る
                    if (style.extend)
                    {
                        System.Xml.XmlNode extend_element = styleDoc.CreateElement(
                            "extend", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(extend_element);
                    }
                    
                    //<family val="" /> -- font属性に対するfamilyを記入
                    System.Xml.XmlNode family_element = styleDoc.CreateElement(
                            "family", OXMLDefinesExcel.NameSpace.worksheet);
                    // Written from the int as it is, e.g. family 2 gives <family val="2"/>.
                    family_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                    family_element.Attributes["val"].Value = style.family.ToString();
                    font_element.AppendChild(family_element);
                    
                    //<i /> -- font属性に対するitalic(斜体)があるかを調べる
                    //設定されているならば<i />が入る
                    if (style.i)
                    {
                        System.Xml.XmlNode i_element = styleDoc.CreateElement(
                            "i", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(i_element);
                    }
                    
                    //<name val="" /> -- font属性に対するnameを記入
                    System.Xml.XmlNode name_element = styleDoc.CreateElement(
                            "name", OXMLDefinesExcel.NameSpace.worksheet);
                    // The name is copied as it is; an empty name still produces a name element
                    // with an empty val.
                    name_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                    name_element.Attributes["val"].Value = style.name;
                    font_element.AppendChild(name_element);

                    //<outline /> -- font属性に対するoutline(輪郭)があるかを調べる
                    //設定されているならば<outline />が入る
                    if (style.outline)
                    {
                        System.Xml.XmlNode outline_element = styleDoc.CreateElement(
                            "outline", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(outline_element);
                    }

                    //<scheme val="" /> -- font属性に対するschemeを記入
                    System.Xml.XmlNode scheme_element = styleDoc.CreateElement(
                            "scheme", OXMLDefinesExcel.NameSpace.worksheet);
                    // scheme defaults to none, so a font added with the StyleFont defaults carries
                    // <scheme val="none"/>.
                    scheme_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                    scheme_element.Attributes["val"].Value = style.scheme;
                    font_element.AppendChild(scheme_element);

                    //<shadow /> -- font属性に対するshadow(影)があるかを調べる
                    //設定されているならば<shadow />が入る
                    if (style.shadow)
                    {
                        System.Xml.XmlNode shadow_element = styleDoc.CreateElement(
                            "shadow", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(shadow_element);
                    }

                    //<strike /> -- font属性に対するstrike(取り消し線)があるかを調べる
                    //設定されているならば<strike />が入る
                    if (style.strike)
                    {
                        System.Xml.XmlNode strike_element = styleDoc.CreateElement(
                            "strike", OXMLDefinesExcel.NameSpace.worksheet);
                        font_element.AppendChild(strike_element);
                    }

                    //<sz val="" /> -- font属性に対するsz(フォントサイズ)を記入
                    System.Xml.XmlNode sz_element = styleDoc.CreateElement(
                            "sz", OXMLDefinesExcel.NameSpace.worksheet);
                    sz_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                    // Invariant formatting keeps a decimal point in the XML, so sz 10.5 is written
                    // as 10.5 even where the current culture would print 10,5.
                    sz_element.Attributes["val"].Value = style.sz.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    font_element.AppendChild(sz_element);
                    
                    //<u val="" /> -- font属性に対するu(underline(下線))があるかを調べる
                    //設定されているならば<u val="単線or二重線etc" />が入る
                    if (style.u != "")
                    {
                        // Only an empty u skips the element; any other text is copied into val
                        // unchecked, so u "double" gives <u val="double"/>.
                        System.Xml.XmlNode u_element = styleDoc.CreateElement(
                            "u", OXMLDefinesExcel.NameSpace.worksheet);
                        u_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                        u_element.Attributes["val"].Value = style.u;
                        font_element.AppendChild(u_element);
                    }

                    //<vertAlign val="" /> -- font属性に対するverticalAlign(上下付き)があるかを調べる
                    //設定されているならば<vertAlign val="superscript" />が入る
                    //上付きはsuperscript、下付きはsubscript
                    if (style.vertAlign != "")
                    {
                        // Same rule as u: superscript gives <vertAlign val="superscript"/>, and
                        // any other non-empty text is written as it is.
                        System.Xml.XmlNode vertAlign_element = styleDoc.CreateElement(
                            "vertAlign", OXMLDefinesExcel.NameSpace.worksheet);
                        vertAlign_element.Attributes.Append(styleDoc.CreateAttribute("val"));
                        vertAlign_element.Attributes["val"].Value = style.vertAlign;
                        font_element.AppendChild(vertAlign_element);
                    }

                    //最初に検査した<fonts></fonts>要素に<font[ ]></font>要素を入れる
                    fonts_element.AppendChild(font_element);

                    //フォントを登録しました。この時のIDとその数を知る必要があります
                    System.Xml.XmlAttribute fonts_attr_count = fonts_element.Attributes["count"];
                    // The new index comes from the count attribute, not from the children. So it
                    // matches the font's real position only while count equals the number of fonts
                    // present before this call.
                    if (fonts_attr_count != null)
                    {
                        // Example: count="5" before this call becomes "6", and the new font gets
                        // index 5. A count that is not an integer makes int.Parse throw, which the
                        // catch turns into -1.
                        int count = int.Parse(fonts_attr_count.Value);
                        count++;
                        //countを増やす
                        fonts_element.Attributes["count"].Value = count.ToString();
                        //次回登録するIDであるならば新規で作成する
                        fontId = count - 1;
                    }
                    else
                    {
                        //fontsにcount属性がないならば作る
                        int count = fonts_element.ChildNodes.Count;
                        // The font is already appended here, so ChildNodes.Count includes it. Two
                        // existing fonts plus the new one give count 3.
                        fonts_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        fonts_element.Attributes["count"].Value = count.ToString();

                        // That makes the new font's index 2 in the example, the last child
                        // position.
                        fontId = count -1;
                    }

                    //Saveします
                    Stream stream = stylePart.GetStream(FileMode.Create);
                    // GetStream with FileMode.Create supplies an emptied part stream, so Save
                    // replaces the whole styles XML instead of adding to it.
                    styleDoc.Save(stream);
                }
            }
            catch (Exception)
            {
                // Any exception from opening, parsing, editing or saving ends here and reaches the
                // caller only as -1.
                return -1;
            }

            // Zero-based position of the new font inside fonts, ready to pass as an xf's fontId.
            return fontId;
        }

        /// <summary>
        /// スタイル情報に枠線属性を追加
        /// </summary>
        /// <param name="style">枠線情報</param>
        /// <returns>新規設定の枠線IDを返す</returns>
        public int AddBorderToStylePart(StyleBorder style)
        {
            // Follows the same steps as AddFontToStylePart: open, find or create the collection,
            // append, update count and save. Only the element built differs.
            int borderId = -1;
            try
            {
                using (SpreadsheetDocument doc =
                     SpreadsheetDocument.Open(this.myFileName, true))
                {
                    WorkbookPart workbookPart = doc.WorkbookPart;
                    System.Xml.XmlDocument workbookDocument = new System.Xml.XmlDocument();
                    workbookDocument.XmlResolver = null;
                    workbookDocument.Load(workbookPart.GetStream());

                    System.Xml.XmlNamespaceManager nsmgrWorkBook =
                        new System.Xml.XmlNamespaceManager(workbookDocument.NameTable);
                    //これをやってないと、名前空間のとこで死ぬ
                    nsmgrWorkBook.AddNamespace("d",
                        workbookDocument.DocumentElement.NamespaceURI);//この行は、2回目以降不要
                    nsmgrWorkBook.AddNamespace("w",
                        OXMLDefinesExcel.NameSpace.worksheet);//適宜追加

                    WorkbookStylesPart stylePart = workbookPart.WorkbookStylesPart;
                    System.Xml.XmlDocument styleDoc = new System.Xml.XmlDocument();
                    styleDoc.XmlResolver = null;
                    styleDoc.Load(stylePart.GetStream());

                    //最初の枠になる<borders></borders>要素を探します
                    System.Xml.XmlNode borders_element = styleDoc.SelectSingleNode(
                        "//w:borders", nsmgrWorkBook);
                    //なかったならば作成します
                    if (borders_element == null)
                    {
                        borders_element = styleDoc.CreateElement(
                            "borders", OXMLDefinesExcel.NameSpace.worksheet);
                        borders_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        // The union query picks whichever of numFmts, fonts and fills comes last
                        // in document order. So borders goes after fills when present, else after
                        // fonts, else after numFmts, and first under the root when none exist.
                        borders_element.Attributes["count"].Value = "0";
                        //スキーマの順に、前に来る要素の後ろ(なければ先頭)に入れます
                        styleDoc.DocumentElement.InsertAfter(borders_element,
                            styleDoc.SelectSingleNode("(//w:numFmts|//w:fonts|//w:fills)[last()]", nsmgrWorkBook));
                    }

                    //1つの<border[ ]></border>要素を作ります
                    System.Xml.XmlNode border_element = styleDoc.CreateElement(
                            "border", OXMLDefinesExcel.NameSpace.worksheet);

                    //diagonalDown要素がtrueならば<borders diagonalDown="1">と入れる
                    if (style.diagonalDown)
                    {
                        // These three flags become attributes on the border element itself, each
                        // written as 1 and left off when false; diagonalUp true gives <border
                        // diagonalUp="1">.
                        border_element.Attributes.Append(styleDoc.CreateAttribute("diagonalDown"));
                        border_element.Attributes["diagonalDown"].Value = "1";
                    }
                    //diagonalUp要素がtrueならば<borders diagonalUp="1">と入れる
                    if (style.diagonalUp)
                    {
                        border_element.Attributes.Append(styleDoc.CreateAttribute("diagonalUp"));
                        border_element.Attributes["diagonalUp"].Value = "1";
                    }
                    //outline要素がtrueならば<borders outline="1">と入れる
                    if (style.outline)
                    {
                        border_element.Attributes.Append(styleDoc.CreateAttribute("outline"));
                        border_element.Attributes["outline"].Value = "1";
                    }

                    //leftにスタイルの設定が判明したならば、<left style="thin"><color/></left>作る
                    //スタイル設定がない時には無視する
                    if (style.left != "")
                    {
                        // A side is written only when its style text is non-empty. Its color
                        // fields are read only inside that branch, so a color given for a side
                        // with no style is dropped.
                        System.Xml.XmlNode left_element = styleDoc.CreateElement(
                            "left", OXMLDefinesExcel.NameSpace.worksheet);
                        left_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        left_element.Attributes["style"].Value = style.left;
                        border_element.AppendChild(left_element);
                        
                        //left要素の色設定があるなら
                        if (style.leftColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            // The color attribute's name comes from leftColorStyle: style "thin",
                            // leftColorStyle "indexed" and leftColorValue "8" give <left
                            // style="thin"><color indexed="8"/></left>.
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.leftColorStyle));
                            color_element.Attributes[style.leftColorStyle].Value = style.leftColorValue;
                            left_element.AppendChild(color_element);
                        }
                    }
                    
                    //rightにスタイルの設定が判明したならば、<right style="thin"><color/></right>作る
                    //スタイル設定がない時には無視する
                    if (style.right != "")
                    {
                        // The sides are appended as left, right, top, bottom, diagonal, vertical,
                        // horizontal. That matches the element order the SpreadsheetML border type
                        // defines.
                        System.Xml.XmlNode right_element = styleDoc.CreateElement(
                            "right", OXMLDefinesExcel.NameSpace.worksheet);
                        right_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        right_element.Attributes["style"].Value = style.right;
                        border_element.AppendChild(right_element);

                        //right要素の色設定があるなら
                        if (style.rightColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.rightColorStyle));
                            color_element.Attributes[style.rightColorStyle].Value = style.rightColorValue;
                            right_element.AppendChild(color_element);
                        }
                    }
                    
                    //topにスタイルの設定が判明したならば、<top style="thin"><color/></top>作る
                    //スタイル設定がない時には無視する
                    if (style.top != "")
                    {
                        System.Xml.XmlNode top_element = styleDoc.CreateElement(
                            "top", OXMLDefinesExcel.NameSpace.worksheet);
                        top_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        top_element.Attributes["style"].Value = style.top;
                        border_element.AppendChild(top_element);

                        //top要素の色設定があるなら
                        if (style.topColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.topColorStyle));
                            color_element.Attributes[style.topColorStyle].Value = style.topColorValue;
                            top_element.AppendChild(color_element);
                        }
                    }
                    
                    //bottomにスタイルの設定が判明したならば、<bottom style="thin"><color/></bottom>作る
                    //スタイル設定がない時には無視する
                    if (style.bottom != "")
                    {
                        System.Xml.XmlNode bottom_element = styleDoc.CreateElement(
                            "bottom", OXMLDefinesExcel.NameSpace.worksheet);
                        bottom_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        bottom_element.Attributes["style"].Value = style.bottom;
                        border_element.AppendChild(bottom_element);

                        //bottom要素の色設定があるなら
                        if (style.bottomColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.bottomColorStyle));
                            color_element.Attributes[style.bottomColorStyle].Value = style.bottomColorValue;
                            bottom_element.AppendChild(color_element);
                        }
                    }

                    //diagonalにスタイルの設定が判明したならば、<diagonal style="thin"><color/></diagonal>作る
                    //スタイル設定がない時には無視する
                    if (style.diagonal != "")
                    {
                        // The diagonal element carries only the line style and color. Whether the
                        // line runs up, down or both is decided by the diagonalUp and diagonalDown
                        // attributes set above.
                        System.Xml.XmlNode diagonal_element = styleDoc.CreateElement(
                            "diagonal", OXMLDefinesExcel.NameSpace.worksheet);
                        diagonal_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        diagonal_element.Attributes["style"].Value = style.diagonal;
                        border_element.AppendChild(diagonal_element);

                        //diagonal要素の色設定があるなら
                        if (style.diagonalColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.diagonalColorStyle));
                            color_element.Attributes[style.diagonalColorStyle].Value = style.diagonalColorValue;
                            diagonal_element.AppendChild(color_element);
                        }
                    }

                    //verticalスタイルの設定が判明したならば、<vertical style="thin"><color/></vertical>作る
                    //スタイル設定がない時には無視する
                    if (style.vertical != "")
                    {
                        // vertical and horizontal describe inner lines between cells of a range.
                        // They follow the same pattern of a style attribute plus an optional color
                        // child.
                        System.Xml.XmlNode vertical_element = styleDoc.CreateElement(
                            "vertical", OXMLDefinesExcel.NameSpace.worksheet);
                        vertical_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        vertical_element.Attributes["style"].Value = style.vertical;
                        border_element.AppendChild(vertical_element);

                        //vertical要素の色設定があるなら
                        if (style.verticalColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.verticalColorStyle));
                            color_element.Attributes[style.verticalColorStyle].Value = style.verticalColorValue;
                            vertical_element.AppendChild(color_element);
                        }
                    }

                    //horizontalスタイルの設定が判明したならば、<horizontal style="thin"><color/></horizontal>作る
                    //スタイル設定がない時には無視する
                    if (style.horizontal != "")
                    {
                        System.Xml.XmlNode horizontal_element = styleDoc.CreateElement(
                            "horizontal", OXMLDefinesExcel.NameSpace.worksheet);
                        horizontal_element.Attributes.Append(styleDoc.CreateAttribute("style"));
                        horizontal_element.Attributes["style"].Value = style.horizontal;
                        border_element.AppendChild(horizontal_element);

                        //horizontal要素の色設定があるなら
                        if (style.horizontalColorStyle != "")
                        {
                            System.Xml.XmlNode color_element = styleDoc.CreateElement(
                                "color", OXMLDefinesExcel.NameSpace.worksheet);
                            color_element.Attributes.Append(styleDoc.CreateAttribute(style.horizontalColorStyle));
                            color_element.Attributes[style.horizontalColorStyle].Value = style.horizontalColorValue;
                            horizontal_element.AppendChild(color_element);
                        }
                    }

                    //最初に検査した<borders></borders>要素に<border></border>要素を入れる
                    borders_element.AppendChild(border_element);

                    //枠線設定しましたこの時のIDとその数を知る必要があります
                    System.Xml.XmlAttribute borders_attr_count = borders_element.Attributes["count"];
                    // As with fonts, an existing count decides the index: count="1" becomes "2",
                    // and the new border is index 1.
                    if (borders_attr_count != null)
                    {
                        int count = int.Parse(borders_attr_count.Value);
                        count++;
                        //countを増やす
                        borders_element.Attributes["count"].Value = count.ToString();
                        borderId = count - 1;
                    }
                    else
                    {
                        //bordersにcount属性がないならば作る
                        int count = borders_element.ChildNodes.Count;
                        // Without a count attribute, the appended border is already among the
                        // children, so three children give count 3 and index 2.
                        borders_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        borders_element.Attributes["count"].Value = count.ToString();
                        //次回登録するIDであるならば新規で作成する
                        borderId = count - 1;
                    }

                    //Saveします
                    Stream stream = stylePart.GetStream(FileMode.Create);
                    // Replaces the styles part with the edited document through the truncated
                    // stream opened just before.
                    styleDoc.Save(stream);
                }
            }
            catch (Exception)
            {
                // Every failure, including a missing styles part or an unreadable count, is
                // reported as -1.
                return -1;
            }
            // Zero-based position of the new border, for use as an xf's borderId.
            return borderId;
        }

        public bool AddCellStyleToStylePart()
        {
            return true;
        }

        public bool AddCellStyleXfToStylePart()
        {
            return true;
        }

        /// <summary>
        /// スタイル情報にセル書式属性を追加
        /// </summary>
        /// <param name="style">cellの設定情報</param>
        /// <returns>新規設定のセル書式IDを返す</returns>
        public int AddCellXfToStylePart(StyleXf style)
        {
            // Uses the same open, find-or-create, append, count and save steps as the font and
            // border methods, here for a cellXfs entry.
            int xfId = -1;
            try
            {
                using (SpreadsheetDocument doc =
                     SpreadsheetDocument.Open(this.myFileName, true))
                {
                    WorkbookPart workbookPart = doc.WorkbookPart;
                    System.Xml.XmlDocument workbookDocument = new System.Xml.XmlDocument();
                    workbookDocument.XmlResolver = null;
                    workbookDocument.Load(workbookPart.GetStream());

                    System.Xml.XmlNamespaceManager nsmgrWorkBook =
                        new System.Xml.XmlNamespaceManager(workbookDocument.NameTable);
                    //これをやってないと、名前空間のとこで死ぬ
                    nsmgrWorkBook.AddNamespace("d",
                        workbookDocument.DocumentElement.NamespaceURI);//この行は、2回目以降不要
                    nsmgrWorkBook.AddNamespace("w",
                        OXMLDefinesExcel.NameSpace.worksheet);//適宜追加

                    WorkbookStylesPart stylePart = workbookPart.WorkbookStylesPart;
                    System.Xml.XmlDocument styleDoc = new System.Xml.XmlDocument();
                    styleDoc.XmlResolver = null;
                    styleDoc.Load(stylePart.GetStream());

                    //最初の枠になる<cellXfs></cellXfs>要素を探します
                    System.Xml.XmlNode xfs_element = styleDoc.SelectSingleNode(
                        "//w:cellXfs", nsmgrWorkBook);
                    //なかったならば作成します
                    if (xfs_element == null)
                    {
                        xfs_element = styleDoc.CreateElement(
                            "cellXfs", OXMLDefinesExcel.NameSpace.worksheet);
                        xfs_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        // The insertion that follows puts a new cellXfs after the last of numFmts,
                        // fonts, fills, borders and cellStyleXfs present, or first when none
                        // exist.
                        xfs_element.Attributes["count"].Value = "0";
                        //スキーマの順に、前に来る要素の後ろ(なければ先頭)に入れます
                        styleDoc.DocumentElement.InsertAfter(xfs_element,
                            styleDoc.SelectSingleNode("(//w:numFmts|//w:fonts|//w:fills|//w:borders|//w:cellStyleXfs)[last()]", nsmgrWorkBook));
                    }

                    //1つの<xf></xf>要素を作ります
                    System.Xml.XmlNode xf_element = styleDoc.CreateElement(
                            "xf", OXMLDefinesExcel.NameSpace.worksheet);

                    //ここの属性は必ず設定されていなくてはいけないものは無いので、設定のないものは無視する
                    //数値は0以上でない時は「なし＝未設定」とする
                    if (style.numFmtId >= 0)
                    {
                        // Only negative ids count as unset, so numFmtId 0 is written, while the -1
                        // default leaves the attribute out.
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("numFmtId"));
                        xf_element.Attributes["numFmtId"].Value = style.numFmtId.ToString();
                    }
                    if (style.fontId >= 0)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("fontId"));
                        xf_element.Attributes["fontId"].Value = style.fontId.ToString();
                    }
                    if (style.fillId >= 0)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("fillId"));
                        xf_element.Attributes["fillId"].Value = style.fillId.ToString();
                    }
                    if (style.borderId >= 0)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("borderId"));
                        xf_element.Attributes["borderId"].Value = style.borderId.ToString();
                    }
                    // xfId is handled like the other ids; in SpreadsheetML it refers to an entry
                    // in cellStyleXfs.
                    if (style.xfId >= 0)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("xfId"));
                        xf_element.Attributes["xfId"].Value = style.xfId.ToString();
                    }

                    //以下はbool型の設定項目
                    if (style.quotePrefix)
                    {
                        // Each boolean is written as 1 when true and omitted when false, so the
                        // reader falls back to its own default for every flag left off.
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("quotePrefix"));
                        xf_element.Attributes["quotePrefix"].Value = "1";
                    }
                    if (style.pivotButton)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("pivotButton"));
                        xf_element.Attributes["pivotButton"].Value = "1";
                    }
                    // The apply flags are written only from their own fields; an xf that sets
                    // fontId without applyFont gets no applyFont attribute.
                    if (style.applyNumberFormat)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("applyNumberFormat"));
                        xf_element.Attributes["applyNumberFormat"].Value = "1";
                    }
                    if (style.applyFont)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("applyFont"));
                        xf_element.Attributes["applyFont"].Value = "1";
                    }
                    if (style.applyFill)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("applyFill"));
                        xf_element.Attributes["applyFill"].Value = "1";
                    }
                    if (style.applyBorder)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("applyBorder"));
                        xf_element.Attributes["applyBorder"].Value = "1";
                    }
                    if (style.applyAlignment)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("applyAlignment"));
                        xf_element.Attributes["applyAlignment"].Value = "1";
                    }
                    if (style.applyProtection)
                    {
                        xf_element.Attributes.Append(styleDoc.CreateAttribute("applyProtection"));
                        xf_element.Attributes["applyProtection"].Value = "1";
                    }

                    //alignment <=にきっちり中央ぞろえに入れてくれる
                    //<alignment horizontal="center" vertical="center" wrapText="1"/>
                    if (style.alignmentStyle != "")
                    {
                        // Only one alignment attribute can be written. alignmentStyle "horizontal"
                        // with alignmentValue "center" gives <alignment horizontal="center"/>, and
                        // a second setting such as vertical cannot be added through StyleXf.
                        System.Xml.XmlNode alignment_element = styleDoc.CreateElement(
                            "alignment", OXMLDefinesExcel.NameSpace.worksheet);
                        alignment_element.Attributes.Append(styleDoc.CreateAttribute(style.alignmentStyle));
                        alignment_element.Attributes[style.alignmentStyle].Value = style.alignmentValue;
                        xf_element.AppendChild(alignment_element);
                    }

                    //protectionHidden,protectionLockedが設定されていれば<protection></protection>要素をつくる
                    if (style.protectionHidden || style.protectionLocked)
                    {
                        // protection is created only when at least one flag is true, and holds
                        // only the true ones; locked alone gives <protection locked="1"/>.
                        System.Xml.XmlNode protection_element = styleDoc.CreateElement(
                            "protection", OXMLDefinesExcel.NameSpace.worksheet);

                        if (style.protectionHidden)
                        {
                            protection_element.Attributes.Append(styleDoc.CreateAttribute("hidden"));
                            protection_element.Attributes["hidden"].Value = "1";
                        }
                        if (style.protectionLocked)
                        {
                            protection_element.Attributes.Append(styleDoc.CreateAttribute("locked"));
                            protection_element.Attributes["locked"].Value = "1";
                        }

                        // Appended after alignment, which is the child order the xf element
                        // requires.
                        xf_element.AppendChild(protection_element);
                    }

                    //最初に検査した<cellXfs></cellXfs>要素に<xf></xf>要素を入れる
                    xfs_element.AppendChild(xf_element);

                    //cellxfを登録しました。
                    System.Xml.XmlAttribute xfs_attr_count = xfs_element.Attributes["count"];
                    // Count handling matches the font and border methods. count="2" becomes "3",
                    // and this xf gets index 2, the value a cell's style index refers to.
                    if (xfs_attr_count != null)
                    {
                        int count = int.Parse(xfs_attr_count.Value);
                        count++;
                        //countを増やす
                        xfs_element.Attributes["count"].Value = count.ToString();
                        //次回登録するIDであるならば新規で作成する
                        xfId = count - 1;
                    }
                    else
                    {
                        //cellXfsにcount属性がないならば作る
                        int count = xfs_element.ChildNodes.Count;
                        // With no count attribute, the appended xf is already counted among the
                        // children, so the last child position becomes the id.
                        xfs_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        xfs_element.Attributes["count"].Value = count.ToString();
                        //次回登録するIDであるならば新規で作成する
                        xfId = count - 1;
                    }

                    //Saveします
                    Stream stream = stylePart.GetStream(FileMode.Create);
                    // Rewrites the whole styles part with the added xf.
                    styleDoc.Save(stream);
                }
            }
            catch (Exception)
            {
                // Any failure along the way is reported only as -1.
                return -1;
            }
            // Zero-based index of the new xf within cellXfs.
            return xfId;
        }

        public bool AddColorToStylePart()
        {
            return true;
        }

        /// <summary>
        /// スタイル追加用
        /// </summary>
        /// <returns></returns>
        public bool AddDxfToStylePart()
        {
            return true;
        }

        public bool AddExtLstToStylePart()
        {
            return true;
        }

        /// <summary>
        /// スタイル情報に塗りつぶし属性を追加
        /// </summary>
        /// <param name="style">塗りつぶし情報</param>
        /// <returns>新規設定の塗りつぶしIDを返す</returns>
        public int AddFillToStylePart(StyleFill style)
        {
            // Stays -1 through the early returns below, so each rejected input and each exception
            // gives the same result.
            int fillId = -1;
            try
            {
                using (SpreadsheetDocument doc =
                     SpreadsheetDocument.Open(this.myFileName, true))
                {
                    WorkbookPart workbookPart = doc.WorkbookPart;

                    System.Xml.XmlDocument workbookDocument = new System.Xml.XmlDocument();
                    workbookDocument.XmlResolver = null;
                    workbookDocument.Load(workbookPart.GetStream());

                    System.Xml.XmlNamespaceManager nsmgrWorkBook =
                        new System.Xml.XmlNamespaceManager(workbookDocument.NameTable);
                    //これをやってないと、名前空間のとこで死ぬ
                    nsmgrWorkBook.AddNamespace("d",
                        workbookDocument.DocumentElement.NamespaceURI);//この行は、2回目以降不要
                    nsmgrWorkBook.AddNamespace("w",
                        OXMLDefinesExcel.NameSpace.worksheet);//適宜追加

                    WorkbookStylesPart stylePart = workbookPart.WorkbookStylesPart;
                    System.Xml.XmlDocument styleDoc = new System.Xml.XmlDocument();
                    styleDoc.XmlResolver = null;
                    styleDoc.Load(stylePart.GetStream());

                    //最初の枠になる<fills></fills>要素を探します
                    System.Xml.XmlNode fills_element = styleDoc.SelectSingleNode(
                        "//w:fills", nsmgrWorkBook);
                    //なかったならば作成します
                    if (fills_element == null)
                    {
                        fills_element = styleDoc.CreateElement(
                            "fills", OXMLDefinesExcel.NameSpace.worksheet);
                        fills_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        // The insertion that follows puts a new fills collection after fonts, or
                        // after numFmts when there are no fonts, or first under the root when
                        // neither exists.
                        fills_element.Attributes["count"].Value = "0";
                        //スキーマの順に、前に来る要素の後ろ(なければ先頭)に入れます
                        styleDoc.DocumentElement.InsertAfter(fills_element,
                            styleDoc.SelectSingleNode("(//w:numFmts|//w:fonts)[last()]", nsmgrWorkBook));
                    }

                    //1つの<fill[ ]></fill>要素を作ります
                    System.Xml.XmlNode fill_element = styleDoc.CreateElement(
                        "fill", OXMLDefinesExcel.NameSpace.worksheet);
                    
                    //エンティティ作っておく
                    System.Xml.XmlNode patternFill_element = styleDoc.CreateElement(
                            "patternFill", OXMLDefinesExcel.NameSpace.worksheet);

                    //patternTypeが空白でないならば、<patternFill> <fgColor theme="9" tint="0.3999755851924192"/></patternFill>
                    //のようなエンティティを作る
                    if (style.patternType != "")
                    {
                        //patternTypeにsolidなど
                        patternFill_element.Attributes.Append(styleDoc.CreateAttribute("patternType"));
                        // patternType is copied unchecked; only the value solid is treated
                        // differently below. The -1 returns in this branch leave before the stream
                        // is reopened and saved, so a rejected fill leaves the styles part
                        // unchanged.
                        patternFill_element.Attributes["patternType"].Value = style.patternType;

                        //スタイルが単一色なら<fgColor>要素を、それ以外なら<bgColor>要素を作って入れる
                        if (style.patternType == "solid")
                        {
                            // A solid fill puts its color in fgColor: patternType "solid",
                            // colorStyle "rgb" and colorValue "FFFF0000" give <patternFill
                            // patternType="solid"><fgColor rgb="FFFF0000"/></patternFill>.
                            if (style.colorStyle != "")
                            {
                                System.Xml.XmlNode fg_element = styleDoc.CreateElement(
                                    "fgColor", OXMLDefinesExcel.NameSpace.worksheet);
                                fg_element.Attributes.Append(styleDoc.CreateAttribute(style.colorStyle));
                                fg_element.Attributes[style.colorStyle].Value  = style.colorValue;
                                patternFill_element.AppendChild(fg_element);
                            }
                            else
                            {
                                //色が設定されていない時には無視する→fillを作ることを無視する
                                return -1;
                            }
                        }
                        else
                        {
                            // Any other pattern, such as gray125, puts the color in bgColor
                            // instead, so a fill built here has exactly one color child.
                            if (style.colorStyle != "")
                            {
                                System.Xml.XmlNode bg_element = styleDoc.CreateElement(
                                    "bgColor", OXMLDefinesExcel.NameSpace.worksheet);
                                bg_element.Attributes.Append(styleDoc.CreateAttribute(style.colorStyle));
                                bg_element.Attributes[style.colorStyle].Value = style.colorValue;
                                patternFill_element.AppendChild(bg_element);
                            }
                            else
                            {
                                //色が設定されていない時には無視する→fillを作ることを無視する
                                return -1;
                            }   
                        }
                    }
                    else
                    {
                        //patternTypeなしはだめぽ
                        return -1;
                    }

                    //1つの<fill></fill>要素に、
                    //<patternFill><fgColor/></patternFill>要素を入れる→<fill>を生成終わり
                    fill_element.AppendChild(patternFill_element);

                    //最初に検査した<fill(s)></fills>要素に<fill></fill>要素を入れる
                    fills_element.AppendChild(fill_element);

                    //fillを登録しました。この時のIDとその数を知る必要があります
                    System.Xml.XmlAttribute fills_attr_count = fills_element.Attributes["count"];
                    // Reached only after a complete patternFill has been appended. count="2"
                    // becomes "3", and the new fill is index 2.
                    if (fills_attr_count != null)
                    {
                        int count = int.Parse(fills_attr_count.Value);
                        count++;
                        //countを増やす
                        fills_element.Attributes["count"].Value = count.ToString();
                        fillId = count - 1;
                    }
                    else
                    {
                        //fillsにcount属性がないならば作る
                        int count = fills_element.ChildNodes.Count;
                        // Without a count attribute, the new fill is already among the children,
                        // so the child total gives the count and that total minus one gives the
                        // id.
                        fills_element.Attributes.Append(styleDoc.CreateAttribute("count"));
                        fills_element.Attributes["count"].Value = count.ToString();
                        //次回登録するIDであるならば新規で作成する
                        fillId = count - 1;
                    }

                    //Saveします
                    Stream stream = stylePart.GetStream(FileMode.Create);
                    // Overwrites the styles part; skipped entirely on the early -1 returns.
                    styleDoc.Save(stream);
                }
            }
            catch (Exception)
            {
                // File, XML and save errors are all reported as -1, the same value as a rejected
                // fill.
                return -1;
            }
            // Zero-based position of the new fill, for use as an xf's fillId.
            return fillId;
        }

        public bool AddNumFmtToStylePart()
        {
            return true;
        }

        public bool AddTableStyleToStylePart()
        {
            return true;
        }
        #endregion

        #region 応用系

        /// <summary>
        /// フォントシートのスタイルを1つ作成して、Createされたstyle要素ののid値を返却
        /// </summary>
        /// <param name="font">font要素の要素設定情報を含んだStyleFont構造体</param>
        /// <param name="border">border要素の要素設定情報を含んだStyleBorder構造体</param>
        /// <param name="fill">fill要素の要素設定情報を含んだStyleFill構造体</param>
        /// <returns></returns>
        public int AddStyleSettingsToStylePart(StyleFont font,
            StyleBorder border,StyleFill fill)
        {
            // Each id starts at -1, so a null argument leaves that id unset, and
            // AddCellXfToStylePart then omits fontId, borderId or fillId.
            int fontId = -1;
            int borderId = -1;
            int fillId = -1;
            if (font != null)
            {
                // Each Add call opens, edits and saves the file on its own, so these are separate
                // writes. If a later one fails, records written by earlier ones stay in the file.
                fontId = this.AddFontToStylePart(font);
            }

            if (border != null)
            {
                borderId = this.AddBorderToStylePart(border);
            }

            if (fill != null)
            {
                fillId = this.AddFillToStylePart(fill);
            }

            // Only the three ids are set. numFmtId and xfId stay -1 and every apply flag stays
            // false, so the xf carries only fontId, borderId and fillId.
            ExcelStyle.StyleXf xf = new ExcelStyle.StyleXf();
            xf.fontId = fontId;
            xf.borderId = borderId;
            xf.fillId = fillId;
            // Runs last so it can reference the indexes created above. A -1 from any earlier call
            // is simply left out of the xf rather than stopping it.
            int xfId = AddCellXfToStylePart(xf);
                
            // This is -1 only when the xf itself could not be written; otherwise it is the xf's
            // index in cellXfs, even if some font, border or fill adds failed.
            return xfId;
        }
        #endregion
    }
}
