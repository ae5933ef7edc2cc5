/*
 * A chart control that turns a set of echo taps into a channel response curve in dB. Draw shifts
 * the taps into a 1-based array, packs them into complex pairs in a QAM or VSB layout chosen by
 * IsQam, and runs the in-place transform Dft. It then converts each bin to a magnitude and then to
 * dB, shifts the curve by the peak from MaxVal and plots it on the chart's single series against
 * frequency. All arrays are 1-based, with complex point k stored in slots 2k-1 (real) and 2k
 * (imaginary), so slot 0 is never used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Solvelix.Exceptions;

namespace Solvelix.GuiComponents.Diagrams
{
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// Summary description for Diagram.
    /// </summary>
    public class ChannelResponse : System.Windows.Forms.UserControl
    {
        private Steema.TeeChart.Styles.Line line1;
        private Steema.TeeChart.TChart tChart1;
        /// <summary>
        /// Chooses the packing layout in Draw; left false, the VSB path runs.
        /// </summary>
        private bool isQam;
        #region Component Designer generated code

        public bool IsQam
        {
            get { return isQam; }
            set { isQam = value; }
        }
        /// 
        /// Required designer variable.
        /// 
        private System.ComponentModel.Container components = null;

        public ChannelResponse()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
            // SeriesColor writes Series[0], which exists only after InitializeComponent adds
            // line1, so this must follow that call.
            SeriesColor = Color.Red;
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.line1 = new Steema.TeeChart.Styles.Line();
            this.tChart1 = new Steema.TeeChart.TChart();
            this.SuspendLayout();
            //
            // line1
            //
            this.line1.Brush.Color = Color.Red;
            this.line1.Title = "series0";
            //
            // tChart1
            //
            this.tChart1.Aspect.View3D = false;
            this.tChart1.Axes.Bottom.AxisPen.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Axes.Bottom.AxisPen.Width = 1;
            this.tChart1.Axes.Bottom.Increment = 1;
            this.tChart1.Axes.Bottom.Labels.Font.Brush.Color = Color.White;
            this.tChart1.Axes.Bottom.Title.Caption = "Frequency";
            this.tChart1.Axes.Bottom.Title.Font.Brush.Color = Color.White;
            this.tChart1.Axes.Bottom.Title.Lines = new string[] { "Frequency" };
            this.tChart1.Axes.Left.Automatic = false;
            this.tChart1.Axes.Left.AutomaticMaximum = false;
            this.tChart1.Axes.Left.AutomaticMinimum = false;
            this.tChart1.Axes.Left.AxisPen.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Axes.Left.AxisPen.Width = 1;
            this.tChart1.Axes.Left.Labels.Font.Brush.Color = Color.White;
            this.tChart1.Axes.Left.Labels.Font.Size = 9;
            this.tChart1.Axes.Left.Maximum = 10;
            this.tChart1.Axes.Left.Minimum = -50;
            this.tChart1.Axes.Left.Title.Caption = "dB";
            this.tChart1.Axes.Left.Title.Font.Brush.Color = Color.White;
            this.tChart1.Axes.Left.Title.Font.Size = 9;
            this.tChart1.Axes.Left.Title.Lines = new string[] { "dB" };
            this.tChart1.Axes.Right.AxisPen.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Axes.Right.AxisPen.Width = 68;
            this.tChart1.Axes.Top.AxisPen.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Axes.Top.AxisPen.EndCap = System.Drawing.Drawing2D.LineCap.Square;
            this.tChart1.Axes.Top.AxisPen.Width = 1;
            this.tChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChart1.Header.Brush.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Header.Font.Bold = true;
            this.tChart1.Header.Font.Brush.Color = Color.White;
            this.tChart1.Header.Font.Size = 11;
            this.tChart1.Header.Lines = new string[] { "Channel Response" };
            this.tChart1.Legend.Visible = false;
            this.tChart1.Location = new System.Drawing.Point(0, 0);
            this.tChart1.Name = "tChart1";
            this.tChart1.Panel.Brush.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tChart1.Series.Add(this.line1);
            this.tChart1.Size = new System.Drawing.Size(456, 168);
            this.tChart1.TabIndex = 28;
            this.tChart1.Walls.Back.Brush.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Walls.Bottom.Brush.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Walls.Right.Brush.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Walls.Right.Pen.Color = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart1.Walls.Right.Visible = true;
            //
            // ChannelResponse
            //
            this.Controls.Add(this.tChart1);
            this.Name = "ChannelResponse";
            this.Size = new System.Drawing.Size(456, 168);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

        #region Regular methods
        /// <summary>
        /// Clear Chart Data
        /// </summary>
        public void Clear()
        {
            // Only series 0 exists, so this empties the whole plot.
            tChart1.Series[0].Clear();
        }

        /// <summary>
        /// Color of the plotted series
        /// </summary>
        public Color SeriesColor
        {
            get { return tChart1.Series[0].Color; }
            set { tChart1.Series[0].Color = value; }
        }

        /// <summary>
        /// Draws the chart
        /// </summary>
        /// <param name="echoTaps">Received echo taps.  Total number of taps equals echoTaps.Length + 1</param>
        public void Draw(short[] echoTaps, int symbolRate)
        {
            // Slots 1 to 512 hold up to 256 complex points for the VSB transform; QAM uses slots 1
            // to 256.
            double[] DftData = new double[514];
            double tempMax, FrequencySpan, x;
            short y;
            int tempx;
            short[] EchoTaps = new short[echoTaps.Length + 1];
            // EchoTaps[k] holds input tap k-1, and EchoTaps[0] stays 0.
            Array.Copy(echoTaps, 0, EchoTaps, 1, echoTaps.Length);

            //Check the length of the array
            if (EchoTaps.Length < 496)
            {
                // Inputs shorter than 495 taps are rejected before anything is drawn or cleared.
                throw new ArrayTooSmallException("ChannelResponse->Draw(): Array too small");
            }

            //Check for QAM or VSB
            if (isQam)
            {
                //QAM Processing
                tempMax = ComplexMagnitude(EchoTaps[60], EchoTaps[52]);
                // This magnitude only gates the packing: when it is 0, no taps are copied and
                // DftData stays all zero.
                if (tempMax != 0)
                {
                    for (int loCtr = 0; loCtr < 4; loCtr++)
                    {
                        for (y = 0; y < 4; y++)
                        {
                            // For loCtr 1 and y 2, tempx is 13, taking the real part from
                            // EchoTaps[27] and the imaginary part from EchoTaps[19]. The 16 low
                            // points fill slots 1 to 32.
                            tempx = (loCtr * 4 + y) * 2 + 1;
                            DftData[tempx] = EchoTaps[loCtr * 16 + y + 8 + 1];
                            DftData[tempx + 1] = EchoTaps[loCtr * 16 + y + 1];
                        }
                    }
                    for (int hiCtr = 0; hiCtr < 18; hiCtr++)
                    {
                        for (y = 0; y < 6; y++)
                        {
                            // The high block starts at tempx 33 (hiCtr 0, y 0) and reaches 247.
                            // Its taps are scaled by -1/4.
                            tempx = (hiCtr * 6 + y + 16) * 2 + 1;
                            DftData[tempx] = EchoTaps[hiCtr * 24 + y + 65] / -4D;
                            DftData[tempx + 1] = EchoTaps[hiCtr * 24 + y + 12 + 65] / -4D;
                        }
                    }
                }

                // 128-point forward transform over slots 1 to 256.
                Dft(ref DftData, 128, 1);

                // Writing DftData[y] in place is safe: pair y is read from slots 2y-1 and 2y, both
                // at or above y, and earlier writes only touch lower slots.
                for (y = 1; y <= 128; y++)
                {
                    DftData[y] =
                        ComplexMagnitude(DftData[y * 2 - 1], DftData[y * 2]);
                }

                for (y = 1; y <= 128; y++)
                {
                    DftData[y] = (20 * Math.Log10(DftData[y]));
                }
                // MaxVal starts from 0, so the curve is shifted down only when its peak is above 0
                // dB.
                tempMax = MaxVal(DftData, 128);
                for (y = 1; y <= 128; y++)
                {
                    DftData[y] = DftData[y] - tempMax;
                }

                tChart1.Series[0].Clear();
                for (y = 1; y <= 128; y++)
                {
                    // For a symbolRate of 5,000,000, each step is about 0.0394 MHz. Point 1 sits
                    // at about -2.461 and point 128 at about 2.539.
                    x = (symbolRate / 1000000.0 / 127) * y - (symbolRate / 1000000.0 / 2);
                    tChart1.Series[0].Add(x, DftData[y]);
                }
            }
            else
            {
                //VSB Processing
                tempMax = EchoTaps[64];
                if (tempMax == 0)
                {
                    // Replacing a zero reference tap with 32767, the largest short, avoids
                    // dividing by zero.
                    tempMax = 32767;
                }

                // Taps 1 to 496 land in slots 2 to 497 in order, so they alternate between
                // imaginary and real parts, starting with the imaginary part of point 1.
                for (y = 1; y <= 64; y++)
                {
                    DftData[y + 1] = EchoTaps[y] / tempMax;
                }
                for (y = 65; y <= 496 ; y++)
                {
                    DftData[y + 1] = EchoTaps[y] / tempMax;
                }

                // 256-point forward transform over slots 1 to 512.
                Dft(ref DftData, 256, 1);

                for (y = 1; y <= 256; y++)
                {
                    DftData[y] =
                        ComplexMagnitude(DftData[y * 2 - 1], DftData[y * 2]);
                }

                for (y = 1; y <= 256; y++)
                {
                    DftData[y] = 20 * Math.Log(DftData[y], 10);
                }
                tempMax = MaxVal(DftData, 256);
                for (y = 1; y <= 256; y++)
                {
                    DftData[y] = DftData[y] - tempMax;
                }

                tChart1.Series[0].Clear();
                for (y = 1; y <= 256; y++)
                {
                    // Point 1 sits at about -2.669 and point 256 at about 2.711, in steps of
                    // 5.38/255.
                    x = (y * ((2.69 + 2.69) / 255)) - 2.69;
                    tChart1.Series[0].Add(x, DftData[y]);
                }
            }
        }

        /// <summary>
        /// In-place radix-2 transform of Length complex points. Length must be a power of two, and
        /// the array must reach index 2*Length. A bit-reversal reorder comes first, then butterfly
        /// passes whose span doubles each time. Results are not scaled in either direction.
        /// </summary>
        private static void Dft(ref double[] DftArray, short Length, short iSign)	// iSign==1 for forward transform, iSign==-1 for inverse transform
        {
            /*
                [nn,1..2*nn]
            */
            int nn = Length * 2;
            int x;
            int i = 1, n, m;
            int j = 1;

            // i tracks the bit-reversed slot of j, and each pair is swapped once, when i > j. For
            // Length 4, this swaps slots 3 and 5, that is, points 2 and 3.
            for (j = 1; j <= nn - 1; j += 2)
            {
                if (i > j)
                {
                    double SwapTemp = DftArray[i];
                    DftArray[i] = DftArray[j];
                    DftArray[j] = SwapTemp;
                    SwapTemp = DftArray[i + 1];
                    DftArray[i + 1] = DftArray[j + 1];
                    DftArray[j + 1] = SwapTemp;
                }
                n = nn / 2;
                while ((n >= 2) && (i > n))
                {
                    i = i - n;
                    n = n / 2;
                }
                i = i + n;
            }
            // Each pass combines slots j and j+x, where x counts array slots, so a pass of x
            // merges transforms of x/2 points into ones of x points.
            for (x = 2; nn > x; x = m)
            {
                m = 2 * x;
                double theta;
                double sin;
                double cos;
                double temp;
                double real;
                double imaginary;
                // temp and real hold the current twiddle factor, starting at 1+0i. It is advanced
                // by a recurrence built from imaginary = -2·sin²(θ/2) and cos = sin θ, instead of
                // calling the trig functions at every step.
                theta = 6.28318530717959 / (iSign * x);
                sin = Math.Sin(0.5 * theta);
                imaginary = -2.0 * sin * sin;
                cos = Math.Sin(theta);
                temp = 1.0;
                real = 0.0;
                for (n = 1; n <= (x - 1); n += 2)
                {
                    j = n;
                    while (j <= nn)
                    {
                        i = j + x;
                        double realArg = temp * DftArray[i]
                            - real * DftArray[i + 1];
                        double imaginaryArg = temp * DftArray[i + 1]
                            + real * DftArray[i];
                        DftArray[i] = DftArray[j] - realArg;
                        DftArray[i + 1] = DftArray[j + 1] - imaginaryArg;
                        DftArray[j] = DftArray[j] + realArg;
                        DftArray[j + 1] = DftArray[j + 1] + imaginaryArg;
                        j = j + m;
                    }
                    sin = temp;
                    temp = temp * imaginary - real * cos + temp;
                    real = real * imaginary + sin * cos + real;
                }
            }
        }

        private static double MaxVal(double[] inArray, short length)
        {
            short x;
            double tempMax = 0;
            for (x = 1; x < length; x++)
            {
                if (tempMax < inArray[x])
                {
                    tempMax = inArray[x];
                }
            }
            return (tempMax);
        }

        /// <summary>
        /// Convert.ToInt16 rounds to the nearest value and throws OverflowException above 32767:
        /// parts of 30000 and 30000 give about 42426.
        /// </summary>
        public static short ComplexMagnitude(short real, short imaginary)
        {
            return Convert.ToInt16(Math.Sqrt(Math.Pow(Convert.ToDouble(real), 2.0) + Math.Pow(Convert.ToDouble(imaginary), 2.0)));
        }

        public static double ComplexMagnitude(double real, double imaginary)
        {
            return (Math.Sqrt(Math.Pow(real, 2.0) + Math.Pow(imaginary, 2.0)));
        }
        #endregion
    }
}
