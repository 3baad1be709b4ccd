/*
 * Opens LapGrapher over the two best laps from AddLaps and selects the speed graph through its
 * menu handler. It then reads the plotter's data sources: one per lap, with x in seconds into the
 * lap and y in km/h. It also checks the shared Y range, the lap colour and the axis label, and
 * that hiding a lap deactivates its source.
 */
using GraphLib;
using rF2ReplayOffice.LapAnalyzer;
using Xunit;

namespace rF2ReplayOffice.Tests
{
    public class LapGrapherTest
    {
        [Fact]
        public void PlotsEachLapsSpeedOnOneRangeAndHidesHiddenLaps()
        {
            LapAnalyzerForm form = LapAnalyzerTest.AddLaps("grapher.Vcr", 2);
            LapGrapher chart = new LapGrapher(form.displayedLaps);
            chart.Show();

            LapAnalyzerTest.Call(chart, "mnuSpeedGraphData_Click", null, null);

            PlotterDisplayEx plotter = LapAnalyzerTest.Get<PlotterDisplayEx>(chart, "plotterDisplayEx1");
            Assert.Equal(2, plotter.DataSources.Count);
            DataSource fast = plotter.DataSources[0], slow = plotter.DataSources[1];
            // Fast is built at 36 × 10 = 360 km/h; sample 17 is the 18th and last sample of its
            // lap, at 8.5 s.
            Assert.Equal(new[] { 0f, 360f, 8.5f }, new[] { fast.Samples[0].x, fast.Samples[0].y, fast.Samples[17].x });
            // Slow is built at 36 × 9 = 324 km/h; the encoded speed is rounded, hence the
            // tolerance.
            Assert.Equal(324f, slow.Samples[0].y, 3);
            Assert.Equal(form.displayedLaps[1].Color, slow.GraphColor);
            // The range spans both laps' speeds, 324 to 360, widened by 0.01 on each side.
            Assert.Equal(new[] { 323.99f, 360.01f }, new[] { slow.displayRangeYMin, slow.displayRangeYMax });
            Assert.Equal("324 km/h", slow.YLabel(324));

            form.displayedLaps[1].Visible = false;
            chart.ShowHideLapItem(form.displayedLaps[1]);
            Assert.Equal(new[] { true, false }, new[] { fast.Active, slow.Active });
            chart.Close();
            form.Close();

            // The grid step of a span that is a power of ten is that span.
            Assert.Equal(1000f, Utilities.MostSignificantDigit(1000f));
        }
    }
}
