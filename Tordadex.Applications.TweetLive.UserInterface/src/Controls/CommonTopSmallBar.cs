using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    /// <summary>
    /// Header bar: caption label on the left and a fixed 250 px image block docked right; height is
    /// pinned to 60 px by the equal minimum and maximum size.
    /// </summary>
    public class CommonTopSmallBar : UserControl
    {
        private IContainer components;
        private Panel panel1;
        private Panel panel2;
        private Label mainLabel;

        // Constructor
        public CommonTopSmallBar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Text is stored in mainLabel, not the control, so setting it changes the visible caption.
        /// </summary>
        [ Browsable( true ) ]
        [ DefaultValue( "" ) ]
        [ Category( "動作" ) ]
        public override string Text
        {
            get { return this.mainLabel.Text; }
            set { this.mainLabel.Text = value; }
        }

        protected override void OnTextChanged( EventArgs e )
        {
            // super :
            base.OnTextChanged( e );

            // Repaint the bar when a text change is raised.
            this.Invalidate();
        }

        // Resources are disposed here !!
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( this.components != null ) )
                this.components.Dispose();
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.mainLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::Tordadex.Applications.TweetLive.UserInterface.Properties.Resources.TopSmallBack;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(550, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 60);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = global::Tordadex.Applications.TweetLive.UserInterface.Properties.Resources.TopBackRight;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(50, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(200, 60);
            this.panel2.TabIndex = 0;
            // 
            // mainLabel
            // 
            this.mainLabel.AutoSize = true;
            this.mainLabel.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mainLabel.Location = new System.Drawing.Point(14, 17);
            this.mainLabel.Name = "mainLabel";
            this.mainLabel.Size = new System.Drawing.Size(112, 19);
            this.mainLabel.TabIndex = 1;
            this.mainLabel.Text = "(Undefined)";
            // 
            // CommonTopSmallBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(246)))));
            this.Controls.Add(this.mainLabel);
            this.Controls.Add(this.panel1);
            this.MaximumSize = new System.Drawing.Size(1000, 60);
            this.MinimumSize = new System.Drawing.Size(10, 60);
            this.Name = "CommonTopSmallBar";
            this.Size = new System.Drawing.Size(800, 60);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
