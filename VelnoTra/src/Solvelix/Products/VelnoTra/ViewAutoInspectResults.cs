/*
 * Shows one auto inspection run as a scrolling on-screen report, as a printout split into pages,
 * as a saved results file and as an exported text table. On load, the RF level thresholds and the
 * RF level readings in the results are shifted in place from dBm into the current display unit by
 * the offset kept in val. Saving undoes that shift before it serializes and then applies it again.
 * DrawReport paints the whole report onto a tall picture box that a separate scroll bar slides up
 * and down. PrintReport draws the same layout one page at a time and uses lastChannelResultHandled
 * and currentPage to pick up after a page break. Both read fonts and integer layout values from
 * the form's resources and share Setup helpers that move a ref offset on after each cell.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Globalization;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.Products.VelnoTra.Settings;
namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Fixed-size dialog: InitializeComponent sets the minimum and maximum size to the same 832 by
	/// 632, so the report layout never has to reflow.
	/// </summary>
	public class ViewAutoInspectResults : System.Windows.Forms.Form
	{
		private const string TITLE = "Report.Threshold.Title.";

		/// <summary>
		/// Canvas for DrawReport; it is 2000 pixels tall inside panel1, and scrolling works by
		/// changing its Top.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Sits beside panel1 rather than inside it, so the panel never scrolls by itself;
		/// vScrollBar1_Scroll moves the picture box by hand.
		/// </summary>
		private System.Windows.Forms.VScrollBar vScrollBar1;

		/// <summary>
		/// The run being shown; AdjustProfileResults and AdjustSavedProfileResults change its RF
		/// level thresholds and readings in place.
		/// </summary>
		private AutoInspectResults results;
		/// <summary>
		/// Index of the first channel row the next draw starts from; PrintReport moves it past the
		/// rows already printed at each page break, and it is set back to 0 at EndPrint and on
		/// every paint.
		/// </summary>
		private int lastChannelResultHandled = 0;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		/// <summary>
		/// One-based page counter for printing; only page 1 gets the title, header, device and
		/// threshold blocks, and later pages hold just the channel table.
		/// </summary>
		private int currentPage = 1;

		
		/// <summary>
		/// Supplies the report's captions, fonts and integer layout values by key; an integer value
		/// is unboxed with an (int) cast, so a key holding another type throws inside the drawing
		/// try block.
		/// </summary>
		private System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ViewAutoInspectResults)); 
		private System.Windows.Forms.Button cmdSave;
		private System.ComponentModel.Container components = new System.ComponentModel.Container();
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdExport;
		private System.Windows.Forms.Button cmdPrint;
		/// <summary>
		/// When canSave is true and saved is false, closing the form offers to save first; saved
		/// becomes true only after a completed save.
		/// </summary>
		private bool           canSave;
		private bool           saved;
		private System.Drawing.Printing.PrintDocument printDocument1;

		/// <summary>
		/// Unit conversion offset recomputed at the start of each adjust method from
		/// Measurement.Units; it is 0 for dBm, and a unit outside the switch leaves the previous
		/// value in place.
		/// </summary>
		private double val;

		public ViewAutoInspectResults()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out the panel at 804 by 552 with the scroll bar at x 804 beside it and the four
		/// buttons on a row at y 568; this method builds its own local ResourceManager, used here
		/// only for the icon.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ViewAutoInspectResults));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmdPrint = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.cmdClose = new System.Windows.Forms.Button();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.cmdSave = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.cmdExport = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                        | System.Windows.Forms.AnchorStyles.Right);
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(794, 2000);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
			this.cmdPrint.Location = new System.Drawing.Point(648, 568);
			this.cmdPrint.Name = "cmdPrint";
			this.cmdPrint.TabIndex = 1;
			this.cmdPrint.Text = "&Print";
			this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
			this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                                        | System.Windows.Forms.AnchorStyles.Left) 
                                        | System.Windows.Forms.AnchorStyles.Right);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(804, 552);
			this.panel1.TabIndex = 2;
			this.vScrollBar1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.vScrollBar1.Location = new System.Drawing.Point(804, 0);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(16, 552);
			this.vScrollBar1.TabIndex = 1;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
			this.cmdClose.Location = new System.Drawing.Point(736, 568);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.TabIndex = 3;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			this.cmdSave.Location = new System.Drawing.Point(472, 568);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.TabIndex = 4;
			this.cmdSave.Text = "&Save";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			this.saveFileDialog.Title = "Save Auto Inspect Results...";
			this.cmdExport.Location = new System.Drawing.Point(560, 568);
			this.cmdExport.Name = "cmdExport";
			this.cmdExport.TabIndex = 5;
			this.cmdExport.Text = "&Export";
			this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(824, 605);
			this.Controls.Add(this.cmdExport);
			this.Controls.Add(this.cmdSave);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cmdPrint);
			this.Controls.Add(this.vScrollBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(832, 632);
			this.MinimumSize = new System.Drawing.Size(832, 632);
			this.Name = "ViewAutoInspectResults";
			this.Text = "View Auto Inspect Results";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ViewAutoInspectResults_Closing);
			this.Load += new System.EventHandler(this.ViewAutoInspectResults_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		//setting and getting methods

		public bool CanSave
		{
			get{return canSave;}
			// The setter also enables or disables the Save button, so it must run after
			// InitializeComponent has created cmdSave, which the constructor ensures.
			set{canSave = value; cmdSave.Enabled = canSave;}
		}
		/// <summary>
		/// The description of the current measurement unit wrapped in parentheses; used as the unit
		/// caption for every level column and row in the reports and exports.
		/// </summary>
		private static string MeasureLabel
		{ 
			get
			{ 
				return string.Format(Types.VelnoTraCulture,"({0})",Tools.GetEnumDescription(Measurement.Units)); 
			} 
		}

		public AutoInspectResults Results
		{
			get { return results; }
			set { results = value; }
		}

		/// <summary>
		/// Chooses which exporter cmdExport_Click runs (Cofdm or the other one); the drawing code
		/// instead branches on results.DeviceFamily.
		/// </summary>
		private Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily mode;

		public DeviceFamily Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		#region cmd's and events

		private void ViewAutoInspectResults_Load(object sender, System.EventArgs e)
		{
			// Runs once, when the form loads, so the shown RF values are in display units before
			// the first paint.
			AdjustProfileResults();
		}
		
		/// <summary>
		/// Converts RF level data from dBm to the display unit by subtracting val. For each
		/// non-null profile alarm entry that has an RF level alarm, LowFail and UpperFail are
		/// lowered by val, and each channel whose first test is an RF level test has that result
		/// lowered too. For example, with val at 5 a LowFail of -30 becomes -35. Calling it twice
		/// without AdjustSavedProfileResults in between would subtract val twice.
		/// </summary>
		private void AdjustProfileResults()
		{
			switch(Measurement.Units)
			{
				case Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV:
					val = Solvelix.Products.VelnoTra.Settings.RFLevel.getConversion(Types.LevelMeasurementUnits.dBm,Types.LevelMeasurementUnits.dBmV,Measurement.Device);
					break;
				case Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBuV:
					val = Solvelix.Products.VelnoTra.Settings.RFLevel.getConversion(Types.LevelMeasurementUnits.dBm,Types.LevelMeasurementUnits.dBuV,Measurement.Device);
					break;
				case Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBm:
					val = 0.0;
					break;
			}

			// With no results, only val is updated and nothing is changed.
			if(results != null)
			{

				for(int i=0; i<results.UsedProfile.profileAlarms.Length; i++)
				{
					// Entries or RF level alarms that are null are skipped, so sparse profiles are
					// allowed here.
					if (results.UsedProfile.profileAlarms[i] != null && results.UsedProfile.profileAlarms[i].alarms[(int)Types.TestType.RFLevel] != null)
					{
						results.UsedProfile.profileAlarms[i].alarms[(int)Types.TestType.RFLevel].LowFail -= val;
						results.UsedProfile.profileAlarms[i].alarms[(int)Types.TestType.RFLevel].UpperFail -= val;
					}
				}
				for(int k=0; k<results.Count; k++)
				{
					// Only slot 0 of each channel's test list is checked, and it is changed only
					// when that test really is the RF level test.
					if (results[k].testsResults != null && results[k].testsResults[0] != null && results[k].testsResults[0].Type == Types.TestType.RFLevel)
					{
						results[k].testsResults[0].Result -= val;
					}
				}
			}
		}

		/// <summary>
		/// Reverses AdjustProfileResults by adding val back to the same thresholds and results,
		/// which brings the data back to dBm. The two only cancel out when Measurement.Units and
		/// Measurement.Device are the same at both calls, because each call recomputes val.
		/// </summary>
		private void AdjustSavedProfileResults()
		{
			switch(Measurement.Units)
			{
				case Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV:
					val = Solvelix.Products.VelnoTra.Settings.RFLevel.getConversion(Types.LevelMeasurementUnits.dBm,Types.LevelMeasurementUnits.dBmV,Measurement.Device);
					break;
				case Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBuV:
					val = Solvelix.Products.VelnoTra.Settings.RFLevel.getConversion(Types.LevelMeasurementUnits.dBm,Types.LevelMeasurementUnits.dBuV,Measurement.Device);
					break;
				case Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBm:
					val = 0.0;
					break;
			}

			if(results != null)
			{

				for(int i=0; i<results.UsedProfile.profileAlarms.Length; i++)
				{
					if (results.UsedProfile.profileAlarms[i] != null && results.UsedProfile.profileAlarms[i].alarms[(int)Types.TestType.RFLevel] != null)
					{
						results.UsedProfile.profileAlarms[i].alarms[(int)Types.TestType.RFLevel].LowFail += val;
						results.UsedProfile.profileAlarms[i].alarms[(int)Types.TestType.RFLevel].UpperFail += val;
					}
				}
				for(int k=0; k<results.Count; k++)
				{
					if (results[k].testsResults != null && results[k].testsResults[0] != null && results[k].testsResults[0].Type == Types.TestType.RFLevel)
					{
						results[k].testsResults[0].Result += val;
					}
				}
			}
		}

		private void ViewAutoInspectResults_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The Cancel flag of the event is never set, so the form closes even if the user
			// dismisses the save dialog that cmdSave_Click opens.
			if (canSave && !saved && DialogResult.Yes == MessageBox.Show("The current Auto Inspection Results have not been saved. Do you want to save them now?",
				"Save Results?",MessageBoxButtons.YesNo))
			{
				cmdSave_Click(this,EventArgs.Empty);
			}
		}

		private void cmdPrint_Click(object sender, System.EventArgs e)
		{
			// A new PrintDocument is made for every print, so handlers are attached only once per
			// document and do not pile up across prints.
			printDocument1 = new PrintDocument();
			printDialog1.Document = printDocument1;
			if(printDialog1.ShowDialog() == DialogResult.OK)
			{
				// The handlers are attached only after the user confirms. Print then raises
				// PrintPage until PrintReport returns false, and then EndPrint resets the paging
				// state.
				printDocument1.PrintPage += new PrintPageEventHandler(this.printDocument1_PrintPage);
				printDocument1.EndPrint +=new PrintEventHandler(this.printDocument1_EndPrint);
				printDocument1.DocumentName = "Auto Inspect Report";
				printDocument1.Print();
			}
		}

		private void cmdSave_Click(object sender, System.EventArgs e)
		{
            // The filter shows only files with the extension in Types.RSext, and the suggested
            // name is built from the test time: month, day and two-digit year, then the 12-hour
            // time with an AM or PM designator.
            saveFileDialog.Filter = string.Format(Types.VelnoTraCulture, "Auto Inspect Results (*{0})|*{0}", Types.RSext);
			saveFileDialog.FileName = results.TestDateTime.ToString("MM-dd-yy - hh-mm-ss tt", Types.VelnoTraCulture);
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Order matters: values go back to dBm for the file, the file is written, and only
				// then are they converted back for display. If serialization throws, saved stays
				// false and the in-memory values stay in dBm.
				AdjustSavedProfileResults();
				results.SerializeCollection(saveFileDialog.FileName);
				saved = true;
				AdjustProfileResults();
			}
		}

		private void cmdExport_Click(object sender, System.EventArgs e)
		{
			// The filter suggests the .csv extension for both exporters, but the 8vsb branch
			// writes tab-separated quoted fields and the Cofdm branch writes plain comma-separated
			// lines.
			saveFileDialog.Filter = string.Format(Types.VelnoTraCulture,"Auto Inspect Results (*{0})|*{0}",".csv");
			saveFileDialog.FileName = results.TestDateTime.ToString("MM-dd-yy - hh-mm-ss tt", Types.VelnoTraCulture);
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
                // Writes with Encoding.Unicode, so the file is UTF-16 with a byte order mark, and
                // any existing file at that name is overwritten.
                StreamWriter stream = new StreamWriter(saveFileDialog.FileName, false, Encoding.Unicode);
				if (mode == DeviceFamily.Cofdm)
				{
					stream.Write(GenerateCSVReportCofdm());
				}
				else
				{
					stream.Write(GenerateCSVReport8vsb());
				}
				stream.Close();
			}
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
		/// <summary>
		/// The single field separator used by GenerateCSVRow; it is a tab.
		/// </summary>
		private static string GetDelimiter()
		{
			return "\t";
		}

		/// <summary>
		/// Builds one row by wrapping each field in double quotes and putting the delimiter after
		/// every field, including the last one, then adding CRLF. A null field leaves an empty slot
		/// with no quotes. For example, {"Site", "North"} gives "Site" tab "North" tab CRLF. Text
		/// inside a field is added exactly as it is.
		/// </summary>
		private static string GenerateCSVRow(string[] data)
		{
			StringBuilder sb = new StringBuilder();
			string delimiter = GetDelimiter();
			foreach(string s in data)
			{
				if(s == null)
				{
					sb.Append("");
				}
				else
				{
					sb.Append(@"""");
					sb.Append(s);
					sb.Append(@"""");
				}
				sb.Append(delimiter);
			}
			sb.Append("\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// Copies the list into an array so the array overload builds the row.
		/// </summary>
		private static string GenerateCSVRow(List<string> data)
		{
			string[] array = new string[data.Count];
			for (int i=0; i<array.Length; i++)
			{
				array[i] = data[i];
			}
			return GenerateCSVRow(array);
		}

        /// <summary>
        /// Builds the tab-separated export for the non-Cofdm families in three parts: header rows,
        /// a threshold table with a Min and Max column pair per modulation, and one row per
        /// channel. Profile alarm slots used here are 0 level, 1 pilot level, 2 MER, 3 EVM and 4
        /// margin. Every profile alarm entry is read without a null check, so each must be present.
        /// </summary>
        private string GenerateCSVReport8vsb()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GenerateCSVRow(new string[] { "Site", results.Site }));
            // The 8vsb export formats with CurrentCulture, so dates and decimal separators follow
            // the user's locale. The Cofdm export uses VelnoTraCulture instead.
            sb.Append(GenerateCSVRow(new string[] { "Date", results.TestDateTime.Date.ToString("d", CultureInfo.CurrentCulture) }));
            sb.Append(GenerateCSVRow(new string[] { "Time", results.TestDateTime.ToString("t", CultureInfo.CurrentCulture) }));
            sb.Append(GenerateCSVRow(new string[] { "Profile Name", results.ProfileName }));
            sb.Append(GenerateCSVRow(new string[] { "Device", results.DeviceName }));
            sb.Append(GenerateCSVRow(new string[] { "Serial", results.DeviceSerial }));
            sb.Append(GenerateCSVRow(new string[] { "Cal Date", results.DeviceCalDate }));

            List<string> dataRow = new List<string>();
            dataRow.Add("Thresholds");
            dataRow.Add("");
            // GetModStrings only works for families that GetMods lists; for any other family it
            // gets null and throws on Length.
            foreach (string label in GetModStrings(results.DeviceFamily))
            {
                dataRow.Add(label + " Min");
                dataRow.Add(label + " Max");
            }
            sb.Append(GenerateCSVRow(dataRow));


            dataRow = new List<string>();
            dataRow.Add("Level");
            dataRow.Add(MeasureLabel);
            // One Min and one Max value per profile entry, in entry order, so the columns line up
            // with the modulation titles only when the profile has one entry per title.
            for (int i = 0; i < results.UsedProfile.profileAlarms.Length; i++)
            {
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[0].LowFail.ToString(CultureInfo.CurrentCulture));
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[0].UpperFail.ToString(CultureInfo.CurrentCulture));
            }
            sb.Append(GenerateCSVRow(dataRow));
            dataRow.Clear();
            dataRow.Add("Pilot Level");
            dataRow.Add("(dBc)");
            for (int i = 0; i < results.UsedProfile.profileAlarms.Length; i++)
            {
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[1].LowFail.ToString(CultureInfo.CurrentCulture));
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[1].UpperFail.ToString(CultureInfo.CurrentCulture));
            }
            sb.Append(GenerateCSVRow(dataRow));
            // The C\N value is the pilot level LowFail of profile entry 3 and appears alone. It
            // follows the label, the unit and six blank fields, which puts it at field 8, under
            // the fourth modulation's Min column.
            sb.Append(GenerateCSVRow(new string[] { "C\\N Ratio", "(dBc)", " ", " ", " ", " ", " ", " ", results.UsedProfile.profileAlarms[3].alarms[1].LowFail.ToString(CultureInfo.CurrentCulture) }));
            dataRow.Clear();
            dataRow.Add("M.E.R");
            dataRow.Add("(dB)");
            // MER has only a lower limit, so every Max cell holds "--".
            for (int i = 0; i < results.UsedProfile.profileAlarms.Length; i++)
            {
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[2].LowFail.ToString(CultureInfo.CurrentCulture));
                dataRow.Add("--");
            }
            sb.Append(GenerateCSVRow(dataRow));
            dataRow.Clear();
            dataRow.Add("Margin");
            dataRow.Add("(dB)");
            // Margin comes from alarm slot 4 and, like MER, has only a lower limit.
            for (int i = 0; i < results.UsedProfile.profileAlarms.Length; i++)
            {
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[4].LowFail.ToString(CultureInfo.CurrentCulture));
                dataRow.Add("--");
            }
            sb.Append(GenerateCSVRow(dataRow));
            dataRow.Clear();
            dataRow.Add("E.V.M.");
            dataRow.Add("(% ms)");
            // EVM has only an upper limit, so the Min cells hold "--" and the Max cells take
            // UpperFail from slot 3.
            for (int i = 0; i < results.UsedProfile.profileAlarms.Length; i++)
            {
                dataRow.Add("--");
                dataRow.Add(results.UsedProfile.profileAlarms[i].alarms[3].UpperFail.ToString(CultureInfo.CurrentCulture));
            }
            sb.Append(GenerateCSVRow(dataRow));

            sb.Append(GenerateCSVRow(new string[] { "Channel","Modulation","Frequency","Level"+MeasureLabel, 
                                                        "Pilot Level / CN Ratio (dBc)","M.E.R. (dB)","Margin (dB)",
                                                        "E.V.M. (%ms)","P/F"}));


            for (int i = 0; i < results.Count; i++)
            {
                if (results[i] != null && results[i].testsResults != null)
                {
                    // For NTSC, 1750000 is subtracted from the frequency before it is shown; for
                    // example, 67250000 becomes 65500000, printed as "65.50". The drawing code
                    // applies the same shift.
                    int freq = results[i].ModulationType == ModulationType.NTSC ?
                               results[i].Frequency - 1750000 : results[i].Frequency;

                    // Picks the profile entry for this channel's modulation; that entry's Enabled
                    // flags decide whether each value column shows a number.
                    int index = DemodModeManager.GetIndex(results[i].ModulationType);

                    // Value columns follow the heading order level, pilot, MER, margin, EVM, which
                    // means test slots 0, 1, 2, 4 and 3. A cell shows "--" when its result is null
                    // or its alarm is disabled, and otherwise shows two decimals.
                    sb.Append(GenerateCSVRow(new string[]{	results[i].ChannelNumber.ToString(CultureInfo.CurrentCulture),
                                                                Tools.GetEnumDescription(results[i].ModulationType),
                                                                (freq/1E6).ToString("###0.00", CultureInfo.CurrentCulture),

                                                                (results[i].testsResults[0] != null && results.UsedProfile.profileAlarms[index].alarms[0].Enabled ?
                                                                results[i].testsResults[0].Result.ToString("F2",CultureInfo.CurrentCulture) : "--"),

                                                                (results[i].testsResults[1] != null && results.UsedProfile.profileAlarms[index].alarms[1].Enabled ? 
                                                                results[i].testsResults[1].Result.ToString("F2",CultureInfo.CurrentCulture)  : "--"),

                                                                (results[i].testsResults[2] != null && results.UsedProfile.profileAlarms[index].alarms[2].Enabled ? 
                                                                results[i].testsResults[2].Result.ToString("F2",CultureInfo.CurrentCulture) : "--"),

                                                                (results[i].testsResults[4] != null && results.UsedProfile.profileAlarms[index].alarms[4].Enabled ? 
                                                                results[i].testsResults[4].Result.ToString("F2",CultureInfo.CurrentCulture) : "--"),

                                                                (results[i].testsResults[3] != null && results.UsedProfile.profileAlarms[index].alarms[3].Enabled ? 
                                                                results[i].testsResults[3].Result.ToString("F2",CultureInfo.CurrentCulture) : "--"),

                                                                (results[i].Passed ? "Passed" : "Failed")
                                                            }));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds the comma-separated export for Cofdm, with every number formatted in
        /// VelnoTraCulture. Profile entry 0 gives the COFDM threshold columns and entry 1 the PAL
        /// ones. In this family the alarm slots are 0 level, 1 MER, 2 EVM and 3 margin. Fields are
        /// written without quotes.
        /// </summary>
        private string GenerateCSVReportCofdm()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(Types.VelnoTraCulture,"Site,{0}", results.Site) + "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Date,{0}",results.TestDateTime.Date.ToString("d", Types.VelnoTraCulture)) + "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Time,{0}", results.TestDateTime.ToString("t", Types.VelnoTraCulture)) + "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Profile Name,{0}", results.ProfileName) + "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Device,{0}", results.DeviceName) + "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Serial,{0}", results.DeviceSerial) + "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Cal Date,{0}", results.DeviceCalDate) + "\r\n");

            // A fixed header; it assumes exactly two profile entries, COFDM then PAL.
            sb.Append("Thresholds,,COFDM Min,COFDM Max,PAL Min,PAL Max\r\n");

            // MeasureLabel is joined into the format string itself rather than passed as an
            // argument, so it appears right after "Level,".
            sb.Append(string.Format(Types.VelnoTraCulture,"Level,"+MeasureLabel+",{0},{1},{2},{3}", results.UsedProfile.profileAlarms[0].alarms[0].LowFail.ToString(Types.VelnoTraCulture), 
                                                        results.UsedProfile.profileAlarms[0].alarms[0].UpperFail.ToString(Types.VelnoTraCulture),results.UsedProfile.profileAlarms[1].alarms[0].LowFail.ToString(Types.VelnoTraCulture),
                                                        results.UsedProfile.profileAlarms[1].alarms[0].UpperFail.ToString(Types.VelnoTraCulture)) + "\r\n");
            // MER lists only its lower limit, so a single space fills each Max cell.
            sb.Append(string.Format(Types.VelnoTraCulture,"M.E.R,(dB),{0},{1},{2},{3}",results.UsedProfile.profileAlarms[0].alarms[1].LowFail.ToString(Types.VelnoTraCulture),
                                                        " ",results.UsedProfile.profileAlarms[1].alarms[1].LowFail.ToString(Types.VelnoTraCulture)," ")+ "\r\n");
            // EVM lists only its upper limit, so a single space fills each Min cell.
            sb.Append(string.Format(Types.VelnoTraCulture,"E.V.M,(% ms),{0},{1},{2},{3}"," ",
                                                        results.UsedProfile.profileAlarms[0].alarms[2].UpperFail.ToString(Types.VelnoTraCulture)," ",
                                                        results.UsedProfile.profileAlarms[1].alarms[2].UpperFail.ToString(Types.VelnoTraCulture))+ "\r\n");
            sb.Append(string.Format(Types.VelnoTraCulture,"Margin,(dB),{0},{1},{2},{3}", results.UsedProfile.profileAlarms[0].alarms[3].LowFail.ToString(Types.VelnoTraCulture),
                " ", results.UsedProfile.profileAlarms[1].alarms[3].LowFail.ToString(Types.VelnoTraCulture)," ")
                + "\r\n");

            sb.Append("Channel,Broadcast,Bandwidth,Frequency,Level" + MeasureLabel + 
                ",M.E.R.(db),E.V.M.(%ms),Margin(db),P/F\r\n");

            for(int i=0; i<results.Count; i++)
            {
                if(results[i] != null && results[i].testsResults != null)
                {
                    // For PAL channels the frequency goes through Tools.ConvertToPalFreq in MHz,
                    // with the bandwidth name, and is then scaled back. Each value cell is "--"
                    // unless the result exists and the alarm on the entry picked by
                    // BroadcastTypeToIndex is enabled. The "00.0" format pads to two integer
                    // digits, so 5.27 becomes "05.3".
                    sb.Append(string.Format(Types.VelnoTraCulture,"{0},{1},{2},{3},{4},{5},{6},{7},{8}", results[i].ChannelNumber.ToString(Types.VelnoTraCulture),
                                                                    results[i].ModulationType, results[i].Bandwidth, ((results[i].ModulationType == ModulationType.PAL ? 
                                                                    Tools.ConvertToPalFreq(results[i].Frequency/1e6,results[i].Bandwidth.ToString())*1E6 : results[i].Frequency)/1E6).ToString("###0.00", Types.VelnoTraCulture),
                                                                    (results[i].testsResults.Length >= 0 && results[i].testsResults[0] != null && results.UsedProfile.profileAlarms[BroadcastTypeToIndex(results[i].ModulationType)].alarms[0].Enabled ? 
                                                                    results[i].testsResults[0].Result.ToString("00.0", Types.VelnoTraCulture) : "--"),
                                                                    (results[i].testsResults.Length >= 1 && results[i].testsResults[1] != null && results.UsedProfile.profileAlarms[BroadcastTypeToIndex(results[i].ModulationType)].alarms[2].Enabled ? 
                                                                    results[i].testsResults[1].Result.ToString("00.0", Types.VelnoTraCulture)  : "--"),
                                                                    (results[i].testsResults.Length >= 2 && results[i].testsResults[2] != null && results.UsedProfile.profileAlarms[BroadcastTypeToIndex(results[i].ModulationType)].alarms[3].Enabled ? 
                                                                    results[i].testsResults[2].Result.ToString("00.0", Types.VelnoTraCulture) : "--"),
                                                                    (results[i].testsResults.Length >= 3 && results[i].testsResults[3] != null && results.UsedProfile.profileAlarms[BroadcastTypeToIndex(results[i].ModulationType)].alarms[4].Enabled ? 
                                                                    results[i].testsResults[3].Result.ToString("00.0", Types.VelnoTraCulture) : "--"),
                                                                    (results[i].Passed ? "Passed" : "Failed")) + "\r\n");
                }
            }

            return sb.ToString();
        }
        

        #region delegates
		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Moves the picture box up in proportion to the scroll value. With the default Maximum
			// of 100 and a height of 2000, a Value of 50 sets Top to -1000. The largest value a
			// user can reach is Maximum minus LargeChange plus 1, which is 91, and it gives -1820.
			pictureBox1.Top = -1*(int)(((double)vScrollBar1.Value/(double)vScrollBar1.Maximum)*pictureBox1.Height);
		}

		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// PrintReport returns true when rows remain, which makes the printing system raise
			// this event again for the next page.
			e.HasMorePages = this.PrintReport(e.Graphics);
		}

		private void printDocument1_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Resets paging so a later print, or a repaint, starts from the first channel on page
			// 1.
			lastChannelResultHandled = 0;
			currentPage = 1;
		}

		private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Resets the starting row so the on-screen report always lists every channel, even
			// during or after a print.
			lastChannelResultHandled = 0;
			this.DrawReport(e.Graphics);
		}
		#endregion
		
		#region drawing
		/// <summary>
		/// Resource keys for the threshold column titles of each family: four for EdgeFamily, two
		/// for Cofdm, and eleven shared by both ATSC_QAM_B families. Any other family returns null,
		/// which the drawing code skips and GetModStrings cannot handle.
		/// </summary>
		private static string[] GetMods(DeviceFamily deviceFamily) 
		{
			switch(deviceFamily)
			{
				case DeviceFamily.EdgeFamily:
					return new string[]{"Report.Threshold.Title.EightVsb", "Report.Threshold.Title.Qam64b",
						"Report.Threshold.Title.Qam256b", "Report.Threshold.Title.Ntsc"};

				case DeviceFamily.Cofdm:
					return new string[]{"Report.Threshold.Title.Cofdm", "Report.Threshold.Title.Pal"};

				case DeviceFamily.ATSC_QAM_B_ON_LAN:
				case DeviceFamily.ATSC_QAM_B:
			   return new string[]{"Report.Threshold.Title.EightVsb", "Report.Threshold.Title.Qam64b",
						"Report.Threshold.Title.Qam256b", "Report.Threshold.Title.Ntsc", "Report.Threshold.Title.Qam16a", 
						"Report.Threshold.Title.Qam32a", "Report.Threshold.Title.Qam64a", "Report.Threshold.Title.Qam128a",
						"Report.Threshold.Title.Qam256a", "Report.Threshold.Title.Qam64c", "Report.Threshold.Title.Qam256c"};
				default:
					return null;
			}
		}
		
		/// <summary>
		/// Turns the keys from GetMods into the resource text; a key with no string resource gives
		/// a null entry, which GenerateCSVRow writes as an empty field.
		/// </summary>
		private string[] GetModStrings(DeviceFamily deviceFamily) 
		{
			string[] invariantStrings = GetMods(deviceFamily);
			string[] mods = new string[invariantStrings.Length];
			for(int i=0; i<invariantStrings.Length; i++)
			{
				mods[i] = resources.GetObject(invariantStrings[i]) as string;
			}
			return mods;
		}

		/// <summary>
		/// Draws one printed page and returns true when more pages are needed. Page 1 gets the
		/// title, master result, site and device blocks and the threshold table. Every page gets
		/// the channel headings, the unit row and channel rows starting at
		/// lastChannelResultHandled. Any exception shows a message, closes the form and returns
		/// false, which ends the print job.
		/// </summary>
		private bool PrintReport(Graphics g)
		{
			SolidBrush brush = new SolidBrush(Color.Black);
			SolidBrush failedBrush = new SolidBrush(Color.Red);
			Font titleFont = resources.GetObject("Report.TitleFont") as Font;
			Font mainTitle, mainresults;
			SizeF stringSize;
			string currentString;
			float offsetR,offsetY, columnOffset, rowOffset;
			// Only set on page 1, so on later pages it stays true; it is then used only to measure
			// a placeholder string.
			bool passed = true;
			
			try
			{
				if(currentPage == 1)
				{
					offsetR = offsetY = 1;
				
					#region title
					currentString = (string)resources.GetObject("Report.ReportTitle");
					stringSize = g.MeasureString(currentString, titleFont);	
					offsetR = 150;
					g.DrawString(currentString, titleFont, brush, offsetR, offsetY);
					offsetR += 50;
					offsetY += g.MeasureString(currentString, titleFont).Height + 10;
					currentString = "Master Test Result:";
					mainTitle = new Font("Microsoft Sans Serif", 18);
					g.DrawString(currentString, mainTitle, brush, offsetR, offsetY);
					offsetR += g.MeasureString(currentString, mainTitle).Width + 10;

					// The master result is Failed if any channel failed; with no channels it reads
					// Passed.
					for(int i=0; i<results.Count;i++)
					{
						if(!results[i].Passed)
						{
							passed = false;
							break;
						}
					}
					currentString = passed ? "Passed" : "Failed";
					// failedBrush becomes black when every channel passed, so any cell later drawn
					// with it is black on such a report.
					failedBrush = passed ? new SolidBrush(Color.Black) : new SolidBrush(Color.Red);
					g.DrawString(currentString, mainTitle, failedBrush, offsetR, offsetY);
					#endregion
			
					#region header
					mainTitle = resources.GetObject("Report.Header.Layout.Captions.Font") as Font;
					mainresults = resources.GetObject("Report.Header.Layout.Value.Font") as Font;

					offsetR = (int)resources.GetObject("Report.Header.Layout.Offset.FromLeft");
					offsetY = (int)resources.GetObject("Report.Header.Layout.Offset.FromTop");
					columnOffset = (int)resources.GetObject("Report.Header.Layout.ColumnSeparation");
					rowOffset = (int)resources.GetObject("Report.Header.Layout.VerticalSeparation");

					// Each Setup block call right-aligns its caption to offsetR, draws the value
					// columnOffset to the right, and moves offsetY down one row through ref.
					SetupSiteBlock(g, resources.GetObject("Report.Header.Site") as string, results.Site, 
						stringSize, offsetR, ref offsetY, rowOffset, columnOffset, mainTitle, mainresults,brush);
					SetupSiteBlock(g, resources.GetObject("Report.Header.Date") as string,
						results.TestDateTime.Date.ToString("d", Types.VelnoTraCulture), stringSize, offsetR, ref offsetY,
						rowOffset, columnOffset, mainTitle, mainresults,brush);
					SetupSiteBlock(g, resources.GetObject("Report.Header.Time") as string,
						results.TestDateTime.ToString("t", Types.VelnoTraCulture), stringSize, offsetR, ref offsetY, 
						rowOffset, columnOffset, mainTitle, mainresults,brush);
					SetupSiteBlock(g, resources.GetObject("Report.Header.AutoInspectionProfile") as string, 
						results.ProfileName, stringSize, offsetR, ref offsetY, rowOffset, columnOffset, mainTitle, mainresults,brush);
					#endregion
			
					#region device
					// The device block is drawn 450 pixels right of the site block, starting again
					// at the same top.
					offsetR = (int)resources.GetObject("Report.Header.Layout.Offset.FromLeft") + 450;
					offsetY = (int)resources.GetObject("Report.Header.Layout.Offset.FromTop");

					SetupDeviceBlock(g, resources.GetObject("Report.Header.DeviceName") as string, results.DeviceName, 
						stringSize, offsetR, ref offsetY, rowOffset, columnOffset, mainTitle, mainresults,brush);
					SetupDeviceBlock(g, resources.GetObject("Report.Header.SerialNumber") as string,
						results.DeviceSerial, stringSize, offsetR, ref offsetY, rowOffset, columnOffset, mainTitle,
						mainresults,brush);
					SetupDeviceBlock(g, resources.GetObject("Report.Header.CalDate") as string,
						results.DeviceCalDate, stringSize, offsetR, ref offsetY, rowOffset, columnOffset, mainTitle,
						mainresults,brush);
					#endregion

					#region threshold
					offsetR = (int)resources.GetObject("Report.Threshold.Layout.Offset.FromLeft");
					offsetY = (int)resources.GetObject("Report.Threshold.Layout.Offset.FromTop");

					// The resource value read just above is replaced, so the threshold table
					// always starts at y 200.
					offsetY = 200;
					titleFont = resources.GetObject("Report.Threshold.Title.Font") as Font;
					columnOffset = (int)resources.GetObject("Report.Threshold.Layout.ColumnSeparation");
					rowOffset = (int)resources.GetObject("Report.Threshold.Layout.VerticalSeparation");

					currentString = resources.GetObject("Report.Threshold.Title.Main") as string;
					stringSize = g.MeasureString(currentString, titleFont);
					g.DrawString(currentString, titleFont, brush, offsetR - stringSize.Width, offsetY);

					// Each modulation title is right-aligned at offsetR plus 100, then plus 250,
					// plus 400 and so on, one step of 150 per title.
					int tempOffsetX = 100;
					string[] mods = GetMods(results.DeviceFamily);
					if(mods != null)
					{
						foreach(string mod in mods) 
						{
							currentString = resources.GetObject(mod) as string;
							stringSize = g.MeasureString(currentString, titleFont);
							g.DrawString(currentString, titleFont, brush, offsetR + tempOffsetX - stringSize.Width, offsetY);
							tempOffsetX += 150;
						}
					}
					// stringSize holds the last title measured, or the main threshold title when
					// GetMods returned null.
					offsetY += stringSize.Height + rowOffset;

					// Min labels end at offsetR + columnOffset - 50 and move 150 per pair. Max
					// labels end at offsetR + 2 × (columnOffset - 50), and because maxOffsetX
					// grows by 75 before doubling, they also move 150. For example, with
					// columnOffset 100, Min ends at +50, +200, +350 and Max at +100, +250, +400.
					int minOffsetX = -50, maxOffsetX = -50;
					// The printed page draws four Min and Max pairs for every family except Cofdm,
					// which gets two.
					int minMaxCount = 4;
					if(results.DeviceFamily == DeviceFamily.Cofdm)
					{
						minMaxCount = 2;
					}

					for(int i=0; i<minMaxCount; i++)
					{
						currentString = resources.GetObject("Report.Threshold.Title.Min") as string;
						stringSize = g.MeasureString(currentString, titleFont);
						g.DrawString(currentString, titleFont, brush, offsetR + columnOffset + minOffsetX - stringSize.Width, offsetY);
				
						currentString = resources.GetObject("Report.Threshold.Title.Max") as string;
						stringSize = g.MeasureString(currentString, titleFont);
						g.DrawString(currentString, titleFont, brush, offsetR + (columnOffset + maxOffsetX) * 2 - 
							stringSize.Width, offsetY);

						minOffsetX += 150;
						maxOffsetX += 75;
					}
					offsetY += stringSize.Height + rowOffset;
				
					// Each profile entry's threshold column is drawn top to bottom; then x moves
					// 150 to the right and y goes back to the top of the rows for the next entry.
					float tempY = offsetY, tempX = offsetR;
					if(results.DeviceFamily == DeviceFamily.Cofdm)
					{
						for(int i=0; i<DemodModeManager.GetAvailableModTypes(DemodType.Board1077).Length; i++)
						{
							// The loop index is used as the profile entry index. The RfLevel
							// resource text is a format string whose {0} is filled with
							// MeasureLabel.
							SetupThresholdResults(g, string.Format(Types.VelnoTraCulture,resources.GetObject("Report.Threshold.RfLevel") as string,MeasureLabel), stringSize, offsetR, ref offsetY,
								rowOffset, columnOffset - 50, /*captionFont*/ mainTitle, /*valueFont*/ mainresults, brush,
								 TestType.RFLevel, i, false);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.Mer") as string, stringSize, 
								offsetR, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.Mer, i, false);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.Margin") as string, stringSize, 
								offsetR, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.Margin, i, false);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.Evm") as string, stringSize, 
								offsetR, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.Evm, i, false);

							offsetR = tempX + 150;
							tempX = offsetR;
							offsetY = tempY;
						}
					}
					else
					{
						for(int i=0; i<(results.DeviceFamily == DeviceFamily.EdgeFamily ? DemodModeManager.GetAvailableModTypes(DemodType.DTA134).Length : DemodModeManager.GetAvailableModTypes(DemodType.DTU236A).Length); i++)
						{
							SetupThresholdResults(g, string.Format(Types.VelnoTraCulture,resources.GetObject("Report.Threshold.RfLevel") as string,MeasureLabel), stringSize, offsetR, ref offsetY,
								rowOffset, columnOffset - 50, /*captionFont*/ mainTitle, /*valueFont*/ mainresults, brush,
								TestType.RFLevel, i, false);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.PilotLevel") as string, stringSize, offsetR, 
								ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.PilotLevel, i, false);
							// The C/N row reuses the pilot level alarm with cnFlag set;
							// SetupThresholdResults fills it only for profile entry 3.
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.CnRatio") as string, stringSize, offsetR, 
								ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.PilotLevel, i, true);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.Mer") as string, stringSize, offsetR, 
								ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.Mer, i, false);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.Margin") as string, stringSize, offsetR, 
								ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.Margin, i, false);
							SetupThresholdResults(g, resources.GetObject("Report.Threshold.Evm") as string, stringSize, 
								offsetR, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
								TestType.Evm, i, false);

							offsetR = tempX + 150;
							tempX = offsetR;
							offsetY = tempY;
						}
					}
				}
				#endregion
				#region channel headings
				// This measurement only fills stringSize for the heading helpers, which measure
				// their own text again.
				currentString = passed ? "Passed" : "Failed";
				stringSize = g.MeasureString(currentString, titleFont);

				offsetR = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");
				// Page 1 starts the channel table below the threshold block; later pages start it
				// at the header's top offset.
				if(currentPage == 1)
				{
					offsetY = (int)resources.GetObject("Report.Channels.Layout.Offset.FromTop");
				}
				else
				{
					offsetY = (int)resources.GetObject("Report.Header.Layout.Offset.FromTop");
				}
				titleFont = resources.GetObject("Report.Channels.Title.Font") as Font;
				columnOffset = (int)resources.GetObject("Report.Channels.Layout.ColumnSeparation");
				rowOffset = (int)resources.GetObject("Report.Channels.Layout.VerticalSeparation");

				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Channel") as string, stringSize,
					ref offsetR, offsetY, columnOffset, titleFont, brush);

				if(results.DeviceFamily == DeviceFamily.Cofdm)
				{
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Broadcast") as string,
						stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Bandwidth") as string,
						stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
				}
				else
				{
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Modulation") as string,
						stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
				}
				
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Frequency") as string,
					stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.RfLevel") as string,
					stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);

				if(results.DeviceFamily != DeviceFamily.Cofdm)
				{			
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.PilotLevel") as string,
						stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
				}

				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Mer") as string,
					stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Margin") as string,
					stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);

				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Evm") as string,
					stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);

					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.PassFail") as string,
					stringSize, ref offsetR, offsetY, columnOffset, titleFont, brush);
					// The unit captions start two column widths plus 90 past the table's left edge
					// on every printed family.
					offsetR = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft") + (columnOffset * 2 + 90);
				offsetY += 15;

				SetupChannelHeadingDescriptors(g, MeasureLabel, stringSize, ref offsetR,
					offsetY, columnOffset, titleFont, brush);
				if(results.DeviceFamily != DeviceFamily.Cofdm)
				{
					SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.PilotLevel") as string, stringSize, ref offsetR,
						offsetY, columnOffset, titleFont, brush);
				}
				SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.Mer") as string, stringSize, ref offsetR,
					offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.Margin") as string, stringSize, ref offsetR,
					offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.Evm") as string, stringSize, ref offsetR,
					offsetY, columnOffset, titleFont, brush);

				// The first channel row is 40 below the unit row on page 1 and 30 below it on
				// later pages.
				if(currentPage == 1)
				{
					offsetR = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");
					offsetY += 40;
				}
				else
				{
					offsetR = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");
					offsetY += 30;
				}
				mainresults = resources.GetObject("Report.Header.Layout.Value.Font") as Font;

				// Each column offset is half the average width of that column's values. Values are
				// right-aligned at the heading centre plus this amount, so they look roughly
				// centred under their headings.
				float offsetChannelNumber = CalculateOffsetChannelNumber(g,results,mainresults);
				// The modulation or broadcast column uses the frequency width average.
				float offsetBroadcast = CalculateOffsetFrequency(g, results, mainresults);
				float offsetFrequency = CalculateOffsetFrequency(g,results,mainresults);
				float offsetRfLevel = CalculateOffsetTest(g,results,mainresults,TestType.RFLevel);
				float offsetPilotLevel = CalculateOffsetTest(g,results,mainresults,TestType.PilotLevel);
				float offsetMer = CalculateOffsetTest(g,results,mainresults,TestType.Mer);
				float offsetMargin = CalculateOffsetTest(g,results,mainresults,TestType.Margin);
				float offsetEvm = CalculateOffsetTest(g,results,mainresults,TestType.Evm);
				float offsetPassFail = CalculateOffsetPassFail(g,results,mainresults);
				#endregion

				#region channels
				// Resumes at the first row not yet printed.
				for(int i=lastChannelResultHandled; i<results.Count; i++)
				{
					offsetR = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");

					SetupChannelNumber(g, results[i].ChannelNumber.ToString(Types.VelnoTraCulture),
						ref offsetR, offsetY, columnOffset, mainresults,brush,offsetChannelNumber);
					
					if(results.DeviceFamily == DeviceFamily.Cofdm)
					{
						// On paper, broadcast and bandwidth both go through SetupModType. Its
						// mapping covers only the four ATSC names, so these values are printed as
						// their enum names.
						SetupModType(g, results[i].ModulationType.ToString(),
							ref offsetR, offsetY, columnOffset, mainresults,brush,offsetBroadcast);
						SetupModType(g, results[i].Bandwidth.ToString(),
							ref offsetR, offsetY, columnOffset, mainresults,brush,offsetBroadcast);
						SetupFrequency(g, ((results[i].ModulationType == ModulationType.PAL ? 
							Tools.ConvertToPalFreq(results[i].Frequency/1e6,results[i].Bandwidth.ToString())*1E6 : results[i].Frequency)/1E6).ToString("###0.00", Types.VelnoTraCulture),
							ref offsetR, offsetY, columnOffset, mainresults,brush,offsetFrequency);
						// Cofdm test slots are drawn in heading order: level 0, MER 1, margin 3,
						// EVM 2.
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 0,offsetRfLevel,"#0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 1,offsetMer,"#0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 3,offsetMargin,"#0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 2,offsetEvm,"#0.0");
						SetupPassFail(g, i, offsetR, ref offsetY, columnOffset, rowOffset, mainresults, brush, failedBrush, offsetPassFail);
					}
					else
					{
						SetupModType(g, results[i].ModulationType.ToString(),
							ref offsetR, offsetY, columnOffset, mainresults,brush,offsetBroadcast);
						SetupFrequency(g, ((results[i].ModulationType == ModulationType.NTSC ?
							results[i].Frequency-1750000 : results[i].Frequency)/1E6).ToString("###0.00", Types.VelnoTraCulture),
							ref offsetR, offsetY, columnOffset, mainresults,brush,offsetFrequency);				
						// Non-Cofdm test slots in heading order: level 0, pilot 1, MER 2, margin
						// 4, EVM 3. Pilot level uses the "0.0" format.
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 0,offsetRfLevel,"#0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 1,offsetPilotLevel,"0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 2,offsetMer,"#0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 4,offsetMargin,"#0.0");
						SetupTest(g, i, ref offsetR, offsetY, columnOffset, mainresults,brush,failedBrush, 3,offsetEvm,"#0.0");
						SetupPassFail(g, i, offsetR, ref offsetY, columnOffset, rowOffset, mainresults, brush, failedBrush, offsetPassFail);
					}

					// The row that carries offsetY to 1000 or more is still printed on this page.
					// The next call starts at the following row, on the next page number.
					if(offsetY >= 1000)
					{
						currentPage++;
						lastChannelResultHandled = i+1;
						return true;
					}
				}
				#endregion
			}
			catch(Exception ex)
			{
				while(ex.InnerException != null)
				{
					ex = ex.InnerException;
				}
				
				// Whatever failed, the user sees one generic message and the form closes.
				MessageBox.Show("An error occured in the drawing of the report");
				this.Close();
			}
			
			return false;
		}

		/// <summary>
		/// Paints the full report onto the picture box in one pass. It has the same blocks as
		/// printed page 1, but it has no page breaks and takes the Min and Max pair count from the
		/// demodulator lists. Rows beyond the 2000-pixel canvas fall outside the control and are
		/// not shown. It always returns false. On an exception it shows the message and closes the
		/// form.
		/// </summary>
		private bool DrawReport(Graphics g)
		{
			SolidBrush brush = new SolidBrush(Color.Black);
			SolidBrush failedBrush = new SolidBrush(Color.Red);
			Font titleFont = resources.GetObject("Report.TitleFont") as Font;
			Font mainTitle, mainresults;
			SizeF stringSize;
			string currentString;
			float offsetX,offsetY, columnOffset, rowOffset;
			
			try
			{
				offsetX = offsetY = 1;
				
				currentString = (string)resources.GetObject("Report.ReportTitle");
				stringSize = g.MeasureString(currentString, titleFont);	
				offsetX = 150;
				g.DrawString(currentString, titleFont, brush, offsetX, offsetY);
				offsetX += 50;
				offsetY += g.MeasureString(currentString, titleFont).Height + 10;
				currentString = "Master Test Result:";
				mainTitle = new Font("Microsoft Sans Serif", 18);
				g.DrawString(currentString, mainTitle, brush, offsetX, offsetY);
				offsetX += g.MeasureString(currentString, mainTitle).Width + 10;

				bool passed = true;
				for(int i=0; i<results.Count;i++)
				{
					if(!results[i].Passed)
					{
						passed = false;
						break;
					}
				}
				currentString = passed ? "Passed" : "Failed";
				failedBrush = passed ? new SolidBrush(Color.Black) : new SolidBrush(Color.Red);
				g.DrawString(currentString, mainTitle, failedBrush, offsetX, offsetY);
			
				#region header
				mainTitle = resources.GetObject("Report.Header.Layout.Captions.Font") as Font;
				mainresults = resources.GetObject("Report.Header.Layout.Value.Font") as Font;

				offsetX = (int)resources.GetObject("Report.Header.Layout.Offset.FromLeft");
				offsetY = (int)resources.GetObject("Report.Header.Layout.Offset.FromTop");
				columnOffset = (int)resources.GetObject("Report.Header.Layout.ColumnSeparation");
				rowOffset = (int)resources.GetObject("Report.Header.Layout.VerticalSeparation");

				SetupSiteBlock(g, resources.GetObject("Report.Header.Site") as string, results.Site, 
					stringSize, offsetX, ref offsetY, rowOffset, columnOffset, mainTitle, mainresults,brush);
				SetupSiteBlock(g, resources.GetObject("Report.Header.Date") as string,
                    results.TestDateTime.Date.ToString("d", Types.VelnoTraCulture), stringSize, offsetX, ref offsetY,
					rowOffset, columnOffset, mainTitle, mainresults,brush);
				SetupSiteBlock(g, resources.GetObject("Report.Header.Time") as string,
                    results.TestDateTime.ToString("t", Types.VelnoTraCulture), stringSize, offsetX, ref offsetY, 
					rowOffset, columnOffset, mainTitle, mainresults,brush);
				SetupSiteBlock(g, resources.GetObject("Report.Header.AutoInspectionProfile") as string, 
					results.ProfileName, stringSize, offsetX, ref offsetY, rowOffset, columnOffset, mainTitle, mainresults,brush);
				#endregion
			
				#region device
				offsetX = (int)resources.GetObject("Report.Header.Layout.Offset.FromLeft") + 450;
				offsetY = (int)resources.GetObject("Report.Header.Layout.Offset.FromTop");

				SetupDeviceBlock(g, resources.GetObject("Report.Header.DeviceName") as string, results.DeviceName, 
					stringSize, offsetX, ref offsetY, rowOffset, columnOffset, mainTitle, mainresults,brush);
				SetupDeviceBlock(g, resources.GetObject("Report.Header.SerialNumber") as string,
					results.DeviceSerial, stringSize, offsetX, ref offsetY, rowOffset, columnOffset, mainTitle,
					mainresults,brush);
				SetupDeviceBlock(g, resources.GetObject("Report.Header.CalDate") as string,
					results.DeviceCalDate, stringSize, offsetX, ref offsetY, rowOffset, columnOffset, mainTitle,
					mainresults,brush);
				#endregion

				#region threshold
				offsetX = (int)resources.GetObject("Report.Threshold.Layout.Offset.FromLeft");
				offsetY = (int)resources.GetObject("Report.Threshold.Layout.Offset.FromTop");

				offsetY = 200;
				titleFont = resources.GetObject("Report.Threshold.Title.Font") as Font;
				columnOffset = (int)resources.GetObject("Report.Threshold.Layout.ColumnSeparation");
				rowOffset = (int)resources.GetObject("Report.Threshold.Layout.VerticalSeparation");

				currentString = resources.GetObject("Report.Threshold.Title.Main") as string;
				stringSize = g.MeasureString(currentString, titleFont);
				g.DrawString(currentString, titleFont, brush, offsetX - stringSize.Width, offsetY);

				int tempOffsetX = 100;
				string[] mods = GetMods(results.DeviceFamily);
				if(mods != null)
				{
					foreach(string mod in mods) 
					{
						currentString = resources.GetObject(mod) as string;
						stringSize = g.MeasureString(currentString, titleFont);
						g.DrawString(currentString, titleFont, brush, offsetX + tempOffsetX - stringSize.Width, offsetY);
						tempOffsetX += 150;
					}
				}
				offsetY += stringSize.Height + rowOffset;

				int minOffsetX = -50, maxOffsetX = -50;
				// The pair count comes from the DTA-134 list by default, the DTU-236A list for the
				// two QAM families and the Board1077 list for Cofdm.
				int minMaxCount = DemodModeManager.GetAvailableModTypes(DemodType.DTA134).Length;
				if(results.DeviceFamily == DeviceFamily.ATSC_QAM_B_ON_LAN || results.DeviceFamily == DeviceFamily.ATSC_QAM_B)
				{
					minMaxCount = DemodModeManager.GetAvailableModTypes(DemodType.DTU236A).Length;
				}
				else if(results.DeviceFamily == DeviceFamily.Cofdm)
				{
					minMaxCount = DemodModeManager.GetAvailableModTypes(DemodType.Board1077).Length;
				}

				for(int i=0; i<minMaxCount; i++)
				{
					currentString = resources.GetObject("Report.Threshold.Title.Min") as string;
					stringSize = g.MeasureString(currentString, titleFont);
					g.DrawString(currentString, titleFont, brush, offsetX + columnOffset + minOffsetX - stringSize.Width, offsetY);
				
					currentString = resources.GetObject("Report.Threshold.Title.Max") as string;
					stringSize = g.MeasureString(currentString, titleFont);
					g.DrawString(currentString, titleFont, brush, offsetX + (columnOffset + maxOffsetX) * 2 - 
						stringSize.Width, offsetY);

					minOffsetX += 150;
					maxOffsetX += 75;
				}
				offsetY += stringSize.Height + rowOffset;
				
				float tempY = offsetY, tempX = offsetX;
				if(results.DeviceFamily == DeviceFamily.Cofdm)
				{
					for(int i=0; i<DemodModeManager.GetAvailableModTypes(DemodType.Board1077).Length; i++)
					{
						SetupThresholdResults(g, string.Format(Types.VelnoTraCulture,resources.GetObject("Report.Threshold.RfLevel") as string,MeasureLabel), stringSize, offsetX, ref offsetY,
							rowOffset, columnOffset - 50, /*captionFont*/ mainTitle, /*valueFont*/ mainresults, brush,
							TestType.RFLevel, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.Mer") as string, stringSize, 
							offsetX, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.Mer, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.Margin") as string, stringSize, 
							offsetX, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.Margin, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.Evm") as string, stringSize, 
							offsetX, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.Evm, i, false);

						offsetX = tempX + 150;
						tempX = offsetX;
						offsetY = tempY;
					}
				}
				else
				{
					for(int i=0; i<(results.DeviceFamily == DeviceFamily.EdgeFamily ? DemodModeManager.GetAvailableModTypes(DemodType.DTA134).Length : DemodModeManager.GetAvailableModTypes(DemodType.DTU236A).Length); i++)
					{
						SetupThresholdResults(g, string.Format(Types.VelnoTraCulture,resources.GetObject("Report.Threshold.RfLevel") as string,MeasureLabel), stringSize, offsetX, ref offsetY,
							rowOffset, columnOffset - 50, /*captionFont*/ mainTitle, /*valueFont*/ mainresults, brush,
							TestType.RFLevel, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.PilotLevel") as string, stringSize, offsetX, 
							ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.PilotLevel, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.CnRatio") as string, stringSize, offsetX, 
							ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.PilotLevel, i, true);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.Mer") as string, stringSize, offsetX, 
							ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.Mer, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.Margin") as string, stringSize, offsetX, 
							ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.Margin, i, false);
						SetupThresholdResults(g, resources.GetObject("Report.Threshold.Evm") as string, stringSize, 
							offsetX, ref offsetY, rowOffset, columnOffset - 50, mainTitle, mainresults, brush, 
							TestType.Evm, i, false);

						offsetX = tempX + 150;
						tempX = offsetX;
						offsetY = tempY;
					}
				}
				#endregion
				#region channel headings
				offsetX = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");
				offsetY = (int)resources.GetObject("Report.Channels.Layout.Offset.FromTop");

				titleFont = resources.GetObject("Report.Channels.Title.Font") as Font;
				columnOffset = (int)resources.GetObject("Report.Channels.Layout.ColumnSeparation");
				rowOffset = (int)resources.GetObject("Report.Channels.Layout.VerticalSeparation");

				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Channel") as string, stringSize,
					ref offsetX, offsetY, columnOffset, titleFont, brush);

				if(results.DeviceFamily == DeviceFamily.Cofdm)
				{
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Broadcast") as string,
						stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Bandwidth") as string,
						stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				}
				else
				{
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Modulation") as string,
						stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				}
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Frequency") as string,
					stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.RfLevel") as string,
					stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);

				if(results.DeviceFamily != DeviceFamily.Cofdm)
				{			
					SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.PilotLevel") as string,
						stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				}

				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Mer") as string,
					stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Margin") as string,
					stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.Evm") as string,
					stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);

				SetupChannelHeadings(g, resources.GetObject("Report.Channels.Title.PassFail") as string,
				stringSize, ref offsetX, offsetY, columnOffset, titleFont, brush);
				// The unit row starts one more column to the right for Cofdm, because its table
				// has both a broadcast and a bandwidth heading before frequency.
				int unitColumnCount = 2;
				if (results.DeviceFamily == Types.DeviceFamily.Cofdm)
				{
					unitColumnCount = 3;
				}
				offsetX = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft") + (columnOffset * unitColumnCount + 90);

				// stringSize still holds the last Max label from the threshold block, because the
				// heading helpers got it by value and could not change it.
				offsetY += stringSize.Height;
				SetupChannelHeadingDescriptors(g, MeasureLabel, stringSize, ref offsetX,
					offsetY, columnOffset, titleFont, brush);
				if(results.DeviceFamily != DeviceFamily.Cofdm)
				{
					SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.PilotLevel") as string, stringSize, ref offsetX,
						offsetY, columnOffset, titleFont, brush);
				}
				SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.Mer") as string, stringSize, ref offsetX,
					offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.Margin") as string, stringSize, ref offsetX,
					offsetY, columnOffset, titleFont, brush);
				SetupChannelHeadingDescriptors(g, resources.GetObject("Report.Channels.Title.Units.Evm") as string, stringSize, ref offsetX,
					offsetY, columnOffset, titleFont, brush);

				offsetX = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");
				offsetY += 40;

				// mainresults is still the header value font loaded at the top of the header
				// region.
				float offsetChannelNumber = CalculateOffsetChannelNumber(g,results,mainresults);
				float offsetBroadcast = CalculateOffsetFrequency(g, results, mainresults);
				float offsetFrequency = CalculateOffsetFrequency(g,results,mainresults);
				float offsetRfLevel = CalculateOffsetTest(g,results,mainresults,TestType.RFLevel);
				float offsetPilotLevel = CalculateOffsetTest(g,results,mainresults,TestType.PilotLevel);
				float offsetMer = CalculateOffsetTest(g,results,mainresults,TestType.Mer);
				float offsetMargin = CalculateOffsetTest(g,results,mainresults,TestType.Margin);
				float offsetEvm = CalculateOffsetTest(g,results,mainresults,TestType.Evm);
				float offsetPassFail = CalculateOffsetPassFail(g,results,mainresults);
				#endregion

				#region channels
				for(int i=lastChannelResultHandled; i<results.Count; i++)
				{
					offsetX = (int)resources.GetObject("Report.Channels.Layout.Offset.FromLeft");

					SetupChannelNumber(g, results[i].ChannelNumber.ToString(Types.VelnoTraCulture),
						ref offsetX, offsetY, columnOffset, mainresults,brush,offsetChannelNumber);
					
					if(results.DeviceFamily == DeviceFamily.Cofdm)
					{
						// On screen, Cofdm broadcast and bandwidth names get their own text
						// mappings; both columns use the frequency-based offset.
						SetupBroadType(g, results[i].ModulationType.ToString(),
							ref offsetX, offsetY, columnOffset, mainresults,brush,offsetBroadcast);
						SetupBandType(g, results[i].Bandwidth.ToString(),
							ref offsetX, offsetY, columnOffset, mainresults,brush,offsetBroadcast);
						SetupFrequency(g, ((results[i].ModulationType == ModulationType.PAL ? 
							Tools.ConvertToPalFreq(results[i].Frequency/1e6, results[i].Bandwidth.ToString())*1E6 : results[i].Frequency)/1E6).ToString("###0.00", Types.VelnoTraCulture),
							ref offsetX, offsetY, columnOffset, mainresults,brush,offsetFrequency);
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 0,offsetRfLevel,"#0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 1,offsetMer,"#0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 3,offsetMargin,"#0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 2,offsetEvm,"#0.0");
						SetupPassFail(g, i, offsetX, ref offsetY, columnOffset, rowOffset, mainresults, brush, failedBrush, offsetPassFail);
					}
					else
					{
						SetupModType(g, results[i].ModulationType.ToString(),
							ref offsetX, offsetY, columnOffset, mainresults,brush,offsetBroadcast);
						SetupFrequency(g, ((results[i].ModulationType == ModulationType.NTSC ?
							results[i].Frequency-1750000 : results[i].Frequency)/1E6).ToString("###0.00", Types.VelnoTraCulture),
							ref offsetX, offsetY, columnOffset, mainresults,brush,offsetFrequency);				
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 0,offsetRfLevel,"#0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 1,offsetPilotLevel,"0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 2,offsetMer,"#0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 4,offsetMargin,"#0.0");
						SetupTest(g, i, ref offsetX, offsetY, columnOffset, mainresults,brush,failedBrush, 3,offsetEvm,"#0.0");
						SetupPassFail(g, i, offsetX, ref offsetY, columnOffset, rowOffset, mainresults, brush, failedBrush, offsetPassFail);
					}
				}
				#endregion
			}
			catch(Exception ex)
			{
				while(ex.InnerException != null)
				{
					ex = ex.InnerException;
				}
				
				MessageBox.Show("An error occured in the drawing of the report");
				this.Close();
			}
			
			return false;
		}

        /// <summary>
        /// Centres the text on offsetX, then moves offsetX one column to the right. The stringSize
        /// parameter is only local scratch space.
        /// </summary>
        private static void SetupChannelHeadings(Graphics g, string currentString, SizeF stringSize, ref float offsetX,
            float offsetY, float columnOffset, Font titleFont, SolidBrush brush)
        {
            stringSize = g.MeasureString(currentString, titleFont);
            g.DrawString(currentString, titleFont, brush, (float)(offsetX - (stringSize.Width / 2)), offsetY);
            offsetX = offsetX + columnOffset;
        }

        /// <summary>
        /// Works the same way as SetupChannelHeadings, for the unit captions row under the
        /// headings.
        /// </summary>
        private static void SetupChannelHeadingDescriptors(Graphics g, string currentString, SizeF stringSize, ref float offsetX,
            float offsetY, float columnOffset, Font titleFont, SolidBrush brush)
        {
            stringSize = g.MeasureString(currentString, titleFont);
            g.DrawString(currentString, titleFont, brush, (float)(offsetX - (stringSize.Width / 2)), offsetY);
            offsetX = offsetX + columnOffset;
        }

		/// <summary>
		/// Draws one threshold row for profile entry mode, which is a parameter separate from the
		/// mode field. Only the first entry, 0, draws the caption, right-aligned at offsetX. The
		/// Min cell ends at offsetX + columnOffset and the Max cell at offsetX + 2 × columnOffset.
		/// An enabled alarm shows its LowFail or UpperFail, while other cells get a blank or "--".
		/// offsetY then moves down one row.
		/// </summary>
		private void SetupThresholdResults(Graphics g, string currentString, SizeF stringSize, float offsetX, ref float offsetY, 
			float rowOffset, float columnOffset, Font captionFont, Font valueFont, SolidBrush brush, Types.TestType type, 
			int mode, bool cnFlag)
		{	
			if(mode <= 0)
			{
				stringSize = g.MeasureString(currentString, captionFont);
				g.DrawString(currentString, captionFont, brush, offsetX - stringSize.Width, offsetY);
			}

			//added the cn test result separately because it should only have 1 spot of info
			if(type == TestType.PilotLevel && mode == 3)
			{
				if(cnFlag && results.UsedProfile.profileAlarms[mode].alarms[(int)type].Enabled)
				{
					double value = results.UsedProfile.profileAlarms[mode].alarms[(int)type].LowFail;
					currentString = value.ToString(Types.VelnoTraCulture);
					stringSize = g.MeasureString(currentString, valueFont);
					g.DrawString(currentString, valueFont, brush, offsetX + columnOffset - stringSize.Width, offsetY);
				}
				else
				{
					currentString = "  ";
					stringSize = g.MeasureString(currentString, valueFont);
					g.DrawString(currentString, valueFont, brush, offsetX + columnOffset - stringSize.Width, offsetY);
				}
			}
			else if((type == TestType.PilotLevel && mode != 3) || type != TestType.Evm) 
			{ 
				if(!cnFlag && results.UsedProfile.profileAlarms[mode].alarms[(int)type].Enabled)
				{
					double value = results.UsedProfile.profileAlarms[mode].alarms[(int)type].LowFail;
					currentString = value.ToString(Types.VelnoTraCulture);
					stringSize = g.MeasureString(currentString, valueFont);
					g.DrawString(currentString, valueFont, brush, offsetX + columnOffset - stringSize.Width, offsetY);
				}
				else
				{
					// Placeholders: entry 3 and the C/N row stay blank, pilot level on entries 1
					// and 2 stays blank, and every other disabled cell shows "--".
					if(mode == 3 || cnFlag)
					{
						currentString = "  ";
					}
					else
					{
						if(mode == 1 || mode == 2)
						{
							if(type == TestType.PilotLevel)
							{
								currentString = "  ";
							}
							else
							{
								currentString = "--";
							}
						}
						else
						{
							currentString = "--";
						}
					}
					stringSize = g.MeasureString(currentString, valueFont);
					g.DrawString(currentString, valueFont, brush, offsetX + columnOffset - stringSize.Width, offsetY);
				}
			}
			else
			{
				currentString = "  ";
				stringSize = g.MeasureString(currentString, valueFont);
				g.DrawString(currentString, valueFont, brush, (float)(offsetX + columnOffset) - stringSize.Width, offsetY);
			}

			if(type == TestType.PilotLevel && mode == 3)
			{
				currentString = "  ";
				stringSize = g.MeasureString(currentString, valueFont);
				g.DrawString(currentString, valueFont, brush, offsetX + columnOffset * 2 - stringSize.Width, offsetY);
			}
			else
			{
				// Pilot level always passes this test, so it comes down to any type except MER and
				// Margin, which have no upper limit and get a blank Max cell.
				if((type == TestType.PilotLevel && mode != 3) || (type != TestType.Mer && type != TestType.Margin))
				{
					if(!cnFlag && results.UsedProfile.profileAlarms[mode].alarms[(int)type].Enabled)
					{
						currentString = results.UsedProfile.profileAlarms[mode].alarms[(int)type].UpperFail.ToString(Types.VelnoTraCulture);
						stringSize = g.MeasureString(currentString, valueFont);
						g.DrawString(currentString, valueFont, brush, offsetX + columnOffset * 2 - 
							stringSize.Width, offsetY);
					}
					else
					{
						if(mode == 3 || cnFlag)
						{
							currentString = "  ";
						}
						else
						{
							if(mode == 1 || mode == 2)
							{
								if(type == TestType.PilotLevel)
								{
									currentString = "  ";
								}
								else
								{
									currentString = "--";
								}
							}
							else
							{
								currentString = "--";
							}
						}
						stringSize = g.MeasureString(currentString, valueFont);
						g.DrawString(currentString, valueFont, brush, offsetX + columnOffset * 2 - stringSize.Width, offsetY);
					}
					
				}
				else
				{
					currentString = "  ";
					stringSize = g.MeasureString(currentString, valueFont);
					g.DrawString(currentString, valueFont, brush, (float)(offsetX + columnOffset * 2) - stringSize.Width, offsetY);
				}
			}

			// The row height is the last measured string, whether a value or the caption, plus
			// rowOffset.
			offsetY += rowOffset + stringSize.Height;
		}

		/// <summary>
		/// Right-aligns the caption so it ends at offsetX and left-aligns the value columnOffset
		/// past it; the row advance uses the caption height.
		/// </summary>
		private static void SetupDeviceBlock(Graphics g, string currentString, string device, 
			SizeF stringSize, float offsetX, ref float offsetY, float rowOffset, float columnOffset, 
			Font captionFont, Font valueFont, SolidBrush brush)
		{
			stringSize = g.MeasureString(currentString, captionFont);
			g.DrawString(currentString, captionFont, brush, offsetX - stringSize.Width, offsetY);
			g.DrawString(device, valueFont, brush, offsetX + columnOffset, offsetY);
			offsetY += rowOffset + stringSize.Height;
		}

		/// <summary>
		/// Same layout as SetupDeviceBlock, used for the site, date, time and profile rows.
		/// </summary>
		private static void SetupSiteBlock(Graphics g, string currentString, string result, 
			SizeF stringSize, float offsetX, ref float offsetY, float rowOffset, float columnOffset, 
			Font captionFont, Font valueFont, SolidBrush brush)
		{
			stringSize = g.MeasureString(currentString, captionFont);
			g.DrawString(currentString, captionFont, brush, offsetX - stringSize.Width, offsetY);
			g.DrawString(result, valueFont, brush, offsetX + columnOffset, offsetY);
			offsetY += rowOffset + stringSize.Height;
		}
		/// <summary>
		/// Right-aligns the number at the column position plus offsetAdj, then steps one column to
		/// the right.
		/// </summary>
		private static void SetupChannelNumber(Graphics g, string currentString, ref float offsetX, float offsetY, 
			float columnOffset, Font valueFont, SolidBrush brush, float offsetAdj)
		{
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			offsetX += columnOffset;
		}
		
		/// <summary>
		/// Turns four ModulationType names into display text. Any other name is drawn as given.
		/// </summary>
		private static void SetupModType(Graphics g, string currentString, ref float offsetX, float offsetY,
			float columnOffset, Font valueFont, SolidBrush brush, float offsetAdj)
		{
			switch(currentString)
			{
				case "EightVsb":
					currentString = "8VSB";
					break;
				case "Qam64B":
					currentString = "QAM64B";
					break;
				case "Qam256B":
					currentString = "QAM256B";
					break;
				case "Ntsc":
					currentString = "NTSC";
					break;
			}
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			offsetX += columnOffset;
		}

		/// <summary>
		/// Turns the Cofdm and Pal names into upper case for display; other names are drawn as
		/// given.
		/// </summary>
		private static void SetupBroadType(Graphics g, string currentString, ref float offsetX, float offsetY,
			float columnOffset, Font valueFont, SolidBrush brush, float offsetAdj)
		{
			switch(currentString)
			{
				case "Cofdm":
					currentString = "COFDM";
					break;
				case "Pal":
					currentString = "PAL";
					break;
			}
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			offsetX += columnOffset;
		}

		/// <summary>
		/// Turns bandwidth enum names into "6 MHz", "7 MHz" or "8 MHz" text.
		/// </summary>
		private static void SetupBandType(Graphics g, string currentString, ref float offsetX, float offsetY,
			float columnOffset, Font valueFont, SolidBrush brush, float offsetAdj)
		{
			switch(currentString)
			{
				case "Mhz6":
					currentString = "6 MHz";
					break;
				case "Mhz7":
					currentString = "7 MHz";
					break;
				case "Mhz8":
					currentString = "8 MHz";
					break;
			}
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			offsetX += columnOffset;
		}

		private static void SetupFrequency(Graphics g, string currentString, ref float offsetX, float offsetY,
			float columnOffset, Font valueFont, SolidBrush brush, float offsetAdj)
		{
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			offsetX += columnOffset;
		}

		/// <summary>
		/// Maps a channel to its Cofdm profile entry: PAL uses entry 1 and everything else uses
		/// entry 0, matching the COFDM then PAL order of the threshold columns.
		/// </summary>
		private static int BroadcastTypeToIndex(ModulationType channel)
		{
			if(channel == ModulationType.PAL)
			{
				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Looks through channel x's tests for the first one whose Type equals type and formats its
		/// result, or writes "--" if none is found. The red brush is chosen separately, by the
		/// Passed flag of the test stored at slot type, not the test the search found.
		/// </summary>
		private void SetupTest(Graphics g, int x, ref float offsetX, float offsetY, float columnOffset, 
			Font valueFont, SolidBrush brush, SolidBrush failedBrush, int type, float offsetAdj, string formatString)
		{
			string currentString = "";
			ChannelTestResult.Test test = null;
			for(int i =0;i<results[x].Length; i++)
			{
				ChannelTestResult.Test tempTest = results[x][i];
				if(tempTest != null && tempTest.Type == (Types.TestType)type)
				{
					test = tempTest;
					break;
				}
			}
			if(test != null)  
			{
				currentString = test.Result.ToString(formatString, Types.VelnoTraCulture);
			}
			else
			{
				currentString = "--";
			}
			if(results[x] != null && results[x].Length >= type &&
				results[x][type] != null && !results[x][type].Passed)
			{
				brush = failedBrush;
			}
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			offsetX += columnOffset;
		}

		/// <summary>
		/// Draws Passed or Failed in the matching brush and ends the row. Moving offsetY through
		/// ref is what sends the caller's next channel one line down.
		/// </summary>
		private void SetupPassFail(Graphics g, int x, float offsetX, ref float offsetY, float columnOffset, 
			float rowOffset, Font valueFont, SolidBrush brush, SolidBrush failedBrush, float offsetAdj)
		{
			string currentString = results[x].Passed ? "Passed" : "Failed";
			SizeF stringSize = g.MeasureString(currentString, valueFont);
			
			if(results[x].Passed)
			{
				g.DrawString(currentString, valueFont, brush, offsetX + offsetAdj - stringSize.Width, offsetY);
			}
			else
			{
				g.DrawString(currentString, valueFont, failedBrush, offsetX + offsetAdj - stringSize.Width, offsetY);
			}

			offsetX += columnOffset;
			offsetY += rowOffset + stringSize.Height;
		}

		/// <summary>
		/// Half the average width of all channel numbers. For example, widths 10, 20 and 30 give 60
		/// / 3 / 2 = 10. SizeF addition sums widths and heights. With no results, the float
		/// division 0 / 0 gives NaN instead of throwing.
		/// </summary>
		private static float CalculateOffsetChannelNumber(Graphics g, AutoInspectResults results, 
			Font valueFont)
		{
			SizeF totalLength = new SizeF();
			
			for(int i=0; i<results.Count; i++)
			{
				totalLength += g.MeasureString(results[i].ChannelNumber.ToString(Types.VelnoTraCulture), valueFont);
			}
			return totalLength.Width/results.Count/2;
		}

		/// <summary>
		/// Measures each frequency exactly as the rows will show it, including the PAL conversion
		/// and the NTSC shift, so the average matches the drawn text.
		/// </summary>
		private float CalculateOffsetFrequency(Graphics g, AutoInspectResults results, Font valueFont)
		{
			SizeF totalLength = new SizeF();
			
			for(int i=0; i<results.Count; i++)
			{	
				if(this.results.DeviceFamily == DeviceFamily.Cofdm)
				{
					totalLength += g.MeasureString(((results[i].ModulationType == ModulationType.PAL ? 
						Tools.ConvertToPalFreq(results[i].Frequency/1e6, results[i].Bandwidth.ToString())*1E6 : results[i].Frequency)/1E6).ToString("###0.00",Types.VelnoTraCulture),valueFont);
				}
				else
				{
					totalLength += g.MeasureString(((results[i].ModulationType == ModulationType.NTSC ?
						results[i].Frequency-1750000 : results[i].Frequency)/1E6).ToString("###0.00",Types.VelnoTraCulture),valueFont);
				}
			}
			return totalLength.Width/results.Count/2;
		}

		/// <summary>
		/// Measures what each channel's cell would hold: the result at slot type with two decimals
		/// when the alarm is enabled and the result is present, otherwise "--". The profile entry
		/// comes from BroadcastTypeToIndex for Cofdm and from DemodModeManager.GetIndex for the
		/// other families.
		/// </summary>
		private float CalculateOffsetTest(Graphics g, AutoInspectResults results, Font valueFont, TestType type)
		{
			SizeF totalLength = new SizeF();
			
			for(int i=0; i<results.Count; i++)
			{

				bool testEnabled = false;
				if(this.results.DeviceFamily == DeviceFamily.Cofdm)
				{
					testEnabled = results.UsedProfile.profileAlarms[BroadcastTypeToIndex(results[i].ModulationType)].alarms[(int)type].Enabled;
				}
				else
				{
					testEnabled = results.UsedProfile.profileAlarms[DemodModeManager.GetIndex(results[i].ModulationType)].alarms[(int)type].Enabled;
				}
				
				string strengthString = "";
				if(testEnabled)
				{
					if (results[i][(int)type] != null)
					{
						strengthString = results[i][(int)type].Result.ToString("#0.00",Types.VelnoTraCulture);
					}
					else
					{
						strengthString = "--";
					}
				}
				else
				{
					strengthString = "--";
				}
				totalLength += g.MeasureString(strengthString, valueFont);
			}
			return totalLength.Width/results.Count/2;
		}

		/// <summary>
		/// Half the average width of the Passed or Failed words across all channels; a report where
		/// every channel passed uses only the width of "Passed".
		/// </summary>
		private static float CalculateOffsetPassFail(Graphics g, AutoInspectResults results, Font valueFont)
		{
			SizeF totalLength = new SizeF();
			
			for(int i=0; i<results.Count; i++)
			{
				if(results[i].Passed)
				{
					totalLength += g.MeasureString("Passed", valueFont);
				}
				else
				{
					totalLength += g.MeasureString("Failed", valueFont);
				}
			}
			return totalLength.Width/results.Count/2;
		}
		#endregion

    }
}
