/*
 * Reads and edits .xlsx workbooks by loading package parts (workbook, worksheets, shared strings)
 * into XmlDocument through the Open XML SDK, changing the XML, and writing it back through the
 * part stream opened in Create mode. The editing methods open the file at myFileName with the SDK
 * on each call, find a sheet by its name in workbook.xml and follow its r:id to the WorksheetPart.
 * Cell writes run in two steps: SetStringsToSharedStrings stores text cells in the shared string
 * table and swaps their values for indexes, then c elements are placed in address order using
 * CellCompare. The readers use the base class's myPackage and yield null when it is unset.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;

namespace OXMLControl.Excel {
    /// <summary>
    /// Every public edit reopens the file and saves before returning, so a sequence such as
    /// CreateBlankXlsxFile, AddWorkSheet, then SetValueToCellRange works on the file as the
    /// previous call left it.
    /// </summary>
    public class ExcelControl : OXMLControl {
        /// <summary>
        /// Checked before each cell in SetValueToCellRange and OverwriteValueToCellRange; when true
        /// those methods return false without saving the worksheet, while strings already added to
        /// sharedStrings.xml by their first step stay. Nothing in this class sets it back to false,
        /// so it keeps stopping later calls until a caller clears it.
        /// </summary>
        bool cancel = false;
        /// <summary>
        /// Write-only: the flag can be raised or cleared from outside but not read back.
        /// </summary>
        public bool Cancel {
            set { this.cancel = value; }
        }

        public ExcelControl (string _fileName) : base (_fileName) {
        }

        /// <summary>
        /// デバッグ用ログ出力
        /// </summary>
        /// <param name="str"></param>
        public void debug_log(string filename, string str ) {
            // Opens the file in append mode, creating it when absent, with Encoding.Default and
            // writes str as is; no line break is added, so each entry must carry its own. The file
            // is closed after every call and reopened by the next.
            System.IO.StreamWriter log = new System.IO.StreamWriter( filename, true, System.Text.Encoding.Default );
            log.Write( str );
            log.Close();
        }

        /// <summary>
        /// Builds an XPath 1.0 string literal, which has no escape syntax, so the quote is chosen
        /// to suit the text: Sheet1 gives 'Sheet1', Q'1 gives "Q'1", and a text holding both
        /// quotes, a'b"c, is split into concat('a',"'",'b"c'). Every sheet-name lookup below goes
        /// through this so names containing quotes still match.
        /// </summary>
        protected static string XPathLiteral(string value)
        {
            if (value == null)
            {
                // A null value matches only an empty name.
                return "''";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Passing null makes the overload below use the built-in blank workbook.
        /// </summary>
        public bool CreateBlankXlsxFile () {
            return this.CreateBlankXlsxFile((byte[])null);
        }

        /// <summary>
        /// Writes the given bytes as the whole file at myFileName and returns true; it never
        /// returns false. Any failure while opening or writing is rethrown as a plain Exception
        /// whose message says the target is in use or write-protected, and the original exception
        /// is not kept.
        /// </summary>
        public bool CreateBlankXlsxFile (byte[] blankFile) {
            try {
                if (blankFile == null) {
                    // Default content is the blank workbook bytes held in Resource.blankXlsx.
                    blankFile = Resource.blankXlsx;
                }

                // FileMode.Create truncates an existing file, so a workbook already at this path
                // is replaced.
                FileStream fs = new FileStream (myFileName, FileMode.Create, FileAccess.Write);
                fs.Write (blankFile, 0, blankFile.Length);
                fs.Close ();
                return true;
            }

            catch (Exception) {
                throw new Exception ("保存先が使用中か書き込み禁止のため、ファイルを作成することができませんでした");
            }
        }

        /// <summary>
        /// エクセルのA1形式のセル番地を比較する
        /// 
        /// </summary>
        /// <param name="cell1"></param>
        /// <param name="cell2"></param>
        /// <returns></returns>
        protected int CellCompare (string cell1, string cell2) {
            // Splits an address into letters and digits: AB12 gives col AB and row 12. An address
            // with no digits does not match, and Result throws on a failed match, so both
            // arguments must be full A1 addresses. The result orders cells by column first, then
            // row; the cell writers use it to keep c elements in column order within a row.
            Regex regexAddress = new Regex ("(?<col>\\D+)(?<row>\\d+)");
            string col1, col2;
            col1 = regexAddress.Match (cell1).Result ("${col}");
            col2 = regexAddress.Match (cell2).Result ("${col}");

            // 列名の長さが違う場合は長さの長い方が大きい
            if (col1.Length > col2.Length) {
                return 1;
            }

            // Z, one letter, sorts before AA, two letters, although Z comes after A
            // alphabetically.
            if (col1.Length < col2.Length) {
                return -1;
            }

            // 列名の長さが同じであれば文字ｺｰﾄﾞで比較
            int res = String.Compare (col1, col2);
            // For equal lengths the letters decide alphabetically, e.g. AB against AC is negative;
            // only the sign matters, since callers here test for greater than zero.
            if (res != 0) {
                return res;
            }

            // この時点では列名が等しい
            string row1, row2;
            // Rows compare as numbers, so B9 sorts before B10, which a text compare of 9 and 10
            // would reverse.
            row1 = regexAddress.Match (cell1).Result ("${row}");
            row2 = regexAddress.Match (cell2).Result ("${row}");

            int i, j;
            try {
                i = Int32.Parse (row1);
                j = Int32.Parse (row2);

                if (i > j) {
                    return 1;
                }

                if (i < j) {
                    return -1;
                }
            }
            catch (Exception) {
                // A row that Int32.Parse rejects, such as one beyond Int32.MaxValue, makes cell1
                // count as the larger address.
                return 1;
            }

            // Same column and same row.
            return 0;
        }
        /// <summary>
        /// 新規ｼｰﾄを追加する
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="sheetNum"></param>
        /// <returns></returns>
        public bool AddWorkSheet (string sheetName, int sheetNum) {
            // ﾜｰｸﾌﾞｯｸのﾊﾟｰﾄを読み込む
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {
                // WorkbookPart取得
                WorkbookPart workbookPart = doc.WorkbookPart;

                // workbook.xml is read into a DOM so the new sheet element can be appended and the
                // whole part written back.
                XmlDocument xmlDocWorkbook = new XmlDocument ();
                xmlDocWorkbook.Load (workbookPart.GetStream ());

                // The relationship id is derived from sheetNum: sheetNum 2 gives rId5. The same id
                // goes into the new sheet element's r:id and is given to the new WorksheetPart,
                // which links the two, so it must not already be taken by another relationship of
                // the workbook part.
                string relationshipId = "rId" + (sheetNum + 3).ToString ();

                // sheetの一覧にsheetを追加する
                XmlNamespaceManager nsmgr = new XmlNamespaceManager (xmlDocWorkbook.NameTable);
                // Only w and r are bound, so the sheets element must be in the worksheet namespace
                // from OXMLDefinesExcel.
                nsmgr.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);
                nsmgr.AddNamespace ("r", OXMLDefinesExcel.NameSpace.relationships);

                XmlNode oldSheetListNode = xmlDocWorkbook.SelectSingleNode ("//w:sheets", nsmgr);
                // Without a sheets element nothing is written and the file stays as it was.
                if (oldSheetListNode == null) {
                    return false;
                }

                // The new sheet takes sheetName as its name and sheetNum as its sheetId, with no
                // check against existing names or ids, so callers must pass ones not yet used.
                // Appending puts it after all existing sheets.
                XmlNode newSheetNode = xmlDocWorkbook.CreateElement ("sheet", OXMLDefinesExcel.NameSpace.worksheet);
                newSheetNode.Attributes.Append (xmlDocWorkbook.CreateAttribute ("name"));
                newSheetNode.Attributes ["name"].Value = sheetName;
                newSheetNode.Attributes.Append (xmlDocWorkbook.CreateAttribute ("sheetId"));
                newSheetNode.Attributes ["sheetId"].Value = sheetNum.ToString ();
                // r:id is created in the relationships namespace so it is written with the r
                // prefix that the lookups in this class match by name.
                newSheetNode.Attributes.Append (xmlDocWorkbook.CreateAttribute ("r:id", OXMLDefinesExcel.NameSpace.relationships));
                newSheetNode.Attributes ["r:id"].Value = relationshipId;
                oldSheetListNode.AppendChild (newSheetNode);

                // workbook.xmlを更新
                Stream tmp = workbookPart.GetStream (FileMode.Create);
                // The stream was opened with FileMode.Create, which empties the part, so the whole
                // updated workbook.xml replaces the old one; only after this is the new
                // WorksheetPart added under the id the sheet element already points to.
                xmlDocWorkbook.Save (tmp);

                // 追加するsheetのXMLを作る
                WorksheetPart newWorksheetPart = workbookPart.AddNewPart<WorksheetPart> (relationshipId);

                XmlDocument xmlDocNewSheet = new XmlDocument ();
                // The new sheet starts from the blank sheet XML in Resource.blankSheet.
                xmlDocNewSheet.LoadXml (Resource.blankSheet);
                tmp = newWorksheetPart.GetStream (FileMode.Create);
                xmlDocNewSheet.Save (tmp);
            }

            // A false return comes only from a missing sheets element; other failures throw.
            return true;
        }

        /// <summary>
        /// ｼｰﾄの名称を変更する
        /// </summary>
        /// <param name="oldSheetName"></param>
        /// <param name="newSheetName"></param>
        /// <returns></returns>
        public bool ChangeSheetName (string oldSheetName, string newSheetName) {
            // ﾜｰｸﾌﾞｯｸのﾊﾟｰﾄを読み込む
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {
                // WorkbookPart取得
                WorkbookPart workbookPart = doc.WorkbookPart;

                // Only workbook.xml is touched: formulas, defined names or other parts that spell
                // the old name are left as they were.
                XmlDocument xmlDocWorkbook = new XmlDocument ();
                xmlDocWorkbook.Load (workbookPart.GetStream ());
                //sheetの一覧ﾉｰﾄを探す
                XmlNamespaceManager nsmgr = new XmlNamespaceManager (xmlDocWorkbook.NameTable);
                // d is bound to whatever namespace the root element uses, so the lookup follows
                // the workbook's own default namespace.
                nsmgr.AddNamespace ("d", xmlDocWorkbook.DocumentElement.NamespaceURI);
                nsmgr.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);
                nsmgr.AddNamespace ("r", OXMLDefinesExcel.NameSpace.relationships);

                // The first sheet whose name equals oldSheetName exactly, case included, is
                // renamed; no match returns false with nothing saved.
                string xpath = string.Format ("//d:sheet[@name={0}]", XPathLiteral (oldSheetName));
                XmlNode sheetNode = xmlDocWorkbook.SelectSingleNode (xpath, nsmgr);
                if (sheetNode == null) {
                    return false;
                }
                //sheet名称ｱﾄﾘﾋﾞｭｰﾄを探す
                XmlAttribute sheetNameAttr = sheetNode.Attributes ["name"];
                if (sheetNameAttr == null) {
                    return false;
                }
                //sheet名称を更新する
                sheetNode.Attributes ["name"].Value = newSheetName;
                //workbook.xmlを更新
                Stream tmp = workbookPart.GetStream (FileMode.Create);
                // newSheetName is written as given, so callers keep sheet names unique; the
                // emptied part receives the whole updated workbook.xml.
                xmlDocWorkbook.Save (tmp);
            }
            return true;
        }

        /// <summary>
        /// ﾜｰｸｼｰﾄを取得する
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        protected WorksheetPart GetWorkSheetPart (string sheetName) {
            // Stays null unless every step succeeds: myPackage set, the sheet found, r:id present
            // and the part a WorksheetPart.
            WorksheetPart targetSheet = null;

            // Any exception, including an InvalidCastException when the id points to some other
            // part type, is swallowed and null returned.
            try {
                // ﾜｰｸｼｰﾄ取得
                // 返すﾊﾟｰﾄはOpenPackageで開いたﾊﾟｯｹｰｼﾞの上にあり、ClosePackageまで使える
                if (myPackage != null) {
                    // This document is not disposed here, so the returned part stays on the
                    // package that is still open.
                    SpreadsheetDocument doc = SpreadsheetDocument.Open (myPackage);
                    // WorkbookPart取得
                    WorkbookPart workbookPart = doc.WorkbookPart;

                    XmlDocument xmlDocWorkbook = new XmlDocument ();
                    xmlDocWorkbook.Load (workbookPart.GetStream ());
                    //sheetの一覧ﾉｰﾄを探す
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager (xmlDocWorkbook.NameTable);
                    nsmgr.AddNamespace ("d", xmlDocWorkbook.DocumentElement.NamespaceURI);
                    nsmgr.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);
                    //このｾﾙが含まれるsheetを探す
                    string xpath = string.Format ("//d:sheet[@name={0}]", XPathLiteral (sheetName));
                    XmlNode sheetNode = xmlDocWorkbook.SelectSingleNode (xpath, nsmgr);
                    if (sheetNode != null) {
                        //sheetのIDを探す
                        XmlAttribute attr = sheetNode.Attributes ["r:id"];
                        // The attribute is looked up by its qualified name r:id, so the lookup
                        // depends on the workbook using the r prefix for the relationships
                        // namespace.
                        if (attr != null) {
                            string relationshipId = attr.Value;
                            targetSheet = (WorksheetPart)workbookPart.GetPartById (relationshipId);
                        }
                    }
                }
            }
            catch (Exception) {

            }
            return targetSheet;
        }

        /// <summary>
        /// 1～というｾﾙ番号をA～に変換する
        /// </summary>
        /// <param name="num"></param>
        /// <returns>変換後セル番地、失敗したらnull</returns>
        public static string ConvertNumberToA1Formula (int num) {
            
            // 3桁しか処理できない(xlsxなので16384ｾﾙまで、)
            if (num > 16384) {
                // Columns above 16384 return null. Zero and negatives are not rejected: 0 gives
                // the character just before a, so callers pass 1 or more.
                return null;
            }

            // Letters are built lower case from character codes, 97 being a, and upper-cased at
            // the end.
            string formula = "";
            // 26(z)以下であれば1桁
            if (num <= 26) {
                // One letter for 1 to 26: 1 + 96 = 97 gives a, 26 gives z.
                num += 96;
                formula = ((char)num).ToString ();
            }
                // （26*26+26）以下ならば2桁
            else if (num <= (26 * 26 + 26)) {
                // Two letters for 27 to 702, counting in base 26 without a zero digit: 28 gives
                // (27/26)+96 = 97, a, and 27%26+97 = 98, b, so AB; 702 gives ZZ.
                int first = (num - 1) / 26 + 96;
                int second = (num - 1) % 26 + 97;
                formula = ((char)first).ToString () + ((char)second).ToString ();
            }
                // 3桁まで処理できる。(xlsxなので16384ｾﾙまで、)
            else {
                // Three letters for 703 to 16384, starting at 703 = AAA: for 16384, (16384-27)/676
                // = 24 gives x, (16357/26)%26 = 5 gives f and (16384-703)%26 = 3 gives d, so XFD.
                int first = (num - 26 - 1) / (26 * 26) + 96;
                int second = ((num - 26 - 1) / 26) % 26 + 97;
                int third = (num - (26 * 26) - 26 - 1) % 26 + 97;
                formula = ((char)first).ToString () + ((char)second).ToString () + ((char)third).ToString ();
            }

            return formula.ToUpper ();
        }

        /// <summary>
        /// A～というｾﾙ番号を1～に変換する
        /// </summary>
        /// <param name="a1"></param>
        /// <returns></returns>
        public static int ConvertA1FormulaToNumber (string a1) {
            // Only one to three characters are handled; an empty or longer string returns -1.
            if (a1.Length <= 0 || a1.Length > 3) {
                return -1;
            }
            // Lower-casing lets AB and ab give the same number, since each letter is read as its
            // code minus 96, so a is 1.
            a1 = a1.ToLower ();
            int num = 0;

            // a～zの1桁
            if (a1.Length == 1) {
                char a1_1 = a1 [0];
                // a gives 97 - 96 = 1, z gives 26.
                num = Convert.ToInt32 (a1_1) - 96;
            }
                // aa～zzの2桁
            else if (a1.Length == 2) {
                char a1_1 = a1 [0];
                char a1_2 = a1 [1];
                int n1 = Convert.ToInt32 (a1_1) - 96;
                int n2 = Convert.ToInt32 (a1_2) - 96;
                // AB gives 1*26 + 2 = 28, the same column ConvertNumberToA1Formula(28) turns back
                // into AB.
                num = (n1 * 26) + n2;
            }
                //　aaa～zzz3桁まで処理できる。(xlsxなので16384ｾﾙまで、)
            else if (a1.Length == 3) {
                char a1_1 = a1 [0];
                char a1_2 = a1 [1];
                char a1_3 = a1 [2];
                int n1 = Convert.ToInt32 (a1_1) - 96;
                int n2 = Convert.ToInt32 (a1_2) - 96;
                int n3 = Convert.ToInt32 (a1_3) - 96;
                // XFD gives 24*676 + 6*26 + 4 = 16384, the largest number the reverse conversion
                // accepts.
                num = n1 * 26 * 26 + n2 * 26 + n3;
            }
            return num;
        }

        /// <summary>
        /// 文字列をsharedStrings.xmlに登録する
        /// </summary>
        /// <param name="sharedStringPart"></param>
        /// <param name="text"></param>
        private int SetStringToSharedStrings (SharedStringTablePart sharedStringPart, string text) {

            // Zero-based position of the new si entry in the table, returned so a cell's v can
            // refer to it.
            int stringIndex = 0;

            //sharedStrings.xmlを取得する
            XmlDocument xmlSharedString = new XmlDocument ();
            // The whole part is read so it can be written back with the new string appended.
            xmlSharedString.Load (sharedStringPart.GetStream ());

            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager (xmlSharedString.NameTable);
            nsmgr2.AddNamespace ("d", xmlSharedString.DocumentElement.NamespaceURI);
            nsmgr2.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);

            //sharedStringsを探す
            XmlNode sharedStringNode = xmlSharedString.SelectSingleNode ("//w:sst", nsmgr2);
            if (sharedStringNode == null) {
                // sharedStringsがなかったら作る
                sharedStringNode = xmlSharedString.CreateElement ("sst", OXMLDefinesExcel.NameSpace.worksheet);
                sharedStringNode.Attributes.Append (xmlSharedString.CreateAttribute ("count"));
                sharedStringNode.Attributes ["count"].Value = 1.ToString ();
                sharedStringNode.Attributes.Append (xmlSharedString.CreateAttribute ("uniqueCount"));
                sharedStringNode.Attributes ["uniqueCount"].Value = 1.ToString ();
                stringIndex = 0;
            }
            else {
                // countとuniqueCount属性を読んで増やす
                XmlAttribute attrCount = sharedStringNode.Attributes ["count"];
                XmlAttribute attrUniqueCount = sharedStringNode.Attributes ["uniqueCount"];
                int count = 0;
                int uniqueCount = 0;
                if (attrCount != null) {
                    // count counts every string reference and rises by one per call, e.g. 7
                    // becomes 8.
                    count = int.Parse (attrCount.Value) + 1;
                    sharedStringNode.Attributes ["count"].Value = count.ToString ();
                }
                else {
                    sharedStringNode.Attributes.Append (xmlSharedString.CreateAttribute ("count"));
                    sharedStringNode.Attributes ["count"].Value = 1.ToString ();
                }
                if (attrUniqueCount != null) {
                    uniqueCount = int.Parse (attrUniqueCount.Value) + 1;
                    sharedStringNode.Attributes ["uniqueCount"].Value = uniqueCount.ToString ();
                    // uniqueCount 5 becomes 6 and the new entry gets index 5, the position after
                    // five existing si elements; this holds only while uniqueCount equals the
                    // number of si elements. The text is not looked up first, so a string added
                    // twice gets two entries.
                    stringIndex = uniqueCount - 1;
                }
                else {
                    sharedStringNode.Attributes.Append (xmlSharedString.CreateAttribute ("uniqueCount"));
                    sharedStringNode.Attributes ["uniqueCount"].Value = 1.ToString ();
                    stringIndex = 0;
                }
            }

            // Stored as a plain si with one t child in the worksheet namespace, the form
            // GetCellListExcel reads back through the entry's first child.
            XmlNode textNode = xmlSharedString.CreateElement ("si", OXMLDefinesExcel.NameSpace.worksheet);
            sharedStringNode.AppendChild (textNode);
            XmlNode textNode2 = xmlSharedString.CreateElement ("t", OXMLDefinesExcel.NameSpace.worksheet);
            textNode.AppendChild (textNode2);
            textNode2.InnerText = text;

            // Create mode empties the part so the saved document replaces the old XML.
            Stream tmp = sharedStringPart.GetStream (FileMode.Create);
            xmlSharedString.Save (tmp);

            return stringIndex;
        }

        /// <summary>
        /// First step of both cell writers: opens the file on its own, stores every non-empty text
        /// cell of the grid in sharedStrings.xml and saves before the caller reopens the file for
        /// the worksheet. It changes the grid in place, replacing each such value with its index,
        /// so the same grid must not pass through twice, or the index strings would be stored as
        /// text. It returns true unless an exception escapes.
        /// </summary>
        private bool SetStringsToSharedStrings (ExcelCell [,] cell) {
            // エクセルを開く
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {
                // WorkbookPart取得
                WorkbookPart workbookPart = doc.WorkbookPart;

                //文字列一覧sharedStrings.xmlを取得した
                SharedStringTablePart sharedStringPart = workbookPart.SharedStringTablePart;
                XmlDocument xmlSharedString = new XmlDocument ();
                // A workbook without strings has no shared string part, so one is added and
                // started as an empty sst root in the worksheet namespace.
                if (sharedStringPart == null) {
                    // 文字列のないブックにはsharedStrings.xmlがないので作る
                    sharedStringPart = workbookPart.AddNewPart<SharedStringTablePart> ();
                    xmlSharedString.LoadXml ("<sst xmlns=\"" + OXMLDefinesExcel.NameSpace.worksheet + "\"/>");
                }
                else {
                    xmlSharedString.Load (sharedStringPart.GetStream ());
                }
                XmlNamespaceManager nsmgr = new XmlNamespaceManager (xmlSharedString.NameTable);
                nsmgr.AddNamespace ("d", xmlSharedString.DocumentElement.NamespaceURI);
                nsmgr.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);

                // 文字列一覧があったら、countとuniqueCountを取得する
                // なかったら、count = 0 uniqueCount = 0の初期値を作る
                int count = 0;
                int uniqueCount = 0;
                // The root sst is found by XPath; both branches above give one unless a loaded
                // part has a different root.
                XmlNode sharedStringsNode = xmlSharedString.SelectSingleNode ("//w:sst", nsmgr);
                if (sharedStringsNode == null) {
                    // 文字列一覧が無かったら作る
                    sharedStringsNode = xmlSharedString.CreateElement ("sst", OXMLDefinesExcel.NameSpace.worksheet);
                    sharedStringsNode.Attributes.Append (xmlSharedString.CreateAttribute ("count"));
                    sharedStringsNode.Attributes ["count"].Value = 0.ToString ();
                    sharedStringsNode.Attributes.Append (xmlSharedString.CreateAttribute ("uniqueCount"));
                    sharedStringsNode.Attributes ["uniqueCount"].Value = "01";
                }
                else {
                    // countとuniqueCount属性を読む
                    XmlAttribute attrCount = sharedStringsNode.Attributes ["count"];
                    XmlAttribute attrUniqueCount = sharedStringsNode.Attributes ["uniqueCount"];
                    if (attrCount != null) {
                        // A missing count falls back to the number of child elements.
                        count = int.Parse (attrCount.Value);
                    }
                    else {
                        count = sharedStringsNode.ChildNodes.Count;
                    }
                    if (attrUniqueCount != null) {
                        // uniqueCount is the index the next appended string receives: with 3
                        // entries present, the first new string becomes index 3 and the next 4.
                        // This relies on uniqueCount matching the number of si elements already
                        // there.
                        uniqueCount = int.Parse (attrUniqueCount.Value);
                    }
                    else {
                        uniqueCount = sharedStringsNode.ChildNodes.Count;
                    }
                }

                // セルから着たデータで、文字列が含まれていたら登録していく
                for (int r = 0; r < cell.GetLength (0); r++) {
                    // Cells are visited row by row, left to right, so indexes rise in that order.
                    for (int c = 0; c < cell.GetLength (1); c++) {
                        // value(表示される値)が空の場合は後回し
                        if (cell [r, c].type == 0 && cell [r, c].value != null && cell [r, c].value != "") {
                            // Only text cells (type 0) with a value get here; empty ones and
                            // number cells (type 1) keep their values. Each stored value gets its
                            // own si even when the same text was stored before, so count and
                            // uniqueCount grow together.
                            XmlNode textNode = xmlSharedString.CreateElement ("si", OXMLDefinesExcel.NameSpace.worksheet);
                            sharedStringsNode.AppendChild (textNode);
                            XmlNode textNode2 = xmlSharedString.CreateElement ("t", OXMLDefinesExcel.NameSpace.worksheet);
                            textNode.AppendChild (textNode2);
                            textNode2.InnerText = cell [r, c].value;

                            // The cell now carries the index as text, e.g. 3, which the writers
                            // put into v with t=s.
                            cell [r, c].value = uniqueCount.ToString ();
                            count++;
                            uniqueCount++;
                        }
                    }
                }

                // 登録した文字列はsharedStrings.xmlにまとめて登録する。
                // sst属性にcountとuniqueCountがなかったら作って値を入れる
                XmlAttribute attrCount2 = sharedStringsNode.Attributes ["count"];
                // The sst element gets the final totals as count and uniqueCount, with each
                // attribute created first when absent.
                XmlAttribute attrUniqueCount2 = sharedStringsNode.Attributes ["uniqueCount"];
                if (attrCount2 == null) {
                    sharedStringsNode.Attributes.Append (xmlSharedString.CreateAttribute ("count"));
                }
                sharedStringsNode.Attributes ["count"].Value = count.ToString ();
                if (attrUniqueCount2 == null) {
                    sharedStringsNode.Attributes.Append (xmlSharedString.CreateAttribute ("uniqueCount"));
                }
                sharedStringsNode.Attributes ["uniqueCount"].Value = uniqueCount.ToString ();

                //sharedStrings.xmlを更新
                Stream tmp = sharedStringPart.GetStream (FileMode.Create);
                // The emptied part receives the full updated table; this save happens before any
                // worksheet is opened.
                xmlSharedString.Save (tmp);
            }

            return true;
        }

        /// <summary>
        /// 破線つきのセルを作る->文字列をセットする->罫線が消えたので要再設定
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="addressName"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public bool SetValueToCellRange (string sheetName, string addressName, ExcelCell [,] cell) {
            // Any exception, including the one thrown for a cell type other than 0 or 1 and an
            // address the pattern cannot split, becomes false. Shared strings are stored before
            // the worksheet is opened, so a later failure or cancel leaves them in
            // sharedStrings.xml while the worksheet stays unsaved. Text values must become string
            // indexes first, because the loop below writes them into v.
            try {
            // sharedStrings.xmlに文字列を登録し、indexセットする
            if (!SetStringsToSharedStrings (cell)) {
                return false;
            }

            // エクセルを開く
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {

                // WorkbookPart取得
                WorkbookPart workbookPart = doc.WorkbookPart;

                //ﾜｰｸﾌﾞｯｸ名称一覧ﾉｰﾄを取得する
                XmlDocument xmlDocWorkbook = new XmlDocument ();
                xmlDocWorkbook.Load (workbookPart.GetStream ());



                //書出し先のsheet名とｾﾙ番地
                Regex regexAddress = new Regex ("(?<col>\\D+)(?<row>\\d+)");
                // addressName is the top-left cell of the grid: C5 gives startCol C and rowNumber
                // 5, and grid cell [r, c] lands c columns right of and r rows below it.
                string startCol = regexAddress.Match (addressName).Result ("${col}");
                string startRow = regexAddress.Match (addressName).Result ("${row}");
                int rowNumber = System.Convert.ToInt32 (startRow);

                // sheetを取得する
                XmlNamespaceManager nsmgr = new XmlNamespaceManager (xmlDocWorkbook.NameTable);
                nsmgr.AddNamespace ("d", xmlDocWorkbook.DocumentElement.NamespaceURI);
                nsmgr.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);
                //このｾﾙが含まれるsheetを探す
                string xpath = string.Format ("//d:sheet[@name={0}]", XPathLiteral (sheetName));
                // Looked up by exact name; no such sheet, or no r:id on it, returns false with the
                // worksheet unchanged.
                XmlNode sheetNode = xmlDocWorkbook.SelectSingleNode (xpath, nsmgr);
                if (sheetNode != null) {
                    //sheetのIDを探す
                    XmlAttribute attr = sheetNode.Attributes ["r:id"];
                    if (attr != null) {
                        string relationshipId = attr.Value;
                        WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById (relationshipId);

                        //ｾﾙの一次ﾃﾞｰﾀを書き出す
                        XmlDocument xmlDocFile = new XmlDocument ();
                        xmlDocFile.Load (worksheetPart.GetStream ());

                        // sheetDataノードの親として実在するか確認する
                        // ※ｱﾄﾘﾋﾞｭｰﾄsheetDataの場合はData部分を書く処理が格段に増える
                        XmlNode preWsNode = xmlDocFile.SelectSingleNode ("//w:sheetData", nsmgr);
                        // The worksheet must already have a sheetData element; without it the
                        // method returns false.
                        if (preWsNode == null) {
                            return false;
                        }

                        // Each grid row becomes sheet row rowNumber, which rises by one per grid
                        // row.
                        for (int r = 0; r < cell.GetLength (0); r++) {
                            // num is reset to the start column on each row and advanced once per
                            // grid column, skipped cells included, so columns stay aligned.
                            int num = ConvertA1FormulaToNumber (startCol);
                            // 書き出し開始位置は、"A"
                            string a1Formula = ConvertNumberToA1Formula (num) + rowNumber.ToString ();
                            // currentRow is the row number as text, the same as rowNumber, e.g. 5
                            // for C5.
                            string currentRow = regexAddress.Match (a1Formula).Result ("${row}");

                            // ﾎﾞｯｸｽとして利用する場合は、同じ行を使う
                            XmlNode preRwNode = xmlDocFile.SelectSingleNode (string.Format ("//w:sheetData/w:row[@r='{0}']", currentRow), nsmgr);
                            // A new row is built here but only inserted when its first cell is
                            // written, so a grid row whose cells are all skipped adds no row
                            // element, its height included.
                            if (preRwNode == null) {
                                //新規で、preColをつくる
                                preRwNode = xmlDocFile.CreateElement ("row", OXMLDefinesExcel.NameSpace.worksheet);
                                preRwNode.Attributes.Append (xmlDocFile.CreateAttribute ("r"));
                                preRwNode.Attributes ["r"].Value = currentRow;

                                // Row height comes from the first grid column of the row;
                                // InvariantCulture keeps a dot as the decimal separator, e.g.
                                // 15.75, and customHeight=1 marks the height as set explicitly.
                                if (cell [r, 0].height > 0) {
                                    preRwNode.Attributes.Append (xmlDocFile.CreateAttribute ("ht"));
                                    preRwNode.Attributes ["ht"].Value = cell [r, 0].height.ToString (CultureInfo.InvariantCulture);

                                    preRwNode.Attributes.Append (xmlDocFile.CreateAttribute ("customHeight"));
                                    preRwNode.Attributes ["customHeight"].Value = "1";
                                }
                            }
                            else if(cell[r, 0].height > 0){

                                // ht が登録されていなかったら作る
                                XmlAttribute tmpAtr = preRwNode.Attributes ["ht"];
                                // An existing row has ht and customHeight set only when a height
                                // above zero is given; otherwise its attributes stay untouched.
                                if (tmpAtr == null) {
                                    preRwNode.Attributes.Append (xmlDocFile.CreateAttribute ("ht"));
                                    preRwNode.Attributes ["ht"].Value = cell [r, 0].height.ToString (CultureInfo.InvariantCulture);
                                }
                                else { //登録されている場合は値を上書き
                                    preRwNode.Attributes ["ht"].Value = cell [r, 0].height.ToString (CultureInfo.InvariantCulture);
                                }

                                // customHeight
                                XmlAttribute tmpAtr2 = preRwNode.Attributes ["customHeight"];
                                if (tmpAtr2 == null) {
                                    preRwNode.Attributes.Append (xmlDocFile.CreateAttribute ("customHeight"));
                                    preRwNode.Attributes ["customHeight"].Value = "1";
                                }
                                else { //登録されている場合は値を上書き
                                    preRwNode.Attributes ["customHeight"].Value = "1";
                                }

                            }

                            for (int c = 0; c < cell.GetLength (1); c++) {
                                // Checked per cell, so a raised Cancel stops before the next cell;
                                // returning inside using disposes the document without saving the
                                // worksheet.
                                if (cancel) {
                                    return false;
                                }
                                // Type 0 is text, written as a shared string index, and type 1 is
                                // a number; any other type throws, which the outer catch turns
                                // into false.
                                if (cell [r, c].type != 0
                                    && cell [r, c].type != 1) {
                                    throw new Exception ("Invalid Cell Type Exception");
                                }
                                // Null value and formula become empty strings so the checks below
                                // compare with the empty string only.
                                if (cell [r, c].value == null) {
                                    cell [r, c].value = "";
                                }
                                if (cell [r, c].formula == null) {
                                    cell [r, c].formula = "";
                                }

                                // value、formula無かったらｽｷｯﾌﾟ
                                // ただし、セルのスタイルが変わる場合はいったん抜けない。
                                if (cell [r, c].value == "" && cell [r, c].formula == "" && cell [r, c].style == 0) {
                                    // A cell with no value, no formula and style 0 is left out
                                    // entirely; with any other style it is still written, as a
                                    // cell holding only a style.
                                    num++;
                                    continue;
                                }

                                // 数値型のセルなのに数値でない場合はエラーがでる。
                                // 網掛け部分で、入力すると#DIV/0!となるセルをつくっておく     
                                bool isError = false;
                                // Number cells are checked only when they carry a value or a
                                // formula; a style-only number cell passes straight through.
                                if (cell [r, c].type == 1) {
                                    // 数値ではない場合は数値として初期値をつくる。
                                    if (cell [r, c].value != "" || cell [r, c].formula != "") {
                                        // 数値ではない場合はエラーにする
                                        double number;
                                        // Parsed with the current culture. NaN without a formula
                                        // skips the cell; NaN with a formula writes the value
                                        // #DIV/0! with t=e.
                                        if (Double.TryParse (cell [r, c].value, out number)) {
                                            if (double.IsNaN (number)) {
                                                if (cell [r, c].formula == "") {
                                                    num++;
                                                    continue;
                                                }
                                                else {
                                                    cell [r, c].value = "#DIV/0!";
                                                    isError = true;
                                                }
                                            }
                                        }
                                        else {
                                            // そもそも数値でなかったら空文字"0"を初期値にすると画像がずれる。
                                            if (cell [r, c].formula == "") {
                                                // Text in a number cell without a formula skips it;
                                                // with a formula the value is cleared so only f is
                                                // written, e.g. value abc with formula SUM(A1:A2)
                                                // gives a c element holding only that f.
                                                num++;
                                                continue;
                                            }
                                            else {
                                                cell [r, c].value = "";
                                            }
                                        }
                                    }
                                }
                                
                                //CからZの26文字に収まるx座標
                                string formula = ConvertNumberToA1Formula (num) + rowNumber.ToString ();

                                // The target address is column letters plus row, e.g. num 3 on row
                                // 5 gives C5. A new c element is made for every written cell
                                // without looking for an existing c at that address, which is what
                                // sets this method apart from OverwriteValueToCellRange.
                                XmlNode c_Node = xmlDocFile.CreateElement ("c", OXMLDefinesExcel.NameSpace.worksheet);
                                c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("r"));
                                c_Node.Attributes ["r"].Value = formula;
                                c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("s"));
                                // s is the style index as given, with no range check.
                                c_Node.Attributes ["s"].Value = cell [r, c].style.ToString ();
                                // 型属性
                                if (cell [r, c].type == 0) {
                                    // t=s marks v as a shared string index; number cells get no t
                                    // unless they hold an error, which gets t=e.
                                    c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("t"));
                                    c_Node.Attributes ["t"].Value = "s";
                                }

                                else if (cell [r, c].type == 1) {
                                    // エラーがある場合は #DIV/0!と表示する
                                    if (isError) {
                                        c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("t"));
                                        c_Node.Attributes ["t"].Value = "e";
                                    }
                                }

                                // 既にある行では、列がより後ろの最初のセルの前(なければ最後)に入れる
                                XmlNode nextCell = null;
                                // Finds the first cell in the row whose address sorts after the
                                // new one; every existing child must have an r attribute, or the
                                // lookup throws and the method returns false.
                                foreach (XmlNode nd in preRwNode.ChildNodes) {
                                    if (CellCompare (nd.Attributes ["r"].Value, formula) > 0) {
                                        nextCell = nd;
                                        break;
                                    }
                                }
                                // A null nextCell makes InsertBefore append, so the cell goes last
                                // when nothing sorts after it.
                                preRwNode.InsertBefore (c_Node, nextCell);
                                // 新しい行は、行番号がより大きい最初の行の前(なければ最後)に入れる
                                if (preRwNode.ParentNode == null) {
                                    // A row with no parent is one built above and not yet placed,
                                    // so each new row is inserted once, with its first written
                                    // cell. The XPath compares @r as a number, so row 10 goes
                                    // after row 9; the first match in document order keeps already
                                    // sorted rows sorted, and no match appends the row.
                                    preWsNode.InsertBefore (preRwNode, preWsNode.SelectSingleNode (string.Format ("w:row[@r > {0}]", currentRow), nsmgr));
                                }

                                // f is added before v, the order the worksheet schema requires
                                // inside a cell.
                                if (cell [r, c].formula.Length > 0) {
                                    XmlNode f_Node = c_Node.SelectSingleNode (".//w:f", nsmgr);
                                    if (f_Node == null) {
                                        f_Node = xmlDocFile.CreateElement ("f", OXMLDefinesExcel.NameSpace.worksheet);
                                        c_Node.AppendChild (f_Node);
                                    }
                                    f_Node.InnerText = cell [r, c].formula;
                                }

                                // 空白文字の場合は<v>の用意をしない方がファイルサイズ小さくなる
                                // <v> ノードの場合は配列文字かどうかで初期値が変わる
                                XmlNode v_Node = c_Node.SelectSingleNode (".//w:v", nsmgr);
                                // v is written only for a non-empty value: a shared string index,
                                // number text or #DIV/0!.
                                if (cell [r, c].value != "") {
                                    if (v_Node == null) {
                                        v_Node = xmlDocFile.CreateElement ("v", OXMLDefinesExcel.NameSpace.worksheet);
                                        c_Node.AppendChild (v_Node);
                                    }
                                    v_Node.InnerText = cell [r, c].value;
                                }
                                num++;
                            }
                            // The next grid row goes to the next sheet row.
                            rowNumber++;
                        }

                        // The worksheet is saved once after all rows, so nothing reaches it when
                        // the loop stops early.
                        Stream tmp = worksheetPart.GetStream (FileMode.Create);
                        xmlDocFile.Save (tmp);
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            }
            catch (Exception) {
                return false;
            }

            // True only when the worksheet was saved.
            return true;
        }

        /// <summary>
        /// 上書き方式。
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="addressName"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public bool OverwriteValueToCellRange (string sheetName, string addressName, ExcelCell [,] cell) {
            // Same outline as SetValueToCellRange, but an existing c at the target address is
            // updated in place instead of a second one being added, and sheetData is required only
            // when a new row must be made. Any exception gives false, and shared strings stored in
            // the first step stay even then.
            try {
            // sharedStrings.xmlに文字列を登録し、indexセットする
            if (!SetStringsToSharedStrings (cell)) {
                // Text values have become string indexes at this point, which the loop writes into
                // v.
                return false;
            }

            // エクセルを開く
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {

                // WorkbookPart取得
                WorkbookPart workbookPart = doc.WorkbookPart;

                //ﾜｰｸﾌﾞｯｸ名称一覧ﾉｰﾄを取得する
                XmlDocument xmlDocWorkbook = new XmlDocument ();
                xmlDocWorkbook.Load (workbookPart.GetStream ());



                //書出し先のsheet名とｾﾙ番地
                Regex regexAddress = new Regex ("(?<col>\\D+)(?<row>\\d+)");
                // C5 gives startCol C and rowNumber 5, the cell that grid [0, 0] overwrites.
                string startCol = regexAddress.Match (addressName).Result ("${col}");
                string startRow = regexAddress.Match (addressName).Result ("${row}");
                int rowNumber = System.Convert.ToInt32 (startRow);

                // sheetを取得する
                XmlNamespaceManager nsmgr = new XmlNamespaceManager (xmlDocWorkbook.NameTable);
                nsmgr.AddNamespace ("d", xmlDocWorkbook.DocumentElement.NamespaceURI);
                nsmgr.AddNamespace ("w", OXMLDefinesExcel.NameSpace.worksheet);
                //このｾﾙが含まれるsheetを探す
                string xpath = string.Format ("//d:sheet[@name={0}]", XPathLiteral (sheetName));
                XmlNode sheetNode = xmlDocWorkbook.SelectSingleNode (xpath, nsmgr);
                if (sheetNode != null) {
                    //sheetのIDを探す
                    XmlAttribute attr = sheetNode.Attributes ["r:id"];
                    if (attr != null) {
                        string relationshipId = attr.Value;
                        WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById (relationshipId);

                        //ｾﾙの一次ﾃﾞｰﾀを書き出す
                        XmlDocument xmlDocFile = new XmlDocument ();
                        // A missing sheetData is not checked up front here; it only matters when a
                        // cell needs a new row, which then returns false.
                        xmlDocFile.Load (worksheetPart.GetStream ());
                        
                        for (int r = 0; r < cell.GetLength (0); r++) {
                            // num restarts at the start column on each row and advances once per
                            // grid column, skipped cells included.
                            int num = ConvertA1FormulaToNumber (startCol);
                            for (int c = 0; c < cell.GetLength (1); c++) {
                                if (cancel) {
                                    return false;
                                }
                                if (cell [r, c].type != 0
                                    && cell [r, c].type != 1) {
                                    throw new Exception ("Invalid Cell Type Exception");
                                }
                                if (cell [r, c].value == null) {
                                    cell [r, c].value = "";
                                }
                                if (cell [r, c].formula == null) {
                                    cell [r, c].formula = "";
                                }

                                // value、formula無かったらｽｷｯﾌﾟ
                                // ただし、セルのスタイルが変わる場合はいったん抜けない。
                                if (cell [r, c].value == "" && cell [r, c].formula == "" && cell [r, c].style == 0) {
                                    num++;
                                    continue;
                                }

                                // 数値型のセルなのに数値でない場合はエラーがでる。
                                // 網掛け部分で、入力すると#DIV/0!となるセルをつくっておく     
                                bool isError = false;
                                // Number cells are parsed here even when value and formula are
                                // both empty, and an empty string does not parse, so a type 1 cell
                                // with only a style is skipped, where SetValueToCellRange would
                                // write it.
                                if (cell [r, c].type == 1) {
                                    // 数値ではない場合は数値として初期値をつくる。
                                    // 数値ではない場合はエラーにする
                                    double number;
                                    // NaN without a formula skips the cell; NaN with a formula
                                    // becomes #DIV/0! with t=e; text with a formula is cleared so
                                    // only f is written.
                                    if (Double.TryParse (cell [r, c].value, out number)) {
                                        if (double.IsNaN (number)) {
                                            if (cell [r, c].formula == "") {
                                                num++;
                                                continue;
                                            }
                                            else {
                                                cell [r, c].value = "#DIV/0!";
                                                isError = true;
                                            }
                                        }
                                    }
                                    else {
                                        // そもそも数値でなかったら空文字を初期値にする。
                                        if (cell [r, c].formula == "") {
                                            num++;
                                            continue;
                                        }
                                        else {
                                            cell [r, c].value = "";
                                        }
                                    }
                                }

                                //Z or AA or AAA の26文字に収まる
                                string formula = ConvertNumberToA1Formula (num) + rowNumber.ToString ();

                                // cから始まるノードを既に作ってたら上書き                                
                                XmlNode c_Node = xmlDocFile.SelectSingleNode (string.Format ("//w:sheetData/w:row/w:c[@r='{0}']", formula), nsmgr);
                                if (c_Node == null) {
                                    c_Node = xmlDocFile.CreateElement ("c", OXMLDefinesExcel.NameSpace.worksheet);
                                    c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("r"));
                                    c_Node.Attributes ["r"].Value = formula;

                                    // このセルの行番を得る
                                    string currentRow = regexAddress.Match (formula).Result ("${row}" );


                                    // sオブジェクトの取り扱い
                                    //ｾﾙにスタイルが登録されていなかったら作って、"0"を設定する
                                    //スタイル取得
                                    c_Node.Attributes.Append(xmlDocFile.CreateAttribute("s"));
                                    // A negative style falls back to 0 on a new cell; on an
                                    // existing cell a negative style keeps the old s instead.
                                    if (cell[r, c].style >= 0) {
                                        c_Node.Attributes["s"].Value = cell[r, c].style.ToString();
                                    } else {
                                        c_Node.Attributes["s"].Value = "0";
                                    }


                                    // 型属性
                                    if (cell [r, c].type == 0) {
                                        // t=s marks v as a shared string index; a new number cell
                                        // gets no t unless it holds an error.
                                        c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("t"));
                                        c_Node.Attributes ["t"].Value = "s";
                                    }
                                    else if (cell [r, c].type == 1) {
                                        // エラーがある場合は #DIV/0!と表示する
                                        if (isError) {
                                            c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("t"));
                                            c_Node.Attributes ["t"].Value = "e";
                                        }
                                    }

                                    // 同じrowNodeを探す.何も渡されなければ空タグを作る。
                                    XmlNode currentRowNode = xmlDocFile.SelectSingleNode (String.Format ("//w:sheetData/w:row[@r='{0}']", currentRow), nsmgr);

                                    if (currentRowNode == null) {
                                        // sheetData is needed only to hold a new row; without it
                                        // the method returns false and nothing is saved.
                                        XmlNode sheetDataNode = xmlDocFile.SelectSingleNode ("//w:sheetData", nsmgr);

                                        if (sheetDataNode != null) {
                                            // なかったら引数の値で新規作成
                                            currentRowNode = xmlDocFile.CreateElement ("row", OXMLDefinesExcel.NameSpace.worksheet);
                                            currentRowNode.Attributes.Append (xmlDocFile.CreateAttribute ("r"));
                                            currentRowNode.Attributes ["r"].Value = currentRow;
                                            // A new row takes its height from the cell that
                                            // creates it, not from the first grid column as in
                                            // SetValueToCellRange.
                                            if (cell [r, c].height > 0) {
                                                currentRowNode.Attributes.Append (xmlDocFile.CreateAttribute ("ht"));
                                                currentRowNode.Attributes ["ht"].Value = cell [r, c].height.ToString (CultureInfo.InvariantCulture);

                                                currentRowNode.Attributes.Append (xmlDocFile.CreateAttribute ("customHeight"));
                                                currentRowNode.Attributes ["customHeight"].Value = "1";
                                            }

                                            // The cell goes into the row before the row is placed,
                                            // so a row is never inserted empty.
                                            currentRowNode.AppendChild (c_Node);

                                            XmlNode nextNode = null;
                                            // Finds the first existing row with a larger number by
                                            // parsing r, e.g. row 7 goes before row 9; every child
                                            // of sheetData must have a numeric r, or the parse
                                            // throws and the method returns false.
                                            foreach (XmlNode nd in sheetDataNode.ChildNodes) {
                                                if (Int32.Parse (nd.Attributes ["r"].Value) > Int32.Parse (currentRow)) {
                                                    nextNode = nd;
                                                    break;
                                                }
                                            }

                                            if (nextNode == null) {
                                                // 追加するノードが最後部(一番大きな列)だったら、単純に子要素に追加する
                                                sheetDataNode.AppendChild (currentRowNode);
                                            }
                                            else {
                                                sheetDataNode.InsertBefore (currentRowNode, nextNode);
                                            }
                                        }
                                        else {
                                            return false;
                                        }
                                    }
                                    else {
                                        // rowがあらかじめ登録されていた場合は属性を取得・上書きする

                                        // プレビューで出来なかったコピー・貼り付け時のスタイル変更

                                        XmlAttribute tmpAtr2 = currentRowNode.Attributes ["s"];
                                        // A style on the existing row replaces the style just set
                                        // from the grid, so new cells in a styled row take the
                                        // row's style.
                                        if (tmpAtr2 != null) {
                                            c_Node.Attributes ["s"].Value = tmpAtr2.Value;
                                        }

                                        // ht が登録されていなかったら作る
                                        if (cell [r, c].height > 0) {
                                            // With a height above zero, ht is set or overwritten
                                            // and customHeight set to 1; otherwise the row's
                                            // height attributes stay.
                                            XmlAttribute tmpAtr = currentRowNode.Attributes ["ht"];
                                            if (tmpAtr == null) {
                                                currentRowNode.Attributes.Append (xmlDocFile.CreateAttribute ("ht"));
                                                currentRowNode.Attributes ["ht"].Value = cell [r, c].height.ToString (CultureInfo.InvariantCulture);
                                            }
                                            else { //登録されている場合は値を上書き
                                                currentRowNode.Attributes ["ht"].Value = cell [r, c].height.ToString (CultureInfo.InvariantCulture);
                                            }

                                            // customHeight
                                            XmlAttribute tmpAtr3 = currentRowNode.Attributes ["customHeight"];
                                            if (tmpAtr3 == null) {
                                                currentRowNode.Attributes.Append (xmlDocFile.CreateAttribute ("customHeight"));
                                                currentRowNode.Attributes ["customHeight"].Value = "1";
                                            }
                                            else { //登録されている場合は値を上書き
                                                currentRowNode.Attributes ["customHeight"].Value = "1";
                                            }
                                        }

                                        //挿入するノードの次の桁～...Zもしくは、...ZZを探す
                                        XmlNode nextNode = null;
                                        // Same column-order search as in SetValueToCellRange,
                                        // comparing each existing r with CellCompare.
                                        foreach (XmlNode nd in currentRowNode.ChildNodes) {
                                            if (CellCompare (nd.Attributes ["r"].Value, formula) > 0) {
                                                nextNode = nd;
                                                break;
                                            }
                                        }

                                        if (nextNode == null) {
                                            currentRowNode.AppendChild (c_Node);
                                        }
                                        else {
                                            currentRowNode.InsertBefore (c_Node, nextNode);
                                        }

                                    }

                                }
                                else {
                                    //スタイル
                                    if (c_Node.Attributes ["s"] == null) {
                                        // An existing cell keeps its position in the row; only s,
                                        // t, f and v change.
                                        c_Node.Attributes.Append (xmlDocFile.CreateAttribute ("s"));
                                    }
                                    // s is replaced only for a style of 0 or more; a negative
                                    // style keeps the cell's current style.
                                    if (cell [r, c].style >= 0) {
                                        c_Node.Attributes ["s"].Value = cell [r, c].style.ToString ();
                                    }

                                    // 型属性
                                    if (cell[r, c].type == 0)
                                    {
                                        // Any existing t is overwritten, so a cell that held an
                                        // error or another type becomes a shared string cell.
                                        if (c_Node.Attributes["t"] == null)
                                        {
                                            c_Node.Attributes.Append(xmlDocFile.CreateAttribute("t"));
                                        }
                                        c_Node.Attributes["t"].Value = "s";
                                    }
                                    else if (cell[r, c].type == 1)
                                    {
                                        // エラーがある場合は #DIV/0!と表示する
                                        if (isError)
                                        {
                                            // t=e replaces any earlier type; without an error the
                                            // t attribute is removed, and RemoveNamedItem just
                                            // returns null when there is none.
                                            if (c_Node.Attributes["t"] == null)
                                            {
                                                c_Node.Attributes.Append(xmlDocFile.CreateAttribute("t"));
                                            }
                                            c_Node.Attributes["t"].Value = "e";
                                        }
                                        else
                                        {
                                            // 数値になったセルには、前の型(文字列の"s"など)を残さない
                                            c_Node.Attributes.RemoveNamedItem("t");
                                        }
                                    }
                                }

                                // An existing f has its text replaced; an empty formula leaves any
                                // existing f as it was, so a cell that had a formula keeps it.
                                if (cell [r, c].formula.Length > 0) {
                                    XmlNode f_Node = c_Node.SelectSingleNode (".//w:f", nsmgr);
                                    if (f_Node == null) {
                                        f_Node = xmlDocFile.CreateElement ("f", OXMLDefinesExcel.NameSpace.worksheet);
                                        c_Node.AppendChild (f_Node);
                                    }
                                    f_Node.InnerText = cell [r, c].formula;
                                }

                                // 空白文字の場合は<v>の用意をしない方がファイルサイズ小さくなる
                                // <v> ノードの場合は配列文字かどうかで初期値が変わる
                                XmlNode v_Node = c_Node.SelectSingleNode (".//w:v", nsmgr);
                                // An empty value leaves any existing v in place, so the old value
                                // stays; a non-empty one replaces the text of the first v found.
                                if (cell [r, c].value != "") {
                                    if (v_Node == null) {
                                        v_Node = xmlDocFile.CreateElement ("v", OXMLDefinesExcel.NameSpace.worksheet);
                                        c_Node.AppendChild (v_Node);
                                    }
                                    v_Node.InnerText = cell [r, c].value;
                                }
                                // Advanced for written cells too, so the next grid column maps to
                                // the next sheet column.
                                num++;
                            }
                            rowNumber++;
                        }

                        // Saved once after all rows; an early return or cancel leaves the
                        // worksheet part as it was.
                        Stream tmp = worksheetPart.GetStream (FileMode.Create);
                        xmlDocFile.Save (tmp);
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            }
            catch (Exception) {
                return false;
            }

            // True only when the worksheet was saved.
            return true;
        }

        /// <summary>
        /// セルを結合する
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="addressFrom"></param>
        /// <param name="addressTo"></param>
        /// <returns></returns>
        public bool SetMargeCell (string sheetName, string addressFrom, string addressTo) {

            // Adds a mergeCell covering addressFrom:addressTo, e.g. A1 and C2 give ref A1:C2, to
            // the named sheet. An unknown sheet, a missing r:id or any exception gives false. The
            // range is not checked against merges already present.
            try{
            // エクセルを開く
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {


                // WorkbookPart取得
                WorkbookPart workbookPart = doc.WorkbookPart;

                //ﾜｰｸﾌﾞｯｸ名称一覧ﾉｰﾄを取得する
                XmlDocument xmlDocWorkbook = new XmlDocument();
                xmlDocWorkbook.Load(workbookPart.GetStream()); 

                //sheet名称一覧ﾉｰﾄを探す
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDocWorkbook.NameTable);
                nsmgr.AddNamespace("d", xmlDocWorkbook.DocumentElement.NamespaceURI);
                nsmgr.AddNamespace("w", OXMLDefinesExcel.NameSpace.worksheet);

                //このｾﾙが含まれるsheetを探す
                string xpath = string.Format("//d:sheet[@name={0}]", XPathLiteral(sheetName));
                XmlNode sheetNode = xmlDocWorkbook.SelectSingleNode(xpath, nsmgr);
                if (sheetNode != null) {
                    //sheetのIDを探す
                    XmlAttribute attr = sheetNode.Attributes["r:id"];
                    if (attr != null) {
                        string relationshipId = attr.Value;
                        WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById(relationshipId);

                        //ｾﾙの一次ﾃﾞｰﾀを書き出す
                        XmlDocument xmlDocFile = new XmlDocument();
                        xmlDocFile.Load(worksheetPart.GetStream());
                        // The worksheet root is the parent under which a new mergeCells element is
                        // placed.
                        XmlNode worksheetNode = xmlDocFile.SelectSingleNode("//w:worksheet", nsmgr);
                        if (workbookPart == null) {
                            return false;
                        }

                        XmlNode mergeCellsNode = xmlDocFile.SelectSingleNode("//w:mergeCells", nsmgr);
                        // When no mergeCells exists, one is made with count 0 and inserted
                        // directly after sheetData, since the worksheet schema puts merged ranges
                        // after the cell data.
                        if (mergeCellsNode == null) {
                            mergeCellsNode = xmlDocFile.CreateElement("mergeCells", OXMLDefinesExcel.NameSpace.worksheet);
                            mergeCellsNode.Attributes.Append(xmlDocFile.CreateAttribute("count"));
                            mergeCellsNode.Attributes["count"].Value = "0";
                            worksheetNode.InsertAfter(mergeCellsNode, xmlDocFile.SelectSingleNode("//w:sheetData", nsmgr));
                        }

                        XmlNode mergeCellNode = xmlDocFile.CreateElement("mergeCell", OXMLDefinesExcel.NameSpace.worksheet);
                        mergeCellNode.Attributes.Append(xmlDocFile.CreateAttribute("ref"));
                        mergeCellNode.Attributes["ref"].Value = addressFrom + ":" + addressTo;
                        mergeCellsNode.AppendChild(mergeCellNode);

                        // count rises by one per added range, e.g. 2 becomes 3; when count is
                        // absent, the child count, which already includes the new range, is used.
                        XmlAttribute attr2 = mergeCellsNode.Attributes["count"];
                        if (attr2 != null) {
                            int count = int.Parse(attr2.Value);
                            count++;
                            mergeCellsNode.Attributes["count"].Value = count.ToString();
                        }
                        else {
                            int count = mergeCellsNode.ChildNodes.Count;
                            mergeCellsNode.Attributes.Append(xmlDocFile.CreateAttribute("count"));
                            mergeCellsNode.Attributes["count"].Value = count.ToString();
                        }

                        // The emptied part receives the whole updated worksheet XML.
                        Stream tmp = worksheetPart.GetStream(FileMode.Create);
                        xmlDocFile.Save(tmp);
                    }else{
                        return false;
                    }
                }else{
                    return false;
                }
            }
            }catch (Exception){
                return false;
            }

            return true;
        }

        /// <summary>
        /// 条件付き書式の適用範囲をセットする
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="addressFrom"></param>
        /// <param name="addressTo"></param>
        public bool SetConditionalFormattingRange (string sheetName, string addressFrom, string addressTo ) {
            
            // Rewrites the sqref of the first conditionalFormatting element in the named sheet to
            // addressFrom:addressTo, e.g. B2 and D10 give B2:D10; the rule itself and any further
            // conditionalFormatting elements stay unchanged. No formatting is created, so the
            // sheet must already have one with an sqref, else false. Any exception also gives
            // false.
            try{
                // エクセルを開く
                using (SpreadsheetDocument doc = SpreadsheetDocument.Open (myFileName, true)) {


                    // WorkbookPart取得
                    WorkbookPart workbookPart = doc.WorkbookPart;

                    //ﾜｰｸﾌﾞｯｸ名称一覧ﾉｰﾄを取得する
                    XmlDocument xmlDocWorkbook = new XmlDocument();
                    xmlDocWorkbook.Load(workbookPart.GetStream()); 

                    //sheet名称一覧ﾉｰﾄを探す
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDocWorkbook.NameTable);
                    nsmgr.AddNamespace("d", xmlDocWorkbook.DocumentElement.NamespaceURI);
                    nsmgr.AddNamespace("w", OXMLDefinesExcel.NameSpace.worksheet);

                    //このｾﾙが含まれるsheetを探す
                    string xpath = string.Format("//d:sheet[@name={0}]", XPathLiteral(sheetName));
                    XmlNode sheetNode = xmlDocWorkbook.SelectSingleNode(xpath, nsmgr);
                    if (sheetNode != null) {
                        //sheetのIDを探す
                        XmlAttribute attr = sheetNode.Attributes["r:id"];
                        if (attr != null) {
                            string relationshipId = attr.Value;
                            WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById(relationshipId);

                            //ｾﾙの一次ﾃﾞｰﾀを書き出す
                            XmlDocument xmlDocFile = new XmlDocument();
                            xmlDocFile.Load(worksheetPart.GetStream());
                            if (workbookPart == null) {
                                return false;
                            }

                            // Only the first conditionalFormatting in document order is found and
                            // changed.
                            XmlNode condFormNode = xmlDocFile.SelectSingleNode("//w:conditionalFormatting", nsmgr);
                            if (condFormNode == null) {
                                return false;
                            }
                            XmlAttribute attr2 = condFormNode.Attributes["sqref"];
                            if (attr2 == null) {
                                return false;
                            }
                             
                            condFormNode.Attributes["sqref"].Value = addressFrom + ":" + addressTo;

                            // The emptied part receives the whole updated worksheet XML.
                            Stream tmp = worksheetPart.GetStream(FileMode.Create);
                            xmlDocFile.Save(tmp);
                        } else{
                            return false;
                        }
                    }else {
                        return false;
                    }
                }
            }
            catch (Exception) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 取得したｼｰﾄ名称を返す
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public string GetSheetName(int num) {

            // Reads from myPackage rather than from the file path, so null comes back until the
            // base class holds an open package.
            if (myPackage == null)
            {
                return null;
            }

            ArrayList resArray = new ArrayList();
            // An error while reading the workbook gives null.
            try
            {
                using (SpreadsheetDocument doc = SpreadsheetDocument.Open(myPackage))
                {
                    // WorkbookPart取得
                    WorkbookPart workbookPart = doc.WorkbookPart;

                    //ﾜｰｸﾌﾞｯｸ名称一覧ﾉｰﾄを取得する
                    Stream workbookStream = workbookPart.GetStream();
                    XmlDocument workbookDoc = new XmlDocument();
                    workbookDoc.Load(workbookStream);

                    // sheet名称一覧ﾉｰﾄを探す
                    XmlNamespaceManager xmlns = new XmlNamespaceManager(workbookDoc.NameTable);
                    // default is bound to the root's namespace, so sheets are found whatever
                    // namespace the workbook uses.
                    xmlns.AddNamespace("default", workbookDoc.DocumentElement.NamespaceURI);
                    // Sheets come in workbook order, which is the tab order, so num is a
                    // zero-based tab position.
                    XmlNodeList nodes = workbookDoc.SelectNodes("//default:sheets/default:sheet", xmlns);

                    String sheetName;

                    // それぞれのｼｰﾄ名称ﾉｰﾄから、名称属性を取得する
                    foreach (XmlNode node in nodes)
                    {
                        sheetName = node.Attributes["name"].Value;

                        resArray.Add(sheetName);
                    }

                }
            }
            catch (Exception)
            {
                return null;
            }

            // This indexing runs outside the try, so a num outside 0 to count-1 throws
            // ArgumentOutOfRangeException instead of returning null.
            return resArray[num].ToString();
        }

        public ArrayList GetCellListExcel(string sheetName)
        {
            // Works on myPackage and returns null while it is unset.
            if (myPackage == null)
            {
                return null;
            }

            // Filled with DictionaryEntry items whose Key is the cell address and Value the cell's
            // shared string text.
            ArrayList resArray = new ArrayList();
            // Any exception while reading, such as a string cell without v, discards the whole
            // list and returns null.
            try
            {
                using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(myPackage))
                {
                    XmlDocument workbookDoc = new XmlDocument();
                    workbookDoc.Load(spreadsheetDocument.WorkbookPart.GetStream());

                    // One NameTable is shared by the namespace manager and the sheet and string
                    // documents. d and s both name the worksheet namespace: d is used in workbook
                    // and sheet paths, s in sharedStrings paths.
                    NameTable ntSheetName = new NameTable();
                                
                    XmlNamespaceManager xmlns = new XmlNamespaceManager(ntSheetName);
                    xmlns.AddNamespace("d", OXMLDefinesExcel.NameSpace.worksheet);
                    xmlns.AddNamespace("s", OXMLDefinesExcel.NameSpace.worksheet);

                    XmlNodeList sheetList;
                    // An empty sheetName reads every sheet in workbook order; otherwise only
                    // sheets with exactly that name.
                    if (sheetName == "")
                    {
                        sheetList = workbookDoc.SelectNodes("//d:sheet", xmlns);
                    }
                    else
                    {
                        sheetList = workbookDoc.SelectNodes(String.Format(@"//d:sheet[@name={0}]", XPathLiteral(sheetName)), xmlns);
                    }
                    foreach (XmlNode node in sheetList)
                    {
                        if (node != null)
                        {
                            // The sheet's relationship id, matched by the qualified name r:id.
                            XmlAttribute sheetAtr = node.Attributes["r:id"];
                            if (sheetAtr != null)
                            {
                                String sheetId = sheetAtr.Value;

                                XmlDocument workSheetDoc = new XmlDocument(ntSheetName);
                                workSheetDoc.Load(spreadsheetDocument.WorkbookPart.GetPartById(sheetId).GetStream());

                                // Every c in every row, in document order.
                                XmlNodeList cellList = workSheetDoc.SelectNodes("//d:sheetData/d:row/d:c", xmlns);

                                foreach (XmlNode childNode in cellList)
                                {
                                    if (childNode != null)
                                    {
                                        XmlAttribute location = childNode.Attributes["r"];
                                        String cellAdress = String.Empty;
                                        if (location != null)
                                        {
                                            cellAdress = location.Value;
                                        }

                                        XmlAttribute type = childNode.Attributes["t"];
                                        String cellType = String.Empty;
                                        if (type != null)
                                        {
                                            cellType = type.Value;
                                        }

                                        XmlNode cellValue = childNode.SelectSingleNode("d:v", xmlns);
                                        // Only cells typed t=s are returned; cells with any other
                                        // t or none are passed over, as is every cell when the
                                        // workbook has no shared string part.
                                        if (cellType == "s" && spreadsheetDocument.WorkbookPart.SharedStringTablePart != null)
                                        {
                                            XmlDocument strDoc = new XmlDocument(ntSheetName);
                                            // sharedStrings.xml is loaded again for each string
                                            // cell.
                                            strDoc.Load(spreadsheetDocument.WorkbookPart.SharedStringTablePart.GetStream());

                                            // v holds a zero-based index while XPath positions
                                            // start at 1, so index 0 reads si[1].
                                            int n = Convert.ToInt32(cellValue.InnerText);
                                            String beforeStr = String.Format(@"//s:sst/s:si[{0}]", n + 1);

                                            XmlNode nodeStr = strDoc.SelectSingleNode(beforeStr, xmlns);
                                            // An index beyond the table finds no node and the cell
                                            // is left out.
                                            if (nodeStr != null)
                                            {
                                                DictionaryEntry tlCell = new DictionaryEntry();
                                                tlCell.Key = cellAdress;
                                                // FirstChild is the t element for a plain string;
                                                // for a rich-text entry it is the first run, so only
                                                // that run's text is returned.
                                                tlCell.Value = nodeStr.FirstChild.InnerText;

                                                resArray.Add(tlCell);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            // Cells come grouped by sheet, in the order they appear in each sheet's XML.
            return resArray;
        }
    }
}
