/*
 * Fits a second-order polynomial y = c0 + c1*x + c2*x^2 to a growing set of (x, y) points by least
 * squares. PolyFit stores the points in a private list subclass, which computes the power sums the
 * normal equations need. Solve turns those sums into three stored coefficients and sets a flag.
 * Every change to the points clears both, so Predict and rSquared solve again on demand.
 * Coefficients, the indexer and ToString only read the stored state and never solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solvelix.Utils
{
    // http://en.wikipedia.org/wiki/Polynomial_regression

    /// <summary>
    /// Polynomial regression calculator
    /// </summary>
    public class PolyFit
    {
        /// <summary>
        /// These delegate shapes are what the two Each overloads accept, so a single helper can
        /// apply any per-value or pairwise formula.
        /// </summary>
        private delegate double Operation(double value);
        private delegate double TwoOperation(double first, double second);
        private delegate double AccumulateOperation(double value, double currentValue);

        /// <summary>
        /// A list of points that also offers paired insertion and the power sums that Solve feeds
        /// into its closed-form equations.
        /// </summary>
        private class DataPointCollection : List<DataPoint>
        {
            public DataPointCollection()
                : base()
            {

            }

            public DataPointCollection(int capacity)
                : base(capacity)
            {

            }

            public DataPointCollection(IEnumerable<DataPoint> collection)
                : base(collection)
            {

            }

            /// <summary>
            /// Count and ElementAt enumerate the sequences again, so lazy sequences are evaluated
            /// several times and costs grow quadratically for non-list inputs.
            /// </summary>
            public DataPointCollection(IEnumerable<double> xCollection, IEnumerable<double> yCollection)
                : base(xCollection.Count())
            {
                this.AddRange(xCollection, yCollection);
            }

            public void AddRange(IEnumerable<double> xCollection, IEnumerable<double> yCollection)
            {
                // The length check runs before anything is added, so a mismatch leaves the
                // collection unchanged.
                if (xCollection.Count() != yCollection.Count())
                {
                    throw new ArgumentException("Lists must be equal in size");
                }

                // Points are paired by position, so the i-th x goes with the i-th y.
                for (int i = 0; i < xCollection.Count(); i++)
                {
                    Add(xCollection.ElementAt(i), yCollection.ElementAt(i));
                }
            }

            public void Add(double x, double y)
            {
                base.Add(new DataPoint
                        {
                            X = x,
                            Y = y
                        });
            }

            /// <summary>
            /// Each call builds a new list over every point, so each sum below scans the whole
            /// collection again.
            /// </summary>
            public System.Collections.ObjectModel.ReadOnlyCollection<double> XValues
            {
                get
                {
                    List<double> xValues = new List<double>(this.Count);

                    foreach (DataPoint m in this)
                    {
                        xValues.Add(m.X);
                    }

                    return xValues.AsReadOnly();
                }
            }

            public System.Collections.ObjectModel.ReadOnlyCollection<double> YValues
            {
                get
                {
                    List<double> yValues = new List<double>(this.Count);

                    foreach (DataPoint m in this)
                    {
                        yValues.Add(m.Y);
                    }

                    return yValues.AsReadOnly();
                }
            }

            public double SumX
            {
                get
                {
                    return this.XValues.Sum();
                }
            }

            public double SumY
            {
                get
                {
                    return this.YValues.Sum();
                }
            }

            /// <summary>
            /// Math.Pow with a negative X and a non-integer power gives NaN.
            /// </summary>
            public double SumXPower(double power)
            {
                return Pow(this.XValues, power).Sum();
            }

            /// <summary>
            /// Raises each x and each y to its own power, then sums the pairwise products. For
            /// points (1,2) and (2,3), SumXY(2, 1) gives 1*2 + 4*3 = 14.
            /// </summary>
            public double SumXY(double xPower, double yPower)
            {
                return SumProduct(Pow(this.XValues, xPower), Pow(this.YValues, yPower));
            }

            public static List<double> Each(IEnumerable<double> values, Operation operation)
            {
                List<double> newValues = new List<double>(values.Count());

                foreach (double val in values)
                {
                    newValues.Add(operation(val));
                }

                return newValues;
            }

            /// <summary>
            /// Pairs values by position and throws when the two sequences differ in length.
            /// </summary>
            public static List<double> Each(IEnumerable<double> first, IEnumerable<double> second, TwoOperation operation)
            {
                if (first.Count() != second.Count())
                {
                    throw new ArgumentException("The lists must be of the same size");
                }

                List<double> newValues = new List<double>(first.Count());

                for (int i = 0; i < first.Count(); i++)
                {
                    newValues.Add(operation(first.ElementAt(i), second.ElementAt(i)));
                }

                return newValues;
            }

            public static List<double> Product(IEnumerable<double> first, IEnumerable<double> second)
            {
                return Each(first, second, delegate(double firstValue, double secondValue)
                {
                    return firstValue * secondValue;
                });
            }

            public static double SumProduct(IEnumerable<double> first, IEnumerable<double> second)
            {
                return Product(first, second).Sum();
            }

            /// <summary>
            /// Applies Math.Pow to every value with the same exponent. SumXPower and SumXY are
            /// built on it.
            /// </summary>
            public static List<double> Pow(IEnumerable<double> values, double y)
            {
                return Each(values, delegate(double val)
                {
                    return Math.Pow(val, y);
                });
            }

        }

        /// <summary>
        /// Points are kept in insertion order, and RemoveAt's index refers to that order.
        /// </summary>
        private DataPointCollection m_dataPoints;

        /// <summary>
        /// Empty until Solve runs. After that it holds three entries, in the order c0, c1, c2.
        /// </summary>
        private List<double> m_coefficients;

        /// <summary>
        /// True only after a Solve that completed. Any change to the points resets it.
        /// </summary>
        private bool m_solved;

        public PolyFit()
        {
            m_dataPoints = new DataPointCollection();
            m_coefficients = new List<double>();

            m_solved = false;
        }

        public void AddXY(double x, double y)
        {
            // Any change to the data discards the coefficients, so Predict solves again on the
            // next call.
            m_solved = false;
            m_coefficients.Clear();
            m_dataPoints.Add(x, y);
        }

        /// <summary>
        /// The fit is discarded before the range is added. So even when AddRange throws on
        /// mismatched lengths, the old coefficients are gone, though no points were added.
        /// </summary>
        public void AddXYRange(IEnumerable<double> xCollection, IEnumerable<double> yCollection)
        {
            m_solved = false;
            m_coefficients.Clear();
            m_dataPoints.AddRange(xCollection, yCollection);
        }

        /// <summary>
        /// The fit is cleared before the removal. An out-of-range index therefore still leaves the
        /// object unsolved.
        /// </summary>
        public void RemoveAt(int index)
        {
            m_solved = false;
            m_coefficients.Clear();
            m_dataPoints.RemoveAt(index);
        }

        public void Clear()
        {
            m_dataPoints.Clear();
            m_coefficients.Clear();
            m_solved = false;
        }

        /// <summary>
        /// Solves the 3x3 normal equations for y = c0 + c1*x + c2*x^2 in closed form. For example,
        /// the points (0,1), (1,2), (2,5) give c2 = 1, c1 = 0, c0 = 1.
        /// </summary>
        public void Solve()
        {
            // Predict and rSquared call this method, so this exception can reach their callers
            // too.
            if (m_dataPoints.Count < 3)
            {
                throw new Exception("A second order polynomial needs a minimum of 3 data points");
            }

            // These are the sums of x, x^2, x^3, x^4, y, x*y and x^2*y, plus the point count.
            double SumX = m_dataPoints.SumX;
            double SumXPower2 = m_dataPoints.SumXPower(2);
            double Power3 = m_dataPoints.SumXPower(3);
            double Power4 = m_dataPoints.SumXPower(4);
            double SumY = m_dataPoints.SumY;
            double Y1 = m_dataPoints.SumXY(1, 1);
            double Y2 = m_dataPoints.SumXY(2, 1);
            double N = m_dataPoints.Count;

            // A new list replaces the old one, so earlier copies taken through Coefficients are
            // not affected.
            m_coefficients = new List<double> { 0, 0, 0 };

            // This follows the documented example. With sums 3, 5, 9, 17, 8, 12, 22 and N = 3,
            // numBin = -4 and docBin = -4, so c2 = 1.
            double numBin = (Y2 * Math.Pow(SumX, 2)) - (Y1 * SumX * SumXPower2) - (SumY * Power3 * SumX) + (SumY * Math.Pow(SumXPower2, 2)) - (N * Y2 * SumXPower2) + (N * Y1 * Power3);
            double docBin = (Power4 * Math.Pow(SumX, 2)) - (2 * SumX * SumXPower2 * Power3) + (Math.Pow(SumXPower2, 3)) - (N * Power4 * SumXPower2) + (N * Math.Pow(Power3, 2));

            // A zero determinant, for example from fewer than three distinct X values, forces c2
            // to 0 so that a straight line is fitted.
            if (docBin == 0)
            {
                m_coefficients[2] = 0;
            }
            else
            {
                m_coefficients[2] = numBin / docBin;
            }

            // With c2 known, this solves the remaining two equations for c1. In the example,
            // numBin = 24 - 36 + 27 - 15 = 0 and docBin = 9 - 15 = -6, so c1 = 0. Then c0 = (8 - 0
            // - 5) / 3 = 1.
            numBin = (SumX * SumY) - (N * Y1) + (m_coefficients[2] * N * Power3) - (m_coefficients[2] * SumX * SumXPower2);
            // This denominator is zero when all X values are equal, and c1 then becomes NaN or
            // infinity.
            docBin = (Math.Pow(SumX, 2)) - (N * SumXPower2);

            m_coefficients[1] = numBin / docBin;

            // c0 comes from the first normal equation once c1 and c2 are known.
            m_coefficients[0] = (SumY - (m_coefficients[1] * SumX) - (m_coefficients[2] * SumXPower2)) / N;

            // The flag is set only after all three coefficients are stored, so a Solve that throws
            // leaves the object unsolved.
            m_solved = true;
        }

        public double[] Coefficients
        {
            get
            {
                // Returns a copy, so callers cannot change the fitted coefficients; the list stays
                // empty until Solve has run.
                return m_coefficients.ToArray();
            }
        }

        public bool Solved
        {
            get
            {
                return m_solved;
            }
        }

        /// <summary>
        /// Solves on first use, so it throws when fewer than three points are stored. With the
        /// example fit, Predict(3) = 9*1 + 3*0 + 1 = 10.
        /// </summary>
        public double Predict(double x)
        {
            if (!m_solved)
            {
                Solve();
            }

            // Coefficients are stored in ascending power order: index 2 multiplies x squared and
            // index 0 is the constant.
            return ((Math.Pow(x, 2) * m_coefficients[2]) + (x * m_coefficients[1]) + m_coefficients[0]);

        }

        public double rSquared
        {
            get
            {
                // Returns 0 rather than throwing when there are too few points, unlike Solve.
                if (m_dataPoints.Count < 3)
                {
                    return 0;
                }

                if (!m_solved)
                {
                    Solve();
                }

                // Predict is evaluated at each stored X. Because Solve has already run, these
                // calls do not solve again.
                List<double> YValues = DataPointCollection.Each(m_dataPoints.XValues, this.Predict);

                // The mean of Y is the baseline for the total sum of squares.
                double avg = m_dataPoints.YValues.Average();

                double SSTot = DataPointCollection.Each(m_dataPoints.YValues, delegate(double yVar)
                {
                    return Math.Pow(yVar - avg, 2);
                }).Sum();

                // SSRes is the sum of squared residuals, so the result equals 1 - SSRes/SSTot. The
                // three-point example fits exactly, so it gives 1.
                double SSRes = DataPointCollection.Each(YValues, m_dataPoints.YValues, delegate(double sval, double yval)
                {
                    return Math.Pow(sval - yval, 2);
                }).Sum();

                // When all Y values are equal, SSTot is 0 and the result is NaN.
                return (SSTot - SSRes) / SSTot;
            }
        }

        public double this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException before the first solve, because the
                // coefficient list is empty.
                return m_coefficients[index];
            }
        }

        /// <summary>
        /// Never solves. It returns "Unsolved" until Solve, Predict or rSquared has run. For the
        /// example fit, the text is "1e+0 * X^2 + 0e+0 * X + 1.0000".
        /// </summary>
        public override string ToString()
        {
            if (!this.Solved)
            {
                return "Unsolved";
            }

            // The signs are written separately from the absolute values so the text reads "+ 3" or
            // "- 3" rather than "+ -3".
            return string.Format("{0:0.####e+0} * X^2 {1} {2:0.####e+0} * X {3} {4:0.0000}",
                                                               this[2],
                                                               Math.Sign(this[1]) >= 0 ? "+" : "-",
                                                               Math.Abs(this[1]),
                                                               Math.Sign(this[0]) >= 0 ? "+" : "-",
                                                               Math.Abs(this[0]));
        }

        /// <summary>
        /// Returns a new array, so changing it does not alter the stored points.
        /// </summary>
        public double[] XValues
        {
            get
            {
                return m_dataPoints.XValues.ToArray();
            }
        }

        public double[] YValues
        {
            get
            {
                return m_dataPoints.YValues.ToArray();
            }
        }

        /// <summary>
        /// A plain value type. The list holds copies of the values, and a stored point is changed
        /// only through the list's own methods.
        /// </summary>
        private struct DataPoint
        {
            public double X;
            public double Y;
        }
    }
}
