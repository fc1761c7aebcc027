/*
 * Tests drive a DataLogPlot through its private controls, reached by reflection, and check what
 * its channel buttons, its two graphs and the saved Settings hold after start, Apply, incoming
 * samples, clearing and button clicks. Most tests begin with FirstStart, which resets
 * Settings.Default so the plot starts from its defaults. The Apply test then reloads the saved
 * settings and starts a second plot to see them come back. Handlers are reached by invoking
 * Control's protected On methods, so no real mouse is needed.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using MegControls;
using SSD;
using SSD.Properties;
using Xunit;

public class DataLogPlotTests
{
    /// <summary>
    /// Matches non-public instance members only, so static members of the plot are not found by
    /// these lookups.
    /// </summary>
    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    /// <summary>
    /// Reads a field by name from the owner's runtime type. A wrong name makes GetField return null
    /// and the GetValue call throw, so a renamed field fails the test instead of passing silently.
    /// </summary>
    private static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, Private).GetValue(owner);
    }

    /// <summary>
    /// Looks the method up on Control itself, where OnClick and OnMouseClick are declared. The
    /// invocation still dispatches to any override, such as CheckColorButton.OnMouseClick.
    /// </summary>
    private static void Raise(Control control, string method, EventArgs args)
    {
        typeof(Control).GetMethod(method, Private).Invoke(control, new object[] { args });
    }

    private static DataLogPlot StartedPlot()
    {
        DataLogPlot plot = new DataLogPlot();
        plot.InitializePlot();
        return plot;
    }

    /// <summary>
    /// Reset puts Settings.Default back to its default values, so each test sees a first start
    /// whatever an earlier test applied.
    /// </summary>
    private static DataLogPlot FirstStart()
    {
        Settings.Default.Reset();
        return StartedPlot();
    }

    /// <summary>
    /// Index 0 is the frequency-against-time graph and index 1 the power-against-frequency graph;
    /// tests check both so that each change is seen to reach both.
    /// </summary>
    private static GraphViewControl[] Graphs(DataLogPlot plot)
    {
        return new[] { Field<GraphViewControl>(plot, "GV_FreqTime"), Field<GraphViewControl>(plot, "GV_PowerFreq") };
    }

    private static CheckColorButton ChannelButton(DataLogPlot plot, int channel)
    {
        return Field<CheckColorButton[]>(plot, "channelCheckButtons")[channel];
    }

    private static GraphSampleData Sample(float time, int freq, float power)
    {
        return new GraphSampleData { time = time, freq = freq, power = power };
    }

    [Fact]
    public void FirstStartShowsDefaultChannelsAndSavesThem()
    {
        DataLogPlot plot = FirstStart();

        Control.ControlCollection buttons = Field<Panel>(plot, "panelChannels").Controls;
        Assert.Equal(32, buttons.Count);
        Assert.Equal("Channel 31", buttons[31].Text);
        Assert.Equal(Color.Maroon.ToArgb(), ChannelButton(plot, 31).Color.ToArgb());
        Assert.False(ChannelButton(plot, 31).Checked);
        // Reload rereads the stored settings, so these checks see what the plot saved rather than
        // only what it holds in memory.
        Settings.Default.Reload();
        Assert.Equal(Color.Red.ToArgb().ToString(), Settings.Default.ChannelColorList[0]);
        Assert.Equal("False", Settings.Default.ChannelSelectedList[31]);

        GraphViewControl freqTime = Graphs(plot)[0];
        // The object arrays compare long and float values, so the literals' types must match the
        // properties' types or Equal fails.
        Assert.Equal(new object[] { 0L, 1000L, 5000f, 20000f },
            new object[] { freqTime.LeftXValue, freqTime.XRange, freqTime.MinValue, freqTime.MaxValue });
        Assert.Equal(32, freqTime.channelData.Length);
        Assert.Equal(Color.Red.ToArgb(), Graphs(plot)[1].channelData[0].Color.ToArgb());
    }

    [Fact]
    public void ApplySavesTheChannelsForTheNextStart()
    {
        DataLogPlot plot = FirstStart();
        ChannelButton(plot, 3).Color = Color.Blue;
        ChannelButton(plot, 3).Checked = true;
        // Color and Checked are set from code, which raises no event on CheckColorButton, so the
        // saved values can only come from reading the buttons when Apply is clicked.
        Raise(Field<Button>(plot, "applyButton"), "OnClick", EventArgs.Empty);

        Settings.Default.Reload();
        DataLogPlot next = StartedPlot();
        Assert.Equal(Color.Blue.ToArgb(), ChannelButton(next, 3).Color.ToArgb());
        Assert.True(ChannelButton(next, 3).Checked);
        Assert.False(ChannelButton(next, 4).Checked);
        Assert.All(Graphs(next), graph => Assert.True(graph.channelData[3].Visible));
    }

    [Fact]
    public void SampleReachesBothGraphsAndMarksItsChannelLive()
    {
        DataLogPlot plot = FirstStart();
        // Frequency 0 and channels 32 and -1 are expected to be dropped: no sample is stored and
        // the channel is not marked Live.
        plot.AddSampleDataToPlot(2, Sample(10, 0, 100));
        plot.AddSampleDataToPlot(32, Sample(10, 8000, 100));
        plot.AddSampleDataToPlot(-1, Sample(10, 8000, 100));
        Assert.False(ChannelButton(plot, 2).Live);
        Assert.All(Graphs(plot), graph => Assert.All(graph.channelData, channel => Assert.Empty(channel.Samples)));

        plot.AddSampleDataToPlot(2, Sample(10, 8000, 100));
        Assert.True(ChannelButton(plot, 2).Live);
        Assert.All(Graphs(plot), graph => Assert.Single(graph.channelData[2].Samples));
    }

    [Fact]
    public void LiveGraphScrollsToALateSample()
    {
        DataLogPlot plot = FirstStart();
        // Time 1500 lies past the default window 0..1000, so AddSampleData moves LeftXValue to
        // ceil(1500) - 1000 = 500. The power graph takes x from freq 8000, and a result of 5000
        // follows only if that graph's XRange is 3000.
        plot.AddSampleDataToPlot(0, Sample(1500, 8000, 100));
        Assert.Equal(500L, Graphs(plot)[0].LeftXValue);
        Assert.Equal(5000L, Graphs(plot)[1].LeftXValue);
    }

    [Fact]
    public void ClearDataEmptiesBothGraphsAndClearsLive()
    {
        DataLogPlot plot = FirstStart();
        plot.AddSampleDataToPlot(5, Sample(10, 8000, 100));
        plot.ClearData();
        Assert.False(ChannelButton(plot, 5).Live);
        Assert.All(Graphs(plot), graph => Assert.Empty(graph.channelData[5].Samples));
    }

    [Fact]
    public void ClickOnTheCheckShowsAndHidesTheChannel()
    {
        DataLogPlot plot = FirstStart();
        CheckColorButton button = ChannelButton(plot, 7);
        // x = 8 falls on the check box drawn from 3 to 17, left of the swatch at 19, so the click
        // toggles Checked and raises CheckedHandler instead of opening the colour dialog.
        MouseEventArgs clickOnCheck = new MouseEventArgs(MouseButtons.Left, 1, 8, button.Height / 2, 0);

        Raise(button, "OnMouseClick", clickOnCheck);
        Assert.True(button.Checked);
        Assert.All(Graphs(plot), graph => Assert.True(graph.channelData[7].Visible));
        // A toggle changes visibility at once but is expected not to be saved until Apply.
        Assert.Equal("False", Settings.Default.ChannelSelectedList[7]);

        Raise(button, "OnMouseClick", clickOnCheck);
        Assert.All(Graphs(plot), graph => Assert.False(graph.channelData[7].Visible));
    }

    [Fact]
    public void NewColourReachesBothGraphs()
    {
        DataLogPlot plot = FirstStart();
        CheckColorButton button = ChannelButton(plot, 1);
        button.Color = Color.Blue;
        // Invokes the event's backing delegate directly, because a click on the swatch would open
        // a modal ColorDialog.
        Field<EventHandler>(button, "ClickedHandler")(button, EventArgs.Empty);
        Assert.All(Graphs(plot), graph => Assert.Equal(Color.Blue.ToArgb(), graph.channelData[1].Color.ToArgb()));
    }

    [Fact]
    public void SelectAllShowsEveryChannelThenHidesEveryOne()
    {
        DataLogPlot plot = FirstStart();
        Button selectAll = Field<Button>(plot, "btnSelectedAll");
        bool redrawn = false;

        // The plot is shown in a form so that the graph has a window handle; without one,
        // Invalidate raises no Invalidated event.
        using (Form host = new Form())
        {
            host.Controls.Add(plot);
            host.Show();
            Graphs(plot)[0].Invalidated += delegate { redrawn = true; };
            Raise(selectAll, "OnClick", EventArgs.Empty);
        }
        Assert.True(redrawn);
        Assert.Equal(Color.Lime, selectAll.BackColor);
        Assert.True(ChannelButton(plot, 31).Checked);
        Assert.All(Graphs(plot), graph => Assert.All(graph.channelData, channel => Assert.True(channel.Visible)));

        Raise(selectAll, "OnClick", EventArgs.Empty);
        Assert.Equal(Color.Gray, selectAll.BackColor);
        Assert.False(ChannelButton(plot, 0).Checked);
        Assert.All(Graphs(plot), graph => Assert.All(graph.channelData, channel => Assert.False(channel.Visible)));
    }

    [Fact]
    public void ShowMetricLineTurnsTheCrossHairOnAndOff()
    {
        DataLogPlot plot = FirstStart();
        Button metric = Field<Button>(plot, "btnShowMetricLine");

        Raise(metric, "OnClick", EventArgs.Empty);
        Assert.Equal(Color.Lime, metric.BackColor);
        Assert.All(Graphs(plot), graph => Assert.True(graph.MetricsLine));

        Raise(metric, "OnClick", EventArgs.Empty);
        Assert.Equal(Color.Gray, metric.BackColor);
        Assert.All(Graphs(plot), graph => Assert.False(graph.MetricsLine));
    }

    [Fact]
    public void HelpFormShowsItsPicture()
    {
        using (DatalogHelpForm form = new DatalogHelpForm())
            Assert.Equal(new Size(1197, 672), form.BackgroundImage.Size);
    }

    [Fact]
    public void ChannelsAndTabsFollowTheControlsSize()
    {
        // InitializePlot is not called, so only the layout from construction and resizing is
        // checked.
        DataLogPlot plot = new DataLogPlot();
        plot.Size = new Size(1000, 800);
        Assert.Equal(690, Field<Panel>(plot, "panelChannels").Height);
        Assert.Equal(new Size(850, 795), Field<TabControl>(plot, "tabControl1").Size);
    }
}
