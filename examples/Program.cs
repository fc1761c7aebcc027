using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using MegControls;
using SSD;

/// <summary>
/// The host's part: a form holding a DataLogPlot, fed from a data log file with one sample a
/// line as address,time,freq,power.
/// </summary>
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Form form = new Form();
        form.Text = "DataLogPlot example";
        form.ClientSize = new Size(1000, 700);
        DataLogPlot plot = new DataLogPlot();
        plot.Dock = DockStyle.Fill;
        form.Controls.Add(plot);
        plot.InitializePlot();

        foreach (string line in File.ReadAllLines(args[0]))
        {
            string[] fields = line.Split(',');
            GraphSampleData sample = new GraphSampleData();
            sample.time = float.Parse(fields[1], CultureInfo.InvariantCulture);
            sample.freq = int.Parse(fields[2], CultureInfo.InvariantCulture);
            sample.power = float.Parse(fields[3], CultureInfo.InvariantCulture);
            plot.AddSampleDataToPlot(int.Parse(fields[0], CultureInfo.InvariantCulture), sample);
        }
        Application.Run(form);
    }
}
