/*
 * Tests for ExcelFormula's static counting, summing, averaging and t-test functions. Inputs are
 * string arrays in which empty, null or non-numeric entries are skipped, and TTest answers -1 when
 * its inputs cannot be used.
 */
using OXMLControl.Excel;
using Xunit;

namespace OXMLControl.Tests
{
    public class FormulaTests
    {
        [Fact]
        public void CountSumAverageSkipBlanks()
        {
            // null and "" are skipped, leaving 1, 2 and 6: a count of 3, a sum of 9 and an average
            // of 9 / 3 = 3.
            string[] data = { "1", "", "2", null, "6" };
            Assert.Equal(3, ExcelFormula.CountF(data));
            Assert.Equal(9, ExcelFormula.SumF(data));
            Assert.Equal(3.0, ExcelFormula.AverageF(data));
            // decimals count and add up; text is no number
            string[] mixed = { "1.5", "abc", "2.5" };
            Assert.Equal(2, ExcelFormula.CountF(mixed));
            Assert.Equal(4.0, ExcelFormula.SumF(mixed));
            // "abc" is skipped, so the average is (1.5 + 2.5) / 2 = 2.
            Assert.Equal(2.0, ExcelFormula.AverageF(mixed));
        }

        [Fact]
        public void TTestPairedAndUnpaired()
        {
            // two-sided p values of the paired and the equal-variance t test
            string[] before = { "12", "15", "11", "18", "14", "16" };
            string[] after = { "14", "18", "13", "17", "18", "19" };
            Assert.Equal(0.0274292253, ExcelFormula.TTest(before, after, 2, 1), 9);
            // Swapping the samples gives the same two-sided p value.
            Assert.Equal(0.0274292253, ExcelFormula.TTest(after, before, 2, 1), 9);
            // first has a blank, so the unpaired test runs on 5 values against 6.
            string[] first = { "10", "12", "", "14", "11", "13" };
            string[] second = { "15", "17", "14", "18", "16", "19" };
            Assert.Equal(0.0021380646, ExcelFormula.TTest(first, second, 2, 2), 9);
            string[] low = { "1.5", "2.5", "3.1", "4.0" };
            string[] high = { "2.0", "3.5", "4.2", "4.4" };
            Assert.Equal(0.0235574864, ExcelFormula.TTest(low, high, 2, 1), 9);
            Assert.Equal(0.3593620069, ExcelFormula.TTest(low, high, 2, 2), 9);
        }

        [Fact]
        public void TTestRefusesABadModeTypeOrEmptyData()
        {
            string[] data = { "1", "2", "3" };
            // A third argument of 1, a type of 3, or a sample with no numbers each give -1 instead
            // of a p value.
            Assert.Equal(-1, ExcelFormula.TTest(data, data, 1, 1));
            Assert.Equal(-1, ExcelFormula.TTest(data, data, 2, 3));
            Assert.Equal(-1, ExcelFormula.TTest(data, new string[] { "" }, 2, 2));
        }
    }
}
