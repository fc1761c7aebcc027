/*
 * Hosts two live graph views, a frequency-over-time view and a power-over-frequency view, plus a
 * scrolling column of 32 channel buttons that set each channel's color and visibility. Colors and
 * selections are read from application settings, with defaults written on first use, and are saved
 * back only by Apply. InitializePlot must run before samples arrive, because channelCheckButtons
 * holds nulls until then and AddSampleDataToPlot and ClearData read it. A channel index selects
 * the same button and the same channelData entry in both graphs, so every handler updates both
 * graphs together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MegControls;
using System.Collections.Specialized;

namespace SSD
{
    public class DataLogPlot : UserControl
    {
        /// <summary>
        /// Holds the 32 channel buttons that initializeChannelCheckButtons adds at run time;
        /// AutoScroll lets the column run past its visible height.
        /// </summary>
        private Panel panelChannels;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GraphViewControl GV_FreqTime;
        private TabPage tabPage4;
        private GraphViewControl GV_PowerFreq;
        private Button applyButton;
        private Button buttonHelp;
        private Button btnSelectedAll;
        private Button btnShowMetricLine;

        /// <summary>
        /// Default color for each channel in channel order, 32 entries; used only when settings
        /// hold no saved color list.
        /// </summary>
        Color[] channelColors =
        {
            Color.Red,
            Color.Yellow,
            Color.Green,
            Color.Cyan,
            Color.AliceBlue, Color.Azure, Color.Beige, Color.Bisque,
            Color.Beige, Color.BlueViolet, Color.BurlyWood, Color.Coral,
            Color.Cornsilk, Color.DarkCyan, Color.Khaki, Color.LightBlue,
            Color.RosyBrown, Color.PaleGreen, Color.OldLace, Color.GreenYellow,
            Color.BlueViolet, Color.Orange, Color.Teal, Color.DarkKhaki,
            Color.Firebrick, Color.SaddleBrown, Color.MediumSlateBlue,
            Color.Thistle, Color.Crimson, Color.DarkSlateGray, Color.Navy,
            Color.Maroon
        };
        /// <summary>
        /// Indexed by channel address, and each button's Tag holds the same index, so handlers can
        /// find the matching channelData entry.
        /// </summary>
        CheckColorButton[] channelCheckButtons = new CheckColorButton[32];

        /// <summary>
        /// Toggle state of the Select All button; it is not derived from the individual button
        /// checks.
        /// </summary>
        private bool IsSelectedAll = false;
        private bool IsMetricLine = false;
        private System.ComponentModel.IContainer components = null;

        public DataLogPlot()
        {
            InitializeComponent();
        }

        public void InitializePlot()
        {
            initializeChannelCheckButtons();
            initializePlot();
        }

        private void initializeChannelCheckButtons()
        {
            // Each button is 35 px tall and placed 37 px below the previous one, leaving a 2 px
            // gap; channel 31 starts at y = 2 + 31 * 37 = 1149.
            int startX = 2, startY = 2;
            int width = 110, height = 35;

            CheckColorButton button;
            // Colors are stored as ARGB integers in text form, so Color.Red is saved as "-65536"
            // and restored with Color.FromArgb.
            StringCollection colorString = Properties.Settings.Default.ChannelColorList;
            if (colorString == null)
            {
                colorString = new StringCollection();
                foreach (Color color in channelColors) colorString.Add(color.ToArgb().ToString());
                Properties.Settings.Default.ChannelColorList = colorString;
                Properties.Settings.Default.Save();
            }

            StringCollection selectedString = Properties.Settings.Default.ChannelSelectedList;
            if (selectedString == null)
            {
                selectedString = new StringCollection();
                // Matches the "True"/"False" text that bool.ToString writes in applyButton_Click,
                // which the comparison below reads back.
                for (int i = 0; i < 32; i++) selectedString.Add("False");
                Properties.Settings.Default.ChannelSelectedList = selectedString;
                Properties.Settings.Default.Save();
            }

            for (int i = 0; i < 32; i++)
            {
                button = new CheckColorButton();
                button.Text = String.Format("Channel {0}", i);
                button.Color = Color.FromArgb(Convert.ToInt32(colorString[i]));
                button.Checked = (selectedString[i] == "True");
                channelCheckButtons[i] = button;
                button.Tag = i;
                button.ClickedHandler += new System.EventHandler(this.ChannelBtn_ClickedHandler);
                button.CheckedHandler += new System.EventHandler(this.ChannelBtn_CheckedHandler);
                panelChannels.Controls.Add(button);
                button.SetBounds(startX, startY, width, height);
                startY += 37;
            }

            // Both graphs get the same lists, so their channel colors and visibility start out
            // matching the buttons.
            GV_PowerFreq.InitializeChannels(selectedString, colorString);
            GV_FreqTime.InitializeChannels(selectedString, colorString);
        }

        private void initializePlot()
        {
            // These units replace the designer values, such as XUnit 100 for GV_PowerFreq and
            // YUnit 50 for GV_FreqTime, so axis scaling is changed here.
            GV_PowerFreq.SetMinMaxXY(5000f, 20000f, 10f, 250f);
            GV_PowerFreq.XUnit = 2000;
            GV_PowerFreq.YUnit = 50;
            GV_PowerFreq.RequestRefresh();

            GV_FreqTime.SetMinMaxXY(0f, 1000f, 5000f, 20000f);
            GV_FreqTime.XUnit = 120;
            GV_FreqTime.YUnit = 2000;
            GV_FreqTime.RequestRefresh();
        }

        private void ChannelBtn_CheckedHandler(object sender, EventArgs e)
        {
            CheckColorButton button = (CheckColorButton)sender;
            GV_FreqTime.channelData[(int)button.Tag].Visible = button.Checked;
            GV_PowerFreq.channelData[(int)button.Tag].Visible = button.Checked;

            GV_PowerFreq.RequestRefresh();
            GV_FreqTime.RequestRefresh();
        }

        /// <summary>
        /// A color change takes effect on both graphs at once but is not saved until Apply is
        /// pressed.
        /// </summary>
        private void ChannelBtn_ClickedHandler(object sender, EventArgs e)
        {
            CheckColorButton button = (CheckColorButton)sender;
            GV_FreqTime.channelData[(int)button.Tag].Color = button.Color;
            GV_PowerFreq.channelData[(int)button.Tag].Color = button.Color;

            GV_PowerFreq.RequestRefresh();
            GV_FreqTime.RequestRefresh();
        }

        public void AddSampleDataToPlot(int address, GraphSampleData data)
        {
            // Samples with zero frequency are dropped, and so are addresses outside 0 to 31, which
            // have no button or channel entry.
            if (data.freq == 0)
                return;

            if (address < 0 || address >= 32)
                return;

            // Marks the channel as receiving data; ClearData resets this flag for all channels.
            channelCheckButtons[address].Live = true;
            GV_PowerFreq.AddSampleData(address, data);
            GV_FreqTime.AddSampleData(address, data);

            RequestRefresh();
        }

        public void ClearData()
        {
            foreach (CheckColorButton button in channelCheckButtons)
                button.Live = false;

            GV_PowerFreq.ClearSampleData();
            GV_FreqTime.ClearSampleData();

            GV_PowerFreq.RequestRefresh();
            GV_FreqTime.RequestRefresh();
        }

        /// <summary>
        /// Only graphs that are currently visible are redrawn, so the graph on the inactive tab is
        /// skipped.
        /// </summary>
        public void RequestRefresh()
        {
            if (GV_PowerFreq.Visible) GV_PowerFreq.RequestRefresh();
            if (GV_FreqTime.Visible)  GV_FreqTime.RequestRefresh();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            StringCollection selectedString = new StringCollection();
            StringCollection colorString = new StringCollection();

            // Buttons are walked in index order, so entry i of each saved list belongs to channel
            // i, as initializeChannelCheckButtons expects when reading them back.
            foreach (CheckColorButton button in channelCheckButtons)
            {
                colorString.Add(button.Color.ToArgb().ToString());
                selectedString.Add(button.Checked.ToString());
            }

            Properties.Settings.Default.ChannelColorList = colorString;
            Properties.Settings.Default.ChannelSelectedList = selectedString;
            Properties.Settings.Default.Save();
        }

        private void btnSelectedAll_Click(object sender, EventArgs e)
        {
            // All 32 channels are forced to the toggled state, whatever their individual checks
            // were. Nothing is saved.
            IsSelectedAll = !IsSelectedAll;
            btnSelectedAll.BackColor = IsSelectedAll ? Color.Lime : Color.Gray;

            // The counter follows the array order, which matches each button's channel index.
            int index = 0;
            foreach (CheckColorButton button in channelCheckButtons)
            {
                button.Checked = IsSelectedAll;
                GV_FreqTime.channelData[index].Visible = IsSelectedAll;
                GV_PowerFreq.channelData[index].Visible = IsSelectedAll;
                index++;
            }

            GV_PowerFreq.RequestRefresh();
            GV_FreqTime.RequestRefresh();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            using (DatalogHelpForm form = new DatalogHelpForm())
                form.ShowDialog();
        }

        private void btnShowMetricLine_Click(object sender, EventArgs e)
        {
            // Both graphs share one flag, so the metric line is shown or hidden on both together.
            IsMetricLine = !IsMetricLine;
            GV_FreqTime.MetricsLine = IsMetricLine;
            GV_PowerFreq.MetricsLine = IsMetricLine;
            btnShowMetricLine.BackColor = IsMetricLine ? Color.Lime : Color.Gray;
        }

        private void DataLogPlot_Resize(object sender, EventArgs e)
        {
            // For example, a control 691 x 512 gives the channel panel a height of 402 and the tab
            // control a size of 541 x 507.
            panelChannels.Size = new Size(panelChannels.Width, this.Size.Height - 110);
            tabControl1.Size = new Size(this.Size.Width - 150, this.Height - 5);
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

        /// <summary>
        /// Builds the child controls with layout suspended; the graph axis units set here are later
        /// overridden by initializePlot.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelChannels = new Panel();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            GV_FreqTime = new GraphViewControl();
            tabPage4 = new TabPage();
            GV_PowerFreq = new GraphViewControl();
            applyButton = new Button();
            buttonHelp = new Button();
            btnSelectedAll = new Button();
            btnShowMetricLine = new Button();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage4.SuspendLayout();
            SuspendLayout();
            // 
            // panelChannels
            // 
            panelChannels.AutoScroll = true;
            panelChannels.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            panelChannels.Location = new Point(3, 198);
            panelChannels.Name = "panelChannels";
            panelChannels.Size = new Size(248, 304);
            panelChannels.TabIndex = 2;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tabControl1.Location = new Point(259, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(432, 509);
            tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(GV_FreqTime);
            tabPage1.Location = new Point(4, 47);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(424, 458);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Freq/Time";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // GV_FreqTime
            // 
            GV_FreqTime.AxisFont = new Font("Arial Narrow", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            GV_FreqTime.AxisLineColor = Color.FromArgb(180, 180, 180);
            GV_FreqTime.AxisSelectTextBackgroundColor = Color.FromArgb(189, 52, 0);
            GV_FreqTime.AxisSelectTextColor = Color.White;
            GV_FreqTime.AxisTextColor = Color.FromArgb(180, 180, 180);
            GV_FreqTime.BackColor = SystemColors.ActiveCaptionText;
            GV_FreqTime.Dock = DockStyle.Fill;
            GV_FreqTime.GraphType = GRAPHDATATYPE.GRAPH_TIME;
            GV_FreqTime.IsLiveType = true;
            GV_FreqTime.LeftXValue = 0L;
            GV_FreqTime.Location = new Point(3, 3);
            GV_FreqTime.Margin = new Padding(5, 5, 5, 5);
            GV_FreqTime.MaxChannels = 32;
            GV_FreqTime.MaxValue = 2500F;
            GV_FreqTime.MetricsLine = false;
            GV_FreqTime.MinValue = 500F;
            GV_FreqTime.Name = "GV_FreqTime";
            GV_FreqTime.Size = new Size(418, 452);
            GV_FreqTime.TabIndex = 2;
            GV_FreqTime.XAxisStep = 10F;
            GV_FreqTime.XRange = 500L;
            GV_FreqTime.XUnit = 120L;
            GV_FreqTime.YAxisStep = 50F;
            GV_FreqTime.YUnit = 50L;
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(GV_PowerFreq);
            tabPage4.Location = new Point(4, 47);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new Padding(3);
            tabPage4.Size = new Size(765, 711);
            tabPage4.TabIndex = 1;
            tabPage4.Text = "Power/Freq";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // GV_PowerFreq
            // 
            GV_PowerFreq.AxisFont = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            GV_PowerFreq.AxisLineColor = Color.FromArgb(180, 180, 180);
            GV_PowerFreq.AxisSelectTextBackgroundColor = Color.FromArgb(189, 52, 0);
            GV_PowerFreq.AxisSelectTextColor = Color.White;
            GV_PowerFreq.AxisTextColor = Color.FromArgb(180, 180, 180);
            GV_PowerFreq.BackColor = SystemColors.ActiveCaptionText;
            GV_PowerFreq.Dock = DockStyle.Fill;
            GV_PowerFreq.GraphType = GRAPHDATATYPE.GRAPH_SINGLE;
            GV_PowerFreq.IsLiveType = true;
            GV_PowerFreq.LeftXValue = 700L;
            GV_PowerFreq.Location = new Point(3, 3);
            GV_PowerFreq.Margin = new Padding(5, 5, 5, 5);
            GV_PowerFreq.MaxChannels = 32;
            GV_PowerFreq.MaxValue = 2500F;
            GV_PowerFreq.MetricsLine = false;
            GV_PowerFreq.MinValue = 500F;
            GV_PowerFreq.Name = "GV_PowerFreq";
            GV_PowerFreq.Size = new Size(759, 705);
            GV_PowerFreq.TabIndex = 1;
            GV_PowerFreq.XAxisStep = 10F;
            GV_PowerFreq.XRange = 1000L;
            GV_PowerFreq.XUnit = 100L;
            GV_PowerFreq.YAxisStep = 60F;
            GV_PowerFreq.YUnit = 50L;
            // 
            // applyButton
            // 
            applyButton.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            applyButton.Location = new Point(5, 5);
            applyButton.Margin = new Padding(5, 5, 5, 5);
            applyButton.Name = "applyButton";
            applyButton.Size = new Size(126, 56);
            applyButton.TabIndex = 4;
            applyButton.Text = "Apply";
            applyButton.UseVisualStyleBackColor = true;
            applyButton.Click += applyButton_Click;
            // 
            // buttonHelp
            // 
            buttonHelp.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            buttonHelp.Location = new Point(131, 5);
            buttonHelp.Margin = new Padding(5, 5, 5, 5);
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Size = new Size(126, 56);
            buttonHelp.TabIndex = 4;
            buttonHelp.Text = "Help";
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += buttonHelp_Click;
            // 
            // btnSelectedAll
            // 
            btnSelectedAll.BackColor = Color.Gray;
            btnSelectedAll.FlatAppearance.BorderSize = 0;
            btnSelectedAll.FlatStyle = FlatStyle.Flat;
            btnSelectedAll.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnSelectedAll.Location = new Point(5, 134);
            btnSelectedAll.Margin = new Padding(5, 5, 5, 5);
            btnSelectedAll.Name = "btnSelectedAll";
            btnSelectedAll.Size = new Size(252, 56);
            btnSelectedAll.TabIndex = 4;
            btnSelectedAll.Text = "Select All";
            btnSelectedAll.UseVisualStyleBackColor = false;
            btnSelectedAll.Click += btnSelectedAll_Click;
            // 
            // btnShowMetricLine
            // 
            btnShowMetricLine.BackColor = Color.Gray;
            btnShowMetricLine.FlatAppearance.BorderSize = 0;
            btnShowMetricLine.FlatStyle = FlatStyle.Flat;
            btnShowMetricLine.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnShowMetricLine.Location = new Point(5, 70);
            btnShowMetricLine.Margin = new Padding(5, 5, 5, 5);
            btnShowMetricLine.Name = "btnShowMetricLine";
            btnShowMetricLine.Size = new Size(252, 56);
            btnShowMetricLine.TabIndex = 4;
            btnShowMetricLine.Text = "Show Metric Line";
            btnShowMetricLine.UseVisualStyleBackColor = false;
            btnShowMetricLine.Click += btnShowMetricLine_Click;
            // 
            // DataLogPlot
            // 
            AutoScaleDimensions = new SizeF(168F, 168F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Black;
            Controls.Add(btnShowMetricLine);
            Controls.Add(btnSelectedAll);
            Controls.Add(buttonHelp);
            Controls.Add(applyButton);
            Controls.Add(tabControl1);
            Controls.Add(panelChannels);
            Font = new Font("Arial Narrow", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "DataLogPlot";
            Size = new Size(691, 512);
            Resize += DataLogPlot_Resize;
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
