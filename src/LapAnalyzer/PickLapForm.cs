/*
 * Fills the list with one row per usable lap and keeps the driver id and Lap in each row's Tag. On
 * Add or a double-click, the selected rows become LapItems tied to the same replay. The form then
 * closes itself and passes those items to collectCarPaths of the owning LapAnalyzerForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Entity;

namespace rF2ReplayOffice.LapAnalyzer
{
    /// <summary>
    /// Lists the laps of a replay (of one driver, or of all when driver is null) and hands the
    /// chosen ones to the Lap Analyzer. Only complete laps with a start slice can be read from their start.
    /// </summary>
    public class PickLapForm : Form
    {
        private ReplayContent<IContextData> replay;
        private LapAnalyzerForm form;

        public PickLapForm(Driver driver, ReplayContent<IContextData> replay, LapAnalyzerForm form)
        {
            InitializeComponent();
            this.replay = replay;
            this.form = form;
            foreach (KeyValuePair<byte, List<Lap>> lapsByDriver in replay.driverLaps)
            {
                // && binds tighter than ||, so a lap set is skipped when its driver id has no
                // entry in drivers, or when a driver filter is given and the id differs.
                if (!replay.drivers.ContainsKey(lapsByDriver.Key) || driver != null && driver.id != lapsByDriver.Key)
                {
                    continue;
                }
                foreach (Lap lap in lapsByDriver.Value)
                {
                    // A negative value marks the field as absent, so laps without a start slice
                    // position or without a final time are not listed.
                    if (lap.startSlicePosInFile < 0 || lap.S3 < 0)
                    {
                        continue;
                    }
                    ListViewItem item = new ListViewItem(new string[] {
                        replay.drivers[lapsByDriver.Key].name,
                        (lap.num + 1).ToString(),
                        TimingUtil.timingToString(lap.S1),
                        TimingUtil.timingToString(lap.S2 - lap.S1),
                        TimingUtil.timingToString(lap.S3 - lap.S2),
                        TimingUtil.timingToString(lap.S3) });
                    // The Tag keeps the driver id rather than the name, so btOk_Click can look the
                    // Driver up again in replay.drivers.
                    item.Tag = new KeyValuePair<byte, Lap>(lapsByDriver.Key, lap);
                    lvLaps.Items.Add(item);
                }
            }
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            List<LapItem> lapItems = new List<LapItem>();
            foreach (ListViewItem item in lvLaps.SelectedItems)
            {
                KeyValuePair<byte, Lap> driverLap = (KeyValuePair<byte, Lap>)item.Tag;
                LapItem lapItem = new LapItem();
                lapItem.lap = driverLap.Value;
                lapItem.driver = replay.drivers[driverLap.Key];
                lapItem.vcr = replay.vcrFilename;
                lapItem.vcrHeader = replay.header;
                lapItem.replay = replay;
                lapItems.Add(lapItem);
            }
            // The picker closes before the paths are collected, and nothing is handed on when no
            // row was selected.
            Close();
            if (lapItems.Count > 0)
            {
                form.collectCarPaths(lapItems);
            }
        }

        private ListView lvLaps;
        private Button btOk;
        private Button btCancel;

        private void InitializeComponent()
        {
            this.lvLaps = new System.Windows.Forms.ListView();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvLaps
            // 
            this.lvLaps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvLaps.Columns.Add("Driver", 140);
            this.lvLaps.Columns.Add("Lap", 40);
            this.lvLaps.Columns.Add("S1", 70);
            this.lvLaps.Columns.Add("S2", 70);
            this.lvLaps.Columns.Add("S3", 70);
            this.lvLaps.Columns.Add("Lap time", 80);
            this.lvLaps.FullRowSelect = true;
            this.lvLaps.HideSelection = false;
            this.lvLaps.Location = new System.Drawing.Point(12, 12);
            this.lvLaps.Name = "lvLaps";
            this.lvLaps.Size = new System.Drawing.Size(500, 300);
            this.lvLaps.View = System.Windows.Forms.View.Details;
            this.lvLaps.DoubleClick += new System.EventHandler(this.btOk_Click);
            // 
            // btOk
            // 
            this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOk.Location = new System.Drawing.Point(356, 322);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.Text = "Add";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(437, 322);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.Text = "Cancel";
            // 
            // PickLapForm
            // 
            this.AcceptButton = this.btOk;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(524, 357);
            this.Controls.Add(this.lvLaps);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.btCancel);
            this.Name = "PickLapForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pick lap(s)";
            this.ResumeLayout(false);
        }
    }
}
