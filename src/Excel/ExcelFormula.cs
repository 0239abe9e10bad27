/*
 * Computes spreadsheet-style statistics over arrays of cell text: the count and sum of entries
 * that parse as invariant-culture numbers, their mean, and a two-sided Student's t-test
 * probability. AverageF is built from SumF and CountF. TTest checks its arguments and returns -1
 * for an unsupported mode or type or for empty data. It then builds a t statistic and its degrees
 * of freedom, either from paired differences or from two samples with a pooled variance. GetTDist
 * turns that pair into the tail probability that TTest returns. All members are static and no
 * state is kept between calls.
 */
using System;
using System.Globalization;
namespace OXMLControl.Excel
{
    /// <summary>
    /// Excel、数式関連操作用のクラス
    /// </summary>
    public class ExcelFormula
    {
        /// <summary>
        /// COUNT関数
        /// </summary>
        /// <param name="data">データ一覧</param>
        /// <returns>数</returns>
        public static int CountF(string[] data)
        {
            // Counts entries that parse with float style under the invariant culture. "1.5", "-2"
            // and "1e3" count; null, "", other text and "1,000" do not, because the float style
            // allows no thousands separator.
            int count = 0;
            for (int i = 0; i < data.Length; i++)
            {
                double out_val;
                if (double.TryParse(data[i], NumberStyles.Float, CultureInfo.InvariantCulture, out out_val))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// SUM関数
        /// </summary>
        /// <param name="data">データ一覧</param>
        /// <returns>数</returns>
        public static double SumF(string[] data)
        {
            // Adds every entry that passes the same parse as CountF and skips the rest. So
            // {"1.5","x","2"} gives 3.5, and an empty or all-text array gives 0.
            double sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != null || data[i] != "")
                {
                    double out_val;
                    if (double.TryParse(data[i], NumberStyles.Float, CultureInfo.InvariantCulture, out out_val))
                    {
                        sum += out_val;
                    }
                }
            }
            return sum;
        }

        /// <summary>
        /// AVERAGE関数
        /// </summary>
        /// <param name="data">データ一覧</param>
        /// <returns>数</returns>
        public static double AverageF(string[] data)
        {
            // Sum and count use the same parse rule, so a text cell drops out of both the
            // numerator and the denominator: {"2","x","4"} gives 6 / 2 = 3. With no numeric
            // entries this is 0.0 / 0, which yields NaN rather than an exception.
            double sum = ExcelFormula.SumF(data);
            int count = ExcelFormula.CountF(data);
            double average = sum / count;
            return average;
        }

