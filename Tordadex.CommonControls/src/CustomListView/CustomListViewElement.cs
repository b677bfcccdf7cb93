/*
 * Draws one list row as a label filling the row, showing the item's text. While the row is
 * selected, it also paints a translucent blue fill and a 2-pixel border. The owning list calls
 * ApplyItemInfo, SelectElement and DeselectElement. The last two set the flag and invalidate, so
 * the next Paint reflects the change. Subclasses can override these virtual methods and read
 * IsSelected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Tordadex.CommonControls.CustomListView {
    public class CustomListViewElement : UserControl {
        private bool isSelected;
        protected Label textLabel;

        protected bool IsSelected {
            get {
                return isSelected;
            }
        }

        /// <summary>
        /// Setting Text writes the label and raises this control's TextChanged.
        /// </summary>
        public override string Text {
            get {
                return textLabel.Text;
            }
            set {
                textLabel.Text = value;
                OnTextChanged(new EventArgs());
            }
        }
        public CustomListViewElement() {
            // Default row height; the list lays out all rows using a single element's height.
            Height = 30;
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            BackColor = Color.White;
            textLabel = new Label();
            textLabel.Location = new Point(0, 0);
            textLabel.Margin = new Padding(5);
            textLabel.AutoSize = false;
            textLabel.Dock = DockStyle.Fill;
            textLabel.BackColor = Color.Transparent;
            textLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(textLabel);

            this.Paint += onPaint;
            // Repaint on every size change so the border is redrawn around the new client
            // rectangle.
            this.SizeChanged += (sender, e) => {
                Invalidate();
            };
            // The label covers the whole row, so its clicks are re-raised as this control's Click;
            // without this, the list would miss clicks on the text.
            textLabel.Click += (sender, e) => {
                OnClick(e);
            };
        }

        private void onPaint(Object sender, PaintEventArgs e) {
            // The background is cleared first so a deselected row loses its earlier highlight.
            e.Graphics.Clear(this.BackColor);
            if (isSelected) {
                Color fill = Color.FromArgb(60, 40, 40, 250);
                Color line = Color.FromArgb(100, 10, 10, 230);
                using (SolidBrush brush = new SolidBrush(fill))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                using (Pen pen = new Pen(line, 2))
                    e.Graphics.DrawRectangle(pen, this.ClientRectangle);
            }
        }

        public virtual void ApplyItemInfo(CustomListViewItem item) {
            Text = item.Text;
        }

        public virtual void SelectElement() {
            isSelected = true;
            Invalidate();
        }

        public virtual void DeselectElement() {
            isSelected = false;
            Invalidate();
        }
    }
}
