/*
 * Draws a label with a glossy look instead of a flat fill. OnPaint fills the client area with a
 * vertical gradient from SecondaryColor at the top and bottom edges to BackColor across the middle
 * band. It then lays a highlight over the upper part, coloured by shadeColor, and draws Text
 * centred in ForeColor on top. DefaultSecondaryColor derives a darker colour from BackColor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Solvelix.Products.VelnoTra.Components
{
    public class GradientLabel : Label
	{	
		private System.ComponentModel.IContainer m_components = new System.ComponentModel.Container();
		private Color m_secondaryColor;
		public GradientLabel():base()
		{
			//This call is required by the Windows. Forms Designer.
			InitializeComponent();
		}

		public Color SecondaryColor 
		{
			get
			{
				return m_secondaryColor;
			}

			set
			{
				m_secondaryColor = value;
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}

			set
			{
				base.BackColor = value;
			}
		}

		public Color DefaultSecondaryColor
		{
			get
			{	
				// Each channel is a quarter of BackColor's, by integer division: (200, 100, 3)
				// gives (50, 25, 0), and the result is opaque.
				int red = BackColor.R >0 ? BackColor.R/4 : 0;
				int green = BackColor.G >0 ? BackColor.G/4 : 0;
				int blue = BackColor.B >0 ? BackColor.B /4 : 0;
				return Color.FromArgb(red, green, blue);
			}
		}

		private static Color shadeColor (Color color,float adjust)
		{
			// Each channel becomes (value + 1) * adjust, rounded and capped at 255; with the 160
			// used in OnPaint, a zero channel gives 160 and any other gives 255.
			int red = Convert.ToInt32((color.R +1)*adjust);
			red = red > 255 ? 255 : red;
			int green = Convert.ToInt32((color.G +1)*adjust);
			green = green > 255 ? 255 : green;
			int blue = Convert.ToInt32((color.B + 1)* adjust);
			blue = blue > 255 ? 255 : blue;
			return Color.FromArgb(red, green, blue);
		}
		
		protected override void OnPaint(PaintEventArgs e) 
		{ 
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;


			Rectangle totalRect = new Rectangle (0,0,this.ClientRectangle.Width,this.ClientRectangle.Height);
			LinearGradientBrush bgBrush = new LinearGradientBrush(totalRect
				,this.BackColor,this.SecondaryColor
				,LinearGradientMode.Vertical);
			ColorBlend blend = new ColorBlend(4);
			// The four stops put SecondaryColor at both edges and hold BackColor flat from 45% to
			// 55% of the height; this blend replaces the two colours given to the constructor.
			blend.Colors= new Color[]{this.SecondaryColor,this.BackColor,this.BackColor,this.SecondaryColor};
			blend.Positions = new float[]{0.0F,.45F,.55F,1.0F};
			bgBrush.InterpolationColors = blend;
			using (bgBrush)
			{
				e.Graphics.FillRectangle(bgBrush,this.ClientRectangle);
			}

			// The highlight covers the top 45%, so a 24-pixel label gets 11 pixels (10.8 rounded).
			Rectangle topRect = new Rectangle(0,0,this.ClientRectangle.Width,Convert.ToInt32(this.ClientRectangle.Height*0.45));
			e.Graphics.SetClip(topRect);
			LinearGradientBrush topBrush = new LinearGradientBrush(topRect
				,Color.Transparent,shadeColor(this.BackColor,160F)
				,LinearGradientMode.Vertical);		
			using (topBrush)
			{
				e.Graphics.FillRectangle(topBrush,topRect);
			}
			// The clip is reset so the text can use the whole client area.
			e.Graphics.ResetClip();

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			
			Brush txtBrush = new SolidBrush(ForeColor);

			using (txtBrush)
			{
				e.Graphics.DrawString(Text,this.Font,txtBrush,this.ClientRectangle,format);
			}
				
		} 

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(m_components != null)
				{
					m_components.Dispose();
				}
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
			SuspendLayout();
			BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Size = new System.Drawing.Size(150, 24);
			Text = "GradientLabel";
			ResumeLayout(false);

		}
		#endregion
	}
}
