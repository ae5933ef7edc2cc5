/*
 * A histogram control whose right-click menu lets the user pick which measurement is charted.
 * Choosing an entry sets up the chart's title, left-axis caption, range and linear or log scale,
 * then selects the matching series. The entries come from per-family settings tables, and the menu
 * is rebuilt from the right table on every popup. Selecting an item sets HistogramIndex, which
 * rebuilds the menu to move the check mark and then applies that entry. DeviceFamily,
 * DisplayUnitsMode and MenuEnabled are only read at that point, so set them before HistogramIndex
 * for them to take effect.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.GuiComponents.Diagrams
{
    /// <summary>
    /// The type is kept out of COM type exposure; it is used only as a WinForms control.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SelectableHistogram : Histogram
    {
        #region constants and enumerations
        /// <summary>
        /// An immutable record of one histogram choice, fixed at construction and exposed through
        /// read-only properties. Index is the series number later handed to CurrentSeries, and it
        /// can differ from the entry's position in its table.
        /// </summary>
        private class HistogramSettings
        {
            #region Constructors
            /// <summary>
            /// Values are stored as given with no checks, so each table must supply Low below High
            /// and, for logarithmic entries, a Low above zero.
            /// </summary>
            public HistogramSettings(string title, string units, double low, double high, int index, bool logarithmic)
            {
                _Title = title;
                _Units = units;
                _Low = low;
                _High = high;
                _Index = index;
                _Logarithmic = logarithmic;
            }

            #endregion

            #region Private Variable Declarations

            private string _Title;
            private string _Units;
            private double _Low;
            private double _High;
            private int _Index;
            private bool _Logarithmic;

            #endregion

            #region Properties

            public string Title
            {
                get { return _Title; }
            }

            public string Units
            {
                get { return _Units; }
            }

            public double Low
            {
                get { return _Low; }
            }

            public double High
            {
                get { return _High; }
            }

            public int Index
            {
                get { return _Index; }
            }

            public bool Logarithmic
            {
                get { return _Logarithmic; }
            }
            #endregion
        }
        #region private variable declarations
        /// <summary>
        /// The digital table, used when the family is not Cofdm and the menu is enabled. Its order
        /// sets the menu order, so a HistogramIndex value is a position here. The three logarithmic
        /// entries keep ranges that start above zero because a log axis cannot show zero or
        /// negative bounds.
        /// </summary>
        private HistogramSettings[] histogramSettings = new HistogramSettings[]
                                                            {
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.RFLevel), Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName, -35, 55, (int)HistogramType.RFLevel, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.RFTilt), "dBc", -20, 10, (int)HistogramType.RFTilt, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.TotalScope), "%ms", 0, 16, (int)HistogramType.TotalScope, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.Mer), "dB", 0, 50, (int)HistogramType.Mer, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.AdjacentChannel), "dB", 0, 20, (int)HistogramType.AdjacentChannel, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.PreFec), "", 0.000000001, 0.001, (int)HistogramType.PreFec, true),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.PostFec), "", 0.00000000095, 0.001, (int)HistogramType.PostFec, true),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.ErrorSec), "errs/sec", 0, 20, (int)HistogramType.ErrorSec, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.SNRMean), "", -0.1, 1, (int)HistogramType.SNRMean, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.SNRMin), "", -0.1, 1, (int)HistogramType.SNRMin, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.BERMER), "", 0.00000000095, 0.001, (int)HistogramType.BERMER, true)
                                                            };

        /// <summary>
        /// The table used when the menu is disabled and the family is not Cofdm. Its series indices
        /// come from AnalogHistogramType rather than HistogramType. The setter spots its level
        /// entry by comparing the title with a literal string, not with a resource.
        /// </summary>
        private HistogramSettings[] histogramSettingsAnalog = new HistogramSettings[]
                                                            {
                                                            new HistogramSettings(Tools.GetEnumDescription(AnalogHistogramType.RFLevel), Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName, -30, 50, (int)AnalogHistogramType.RFLevel,false),
                                                            new HistogramSettings(Tools.GetEnumDescription(AnalogHistogramType.Lowpass5MHzLevel), "dBc", 0, 80, (int)AnalogHistogramType.Lowpass5MHzLevel, false)
                                                            };

        /// <summary>
        /// The COFDM table leaves out RFTilt and the last two digital entries, so from TotalScope
        /// on a position here is one less than in histogramSettings. For example, position 1 is
        /// TotalScope here but RFTilt there, which is why CurrentSeries takes the stored Index
        /// rather than the position.
        /// </summary>
        private HistogramSettings[] histogramSettingsCofdm = new HistogramSettings[]
                                                            {
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.RFLevel), Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName, -30, 50, (int)HistogramType.RFLevel, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.TotalScope), "%ms", 0, 16, (int)HistogramType.TotalScope, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.Mer), "dB", 0, 50, (int)HistogramType.Mer, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.AdjacentChannel), "dB", 0, 20, (int)HistogramType.AdjacentChannel, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.PreFec), "test", 0.00000000095, 0.001, (int)HistogramType.PreFec, true),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.PostFec), "test", 0.00000000095, 0.001, (int)HistogramType.PostFec, true),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.ErrorSec), "errs/sec", 0, 20, (int)HistogramType.ErrorSec, false),
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.SNRMean), "", -0.1, 1, (int)HistogramType.SNRMean,false)
                                                            };

        /// <summary>
        /// A single-entry table used for the Cofdm family when the menu is disabled, so any index
        /// is clamped to 0 against it.
        /// </summary>
        private HistogramSettings[] histogramSettingsPal = new HistogramSettings[]
                                                            {
                                                            new HistogramSettings(Tools.GetEnumDescription(HistogramType.RFLevel), Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName, -30, 50, (int)HistogramType.RFLevel,false)
                                                            };

        /// <summary>
        /// When false, the popup leaves the menu empty and the HistogramIndex setter uses the
        /// analog and PAL tables instead of the digital ones.
        /// </summary>
        private bool _menuEnabled = true;
        #endregion

        #endregion

        #region constructor and destructor
        /// <summary>
        /// InitializeComponent must run first because it creates cmHistograms; assigning
        /// ContextMenu before it would attach null.
        /// </summary>
        public SelectableHistogram()
        {
            InitializeComponent();
            ContextMenu = cmHistograms;
        }
        /// <summary>
        /// Releases the designer container when present, then lets the base control dispose itself.
        /// When components is null, only the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region events
        /// <summary>
        /// Rebuilds the menu from the table for the current device family and checks the item at
        /// _index. HistogramIndex also calls this directly so the check mark follows programmatic
        /// changes. The checked item is looked up by position, so an _index past the current
        /// family's table is clamped to its last entry here.
        /// </summary>
        private void cmHistograms_Popup(object sender, System.EventArgs e)
        {
            // Clearing first keeps repeated popups from stacking duplicate items. With the menu
            // disabled nothing is added back, so the menu stays empty.
            cmHistograms.MenuItems.Clear();
            // With the menu disabled there are no items, so the clamp and check below are skipped
            // and nothing could be indexed.
            if (_menuEnabled)
            {
                if (_deviceFamily == DeviceFamily.Cofdm)
                {
                    // Items are added in table order, so each MenuItem.Index equals its table
                    // position, which HistogramMenuSelection relies on.
                    foreach (HistogramSettings hold in histogramSettingsCofdm)
                        cmHistograms.MenuItems.Add(hold.Title, new EventHandler(this.HistogramMenuSelection));
                }
                else
                {
                    // Every family other than Cofdm gets the full digital table.
                    foreach (HistogramSettings hold in histogramSettings)
                        cmHistograms.MenuItems.Add(hold.Title, new EventHandler(this.HistogramMenuSelection));
                }
                // An index past the end of this family's table (left from the other family) is
                // pulled back to its last entry before the item is checked.
                if (_index >= cmHistograms.MenuItems.Count)
                    _index = cmHistograms.MenuItems.Count - 1;
                // Check selected item
                cmHistograms.MenuItems[_index].Checked = true;
            }
        }

        /// <summary>
        /// Handles a click on any item added during the popup.
        /// </summary>
        private void HistogramMenuSelection(object sender, EventArgs e)
        {
            // The cast holds because this handler is wired only to items created in
            // cmHistograms_Popup.
            MenuItem selectedHistogram = (MenuItem)sender;
            // Goes through the property rather than _index so the chart is reconfigured and the
            // check mark moves.
            HistogramIndex = selectedHistogram.Index;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Read only inside the HistogramIndex setter, so changing it redraws nothing until
        /// HistogramIndex is set again.
        /// </summary>
        private LevelMeasurementUnits m_displayUnitsMode;
        public LevelMeasurementUnits DisplayUnitsMode
        {
            get { return m_displayUnitsMode; }
            set { m_displayUnitsMode = value; }
        }	
	
        /// <summary>
        /// Chooses which table the menu and the setter use. A change shows only on the next popup
        /// or HistogramIndex assignment.
        /// </summary>
        private DeviceFamily _deviceFamily;
        public DeviceFamily DeviceFamily
        {
            get { return _deviceFamily; }
            set { _deviceFamily = value; }
        }
        // Assume current series is 0 initially
        private int _index = 0;
        /// <summary>
        /// HistogramIndex is a position in the active table, not a series number. The getter
        /// returns the value after any clamping by the setter or popup. Only the upper end is ever
        /// clamped, so callers must pass a value of zero or more.
        /// </summary>
        public int HistogramIndex
        {
            get {return _index;}
            set 
            {
                // Stored before the menu rebuild so the rebuilt menu checks the new item. With the
                // menu enabled the rebuild clamps it to the family's table; the clamps below
                // do the same for the disabled-menu tables.
                _index = value;
                cmHistograms_Popup(this, EventArgs.Empty);
                if (_menuEnabled)
                {
                    #region for cofdm
                    // This branch has no clamp of its own; it relies on the popup call above,
                    // which has already brought _index inside the COFDM table when the menu is
                    // enabled.
                    if (_deviceFamily == DeviceFamily.Cofdm)
                    {
                        // Title is set first, and its value is compared below to find the RF level
                        // entry.
                        Title = histogramSettingsCofdm[_index].Title;
                        // If this is the RF Level histogram see if we are setup for dBuV
                        if (histogramSettingsCofdm[_index].Title == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBuV)
                        {
                            // The tables hold level limits in dBmV, so for dBuV both limits are
                            // passed through RFLevel.convertDbmv2Dbuv before use.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbuvName;
                            HistogramChart.Axes.Left.Maximum = RFLevel.convertDbmv2Dbuv(histogramSettingsCofdm[_index].High);
                            HistogramChart.Axes.Left.Minimum = RFLevel.convertDbmv2Dbuv(histogramSettingsCofdm[_index].Low);
                        }
                        else if (histogramSettingsCofdm[_index].Title == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBm)
                        {
                            // dBm uses fixed limits instead of converting the table's range, so
                            // the table's Low and High are ignored in this mode.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmName;
                            HistogramChart.Axes.Left.Maximum = -2;
                            HistogramChart.Axes.Left.Minimum = -89;
                        }
                        else if (histogramSettingsCofdm[_index].Title == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBmV)
                        {
                            // dBmV is the tables' own unit, so the stored limits are used
                            // unchanged.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName;
                            HistogramChart.Axes.Left.Maximum = histogramSettingsCofdm[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettingsCofdm[_index].Low;
                        }
                        else
                        {
                            // Generic path for every non-RF-level entry.
                            HistogramChart.Axes.Left.Title.Caption = histogramSettingsCofdm[_index].Units;
                            HistogramChart.Axes.Left.Maximum = histogramSettingsCofdm[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettingsCofdm[_index].Low;
                        }
                        // The scale mode is applied for every entry, RF level included, so a
                        // level range is never left on the log axis of a BER entry.
                        // Log entries are the bit error rate tables. Their range of 1e-9 to
                        // 1e-3 spans six decades, which a linear axis would squash near zero.
                        if (histogramSettingsCofdm[_index].Logarithmic)
                        {
                            // Panning is limited to the X axis and zoom is turned off while the
                            // left axis is logarithmic.
                            HistogramChart.Panning.Allow = Steema.TeeChart.ScrollModes.X;
                            HistogramChart.Zoom.Direction = Steema.TeeChart.ZoomDirections.None;
                            // An increment of 0 drops the fixed label step so the log axis can
                            // place its own labels.
                            HistogramChart.Axes.Left.Increment = 0;
                            HistogramChart.Axes.Left.Logarithmic = true;
                            HistogramChart.Axes.Left.LogarithmicBase = 10.0;
                            // Labels are shown in exponent form, which suits values spanning
                            // several decades.
                            HistogramChart.Axes.Left.Labels.ValueFormat = "#'x10' E+0";
                        }
                        else
                        {
                            // Every linear setting is written back explicitly, because the
                            // previous selection may have left the axis logarithmic with zoom
                            // turned off.
                            HistogramChart.Panning.Allow = Steema.TeeChart.ScrollModes.Both;
                            HistogramChart.Zoom.Direction = Steema.TeeChart.ZoomDirections.Both;
                            HistogramChart.Zoom.Allow = true;

                            // A fixed label step of 2 units applies to every linear entry.
                            HistogramChart.Axes.Left.Increment = 2;
                            HistogramChart.Axes.Left.Logarithmic = false;
                            HistogramChart.Axes.Left.Labels.ValueFormat = "#,##0.###";
                        }
                        // The series is picked by the entry's stored Index. For the COFDM
                        // TotalScope entry at position 1, that is (int)HistogramType.TotalScope,
                        // not 1.
                        CurrentSeries = histogramSettingsCofdm[_index].Index;

                        // Returning here keeps the control from falling into the non-COFDM branch.
                        return;
                    }
                    #endregion
                    else
                    {
                        // Clamps an index left over from a longer table. The popup has already
                        // done this when the menu is enabled.
                        if (_index >= histogramSettings.Length)
                            _index = histogramSettings.Length - 1;
                        // Title again drives the RF level check that follows.
                        Title = histogramSettings[_index].Title;
                        // If this is the RF Level histogram see if we are setup for dBuV
                        if (histogramSettings[_index].Title == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBuV)
                        {
                            // As in the COFDM branch, stored dBmV limits are converted for dBuV
                            // display.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbuvName;
                            HistogramChart.Axes.Left.Maximum = RFLevel.convertDbmv2Dbuv(histogramSettings[_index].High);
                            HistogramChart.Axes.Left.Minimum = RFLevel.convertDbmv2Dbuv(histogramSettings[_index].Low);
                        }
                        else if (histogramSettings[_index].Title == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBm)
                        {
                            // The same fixed dBm limits as the COFDM branch.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmName;
                            HistogramChart.Axes.Left.Maximum = -2;
                            HistogramChart.Axes.Left.Minimum = -89;
                        }
                        else if (histogramSettings[_index].Title == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBmV)
                        {
                            // For the RF level entry, Units holds the dBmV resource name, so this
                            // caption matches the one the COFDM branch sets from the resource
                            // directly.
                            HistogramChart.Axes.Left.Title.Caption = histogramSettings[_index].Units;
                            HistogramChart.Axes.Left.Maximum = histogramSettings[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettings[_index].Low;
                        }
                        else
                        {
                            // Generic path for every non-RF-level entry.
                            HistogramChart.Axes.Left.Title.Caption = histogramSettings[_index].Units;
                            HistogramChart.Axes.Left.Maximum = histogramSettings[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettings[_index].Low;
                        }
                        // As in the COFDM branch, the scale mode is applied for every entry,
                        // including RF level.
                        if (histogramSettings[_index].Logarithmic)
                        {
                            // The same log-axis setup as in the COFDM branch.
                            HistogramChart.Panning.Allow = Steema.TeeChart.ScrollModes.X;
                            HistogramChart.Zoom.Direction = Steema.TeeChart.ZoomDirections.None;

                            HistogramChart.Axes.Left.Increment = 0;
                            HistogramChart.Axes.Left.Logarithmic = true;
                            HistogramChart.Axes.Left.LogarithmicBase = 10.0;
                            HistogramChart.Axes.Left.Labels.ValueFormat = "#'x10' E+0";
                        }
                        else
                        {
                            // This linear path does not set Zoom.Allow, so it keeps whatever value
                            // it had before.
                            HistogramChart.Panning.Allow = Steema.TeeChart.ScrollModes.Both;
                            HistogramChart.Zoom.Direction = Steema.TeeChart.ZoomDirections.Both;

                            HistogramChart.Axes.Left.Increment = 2;
                            HistogramChart.Axes.Left.Logarithmic = false;
                            HistogramChart.Axes.Left.Labels.ValueFormat = "#,##0.###";
                        }
                        // The series comes from the stored enum value, so positions and series
                        // numbers agree only as far as the table lists the enum in order.
                        CurrentSeries = histogramSettings[_index].Index;

                        return;
                    }
                }
                else
                {
                    #region for pal
                    // This branch covers the disabled-menu case, where the popup call added no
                    // items and did no clamping.
                    if (_deviceFamily == DeviceFamily.Cofdm)
                    {
                        // The PAL table has one entry, so any positive index becomes 0.
                        if (_index >= histogramSettingsPal.Length)
                            _index = histogramSettingsPal.Length - 1;
                        // Title comes from the PAL table.
                        Title = histogramSettingsPal[_index].Title;
                        // These families have no logarithmic entry, so the linear setup is applied
                        // before the range is chosen.
                        HistogramChart.Panning.Allow = Steema.TeeChart.ScrollModes.Both;
                        HistogramChart.Zoom.Direction = Steema.TeeChart.ZoomDirections.Both;
                        HistogramChart.Zoom.Allow = true;
                        HistogramChart.Axes.Left.Increment = 2;
                        HistogramChart.Axes.Left.Logarithmic = false;
                        HistogramChart.Axes.Left.Labels.ValueFormat = "#,##0.###";
                        // The level check reads histogramSettingsAnalog at the same position. With
                        // _index at 0, that is the analog table's first entry, while the fallback
                        // branch takes its range from histogramSettingsPal.
                        if (histogramSettingsAnalog[_index].Title == "Video Carrier Level" &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBm)
                        {
                            // The caption here is the literal "dBm" rather than a resource string,
                            // with the same fixed limits as the digital branches.
                            HistogramChart.Axes.Left.Title.Caption = "dBm";
                            HistogramChart.Axes.Left.Maximum = -2;
                            HistogramChart.Axes.Left.Minimum = -89;
                        }
                        else if (histogramSettingsAnalog[_index].Title == "Video Carrier Level" &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBmV)
                        {
                            // In dBmV the analog entry's stored limits are used as they are.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName;
                            HistogramChart.Axes.Left.Maximum = histogramSettingsAnalog[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettingsAnalog[_index].Low;
                        }
                        else if (histogramSettingsAnalog[_index].Title == "Video Carrier Level" &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBuV)
                        {
                            // In dBuV the analog entry's limits go through the same dBmV-to-dBuV
                            // conversion as the digital tables.
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbuvName;
                            HistogramChart.Axes.Left.Maximum = RFLevel.convertDbmv2Dbuv(histogramSettingsAnalog[_index].High);
                            HistogramChart.Axes.Left.Minimum = RFLevel.convertDbmv2Dbuv(histogramSettingsAnalog[_index].Low);
                        }
                        else
                        {
                            // Fallback for any unit mode not matched above, using the PAL entry's
                            // own caption and range.
                            HistogramChart.Axes.Left.Title.Caption = histogramSettingsPal[_index].Units;
                            HistogramChart.Axes.Left.Maximum = histogramSettingsPal[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettingsPal[_index].Low;
                        }
                        // The series comes from the PAL entry, whose Index is cast from
                        // HistogramType.RFLevel.
                        CurrentSeries = histogramSettingsPal[_index].Index;
                        // Returning keeps the control from running the analog branch as well.
                        return;
                    }
                    #endregion
                    else
                    {
                        // The analog table has two entries, so any index above 1 becomes 1. For
                        // example, a digital position of 5 maps to the Lowpass5MHzLevel entry.
                        if (_index >= histogramSettingsAnalog.Length)
                            _index = histogramSettingsAnalog.Length - 1;
                        // Title comes from the analog table, which also supplies the range below.
                        Title = histogramSettingsAnalog[_index].Title;
                        // Analog entries are all linear, so the full linear setup is applied every
                        // time.
                        HistogramChart.Panning.Allow = Steema.TeeChart.ScrollModes.Both;
                        HistogramChart.Zoom.Direction = Steema.TeeChart.ZoomDirections.Both;
                        HistogramChart.Zoom.Allow = true;
                        HistogramChart.Axes.Left.Increment = 2;
                        HistogramChart.Axes.Left.Logarithmic = false;
                        HistogramChart.Axes.Left.Labels.ValueFormat = "#,##0.###";
                        // Only the level entry matches these checks. Lowpass5MHzLevel falls
                        // through to the last branch, giving a dBc caption and a range of 0 to 80.
                        if (histogramSettingsAnalog[_index].Title == "Video Carrier Level" &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBm)
                        {
                            HistogramChart.Axes.Left.Title.Caption = "dBm";
                            HistogramChart.Axes.Left.Maximum = -2;
                            HistogramChart.Axes.Left.Minimum = -89;
                        }
                        else if (histogramSettingsAnalog[_index].Title == "Video Carrier Level" &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBmV)
                        {
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName;
                            HistogramChart.Axes.Left.Maximum = histogramSettingsAnalog[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettingsAnalog[_index].Low;
                        }
                        else if (histogramSettingsAnalog[_index].Title == "Video Carrier Level" &&
                            m_displayUnitsMode == LevelMeasurementUnits.dBuV)
                        {
                            HistogramChart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbuvName;
                            HistogramChart.Axes.Left.Maximum = RFLevel.convertDbmv2Dbuv(histogramSettingsAnalog[_index].High);
                            HistogramChart.Axes.Left.Minimum = RFLevel.convertDbmv2Dbuv(histogramSettingsAnalog[_index].Low);
                        }
                        else
                        {
                            // Fallback for the Lowpass5MHzLevel entry and for any unit mode not
                            // matched above.
                            HistogramChart.Axes.Left.Title.Caption = histogramSettingsAnalog[_index].Units;
                            HistogramChart.Axes.Left.Maximum = histogramSettingsAnalog[_index].High;
                            HistogramChart.Axes.Left.Minimum = histogramSettingsAnalog[_index].Low;
                        }
                        // The series is cast from AnalogHistogramType, so its number follows that
                        // enum and not HistogramType.
                        CurrentSeries = histogramSettingsAnalog[_index].Index;
                    }
                }
            }
        }

        /// <summary>
        /// The flag alone does not refresh anything. It changes the next popup and the next
        /// HistogramIndex assignment.
        /// </summary>
        public bool MenuEnabled
        {
            get { return _menuEnabled; }
            set { _menuEnabled = value; }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmHistograms = new System.Windows.Forms.ContextMenu();
            this.SuspendLayout();
            this.cmHistograms.Popup += new System.EventHandler(this.cmHistograms_Popup);
            this.Name = "SelectableHistogram";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent, with its Popup event wired to cmHistograms_Popup so the
        /// items are rebuilt each time the menu opens.
        /// </summary>
        private System.Windows.Forms.ContextMenu cmHistograms;
        #endregion
    }
}
