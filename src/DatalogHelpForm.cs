/*
 * Shows a fixed-size, screen-centered help dialog whose only content is a background image from
 * the project resources; DataLogPlot opens it modally and disposes it after it closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SSD
{
    public class DatalogHelpForm : Form
    {
        private System.ComponentModel.IContainer components = null;

		public DatalogHelpForm()
        {
			InitializeComponent(); 
        }

        /// Clean up any resources being used.
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // DatalogHelpForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::SSD.Properties.Resources.help;
            this.ClientSize = new System.Drawing.Size(1197, 672);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogHelpForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Help";
            this.ResumeLayout(false);

        }
	}
}
