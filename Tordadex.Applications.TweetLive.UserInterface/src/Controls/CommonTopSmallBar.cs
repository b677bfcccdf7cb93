/*
 * Draws a 60-pixel title strip with a caption label on the left and a decorative image panel
 * docked to the right, and routes the control's Text straight to that label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class CommonTopSmallBar : UserControl
    {
        private IContainer components;
        private Panel backPanel;
        private Panel backRightPanel;
        private Label mainLabel;

        // Constructor
        public CommonTopSmallBar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Browsable makes the redirected Text appear in the designer's property grid, and every
        /// read or write goes to mainLabel, so the control's own text storage is bypassed.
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

            // Invalidate queues a repaint after the base handlers have run.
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
            this.backPanel = new System.Windows.Forms.Panel();
            this.backRightPanel = new System.Windows.Forms.Panel();
            this.mainLabel = new System.Windows.Forms.Label();
            this.backPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // backPanel
            // 
            this.backPanel.BackgroundImage = global::Tordadex.Applications.TweetLive.UserInterface.Properties.Resources.TopSmallBack;
            this.backPanel.Controls.Add(this.backRightPanel);
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.backPanel.Location = new System.Drawing.Point(550, 0);
            this.backPanel.Name = "backPanel";
            this.backPanel.Size = new System.Drawing.Size(250, 60);
            this.backPanel.TabIndex = 0;
            // 
            // backRightPanel
            // 
            this.backRightPanel.BackColor = System.Drawing.Color.Transparent;
            this.backRightPanel.BackgroundImage = global::Tordadex.Applications.TweetLive.UserInterface.Properties.Resources.TopBackRight;
            this.backRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.backRightPanel.Location = new System.Drawing.Point(50, 0);
            this.backRightPanel.Name = "backRightPanel";
            this.backRightPanel.Size = new System.Drawing.Size(200, 60);
            this.backRightPanel.TabIndex = 0;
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
            this.Controls.Add(this.backPanel);
            this.MaximumSize = new System.Drawing.Size(1000, 60);
            this.MinimumSize = new System.Drawing.Size(10, 60);
            this.Name = "CommonTopSmallBar";
            this.Size = new System.Drawing.Size(800, 60);
            this.backPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
