using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace Solvelix.GuiComponents {
	/// <summary>
	/// Round indicator light. When the control is disabled it shows m_DisabledColor, whatever LedOn
	/// says.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class LED : System.Windows.Forms.Control
	{
		private System.ComponentModel.Component component = new System.ComponentModel.Component();

		private bool disposed = false;

		#region Private values

		bool  m_LedOn = true;

		Color m_LedOnColor = Color.Lime;
		Color m_LedOffColor= Color.Green;
		Color m_DisabledColor =SystemColors.ControlDarkDark;

		#endregion

		public LED()
		{
			this.InitializeComponent();

			// Painting is done entirely in LED_Paint with no separate background erase, and it is
			// double buffered to avoid flicker.
			this.SetStyle(ControlStyles.UserPaint | 
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);

			this.UpdateStyles();
		}


		/// <summary>
		/// The disposed flag makes repeated calls dispose the component only once. The base call
		/// still runs on every call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(!disposed)
			{
				if(disposing)
				{
					if(component != null)
					{
						component.Dispose();
					}
				}
				disposed = true;
			}

			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LED
			// 
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LED_Paint);
			this.Resize += new System.EventHandler(this.LED_Resize);
			this.ResumeLayout(false);

		}
		#endregion


		#region Properties

		public bool LedOn {
			get { return m_LedOn;}
			set { 
				m_LedOn = value; 
				this.Invalidate();
			}
		}

		public Color LedOnColor {
			get { return m_LedOnColor;}
			set { 
				m_LedOnColor = value; 
				this.Invalidate();
			}
		}

		public Color LedOffColor {
			get { return m_LedOffColor;}
			set { 
				m_LedOffColor = value; 
				this.Invalidate();
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Disabled overrides both the on and the off colour.
		/// </summary>
		private Color EnabledColor(Color color) {

			if(Enabled) 
				return color;
			else 
				return m_DisabledColor ;
		}

		/// <summary>
		/// Scales each channel by (c + 1) * adjust, rounds, and caps it at 255. With adjust 132, a
		/// 0 channel becomes 132 and any nonzero channel saturates, so Lime (0,255,0) becomes
		/// (132,255,132). The result is always opaque.
		/// </summary>
		private static Color shadeColor(Color color, float adjust) {
		
			int red = Convert.ToInt32((color.R + 1) * adjust);
			red = red>255 ? 255 : red; 
	
			int green = Convert.ToInt32((color.G + 1) * adjust);
			green = green>255 ? 255 : green; 
	
			int blue = Convert.ToInt32((color.B + 1) * adjust);
			blue = blue>255 ? 255 : blue; 
			 
			return Color.FromArgb(red,  green, blue);
		}
		#endregion

		#region Event Handling

		private void LED_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
	
			Color curColor;
			
			// Create a path around the edges of the control
			GraphicsPath path = new GraphicsPath();

			// Width-1 and Height-1 keep the ellipse's right and bottom edges inside the client
			// area.
			path.AddEllipse(0,0,this.Width-1, this.Height-1);

			// Create a PathGradientBrush from the path
			PathGradientBrush brush = new PathGradientBrush(path);

			// Use SmoothingModeAntiAlias to increase smoothness for the LED bezel
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Check if the LED is on and set the background color accordingly
			if (m_LedOn)
				curColor = m_LedOnColor;
			else
				curColor = m_LedOffColor;

			// The disabled colour replaces the chosen colour before both gradients are built.
			curColor = EnabledColor(curColor);


			// Initialize the PathGradientBrush
			using (brush)
			{
				brush.CenterColor = shadeColor(curColor , 132);
				brush.SurroundColors = new Color[] { curColor };
		
				// fill the outer ellipse
				e.Graphics.FillPath(brush, path);
			}
			// The Reflexion

			// Set the rectangle for the upper half of the LED control, this will be
			// used to set the clip region for drawing the reflexion
			
			Rectangle reflect = new Rectangle(3,1, this.Width-7, Convert.ToInt32(Convert.ToSingle(this.Height)/2)-1);
			
			// Set the clip region for the designated rectangle on the LED control
			e.Graphics.SetClip(reflect);
			
			// Create a LinearGradientBrush covering the remaining portion of the upper 
			// half of the control
			LinearGradientBrush lgb = new LinearGradientBrush(reflect,
				shadeColor(curColor, 230),
				Color.Transparent,
				LinearGradientMode.Vertical);
			
			// Create a path around the edges of the clip region
			path = new GraphicsPath();
			path.AddEllipse(reflect);
			
			// Again use SmoothingModeAntiAlias to increase smoothness for the reflexion
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			
			// Fill the designated reflexion area
			
			using (lgb)
			{			
				e.Graphics.FillPath(lgb, path);
			}
			// Reset the clipping region
			e.Graphics.ResetClip();

		}

		private void LED_Resize(object sender, System.EventArgs e) {
			// The shape depends on the size, so any resize needs a full repaint.
			this.Invalidate();
		}
		#endregion

	}
}