        /// <summary>
        /// T.TEST関数
        /// </summary>
        /// <param name="data1">データ列1</param>
        /// <param name="data2">データ列2</param>
        /// <param name="mode">両側検定:2</param>
        /// <param name="type">1:対応・2:等分散2標本</param>
        /// <returns></returns>
        public static double TTest(string[] data1, string[] data2, int mode, int type)
        {
            // このTTestはT.TESTとは出力が異なる
            // 判定するなら出力がFalseになった場合にTをマイナスで利用して判定するべき
            if (mode != 2)
            {
                // -1 can be told apart from a real probability, which lies between 0 and 1. Only
                // mode 2, the two-sided test, gets past this check.
                return -1;
            }
            if (type != 1 && type != 2)
            {
                return -1;
            }
            int data1_length = ExcelFormula.CountF(data1);
            int data2_length = ExcelFormula.CountF(data2);
            if (data1_length == 0 || data2_length == 0)
            {
                return -1;
            }
            double t0 = 0;
            double df = 0;
            if (type == 1)
            {
                // 対応あり
                double dif_sum = 0;
                double dif_average = 0;
                double dif_square = 0d;
                // ぺア数を求める
                int count = 0;
                // In the paired case data2 is read at data1's positions, so data2 must be at least
                // as long as data1. A position is used only when both cells in it are non-empty.
                for (int i = 0; i < data1.Length; i++)
                {
                    if (data1[i] != null && data1[i] != "" &&
                        data2[i] != null && data2[i] != "")
                    {
                        double i1 = System.Convert.ToDouble(data1[i], CultureInfo.InvariantCulture);
                        double i2 = System.Convert.ToDouble(data2[i], CultureInfo.InvariantCulture);
                        dif_sum += i1 - i2;
                        count++;
                    }
                }
                dif_average = dif_sum / count;
                // 偏差
                for (int j = 0; j < data1.Length; j++)
                {
                    if (data1[j] != null && data1[j] != "" &&
                        data2[j] != null && data2[j] != "")
                    {
                        double i1 = System.Convert.ToDouble(data1[j], CultureInfo.InvariantCulture);
                        double i2 = System.Convert.ToDouble(data2[j], CultureInfo.InvariantCulture);
                        dif_square += (i1 - i2 - dif_average) * (i1 - i2 - dif_average);
                    }
                }
                // This equals d̄ / (s / √n), where s² = Σ(d − d̄)² / (n − 1). Example: data1
                // {5,7,9} and data2 {3,4,6} give differences 2, 3, 3, so d̄ = 8/3 and Σ(d − d̄)² =
                // 2/3. Then t0 = (8/3) / (0.8165 / 2.449) = 8 with df = 2. t0 keeps its sign here;
                // GetTDist uses only its absolute value.
                t0 = dif_average /
                    (System.Math.Sqrt(dif_square) / System.Math.Sqrt(count * (count - 1)));
                df = count - 1;
            }
            else if (type == 2)
            {
                // 対応なし
                double data1_value_sum = 0d;
                double data2_value_sum = 0d;
                double data1_value_average = 0d;
                double data2_value_average = 0d;
                double data1_sum = 0d;
                double data2_sum = 0d;

                for (int i = 0; i < data1.Length; i++)
                {
                    if (data1[i] != null && data1[i] != "")
                    {
                        double data = System.Convert.ToDouble(data1[i], CultureInfo.InvariantCulture);
                        data1_value_sum += data;
                    }
                }
                // The means divide by CountF's counts while the sums only skip blanks; the two
                // agree when every non-blank cell is a number.
                data1_value_average = data1_value_sum / data1_length;
                for (int i = 0; i < data2.Length; i++)
                {
                    if (data2[i] != null && data2[i] != "")
                    {
                        double data = System.Convert.ToDouble(data2[i], CultureInfo.InvariantCulture);
                        data2_value_sum += data;
                    }
                }
                data2_value_average = data2_value_sum / data2_length;
                for (int i = 0; i < data1.Length; i++)
                {
                    if (data1[i] != null && data1[i] != "")
                    {
                        double data = System.Convert.ToDouble(data1[i], CultureInfo.InvariantCulture);
                        data1_sum += (data - data1_value_average) * (data - data1_value_average);
                    }
                }
                for (int i = 0; i < data2.Length; i++)
                {
                    if (data2[i] != null && data2[i] != "")
                    {
                        double data = System.Convert.ToDouble(data2[i], CultureInfo.InvariantCulture);
                        data2_sum += ((data - data2_value_average) * (data - data2_value_average));
                    }
                }
                // Each term multiplies back what it divides by, so vn is simply the sum of both
                // squared-deviation totals. Dividing by df = n1 + n2 − 2 then gives the pooled
                // variance.
                double vn = (data1_length - 1)*(data1_sum / (data1_length - 1)) +
                    (data2_length - 1) * (data2_sum / (data2_length - 1));
                df = data1_length + data2_length - 2;
                double vn_df = (vn / df);
                // This is the standard error of the mean difference under equal variances,
                // √(pooled · (1/n1 + 1/n2)). Example: {1,2,3} and {4,5,6} have means 2 and 5 and
                // squared-deviation sums 2 and 2. That gives pooled 1, ve = √(2/3) ≈ 0.816 and t0
                // ≈ 3.674 with df 4.
                double ve = System.Math.Sqrt(vn_df * ((1.0 / data1_length) + (1.0 / data2_length)));
                t0 = System.Math.Abs(data1_value_average - data2_value_average) / ve;
            }
            return GetTDist(t0, df);
        }

        /// <summary>
        /// Returns the two-sided tail probability of Student's t for |t0| with df degrees of
        /// freedom. It uses a closed-form series that differs for even and odd df, so df is treated
        /// as a whole number.
        /// </summary>
        private static double GetTDist(double t0, double df)
        {
            double p = 0.0;
            double a = 0.0;
            // With f = |t|/√df and g = 1/(1 + f²), the product f·√g equals |t|/√(t² + df), which
            // both branches build on.
            double f = System.Math.Abs(t0) / System.Math.Sqrt(df);
            double g = 1.0 / (1.0 + (f * f));
            if (df % 2 == 0.0)
            {          /* df が偶数の場合 */
                // For even df, p starts from 1 − |t|/√(t² + df) and subtracts one further term for
                // every step of 2 in df. For t0 = 8 and df = 2 the loop does not run, and p = 1 −
                // 8/√66 ≈ 0.0153.
                a = f * System.Math.Sqrt(g);
                p = 1.0 - a;
                for (int i = 2; i <= df - 2.0; i += 2)
                {
                    p -= a = (a * g * (i - 1) / i);
                }
            }
            else
            {                     /* df が奇数の場合 */
                // For odd df, p starts from the df = 1 result 1 − (2/π)·atan(f); for t0 = 1 and df
                // = 1 that is 1 − (2/π)(π/4) = 0.5. Odd df of 3 or more subtract further terms.
                p = 1.0 - (2.0 / System.Math.PI * System.Math.Atan2(f, 1.0));
                if (df >= 3.0)
                {
                    a = 2.0 / System.Math.PI * f * g;
                    p -= a;
                    for (int i = 3; i <= df - 2.0; i += 2)
                    {
                        p -= a = (a * g * (i - 1) / i);
                    }
                }
            }
            // Rounding in the repeated subtractions can leave p a hair below zero for large |t|.
            // Values within 1e-10 of zero are set to 0.
            if (p < 0 && System.Math.Abs(p) < 1.0e-10)
            {
                p = 0;                                 /* p の値が変な場合 */
            }
            return p;
        }
    }
}
