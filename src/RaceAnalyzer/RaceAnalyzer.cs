/*
 * Opens one race replay, parses it behind a modal progress dialog, and then keeps the drivers
 * list, the events list and the car map in step with the time on a track bar. btOpen_Click checks
 * the path and closes any open replay. The parse then runs on ProgressForm's worker, and
 * showReplay opens the unzipped file and starts the lap reader in the replay's context data. Each
 * setTime asks that reader for the requested time and repaints at once, and RefreshData repaints
 * again from the reader's thread when the laps arrive. Camera switches collect in newClip until
 * Add clip moves it into clips, which btWriteClips_Click hands to rF2ReplayClipWriter on a second
 * progress dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using log4net;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;
using rF2ReplayOffice.Replay.Entity.Event;
using rF2ReplayOffice.Replay.Parser;
using rF2ReplayOffice.Replay.Parser.Event;

namespace rF2ReplayOffice.RaceAnalyzer
{
    /// <summary>
    /// Opens one race, lists its events, and shows at the time chosen on the time bar every
    /// driver's lap and where the cars are. The time bar counts tenths of a second. Clips of the
    /// race can be listed and written into a new replay.
    /// </summary>
    public class RaceAnalyzer : Form
    {
        /// <summary>
        /// Used only by pnMap_Paint, to note a map that could not be drawn.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(RaceAnalyzer));

        /// <summary>
        /// Colours are handed out in the order of driverItems and wrap after eight, so the ninth
        /// driver gets Red again (8 % 8 = 0).
        /// </summary>
        private static readonly Color[] carColors = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Magenta, Color.Teal };

        /// <summary>
        /// Null while no replay is open; handlers that touch it either check this or sit in
        /// controls that closeReplay disables.
        /// </summary>
        private ReplayContent<RaceContent> replay = null;
        /// <summary>
        /// Kept in the same order as lbEvents, so a list box index picks its event directly; both
        /// are filled in showReplay and cleared in closeReplay.
        /// </summary>
        private List<ReplayEvent> listedEvents = new List<ReplayEvent>();
        /// <summary>
        /// Current race time in seconds, always the track bar value divided by ten.
        /// </summary>
        private float time = 0;

        /// <summary>
        /// -1 means not marked yet; btAddClip refuses the clip while the start is negative or the
        /// end is not after it.
        /// </summary>
        private float clipStart = -1;
        private float clipEnd = -1;
        /// <summary>
        /// Collects camera switches until Add clip stores this object and puts a fresh one in its
        /// place.
        /// </summary>
        private Clip newClip = new Clip();
        private List<Clip> clips = new List<Clip>();

        public RaceAnalyzer()
        {
            InitializeComponent();
            // The combo holds the very strings of CameraClip.Types, so a selected type later
            // matches in getTypeIndex.
            cbCameraType.Items.AddRange(CameraClip.Types);
            cbCameraType.SelectedIndex = 0;
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tbVcrFile.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Runs on the progress dialog's worker; e.Argument is the replay set as the dialog's
        /// Argument in btOpen_Click.
        /// </summary>
        private void parseReplayFile(ProgressForm sender, DoWorkEventArgs e)
        {
            ((ReplayContent<RaceContent>)e.Argument).parse(sender, rF2ReplayParser.ParsingType.RACE_ANALYZER, false);
        }

        private void btOpen_Click(object sender, EventArgs e)
        {
            // A path of only spaces counts as empty.
            if ("".Equals(tbVcrFile.Text.Trim()))
            {
                MessageBox.Show("Please provide a VCR file.");
                return;
            }
            if (!File.Exists(tbVcrFile.Text))
            {
                MessageBox.Show("File not found: " + tbVcrFile.Text);
                return;
            }
            // The previous replay is closed before the new one is parsed, so its reader is stopped
            // and its unzipped file is deleted.
            closeReplay();

            ReplayContent<RaceContent> newReplay = new ReplayContent<RaceContent>(tbVcrFile.Text);
            ProgressForm progressForm = new ProgressForm();
            progressForm.DoWork += new ProgressForm.DoWorkEventHandler(parseReplayFile);
            progressForm.Argument = newReplay;
            DialogResult dr = progressForm.ShowDialog();
            // Any result but OK drops the partial parse and deletes the unzipped copy if one was
            // made; only Abort carries an error to show.
            if (dr != DialogResult.OK)
            {
                if (newReplay.vcrUnzippedFilename != null)
                {
                    File.Delete(newReplay.vcrUnzippedFilename);
                }
                if (dr == DialogResult.Abort)
                {
                    MessageBox.Show(progressForm.Result.Error.Message);
                }
                return;
            }
            showReplay(newReplay);
        }

        /// <summary>
        /// Takes a parsed replay: opens its unzipped file for the lap reader, fills the lists and
        /// the time bar, and starts the lap reader at the race start.
        /// </summary>
        internal void showReplay(ReplayContent<RaceContent> newReplay)
        {
            replay = newReplay;
            replay.contextData.fileStream = new FileStream(replay.vcrUnzippedFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            replay.contextData.binaryReader = new BinaryReader(replay.contextData.fileStream);
            // driverItems uses the same id as the drivers map, so the lap reader and pnMap_Paint
            // can find a row from a driver id.
            foreach (Driver driver in replay.drivers.Values)
            {
                DriverItem item = new DriverItem();
                item.driver = driver;
                replay.contextData.driverItems[driver.id] = item;

                ListViewItem row = new ListViewItem(new string[] { item.Name, "" });
                row.Tag = item;
                lvDrivers.Items.Add(row);
                cbCameraDriver.Items.Add(driver);
            }
            // Setting SelectedIndex to 0 on an empty combo would throw, so a replay without
            // drivers leaves it unset.
            if (cbCameraDriver.Items.Count > 0)
            {
                cbCameraDriver.SelectedIndex = 0;
            }
            foreach (ReplayEvent ev in replay.events)
            {
                listedEvents.Add(ev);
                lbEvents.Items.Add(eventText(replay, ev));
            }

            // The bar counts tenths: startET 12.34 gives floor(123.4) = 123 and endET 95.01 gives
            // ceil(950.1) = 951, so the bar covers the whole race; Math.Max keeps Maximum from
            // falling below Minimum.
            trackBar1.Minimum = (int)Math.Floor(replay.header.startET * 10);
            trackBar1.Maximum = Math.Max(trackBar1.Minimum, (int)Math.Ceiling(replay.header.endET * 10));
            trackBar1.Value = trackBar1.Minimum;
            trackBar1.Enabled = true;
            gbClips.Enabled = true;
            Text = "Race Analyzer - " + replay.vcrFilename;

            replay.contextData.startCollector(replay, this);
            // Called directly because setting Value to the value it already holds raises no
            // ValueChanged.
            setTime(trackBar1.Value / 10f);
        }

        /// <summary>
        /// The event's time and its text, with #D# replaced by the name of the event's driver.
        /// </summary>
        private static string eventText(ReplayContent<RaceContent> replay, ReplayEvent ev)
        {
            // Only these four event kinds carry a driver; for any other kind, or an id not in
            // drivers, the #D# marker stays in the text.
            int driverId = -1;
            if (ev.data is PitEvent)
            {
                driverId = ((PitEvent)ev.data).driverId;
            }
            else if (ev.data is DamageEvent)
            {
                driverId = ((DamageEvent)ev.data).driverId;
            }
            else if (ev.data is StopToDriveEvent)
            {
                driverId = ((StopToDriveEvent)ev.data).driverId;
            }
            else if (ev.data is BestlapEvent)
            {
                driverId = ((BestlapEvent)ev.data).driverId;
            }
            string text = ev.data.ToString();
            Driver driver;
            // The drivers map is keyed by byte, so the id is cast after the negative case is ruled
            // out.
            if (driverId >= 0 && replay.drivers.TryGetValue((byte)driverId, out driver))
            {
                text = text.Replace("#D#", driver.name);
            }
            return TimingUtil.timingToString(ev.time, false, true, true) + "  " + text;
        }

        /// <summary>
        /// Stops the worker, closes the unzipped file and deletes it, and empties the lists.
        /// </summary>
        private void closeReplay()
        {
            // Does nothing when no replay is open, so btOpen_Click and form closing can both call
            // it.
            if (replay == null)
            {
                return;
            }
            // Dispose runs first so the reader and its stream are done with the unzipped file
            // before it is deleted.
            replay.contextData.Dispose();
            File.Delete(replay.vcrUnzippedFilename);
            replay = null;

            listedEvents.Clear();
            lbEvents.Items.Clear();
            lvDrivers.Items.Clear();
            cbCameraDriver.Items.Clear();
            // Cameras added but not yet put in a clip are dropped as well.
            newClip = new Clip();
            lbCameras.Items.Clear();
            clips.Clear();
            lbClips.Items.Clear();
            clipStart = -1;
            clipEnd = -1;
            lblClipStart.Text = "-";
            lblClipEnd.Text = "-";
            trackBar1.Enabled = false;
            gbClips.Enabled = false;
            pnMap.Invalidate();
        }

        private void RaceAnalyzer_FormClosing(object sender, FormClosingEventArgs e)
        {
            closeReplay();
        }

        private void setTime(float newTime)
        {
            time = newTime;
            lblTime.Text = TimingUtil.timingToString(time, false, true, true) + " / " + TimingUtil.timingToString(replay.header.endET, false, true, true);
            // The map is repainted at once with what is already loaded; RefreshData repaints again
            // once the reader has the laps for this time.
            replay.contextData.requestTime(time);
            showDrivers();
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            if (replay != null)
            {
                // The bar can change value while no replay is open, and then there is nothing to
                // show.
                setTime(trackBar1.Value / 10f);
            }
        }

        private void lbEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbEvents.SelectedIndex >= 0)
            {
                // An event's time goes to tenths and is clamped to the bar: 37.46 s gives
                // round(374.6) = 375, and an event outside the range goes to the nearer end.
                // Setting Value then runs setTime through ValueChanged.
                int value = (int)Math.Round(listedEvents[lbEvents.SelectedIndex].time * 10);
                trackBar1.Value = Math.Max(trackBar1.Minimum, Math.Min(trackBar1.Maximum, value));
            }
        }

        /// <summary>
        /// Called by LapsReaderThread, on its own thread, once the laps for the requested time are
        /// loaded.
        /// </summary>
        public void RefreshData()
        {
            // On the reader's thread, BeginInvoke queues this method on the window's thread
            // without waiting, so the reader is not held up by painting.
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(RefreshData));
                }
                catch (InvalidOperationException)
                {
                    // The window was closed while the worker was finishing.
                }
                return;
            }
            showDrivers();
        }

        private void showDrivers()
        {
            foreach (ListViewItem row in lvDrivers.Items)
            {
                // A driver whose lap has not been read yet shows an empty message.
                row.SubItems[1].Text = ((DriverItem)row.Tag).Message ?? "";
            }
            pnMap.Invalidate();
        }

        /// <summary>
        /// Draws each driver's loaded lap as a grey line and the car where it is at the current
        /// time, between the two samples around that time or at the nearest one. The replay's bounds
        /// are fitted into the panel, centred, with room for the names: x = left + (posX - minPosX)
        /// * zoom, y = top + (maxPosZ - posZ) * zoom.
        /// </summary>
        private void pnMap_Paint(object sender, PaintEventArgs e)
        {
            if (replay == null)
            {
                return;
            }
            try
            {
                Graphics g = e.Graphics;
                int margin = 60;
                // Both spans are fitted into the panel less 60 px on each side, and the smaller
                // scale wins. Panel 800 x 600 with spans of 1000 (X) and 500 (Z): min(680/1000,
                // 480/500) = 0.68, so left = (800 - 680) / 2 = 60 and top = (600 - 340) / 2 = 130.
                float zoom = Math.Min((pnMap.Width - 2 * margin) / (replay.maxPosX - replay.minPosX), (pnMap.Height - 2 * margin) / (replay.maxPosZ - replay.minPosZ));
                float left = (pnMap.Width - (replay.maxPosX - replay.minPosX) * zoom) / 2;
                float top = (pnMap.Height - (replay.maxPosZ - replay.minPosZ) * zoom) / 2;
                int colorIndex = 0;
                foreach (DriverItem item in replay.contextData.driverItems.Values)
                {
                    // The colour index rises even for drivers skipped below, so one driver's
                    // colour does not depend on which others are drawn.
                    Color color = carColors[colorIndex++ % carColors.Length];
                    DriverLapLocations lapLocations;
                    if (!replay.contextData.driverLapLocations.TryGetValue(item.driver.id, out lapLocations))
                    {
                        continue;
                    }
                    // The copy gives one snapshot to draw from, while the reader may be changing
                    // the list.
                    DriverLocation[] locations = lapLocations.locations.ToArray();
                    // Drivers with no loaded lap are skipped, and so is a driver from the time it
                    // reaches the garage; onGarageAt of -1 means it never does.
                    if (locations.Length == 0 || (item.driver.onGarageAt != -1 && time >= item.driver.onGarageAt))
                    {
                        continue;
                    }
                    PointF[] path = new PointF[locations.Length];
                    for (int i = 0; i < locations.Length; i++)
                    {
                        // Z is flipped, so the largest posZ lands at the top of the panel.
                        path[i] = new PointF(left + (locations[i].posX - replay.minPosX) * zoom, top + (replay.maxPosZ - locations[i].posZ) * zoom);
                    }
                    if (path.Length > 1)
                    {
                        g.DrawLines(Pens.LightGray, path);
                    }

                    // Before the first sample the car sits at the first point, and after the last
                    // sample at the last point. Between them it moves in a straight line: samples
                    // at 10.0 and 10.5 with time 10.2 give part = 0.2 / 0.5 = 0.4, so the car is
                    // 40% along that segment.
                    PointF car = path[0];
                    if (time >= locations[locations.Length - 1].time)
                    {
                        car = path[path.Length - 1];
                    }
                    for (int i = 1; i < locations.Length; i++)
                    {
                        if (locations[i - 1].time <= time && time <= locations[i].time)
                        {
                            float part = (time - locations[i - 1].time) / (locations[i].time - locations[i - 1].time);
                            car = new PointF(path[i - 1].X + part * (path[i].X - path[i - 1].X), path[i - 1].Y + part * (path[i].Y - path[i - 1].Y));
                            break;
                        }
                    }
                    using (SolidBrush brush = new SolidBrush(color))
                    {
                        g.FillEllipse(brush, car.X - 5, car.Y - 5, 10, 10);
                        // The name is written 7 px to the right of the 10 px dot.
                        g.DrawString(item.Name, Font, brush, car.X + 7, car.Y - 7);
                    }
                }
            }
            catch (Exception ex)
            {
                // The worker may change a lap's locations while they are drawn; the next refresh
                // draws them again.
                log.Debug("Map not drawn", ex);
            }
        }

        private void pnMap_Resize(object sender, EventArgs e)
        {
            pnMap.Invalidate();
        }

        private void btClipStart_Click(object sender, EventArgs e)
        {
            // The marks just take the current time; their order is checked only when the clip is
            // added.
            clipStart = time;
            lblClipStart.Text = TimingUtil.timingToString(clipStart, false, true, true);
        }

        private void btClipEnd_Click(object sender, EventArgs e)
        {
            clipEnd = time;
            lblClipEnd.Text = TimingUtil.timingToString(clipEnd, false, true, true);
        }

        private void btAddCamera_Click(object sender, EventArgs e)
        {
            CameraClip camera = new CameraClip();
            // The camera takes the current time whether or not it lies between the marks;
            // btAddClip checks only the start and end.
            camera.et = time;
            camera.Driver = (Driver)cbCameraDriver.SelectedItem;
            camera.Type = (string)cbCameraType.SelectedItem;
            camera.Spectator = chkSpectator.Checked;
            camera.FreeLook = chkFreeLook.Checked;
            newClip.cameras.Add(camera);
            lbCameras.Items.Add(camera);
        }

        private void btAddClip_Click(object sender, EventArgs e)
        {
            // Equal marks such as 120.5 and 120.5 are refused, because the end must be strictly
            // later.
            if (clipStart < 0 || clipEnd <= clipStart)
            {
                MessageBox.Show("Mark the clip's start, then its end after it, on the time bar.");
                return;
            }
            newClip.Title = tbClipTitle.Text;
            newClip.startAt = clipStart;
            newClip.endAt = clipEnd;
            // The stored clip is this same object; replacing newClip just below keeps later
            // cameras out of it.
            clips.Add(newClip);
            lbClips.Items.Add(newClip);

            newClip = new Clip();
            lbCameras.Items.Clear();
            tbClipTitle.Text = "";
            clipStart = -1;
            clipEnd = -1;
            lblClipStart.Text = "-";
            lblClipEnd.Text = "-";
        }

        private void btRemoveClip_Click(object sender, EventArgs e)
        {
            int index = lbClips.SelectedIndex;
            if (index >= 0)
            {
                // clips and lbClips are kept in the same order, so one index removes the same clip
                // from both.
                clips.RemoveAt(index);
                lbClips.Items.RemoveAt(index);
            }
        }

        private void writeClips(ProgressForm sender, DoWorkEventArgs e)
        {
            // Runs on the worker and reads the form's replay and clips fields; the modal dialog
            // keeps the window from changing them meanwhile.
            rF2ReplayClipWriter.write(sender, (string)e.Argument, replay, clips);
        }

        private void btWriteClips_Click(object sender, EventArgs e)
        {
            if (clips.Count == 0)
            {
                MessageBox.Show("Add a clip first.");
                return;
            }
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ProgressForm progressForm = new ProgressForm();
            progressForm.DoWork += new ProgressForm.DoWorkEventHandler(writeClips);
            progressForm.Argument = saveFileDialog1.FileName;
            DialogResult dr = progressForm.ShowDialog();
            // Abort means the writer failed; a cancelled write shows no message.
            if (dr == DialogResult.Abort)
            {
                MessageBox.Show(progressForm.Result.Error.Message);
            }
            else if (dr == DialogResult.OK)
            {
                MessageBox.Show("Clips written to " + saveFileDialog1.FileName);
            }
        }

        private Panel pnTop;
        private Label lblFile;
        private TextBox tbVcrFile;
        private Button btBrowse;
        private Button btOpen;
        private Panel pnLeft;
        private ListView lvDrivers;
        private ColumnHeader colName;
        private ColumnHeader colMessage;
        private ListBox lbEvents;
        private Panel pnTime;
        private TrackBar trackBar1;
        private Label lblTime;
        private Panel pnMap;
        private GroupBox gbClips;
        private Button btClipStart;
        private Label lblClipStart;
        private Button btClipEnd;
        private Label lblClipEnd;
        private Label lblClipTitle;
        private TextBox tbClipTitle;
        private ComboBox cbCameraDriver;
        private ComboBox cbCameraType;
        private CheckBox chkSpectator;
        private CheckBox chkFreeLook;
        private Button btAddCamera;
        private ListBox lbCameras;
        private Button btAddClip;
        private ListBox lbClips;
        private Button btRemoveClip;
        private Button btWriteClips;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;

        /// <summary>
        /// pnMap is added to Controls first and so is docked last, which lets its Fill take only
        /// the space left by the top, bottom, left and right panels.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnTop = new System.Windows.Forms.Panel();
            this.lblFile = new System.Windows.Forms.Label();
            this.tbVcrFile = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.btOpen = new System.Windows.Forms.Button();
            this.pnLeft = new System.Windows.Forms.Panel();
            this.lvDrivers = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colMessage = new System.Windows.Forms.ColumnHeader();
            this.lbEvents = new System.Windows.Forms.ListBox();
            this.pnTime = new System.Windows.Forms.Panel();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.lblTime = new System.Windows.Forms.Label();
            this.pnMap = new System.Windows.Forms.Panel();
            this.gbClips = new System.Windows.Forms.GroupBox();
            this.btClipStart = new System.Windows.Forms.Button();
            this.lblClipStart = new System.Windows.Forms.Label();
            this.btClipEnd = new System.Windows.Forms.Button();
            this.lblClipEnd = new System.Windows.Forms.Label();
            this.lblClipTitle = new System.Windows.Forms.Label();
            this.tbClipTitle = new System.Windows.Forms.TextBox();
            this.cbCameraDriver = new System.Windows.Forms.ComboBox();
            this.cbCameraType = new System.Windows.Forms.ComboBox();
            this.chkSpectator = new System.Windows.Forms.CheckBox();
            this.chkFreeLook = new System.Windows.Forms.CheckBox();
            this.btAddCamera = new System.Windows.Forms.Button();
            this.lbCameras = new System.Windows.Forms.ListBox();
            this.btAddClip = new System.Windows.Forms.Button();
            this.lbClips = new System.Windows.Forms.ListBox();
            this.btRemoveClip = new System.Windows.Forms.Button();
            this.btWriteClips = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.pnTop.SuspendLayout();
            this.pnLeft.SuspendLayout();
            this.pnTime.SuspendLayout();
            this.gbClips.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnTop
            // 
            this.pnTop.Controls.Add(this.lblFile);
            this.pnTop.Controls.Add(this.tbVcrFile);
            this.pnTop.Controls.Add(this.btBrowse);
            this.pnTop.Controls.Add(this.btOpen);
            this.pnTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnTop.Name = "pnTop";
            this.pnTop.Size = new System.Drawing.Size(1100, 34);
            // 
            // lblFile
            // 
            this.lblFile.Location = new System.Drawing.Point(8, 10);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(60, 16);
            this.lblFile.Text = "Replay:";
            // 
            // tbVcrFile
            // 
            this.tbVcrFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVcrFile.Location = new System.Drawing.Point(70, 7);
            this.tbVcrFile.Name = "tbVcrFile";
            this.tbVcrFile.Size = new System.Drawing.Size(858, 20);
            // 
            // btBrowse
            // 
            this.btBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBrowse.Location = new System.Drawing.Point(936, 5);
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size(75, 23);
            this.btBrowse.Text = "Browse...";
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // btOpen
            // 
            this.btOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btOpen.Location = new System.Drawing.Point(1017, 5);
            this.btOpen.Name = "btOpen";
            this.btOpen.Size = new System.Drawing.Size(75, 23);
            this.btOpen.Text = "Open";
            this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
            // 
            // pnLeft
            // 
            this.pnLeft.Controls.Add(this.lbEvents);
            this.pnLeft.Controls.Add(this.lvDrivers);
            this.pnLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnLeft.Name = "pnLeft";
            this.pnLeft.Size = new System.Drawing.Size(340, 600);
            // 
            // lvDrivers
            // 
            this.lvDrivers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colMessage});
            this.lvDrivers.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvDrivers.FullRowSelect = true;
            this.lvDrivers.Name = "lvDrivers";
            this.lvDrivers.Size = new System.Drawing.Size(340, 160);
            this.lvDrivers.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 140;
            // 
            // colMessage
            // 
            this.colMessage.Text = "Message";
            this.colMessage.Width = 180;
            // 
            // lbEvents
            // 
            this.lbEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbEvents.IntegralHeight = false;
            this.lbEvents.Name = "lbEvents";
            this.lbEvents.SelectedIndexChanged += new System.EventHandler(this.lbEvents_SelectedIndexChanged);
            // 
            // pnTime
            // 
            this.pnTime.Controls.Add(this.trackBar1);
            this.pnTime.Controls.Add(this.lblTime);
            this.pnTime.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnTime.Name = "pnTime";
            this.pnTime.Size = new System.Drawing.Size(1100, 45);
            // 
            // trackBar1
            // 
            this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBar1.Enabled = false;
            this.trackBar1.LargeChange = 100;
            this.trackBar1.Maximum = 0;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // lblTime
            // 
            this.lblTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(180, 45);
            this.lblTime.Text = "0:00:00.000 / 0:00:00.000";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnMap
            // 
            this.pnMap.BackColor = System.Drawing.Color.White;
            this.pnMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnMap.Name = "pnMap";
            this.pnMap.Paint += new System.Windows.Forms.PaintEventHandler(this.pnMap_Paint);
            this.pnMap.Resize += new System.EventHandler(this.pnMap_Resize);
            // 
            // gbClips
            // 
            this.gbClips.Controls.Add(this.btClipStart);
            this.gbClips.Controls.Add(this.lblClipStart);
            this.gbClips.Controls.Add(this.btClipEnd);
            this.gbClips.Controls.Add(this.lblClipEnd);
            this.gbClips.Controls.Add(this.lblClipTitle);
            this.gbClips.Controls.Add(this.tbClipTitle);
            this.gbClips.Controls.Add(this.cbCameraDriver);
            this.gbClips.Controls.Add(this.cbCameraType);
            this.gbClips.Controls.Add(this.chkSpectator);
            this.gbClips.Controls.Add(this.chkFreeLook);
            this.gbClips.Controls.Add(this.btAddCamera);
            this.gbClips.Controls.Add(this.lbCameras);
            this.gbClips.Controls.Add(this.btAddClip);
            this.gbClips.Controls.Add(this.lbClips);
            this.gbClips.Controls.Add(this.btRemoveClip);
            this.gbClips.Controls.Add(this.btWriteClips);
            this.gbClips.Dock = System.Windows.Forms.DockStyle.Right;
            this.gbClips.Enabled = false;
            this.gbClips.Name = "gbClips";
            this.gbClips.Size = new System.Drawing.Size(300, 600);
            this.gbClips.Text = "Clips";
            // 
            // btClipStart
            // 
            this.btClipStart.Location = new System.Drawing.Point(10, 20);
            this.btClipStart.Name = "btClipStart";
            this.btClipStart.Size = new System.Drawing.Size(120, 23);
            this.btClipStart.Text = "Start at time";
            this.btClipStart.Click += new System.EventHandler(this.btClipStart_Click);
            // 
            // lblClipStart
            // 
            this.lblClipStart.Location = new System.Drawing.Point(140, 25);
            this.lblClipStart.Name = "lblClipStart";
            this.lblClipStart.Size = new System.Drawing.Size(150, 16);
            this.lblClipStart.Text = "-";
            // 
            // btClipEnd
            // 
            this.btClipEnd.Location = new System.Drawing.Point(10, 49);
            this.btClipEnd.Name = "btClipEnd";
            this.btClipEnd.Size = new System.Drawing.Size(120, 23);
            this.btClipEnd.Text = "End at time";
            this.btClipEnd.Click += new System.EventHandler(this.btClipEnd_Click);
            // 
            // lblClipEnd
            // 
            this.lblClipEnd.Location = new System.Drawing.Point(140, 54);
            this.lblClipEnd.Name = "lblClipEnd";
            this.lblClipEnd.Size = new System.Drawing.Size(150, 16);
            this.lblClipEnd.Text = "-";
            // 
            // lblClipTitle
            // 
            this.lblClipTitle.Location = new System.Drawing.Point(10, 83);
            this.lblClipTitle.Name = "lblClipTitle";
            this.lblClipTitle.Size = new System.Drawing.Size(40, 16);
            this.lblClipTitle.Text = "Title:";
            // 
            // tbClipTitle
            // 
            this.tbClipTitle.Location = new System.Drawing.Point(55, 80);
            this.tbClipTitle.Name = "tbClipTitle";
            this.tbClipTitle.Size = new System.Drawing.Size(235, 20);
            // 
            // cbCameraDriver
            // 
            this.cbCameraDriver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCameraDriver.Location = new System.Drawing.Point(10, 110);
            this.cbCameraDriver.Name = "cbCameraDriver";
            this.cbCameraDriver.Size = new System.Drawing.Size(150, 21);
            // 
            // cbCameraType
            // 
            this.cbCameraType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCameraType.Location = new System.Drawing.Point(170, 110);
            this.cbCameraType.Name = "cbCameraType";
            this.cbCameraType.Size = new System.Drawing.Size(120, 21);
            // 
            // chkSpectator
            // 
            this.chkSpectator.Location = new System.Drawing.Point(10, 138);
            this.chkSpectator.Name = "chkSpectator";
            this.chkSpectator.Size = new System.Drawing.Size(80, 20);
            this.chkSpectator.Text = "Spectator";
            // 
            // chkFreeLook
            // 
            this.chkFreeLook.Location = new System.Drawing.Point(95, 138);
            this.chkFreeLook.Name = "chkFreeLook";
            this.chkFreeLook.Size = new System.Drawing.Size(80, 20);
            this.chkFreeLook.Text = "FreeLook";
            // 
            // btAddCamera
            // 
            this.btAddCamera.Location = new System.Drawing.Point(180, 136);
            this.btAddCamera.Name = "btAddCamera";
            this.btAddCamera.Size = new System.Drawing.Size(110, 23);
            this.btAddCamera.Text = "Camera at time";
            this.btAddCamera.Click += new System.EventHandler(this.btAddCamera_Click);
            // 
            // lbCameras
            // 
            this.lbCameras.IntegralHeight = false;
            this.lbCameras.Location = new System.Drawing.Point(10, 165);
            this.lbCameras.Name = "lbCameras";
            this.lbCameras.Size = new System.Drawing.Size(280, 80);
            // 
            // btAddClip
            // 
            this.btAddClip.Location = new System.Drawing.Point(10, 251);
            this.btAddClip.Name = "btAddClip";
            this.btAddClip.Size = new System.Drawing.Size(120, 23);
            this.btAddClip.Text = "Add clip";
            this.btAddClip.Click += new System.EventHandler(this.btAddClip_Click);
            // 
            // lbClips
            // 
            this.lbClips.IntegralHeight = false;
            this.lbClips.Location = new System.Drawing.Point(10, 285);
            this.lbClips.Name = "lbClips";
            this.lbClips.Size = new System.Drawing.Size(280, 150);
            // 
            // btRemoveClip
            // 
            this.btRemoveClip.Location = new System.Drawing.Point(10, 441);
            this.btRemoveClip.Name = "btRemoveClip";
            this.btRemoveClip.Size = new System.Drawing.Size(120, 23);
            this.btRemoveClip.Text = "Remove clip";
            this.btRemoveClip.Click += new System.EventHandler(this.btRemoveClip_Click);
            // 
            // btWriteClips
            // 
            this.btWriteClips.Location = new System.Drawing.Point(170, 441);
            this.btWriteClips.Name = "btWriteClips";
            this.btWriteClips.Size = new System.Drawing.Size(120, 23);
            this.btWriteClips.Text = "Write clips...";
            this.btWriteClips.Click += new System.EventHandler(this.btWriteClips_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Replay file|*.Vcr";
            this.openFileDialog1.Title = "Choose a replay file";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "Vcr";
            this.saveFileDialog1.Filter = "Replay file|*.Vcr";
            // 
            // RaceAnalyzer
            // 
            this.ClientSize = new System.Drawing.Size(1100, 720);
            this.Controls.Add(this.pnMap);
            this.Controls.Add(this.gbClips);
            this.Controls.Add(this.pnLeft);
            this.Controls.Add(this.pnTime);
            this.Controls.Add(this.pnTop);
            this.Name = "RaceAnalyzer";
            this.Text = "Race Analyzer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RaceAnalyzer_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.pnTop.ResumeLayout(false);
            this.pnTop.PerformLayout();
            this.pnLeft.ResumeLayout(false);
            this.pnTime.ResumeLayout(false);
            this.gbClips.ResumeLayout(false);
            this.gbClips.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
