using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace FormPrinting{
    /// <summary>
    /// Raised on the first page before the form is printed, so the caller can draw a report title
    /// into Bounds. The form is printed below the Height the handler sets (0 leaves no title).
    /// </summary>
    public class ControlPrintingEventArgs : EventArgs{
        public ControlPrintingEventArgs(Graphics graphics, RectangleF bounds){
            Graphics = graphics;
            Bounds = bounds;
        }
        public Graphics Graphics { get; private set; }
        public RectangleF Bounds { get; private set; }
        public float Height { get; set; }
    }

    /// <summary>
    /// Prints a form as it is laid out: labels as text, other controls as they draw themselves,
    /// buttons left out. The form is scaled down to the page width when wider and runs on over as
    /// many pages as its height needs.
    /// </summary>
    public class FormPrinting{
        private readonly Form m_form;
        private float m_scale;
        private float m_top;         // form height (page units) printed on earlier pages
        private bool m_firstPage;

        public FormPrinting(Form form){
            m_form = form;
            LabelInBold = true;
            Orientation = OrientationENum.Automatic;
            HAlignment = HorizontalAlignment.Center;
        }

        public bool LabelInBold { get; set; }
        public OrientationENum Orientation { get; set; }
        /// <summary>Where the form stands across the page when it is narrower than the page.</summary>
        public HorizontalAlignment HAlignment { get; set; }
        /// <summary>Shows the pages in a preview window (which can print them) instead of printing at once.</summary>
        public bool PrintPreview { get; set; }
        public event EventHandler<ControlPrintingEventArgs> DelegatePrintingReportTitle;

        public void Print(){
            PrintDocument document = new PrintDocument();
            document.DocumentName = m_form.Text;
            // Automatic turns the page for a form wider than it is tall.
            document.DefaultPageSettings.Landscape = Orientation == OrientationENum.Lanscape ||
                (Orientation == OrientationENum.Automatic && m_form.ClientSize.Width > m_form.ClientSize.Height);
            document.BeginPrint += delegate { m_top = 0; m_firstPage = true; };
            document.PrintPage += PrintPage;
            if (PrintPreview){
                using (PrintPreviewDialog preview = new PrintPreviewDialog()){
                    preview.Document = document;
                    preview.ShowDialog(m_form);
                }
            }
            else{
                document.Print();
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e){
            RectangleF area = e.MarginBounds;
            Size size = m_form.ClientSize;
            m_scale = Math.Min(1f, area.Width / size.Width);
            if (m_firstPage){
                m_firstPage = false;
                ControlPrintingEventArgs title = new ControlPrintingEventArgs(e.Graphics, area);
                if (DelegatePrintingReportTitle != null){
                    DelegatePrintingReportTitle(this, title);
                }
                area = new RectangleF(area.Left, area.Top + title.Height, area.Width, area.Height - title.Height);
            }
            float left = area.Left;
            float width = size.Width * m_scale;
            if (HAlignment == HorizontalAlignment.Center){
                left += (area.Width - width) / 2;
            }
            else if (HAlignment == HorizontalAlignment.Right){
                left += area.Width - width;
            }

            System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
            e.Graphics.SetClip(area);
            e.Graphics.TranslateTransform(left, area.Top - m_top);
            e.Graphics.ScaleTransform(m_scale, m_scale);
            foreach (Control control in m_form.Controls){
                PrintControl(e.Graphics, control, control.Location);
            }
            e.Graphics.Restore(state);

            m_top += area.Height;
            e.HasMorePages = m_top < size.Height * m_scale;
        }

        /// <summary>
        /// Draws one control at its place on the form; a container (panel, group box, user
        /// control) prints its children and not itself.
        /// </summary>
        private void PrintControl(Graphics g, Control control, Point location){
            if (!control.Visible || control is ButtonBase){
                return;
            }
            Rectangle bounds = new Rectangle(location, control.Size);
            if (control is Label){
                Label label = (Label)control;
                using (Font font = new Font(label.Font, LabelInBold ? label.Font.Style | FontStyle.Bold : label.Font.Style))
                using (Brush brush = new SolidBrush(label.ForeColor))
                using (StringFormat format = new StringFormat()){
                    // ContentAlignment holds its row in steps of 1, 16, 256 and its column as 1, 2, 4.
                    int align = (int)label.TextAlign;
                    int column = align >= 0x100 ? align / 0x100 : align >= 0x10 ? align / 0x10 : align;
                    format.Alignment = column == 1 ? StringAlignment.Near : column == 2 ? StringAlignment.Center : StringAlignment.Far;
                    format.LineAlignment = align >= 0x100 ? StringAlignment.Far : align >= 0x10 ? StringAlignment.Center : StringAlignment.Near;
                    g.DrawString(label.Text, font, brush, bounds, format);
                }
            }
            else if (control is ListView){
                PrintList(g, (ListView)control, bounds);
            }
            else if (control is ContainerControl || control is Panel || control is GroupBox){
                foreach (Control child in control.Controls){
                    PrintControl(g, child, new Point(location.X + child.Left, location.Y + child.Top));
                }
            }
            else if (control.Width > 0 && control.Height > 0){
                using (Bitmap picture = new Bitmap(control.Width, control.Height)){
                    control.DrawToBitmap(picture, new Rectangle(Point.Empty, control.Size));
                    g.DrawImage(picture, bounds);
                }
            }
        }

        /// <summary>
        /// A list in details view prints as a table: its headings, then every row (not only those
        /// scrolled into view), each cell in its own colour, the grid running on past the control.
        /// </summary>
        private void PrintList(Graphics g, ListView list, Rectangle bounds){
            float rowHeight = list.Font.GetHeight(g) + 4;
            float y = bounds.Top;
            using (Font bold = new Font(list.Font, LabelInBold ? FontStyle.Bold : list.Font.Style)){
                float x = bounds.Left;
                foreach (ColumnHeader column in list.Columns){
                    g.DrawString(column.Text, bold, Brushes.Black, new RectangleF(x, y, column.Width, rowHeight));
                    x += column.Width;
                }
                y += rowHeight;
                g.DrawLine(Pens.Black, bounds.Left, y, x, y);
            }
            foreach (ListViewItem item in list.Items){
                float x = bounds.Left;
                for (int i = 0; i < item.SubItems.Count && i < list.Columns.Count; i++){
                    using (Brush brush = new SolidBrush(item.SubItems[i].ForeColor))
                    using (StringFormat format = new StringFormat()){
                        format.Alignment = list.Columns[i].TextAlign == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
                        g.DrawString(item.SubItems[i].Text, item.SubItems[i].Font, brush, new RectangleF(x, y, list.Columns[i].Width - 4, rowHeight), format);
                    }
                    x += list.Columns[i].Width;
                }
                y += rowHeight;
            }
        }
    }
}
