/*
 * Checks what the client's controls compute from readings they are fed directly, mostly without a
 * window. Two nested subclasses expose the protected chart of each histogram, and Values copies a
 * chart's value list so xUnit can compare it element by element. The threshold tests feed a
 * sequence of values and record the Failure flag of each ThresholdPassed event. The histogram,
 * constellation and channel-response tests inspect the chart series that each Draw call fills. The
 * Spectrum test alone shows a form, because it needs a real window thread. The rest cover the
 * channel bar's stepping and static helpers: CSV rows, enum descriptions and the modulation
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Solvelix;
using Solvelix.Components;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.Products.VelnoTra.Settings;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The client's controls: what they compute from the readings they are given.
    /// </summary>
    public class ClientControlsTests
    {
        /// <summary>Shows the bars a histogram draws.</summary>
        private class ShownHistogram : Histogram
        {
            /// <summary>
            /// Series 0 of the protected chart holds the bars for whichever series CurrentSeries
            /// selects.
            /// </summary>
            public Series Bars { get { return HistogramChart.Series[0]; } }
        }

        private class ShownSelectableHistogram : SelectableHistogram
        {
            public TChart Chart { get { return HistogramChart; } }
        }

        /// <summary>
        /// Reads only the first Count entries, so the arrays compared hold just the points drawn.
        /// </summary>
        private static double[] Values(ValueList list)
        {
            return Enumerable.Range(0, list.Count).Select(i => list[i]).ToArray();
        }

        [Fact]
        public void ValueWithBarReportsEachCrossingOfAFailLimit()
        {
            // The bands are: fail at or below -10, pass from 0 to 20, fail at or above 30.
            ValueWithBar reading = new ValueWithBar { Text = "MER", RangeMin = -20, RangeMax = 40, LimitLowFail = -10, LimitLowPass = 0, LimitHighPass = 20, LimitHighFail = 30 };
            // The bar's crossings are forwarded once the control has loaded.
            reading.CreateControl();
            List<bool> crossings = new List<bool>();
            reading.ThresholdPassed += (sender, e) => crossings.Add(e.Failure);

            // Trace: 10 is in the pass band and raises nothing; 35 passes 30 and raises true; 36
            // is still failing and raises nothing; 5 leaves failure and raises false; -10 reaches
            // the low fail limit and raises true.
            reading.Value = 10;
            reading.Value = 35;
            reading.Value = 36;
            reading.Value = 5;
            reading.Value = -10;

            // Into failure, back, and into failure again at the (inclusive) low limit.
            Assert.Equal(new[] { true, false, true }, crossings);
        }

        [Fact]
        public void ValueWithBarRaisesNothingWhenALimitMovesUntilTheNextReading()
        {
            ValueWithBar reading = new ValueWithBar { Text = "MER", RangeMin = -20, RangeMax = 40, LimitHighFail = 30 };
            reading.CreateControl();
            List<bool> crossings = new List<bool>();
            reading.ThresholdPassed += (sender, e) => crossings.Add(e.Failure);
            reading.Value = 25;

            // Moving the limit below the current 25 raises nothing by itself. The next assignment,
            // even of the same 25, is what reports the failure.
            reading.LimitHighFail = 24;
            Assert.Empty(crossings);

            reading.Value = 25;
            Assert.Equal(new[] { true }, crossings);
        }

        [Fact]
        public void BitErrorReportsEachCrossingOfItsFailThreshold()
        {
            // Higher is worse here: the warning starts above 1e-6 and the failure above 1e-3.
            BitError ber = new BitError { ThresholdWarn = 1e-6, ThresholdFail = 1e-3 };
            List<bool> crossings = new List<bool>();
            ber.ThresholdPassed += (sender, e) => crossings.Add(e.Failure);

            // Trace: 1e-5 is only a warning and raises nothing; 1e-2 passes 1e-3 and raises true;
            // 5e-2 stays failed and raises nothing; 1e-7 drops below both and raises false.
            ber.Value = 1e-5;
            ber.Value = 1e-2;
            ber.Value = 5e-2;
            ber.Value = 1e-7;

            Assert.Equal(new[] { true, false }, crossings);
        }

        [Fact]
        public void BitErrorThresholdRaisedAboveTheValueResetsTheFailureSilently()
        {
            BitError ber = new BitError { ThresholdWarn = 1e-6, ThresholdFail = 1e-3 };
            List<bool> crossings = new List<bool>();
            ber.ThresholdPassed += (sender, e) => crossings.Add(e.Failure);
            ber.Value = 1e-2;

            // The new threshold lies above the current 1e-2. The failure state clears with no
            // event, so 2e-1 can raise true a second time.
            ber.ThresholdFail = 1e-1;
            Assert.Equal(new[] { true }, crossings);

            ber.Value = 2e-1;
            Assert.Equal(new[] { true, true }, crossings);
        }

        [Fact]
        public void HistogramBinsTheReadingsOfEachTickAsTheirMean()
        {
            ShownHistogram histogram = new ShownHistogram { CurrentSeries = (int)HistogramType.Mer };
            // The two MER readings wait for CloseBins and become a single bin with their mean, 31.
            // The EVM reading goes into a series of its own.
            histogram.Draw((int)HistogramType.Mer, 30);
            histogram.Draw((int)HistogramType.Mer, 32);
            histogram.Draw((int)HistogramType.Evm, 3);
            histogram.CloseBins();
            histogram.Draw((int)HistogramType.Mer, 28);
            histogram.CloseBins();
            // A tick without readings adds no bin.
            histogram.CloseBins();

            Assert.Equal(new[] { 31.0, 28.0 }, Values(histogram.Bars.YValues));
            histogram.CurrentSeries = (int)HistogramType.Evm;
            Assert.Equal(new[] { 3.0 }, Values(histogram.Bars.YValues));
        }

        [Fact]
        public void HistogramKeepsTheNewestBinsAndClearDropsEverything()
        {
            ShownHistogram histogram = new ShownHistogram { CurrentSeries = (int)HistogramType.RFLevel };
            // Each tick closes one bin holding i. With HISTORY_LENGTH + 5 ticks the five oldest (0
            // to 4) are dropped, so the bins run from 5 to HISTORY_LENGTH + 4.
            for (int i = 0; i < Histogram.HISTORY_LENGTH + 5; i++)
            {
                histogram.Draw((int)HistogramType.RFLevel, i);
                histogram.CloseBins();
            }
            double[] bins = Values(histogram.Bars.YValues);
            Assert.Equal(Histogram.HISTORY_LENGTH, bins.Length);
            Assert.Equal(5, bins.First());
            Assert.Equal(Histogram.HISTORY_LENGTH + 4, bins.Last());

            // Clear also discards this pending reading, so the following CloseBins has nothing to
            // close and the series stays empty.
            histogram.Draw((int)HistogramType.RFLevel, 1);
            histogram.Clear();
            histogram.CloseBins();
            Assert.Equal(0, histogram.Bars.Count);
        }

        [Fact]
        public void SelectableHistogramShowsTheSeriesAndScaleOfTheChosenEntry()
        {
            ShownSelectableHistogram histogram = new ShownSelectableHistogram();

            // On the default family, position 5 is the pre-FEC bit-error rate, shown on a
            // logarithmic axis.
            histogram.HistogramIndex = 5;
            Assert.Equal((int)HistogramType.PreFec, histogram.CurrentSeries);
            Assert.Equal("PreFEC BER", histogram.Title);
            Assert.True(histogram.Chart.Axes.Left.Logarithmic);

            // The COFDM table has no RF tilt entry, so its MER sits one place earlier.
            histogram.DeviceFamily = Types.DeviceFamily.Cofdm;
            histogram.HistogramIndex = 2;
            Assert.Equal((int)HistogramType.Mer, histogram.CurrentSeries);
            Assert.Equal("dB", histogram.Chart.Axes.Left.Title.Caption);
            Assert.False(histogram.Chart.Axes.Left.Logarithmic);

            // A position past the COFDM table (SNR min on the other family) shows its last entry.
            histogram.HistogramIndex = 9;
            Assert.Equal((int)HistogramType.SNRMean, histogram.CurrentSeries);
            Assert.Equal(7, histogram.HistogramIndex);
        }

        [Fact]
        public void SelectableHistogramScalesTheLevelToTheDisplayUnits()
        {
            // The level axis limits are kept in dBmV and converted for display: with dBuV chosen,
            // 55 and -35 dBmV pass through the same conversion the assert uses.
            ShownSelectableHistogram histogram = new ShownSelectableHistogram { DisplayUnitsMode = Types.LevelMeasurementUnits.dBuV };

            histogram.HistogramIndex = 0;
            Assert.Equal("dBuV", histogram.Chart.Axes.Left.Title.Caption);
            Assert.Equal(RFLevel.convertDbmv2Dbuv(55), histogram.Chart.Axes.Left.Maximum);
            Assert.Equal(RFLevel.convertDbmv2Dbuv(-35), histogram.Chart.Axes.Left.Minimum);

            histogram.DisplayUnitsMode = Types.LevelMeasurementUnits.dBm;
            // The index is set again after the unit changes, and the assertions read the scale
            // only after that call.
            histogram.HistogramIndex = 0;
            Assert.Equal(-89, histogram.Chart.Axes.Left.Minimum);
            Assert.Equal(-2, histogram.Chart.Axes.Left.Maximum);

            // On the COFDM family the level leaves the log axis of a bit-error rate shown before.
            histogram.DeviceFamily = Types.DeviceFamily.Cofdm;
            histogram.DisplayUnitsMode = Types.LevelMeasurementUnits.dBmV;
            // Position 4 in the COFDM table is a bit-error rate, so the axis turns logarithmic.
            // Choosing the level afterwards must switch it back.
            histogram.HistogramIndex = 4;
            Assert.True(histogram.Chart.Axes.Left.Logarithmic);
            histogram.HistogramIndex = 0;
            Assert.False(histogram.Chart.Axes.Left.Logarithmic);
            histogram.DeviceFamily = Types.DeviceFamily.EdgeFamily;

            // An analog channel (menu off) shows its C/N ratio, which arrives as the pilot level.
            histogram.MenuEnabled = false;
            // With the menu off, position 1 maps to the pilot-level series and a dBc caption.
            histogram.HistogramIndex = 1;
            Assert.Equal((int)HistogramType.PilotLevel, histogram.CurrentSeries);
            Assert.Equal("dBc", histogram.Chart.Axes.Left.Title.Caption);
        }

        [Fact]
        public void ConstellationFillsItsSeriesInTurnFiveHundredPointsEach()
        {
            // Ten series, each holding at most 500 points, with coordinates halved on the way in.
            ConstellationDiagram diagram = new ConstellationDiagram { ProgressiveDepth = 10, ScalingFactor = 0.5 };
            TChart chart = (TChart)diagram.Controls[0];
            // The symbols are interleaved x, y shorts: 5001 points of (10, -20). These fill all
            // ten series with 500 each, and point 5001 wraps back to series 0, drawn as (5, -10)
            // after scaling by 0.5.
            short[] symbols = new short[(10 * 500 + 1) * 2];
            for (int i = 0; i < symbols.Length; i += 2)
            {
                symbols[i] = 10;
                symbols[i + 1] = -20;
            }

            diagram.Draw(symbols);

            // The ring went round once: series 0 was emptied again and holds the last point.
            Assert.Equal(1, chart.Series[0].Count);
            Assert.Equal(500, chart.Series[9].Count);
            Assert.Equal(5, chart.Series[0].XValues[0]);
            Assert.Equal(-10, chart.Series[0].YValues[0]);
        }

        [Fact]
        public void ProgressiveConstellationKeepsItsDepthAndHidesOutOfRangePoints()
        {
            ConstellationDiagram diagram = new ConstellationDiagram { ProgressiveDepth = 2, ScalingFactor = 1 };
            TChart chart = (TChart)diagram.Controls[0];

            // With a depth of two the first frame is gone after the third arrives. Series 0 then
            // holds the second frame's two points, both moved to 1024, and series 1 holds the
            // third frame's (50, -60).
            diagram.DrawProgressive(new short[] { 1, 1 });
            diagram.DrawProgressive(new short[] { 200, 0, 0, 0 });
            diagram.DrawProgressive(new short[] { 50, -60 });

            // The oldest frame is gone; the points out of range and at the origin moved off-chart.
            Assert.Equal(new[] { 1024.0, 1024.0 }, Values(chart.Series[0].XValues));
            Assert.Equal(new[] { 50.0 }, Values(chart.Series[1].XValues));
            Assert.Equal(new[] { -60.0 }, Values(chart.Series[1].YValues));
        }

        [Fact]
        public void ChannelResponseOfAnEchoAtHalfTheMainTapRipplesNineAndAHalfDecibels()
        {
            ChannelResponse response = new ChannelResponse();
            TChart chart = (TChart)response.Controls[0];
            // The main tap is 16000 at index 63 and the echo is 8000 at index 65, half its
            // amplitude. The response swings between 1.5 and 0.5 of the main tap. Normalised to
            // the peak, that gives a 0 dB maximum and a 20·log10(0.5/1.5) ≈ -9.54 dB minimum over
            // 256 points.
            short[] taps = new short[496];
            taps[63] = 16000;
            taps[65] = 8000;

            response.Draw(taps, 5380000);

            double[] level = Values(chart.Series[0].YValues);
            Assert.Equal(256, level.Length);
            Assert.Equal(0, level.Max(), 6);
            Assert.Equal(20 * Math.Log10(0.5 / 1.5), level.Min(), 6);
            Assert.Equal(-2.669, chart.Series[0].XValues[0], 3);
        }

        [Fact]
        public void ChannelResponseRefusesTooFewTaps()
        {
            // 100 taps fall short of what Draw requires, so it throws instead of drawing.
            Assert.Throws<Solvelix.Exceptions.ArrayTooSmallException>(() => new ChannelResponse().Draw(new short[100], 5380000));
        }

        /// <summary>
        /// A sweep sets Origin from its own thread: the chart's repaint is still asked for on the
        /// chart's thread (under Mono an invalidate from another thread corrupts the paint).
        /// </summary>
        [Fact]
        public void SpectrumOriginSetFromASweepThreadRepaintsOnTheChartsThread()
        {
            // The form is shown and its messages pumped, so the chart has a window and a thread to
            // marshal onto before the sweep thread sets Origin.
            using (Form form = new Form())
            {
                Spectrum display = new Spectrum { Dock = DockStyle.Fill };
                form.Controls.Add(display);
                form.Show();
                Application.DoEvents();
                List<int> askedBy = new List<int>();
                // Records the thread of every repaint request, whichever thread set the property.
                display.Chart.Invalidated += (sender, e) => askedBy.Add(Thread.CurrentThread.ManagedThreadId);

                Thread sweep = new Thread(() => display.Origin = -60);
                sweep.Start();
                sweep.Join();

                Assert.True(MonitoringTests.Until(() => askedBy.Count > 0, 5000));
                // Any request made on the sweep thread would add its id and make the distinct list
                // longer than this one entry.
                Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, askedBy.Distinct());
            }
        }

        [Fact]
        public void ChannelStatusBarStepsRoundThePlan()
        {
            // The plan has three channels, 0 to 2, and stepping wraps at both ends.
            ChannelStatusBar bar = new ChannelStatusBar { Minimum = 0, Maximum = 2 };
            int changes = 0;
            bar.ValueChanged += (sender, e) => changes++;

            bar.Value = 1;
            // 1 steps up to 2, then wraps to 0, and down wraps back to 2. Only these three steps
            // are counted by the ValueChanged handler here.
            bar.ChannelUp();
            bar.ChannelUp();
            Assert.Equal(0, bar.Value);
            bar.ChannelDown();
            Assert.Equal(2, bar.Value);
            Assert.Equal(3, changes);

            // From a manual tune a step returns to the plan channel.
            bar.CustomFrequency = 473000000;
            bar.ChannelUp();
            Assert.Equal(0, bar.CustomFrequency);
            Assert.Equal(2, bar.Value);
            Assert.Equal(4, changes);
        }

        [Fact]
        public void CsvRowQuotesEachFieldAndEndsEveryFieldWithTheDelimiter()
        {
            // Each field is quoted and followed by the delimiter, the last one included. A null
            // field becomes empty and unquoted, and the row ends with CRLF.
            string d = Tools.Delimiter;
            string expected = "\"Date\"" + d + d + "\"-3.5\"" + d + "\r\n";

            Assert.Equal(expected, Tools.GenerateCSVRow("Date", null, "-3.5"));
            Assert.Equal(expected, Tools.GenerateCSVRow(new List<string> { "Date", null, "-3.5" }));
        }

        [Fact]
        public void EnumDescriptionFallsBackToTheNameThenToUnknown()
        {
            // The Description text comes first; a member without one gives its name; an undefined
            // value gives "Unknown"; null gives an empty string.
            Assert.Equal("PreFEC BER", Tools.GetEnumDescription(HistogramType.PreFec));
            Assert.Equal("COUNT", Tools.GetEnumDescription(HistogramType.COUNT));
            Assert.Equal("Unknown", Tools.GetEnumDescription((HistogramType)99));
            Assert.Equal("", Tools.GetEnumDescription(null));
        }

        [Fact]
        public void DemodModeManagerMapsDescriptionsAndDevicePositions()
        {
            // The lookup matches the description text ("QAM-256B"), and an empty string gives
            // None.
            Assert.Equal(Types.ModulationType.QAM256B, DemodModeManager.GetEnum("QAM-256B"));
            Assert.Equal(Types.ModulationType.None, DemodModeManager.GetEnum(""));

            // DemodType is static, so this setting also holds for any later caller. GetIndex
            // answers by DTU234's own list of modes.
            DemodModeManager.DemodType = Types.DemodType.DTU234;
            Assert.Equal(2, DemodModeManager.GetIndex(Types.ModulationType.QAM256B));
            // A mode the device lacks falls back to its first position.
            Assert.Equal(0, DemodModeManager.GetIndex(Types.ModulationType.COFDM));
        }
    }
}
