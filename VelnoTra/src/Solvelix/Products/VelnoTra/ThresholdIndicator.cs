/*
 * Paints a filled ellipse across the whole control, in one color while its flag is set and another
 * while it is cleared. Each property setter stores the value and calls Invalidate, so the next
 * paint uses it; both constructors call InitializeComponent, which hooks the paint handler.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
  public class ThresholdIndicator : System.Windows.Forms.Control
  {
    private System.ComponentModel.Container components = null;
    private Color enabledColor = Color.Red;
    private Color disabledColor = Color.Gray;
    private bool enabledFlag = true;

    #region Constructor(s)

    /// <summary>
    /// The container is used at once, so passing null throws before painting is hooked up.
    /// </summary>
    public ThresholdIndicator(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);
      InitializeComponent();
    }

    public ThresholdIndicator()
    {
      InitializeComponent();
    }
    #endregion

    #region Properties

    public Color EnabledColor
    {
      get
      {
        return enabledColor;
      }

      set
      {
        enabledColor = value;

        Invalidate();
      }
    }

    public Color DisabledColor
    {
      get
      {
        return disabledColor;
      }

      set
      {
        disabledColor = value;

        Invalidate();
      }
    }

    /// <summary>
    /// Declared without override, so this flag is a separate member from Control.Enabled and only
    /// picks the paint color.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return enabledFlag;
      }

      set
      {
        enabledFlag = value;

        Invalidate();
      }
    }

    #endregion

    #region Standard Dispose()
    /// <summary>
    /// Clean up any resources being used.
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

    #region OnPaint()

    private void InitializeComponent()
    {
      this.Paint += new System.Windows.Forms.PaintEventHandler(ThresholdIndicator_Paint);
    }

    private void ThresholdIndicator_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      SolidBrush sb;

      if (enabledFlag)
      {
        sb = new SolidBrush(enabledColor);
      }
      else
      {
        sb = new SolidBrush(disabledColor);
      }

      // The ellipse spans the full client size from the origin, so a square control draws a
      // circle.
      e.Graphics.FillEllipse(sb, 0, 0, Width, Height);
    }
    #endregion
  }
}
