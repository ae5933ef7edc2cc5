using System;
using System.Windows.Forms;
using System.Drawing;

namespace Solvelix.GuiComponents
{
    public class TruncatingLabel : Label
    {
        private string originalText; 

        public TruncatingLabel()
        {
            this.SizeChanged += new EventHandler(TruncatingLabel_SizeChanged);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The full text is kept so a later resize can re-truncate from it instead of from
                // the already shortened string.
                originalText = value;
                base.Text = TruncateString(originalText);
            }
        }

        /// <summary>
        /// Truncate the string 
        /// </summary>
        protected string TruncateString(string input)
        {
            // Get the TruncatingLabel's drawing context
            Graphics g1 = Graphics.FromHwnd(this.Handle);
            // This will hold the truncated string.
            string truncatedString = input;

            // If the width of our string is wider than the TruncatingLabel, start chopping off the end of it
            // until the measured width is equal to or less than the TruncatingLabel
            while (g1.MeasureString(truncatedString, this.Font).Width > this.Width)
            {
                // Chops one character per pass and re-measures, so cost grows with how much must
                // be removed; an empty string measures zero and ends the loop.
                truncatedString = truncatedString.Substring(0, truncatedString.Length - 1);
            }

            g1.Dispose();
            return truncatedString;
        }

        /// <summary>
        /// Truncate the string if the TruncatingLabel is changed.
        /// </summary>
        private void TruncatingLabel_SizeChanged(object sender, EventArgs e)
        {
            // put back our full text and re-truncate it for our new size.
            base.Text = TruncateString(originalText);
        }
    }
}
