/*
 * Drives LapAnalyzerForm and the main window through their private handlers and fields, which
 * Call, Set and Get reach by name through reflection. This way each step follows the same code as
 * a user click. AddLaps writes a ReplayBuilder race and adds its laps. The tests then check which
 * laps are chosen and in what order, the time offsets from synchronization, map clicks and zoom,
 * playback stepping, and two MathUtil helpers. A renamed private member only shows up when a test
 * runs, as a null method or field.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using rF2ReplayOffice.LapAnalyzer;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Util;
using Xunit;

namespace rF2ReplayOffice.Tests
{
    public class LapAnalyzerTest
    {
        /// <summary>
        /// Only instance members are searched, both public and private; static members are not
        /// found.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException on overloads, and exceptions from
        /// the handler arrive wrapped in TargetInvocationException.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Members).Invoke(target, args);
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        /// <summary>
        /// A shown Lap Analyzer that added the laps of the race as the Add button does in the
        /// given mode (1 best lap, 2 each driver's best lap).
        /// </summary>
        public static LapAnalyzerForm AddLaps(string file, int addMode)
        {
            LapAnalyzerForm form = new LapAnalyzerForm();
            form.Show();
            // The file box gets the full path that WriteGzip returns before the Add click.
            Get<System.Windows.Forms.ToolStripComboBox>(form, "cbVcrFile").Text = ReplayBuilder.Race().WriteGzip(file);
            Call(form, "setAddMode", addMode);
            // A null sender and EventArgs.Empty satisfy the handler's (object, EventArgs)
            // signature.
            Call(form, "btAddLaps_ButtonClick", null, EventArgs.Empty);
            return form;
        }

        private static void Synchronize(LapAnalyzerForm form, rF2ReplayLapsWriter.CarSynchronization synchro)
        {
            Call(form, "setSynchroMode", synchro);
            Call(form, "synchronizeLaps");
        }

        [Fact]
        public void AllBestLapsAreAddedWithTheirCarPathsInLapTimeOrder()
        {
            // Fast's best is the 20 to 29 s lap (9 s) and Slow's is the 11 to 22.5 s lap (11.5 s),
            // listed fastest first.
            LapAnalyzerForm form = AddLaps("all_best.Vcr", 2);

            Assert.Equal(new[] { "Fast", "Slow" }, form.displayedLaps.Select(l => l.Driver));
            Assert.Equal(new[] { "9", "11.500" }, form.displayedLaps.Select(l => l.Laptime));
            LapItem fast = form.displayedLaps[0];
            // Fast's lap has samples every 0.5 s from 20 to 28.5 s, 18 in all; the 29 s sample
            // belongs to the next lap.
            Assert.Equal(new[] { 20f, 28.5f }, new[] { fast.locations.First().time, fast.locations.Last().time });
            Assert.Equal(18, fast.locations.Count);
            form.Close();
        }

        [Fact]
        public void BestLapIsTheFastestCompleteLapOfAllDrivers()
        {
            // Fast's 9 s lap wins; ParserTest shows num 1 for the 10 to 20 s lap, so num 2 is the
            // 20 to 29 s lap.
            LapAnalyzerForm form = AddLaps("best.Vcr", 1);

            Assert.Single(form.displayedLaps);
            Assert.Equal(2, form.displayedLaps[0].lap.num);
            form.Close();
        }

        [Fact]
        public void PickedLapsAreSortedAndSynchronizedAtS1AndAtALocation()
        {
            LapAnalyzerForm form = AddLaps("picked.Vcr", 2);
            ReplayContent<IContextData> replay = form.displayedLaps[0].replay;
            // Builds an item for Fast's 10 to 20 s lap (num 1) that shares the loaded replay and
            // header of the lap already shown.
            LapItem second = new LapItem { lap = replay.driverLaps[0][1], driver = replay.drivers[0], vcr = replay.vcrFilename, vcrHeader = replay.header, replay = replay };
            form.collectCarPaths(new System.Collections.Generic.List<LapItem> { second });
            // Adding the same item twice keeps both copies, which the expected 2, 1, 1 shows.
            form.collectCarPaths(new System.Collections.Generic.List<LapItem> { second });

            Assert.Equal(new[] { 2, 1, 1 }, form.displayedLaps.Select(l => l.lap.num));

            // S1 at 5, 3 and 4 s; longest S1 to line 7.5 s
            Synchronize(form, rF2ReplayLapsWriter.CarSynchronization.S1);
            // Each offset is the lap's S1 minus the longest S1: 3 − 5 = −2 and 4 − 5 = −1; the
            // duration is 5 + 7.5 = 12.5.
            Assert.Equal(new[] { 0f, -2f, -1f }, form.displayedLaps.Select(l => l.AddedTimeOffset));
            Assert.Equal(12.5f, Get<float>(form, "replayDuration"));

            // A click on (30, 5), beside every car's S1 point, on a map whose bounds a track
            // widened to x = -50
            Set(form, "minPosX", -50f);
            Set(form, "zoom", 1.0);
            Call(form, "btSynchroLoc_Click", null, EventArgs.Empty);
            // Screen y runs downward from maxPosZ, so z = 5 maps to maxPosZ − 5.
            int x = 80 - Get<int>(form, "offsetX"), y = (int)Get<float>(form, "maxPosZ") - 5 - Get<int>(form, "offsetY");
            Call(form, "pnDrawing_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            // Offsets and duration stay at their S1 values because the clicked point is beside
            // every car's S1 point.
            Assert.Equal(new[] { 0f, -2f, -1f }, form.displayedLaps.Select(l => l.AddedTimeOffset));
            Assert.Equal(12.5f, form.displayedLaps[0].replayDurationSynchroLoc);
            form.Close();
        }

        [Fact]
        public void MainWindowButtonsOpenTheAnalyzers()
        {
            Form1 main = new Form1();
            main.Show();
            // The snapshot lets Except leave only the forms that the two buttons open.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Call(main, "btLapAnalyzer_Click", null, EventArgs.Empty);
            Call(main, "btRaceAnalyzer_Click", null, EventArgs.Empty);

            Form[] opened = Application.OpenForms.Cast<Form>().Except(before).ToArray();
            Assert.Equal(new[] { typeof(LapAnalyzerForm), typeof(RaceAnalyzer.RaceAnalyzer) }, opened.Select(f => f.GetType()));
            // Opened forms are closed, because tests run one at a time on a shared message loop.
            foreach (Form form in opened)
            {
                form.Close();
            }
            main.Close();
        }

        [Fact]
        public void ClickOnACarSelectsItsLapAndZoomInThenOutGivesTheViewBack()
        {
            LapAnalyzerForm form = AddLaps("map.Vcr", 2);
            double zoom = Get<double>(form, "zoom");
            int offsetX = Get<int>(form, "offsetX"), offsetY = Get<int>(form, "offsetY");

            // At time 0 Slow's car stands at the start of its lap, x = 0, z = 10.
            int x = -offsetX + (int)((0 - Get<float>(form, "minPosX")) * zoom);
            // Screen y is (maxPosZ − z) × zoom − offsetY; z = 10 picks Slow, since Fast runs at z
            // = 0.
            int y = -offsetY + (int)((Get<float>(form, "maxPosZ") - 10) * zoom);
            Call(form, "pnDrawing_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            DataGridView table = Get<DataGridView>(form, "tableLaps");
            Assert.Equal(new[] { "Slow" }, table.SelectedRows.Cast<DataGridViewRow>().Select(r => ((LapItem)r.DataBoundItem).Driver));

            // The selection scrolls the view to keep the car visible.
            offsetX = Get<int>(form, "offsetX");
            offsetY = Get<int>(form, "offsetY");
            // After the zoom button, a left click zooms in by 1.25 and a right click zooms back
            // out. The offsets may then differ by a pixel because of integer rounding.
            Call(form, "btZoomView_Click", null, EventArgs.Empty);
            Call(form, "pnDrawing_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Assert.Equal(zoom * 1.25, Get<double>(form, "zoom"), 6);
            Call(form, "pnDrawing_MouseClick", null, new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
            Assert.Equal(zoom, Get<double>(form, "zoom"), 6);
            Assert.InRange(Get<int>(form, "offsetX"), offsetX - 1, offsetX + 1);
            Assert.InRange(Get<int>(form, "offsetY"), offsetY - 1, offsetY + 1);
            form.Close();
        }

        [Fact]
        public void PlayAndRewindStepByTheSpeedAndBeginAndEndJumpToTheEnds()
        {
            LapAnalyzerForm form = AddLaps("playback.Vcr", 2);
            TrackBar trackBar = Get<TrackBar>(form, "trackBar1");
            int start = trackBar.Value;

            // At ×2 speed one timer tick moves the track bar 8 units; the time check shows one
            // unit is 1/100 s.
            Call(form, "x2ToolStripMenuItem_Click", null, EventArgs.Empty);
            Call(form, "btPlay_Click", null, EventArgs.Empty);
            Call(form, "timerAnimation_Tick", null, EventArgs.Empty);
            Assert.Equal(start + 8, trackBar.Value);
            Assert.Equal((start + 8) / 100f, Get<float>(form, "time"), 4);

            // Rewind steps back by the same amount, so a single tick returns to the start.
            Call(form, "btRewind_Click", null, EventArgs.Empty);
            Call(form, "timerAnimation_Tick", null, EventArgs.Empty);
            Assert.Equal(start, trackBar.Value);

            Call(form, "btEnd_Click", null, EventArgs.Empty);
            Assert.Equal(trackBar.Maximum, trackBar.Value);
            // Jumping to the end also stops the animation timer.
            Assert.False(Get<Timer>(form, "timerAnimation").Enabled);
            Call(form, "btBegin_Click", null, EventArgs.Empty);
            Assert.Equal(trackBar.Minimum, trackBar.Value);
            form.Close();
        }

        [Fact]
        public void AnglesInterpolateTheShortWayRound()
        {
            Assert.Equal(1.5, MathUtil.interpolateAngle(1, 2, 0.5), 6);
            // From 3 to −3 rad the short way crosses ±π, a span of 2π − 6; the fraction (π −
            // 3)/(2π − 6) is exactly halfway there, so the result is ±π, hence Abs.
            Assert.Equal(Math.PI, Math.Abs(MathUtil.interpolateAngle(3, -3, (Math.PI - 3) / (2 * Math.PI - 6))), 6);
        }

        [Fact]
        public void DistanceToASegmentStopsAtItsEnds()
        {
            double[] a = { 0, 0 }, b = { 10, 0 };
            // The point (5, 3) lies over the segment, so its distance is the perpendicular 3.
            Assert.Equal(3, MathUtil.LineToPointDistance2D(a, b, new double[] { 5, 3 }, true), 6);
            // The point (14, 3) lies past b, so the distance is to b: √(4² + 3²) = 5.
            Assert.Equal(5, MathUtil.LineToPointDistance2D(a, b, new double[] { 14, 3 }, true), 6);
            // With false, the line is unbounded and the distance is the perpendicular 3 again.
            Assert.Equal(3, MathUtil.LineToPointDistance2D(a, b, new double[] { 14, 3 }, false), 6);
        }
    }
}
