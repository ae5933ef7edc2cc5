using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solvelix.Components
{
	/// <summary>
	/// Summary description for FlatButton.
	/// </summary>
	public class FlatButton : Button
	{
		#region Private Member Variables

		private Container components;
		private Color borderColor = Color.White;

		#endregion Private Member Variables

		#region Public Properties

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		/// <value>The color of the border.</value>
		public Color BorderColor
		{
			get{return this.borderColor;}
			set{this.borderColor = value;}
		}

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FlatButton"/> class.
		/// </summary>
		public FlatButton()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer supporter.
		/// </summary>
		private void InitializeComponent() 
		{
			base.Paint+=new PaintEventHandler(Paint);
		}
		#endregion

		/// <summary>
		/// Paints flat buttons.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
		private void Paint(object sender, PaintEventArgs e)
		{
			// Runs from the Paint event after the base button has drawn, so the clear below
			// replaces its standard look.
			Pen p = new Pen(new SolidBrush(borderColor),1.0F);
		
			// Clear Background
			if(this.Enabled)
				e.Graphics.Clear(this.BackColor);
			else
				e.Graphics.Clear(Color.DarkGray);


			// Draw Border
			e.Graphics.DrawRectangle(p,
				1,
				1,
				this.Width-2,
				this.Height-2);

			// Draw Text
			SizeF strSize = e.Graphics.MeasureString(this.Text, this.Font);
			// Centres the measured text; for example Width 80 and text 40 wide give x = 20. Text
			// wider than the button gives a negative x and is clipped.
			double x = this.Width/2.0 - strSize.Width/ 2.0;
			double y = this.Height/2.0 - strSize.Height/ 2.0;

			// Only the background changes when disabled; the text keeps ForeColor.
			e.Graphics.DrawString(this.Text, 
				this.Font, 
				new SolidBrush(this.ForeColor), 
				(float)x,
				(float)y);
		}
	}
}
