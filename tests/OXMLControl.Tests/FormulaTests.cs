using OXMLControl.Excel;
using Xunit;

namespace OXMLControl.Tests
{
    public class FormulaTests
    {
        [Fact]
        public void CountSumAverage()
        {
            string[] data = { "1", "", "2", null, "6" };
            Assert.Equal(3, ExcelFormula.CountF(data));
            Assert.Equal(9, ExcelFormula.SumF(data));
            Assert.Equal(3.0, ExcelFormula.AverageF(data));
        }
    }
}
