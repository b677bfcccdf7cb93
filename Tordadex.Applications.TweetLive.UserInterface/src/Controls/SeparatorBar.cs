/*
 * Draws a 2-pixel horizontal rule by stretching an image resource across the control, and the size
 * limits fix the height at 2 while allowing widths from 10 to 900.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class SeparatorBar : UserControl
    {
        private IContainer components;

        // Constructor
        public SeparatorBar()
        {
            this.InitializeComponent();
        }

        // Resources are disposed here !!
        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( this.components != null ) )
                this.components.Dispose();
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SeparatorBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Tordadex.Applications.TweetLive.UserInterface.Properties.Resources.SeparatorBar;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.MaximumSize = new System.Drawing.Size(900, 2);
            this.MinimumSize = new System.Drawing.Size(10, 2);
            this.Name = "SeparatorBar";
            this.Size = new System.Drawing.Size(400, 2);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
