/*
 * Plain value holder for one worksheet cell: type, value, formula, style and size.
 */
namespace OXMLControl.Excel
{
    public struct ExcelCell
    {
        public int type;
        public string value;
        public string formula;
        public int style;
        public double height; //セルの高さ
        public double width;  //セルの幅
    }
}
