// Stand-in for the CheckColorButton of the maker's MegControls library, which is not available
// here: written from DataLogPlot's calls, with only the members it uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MegControls
{
    /// <summary>
    /// Channel button: a check box, a colour swatch, the text and, while Live, a lime dot.
    /// A click on the swatch picks a new Color and raises ClickedHandler; a click anywhere else
    /// toggles Checked and raises CheckedHandler. Setting a property from code raises nothing.
    /// </summary>
    public class CheckColorButton : Control
    {
        private Color color = Color.White;
        private bool isChecked;
        private bool live;

        public event EventHandler ClickedHandler;
        public event EventHandler CheckedHandler;

        public CheckColorButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
        }

        public Color Color
        {
            get { return color; }
            set { color = value; Invalidate(); }
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Invalidate(); }
        }

        public bool Live
        {
            get { return live; }
            set { live = value; Invalidate(); }
        }

        private Rectangle SwatchBounds
        {
            get { return new Rectangle(19, (Height - 12) / 2, 12, 12); }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (SwatchBounds.Contains(e.Location))
            {
                using (ColorDialog dialog = new ColorDialog())
                {
                    dialog.Color = color;
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    Color = dialog.Color;
                }
                if (ClickedHandler != null) ClickedHandler(this, EventArgs.Empty);
            }
            else
            {
                Checked = !Checked;
                if (CheckedHandler != null) CheckedHandler(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle swatch = SwatchBounds;
            ControlPaint.DrawCheckBox(g, 3, swatch.Y - 1, 14, 14, isChecked ? ButtonState.Checked : ButtonState.Normal);
            using (SolidBrush brush = new SolidBrush(color))
                g.FillRectangle(brush, swatch);
            g.DrawRectangle(Pens.Gray, swatch);
            // The text shrinks to fit between the swatch and the live mark.
            Rectangle textBounds = new Rectangle(swatch.Right + 3, 0, Width - swatch.Right - 14, Height);
            float scale = Math.Min(1f, textBounds.Width / (float)TextRenderer.MeasureText(Text, Font).Width);
            using (Font font = new Font(Font.FontFamily, Font.Size * scale, Font.Style))
                TextRenderer.DrawText(g, Text, font, textBounds, ForeColor, TextFormatFlags.VerticalCenter);
            if (live)
                g.FillEllipse(Brushes.Lime, Width - 11, (Height - 8) / 2, 8, 8);
        }
    }
}
