/*
 * Lets the user compare laps from replay (VCR) files on one map. Clicking add parses a replay
 * through a ProgressForm. It widens the form-wide world bounds, builds LapItems, reads each lap's
 * car path from the unzipped replay, and inserts the items into the grid-bound displayedLaps list
 * ordered by S3. synchronizeLaps then gives every lap a time offset so all laps line up at a
 * chosen point, and sets the range of the slider. Painting, selection and auto-panning all map
 * world X/Z to pixels the same way: -offsetX + (x - minPosX) * zoom and -offsetY + (maxPosZ - z) *
 * zoom. The slider time drives the car markers and the chart windows owned by graphControler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using rF2ReplayOffice.Replay;
using rF2ReplayOffice.Replay.Parser;
using rF2ReplayOffice.Tracks;
using rF2ReplayOffice.Util;
using rF2ReplayOffice.Properties;

namespace rF2ReplayOffice.LapAnalyzer
{
	/// <summary>
	/// Every field below is shared state between the paint handler, the mouse handlers, the slider
	/// and synchronizeLaps, so a change to one mapping or time rule must be mirrored in all of
	/// them.
	/// </summary>
	public class LapAnalyzerForm : Form
	{
		/// <summary>
		/// Stays null until btLoadTrack_Click parses a track successfully; while null, PaintTrack
		/// only clears the background.
		/// </summary>
		private Track loadedTrack;
		/// <summary>
		/// Last mouse position. It is the drag anchor in Span mode and the zoom pivot for the wheel
		/// and for zoom clicks.
		/// </summary>
		int mouseStartX;
		int mouseStartY;
		/// <summary>
		/// Created with this form as owner; it is told about slider time, lap colour and visibility
		/// changes, and is closed when the form closes.
		/// </summary>
		GraphControler graphControler;


		/// <summary>
		/// Used only by ApplicationIsActivated, to compare the system foreground window with this
		/// form's handle.
		/// </summary>
		[DllImport("User32.dll")]
		private static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

		/// <summary>
		/// InitializeComponent must run first so the controls exist before the add mode, synchro
		/// mode and bindings are applied. The wheel handler is attached here rather than in
		/// InitializeComponent.
		/// </summary>
		public LapAnalyzerForm()
		{
			InitializeComponent();
			// Built after InitializeComponent because it receives the fully built form.
			graphControler = new GraphControler( this); 
			setAddMode(0);
			setSynchroMode(rF2ReplayLapsWriter.CarSynchronization.Start);
			pnDrawing.MouseWheel += new MouseEventHandler(pnDrawing_MouseWheel);


			// speedMultiplier is still 1 here, so the button shows "x1" in place of the designer
			// text.
			btTimeMultiplier.Text = "x" + speedMultiplier;
			time = 0;
			// The slider stays at 0..0 until synchronizeLaps sets Maximum from replayDuration.
			trackBar1.Value = 0;
			trackBar1.Maximum = 0;
			timeEndLabel = TimingUtil.timingToString( 0, false, true, false);
			updateTimeLabel();

			// With auto-generation off, only the designer columns appear; each binds to a LapItem
			// property through its DataPropertyName.
			tableLaps.AutoGenerateColumns = false;
			// Binding the BindingList means every Insert, Add and Remove on displayedLaps shows up
			// in the grid without a manual refresh.
			tableLaps.DataSource = displayedLaps;
			splitContainer2.Panel1Collapsed = true;
			// Starts in Select mouse mode, with the matching cursor and tip text.
			btSelectView_Click(null, null);
		}

		/// <summary>
		/// Only stores the mode and swaps the dropdown icon; offsets and the slider range change
		/// only when synchronizeLaps runs afterwards, as every menu handler does.
		/// </summary>
		private void setSynchroMode(rF2ReplayLapsWriter.CarSynchronization synchro)
		{
			this.synchro = synchro;
			if (synchro == rF2ReplayLapsWriter.CarSynchronization.Start)
			{
				cbSynchroMode.Image = Resources.synchro_start;
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.S1)
			{
				cbSynchroMode.Image = Resources.synchro_s1;
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.S2)
			{
				cbSynchroMode.Image = Resources.synchro_s2;
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.S3)
			{
				cbSynchroMode.Image = Resources.synchro_s3;
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.Location)
			{
				cbSynchroMode.Image = Resources.synchro_at;
			}
		}

		/// <summary>
		/// Shows "current / end", where the end text is cached in timeEndLabel by synchronizeLaps.
		/// </summary>
		private void updateTimeLabel()
		{
			lbTimeLabel.Text = TimingUtil.timingToString(time, false, true, false) + " / " + timeEndLabel;
		}

		/// <summary>
		/// Zooms around the cursor. beforeOffset is the cursor's position in the unscrolled zoomed
		/// image; scaling it and moving the offset by the difference keeps the same world point
		/// under the cursor. For example, offsetX 100, e.X 200 and factor 1.12 give before 300 and
		/// after 336, so offsetX becomes 136, and -136 + 336 = 200.
		/// </summary>
		private void pnDrawing_MouseWheel(object sender, MouseEventArgs e)
		{
			if (displayedLaps.Count > 0)
			{
				int deltaValue = e.Delta;
				if (deltaValue == 0)
				{
					return;
				}
				mouseStartX = e.X;
				mouseStartY = e.Y;
				int beforeOffsetX = offsetX + mouseStartX;
				int beforeOffsetY = offsetY + mouseStartY;
				float zoomFactor = 1.0f;
				if (deltaValue > 0)
				{
					// A delta of 120 gives 1.12. The reciprocal used below gives 1/1.12 for -120,
					// so one notch up followed by one notch down restores the zoom exactly.
					zoomFactor = 1.0f + deltaValue * 0.001f;
				}
				else if (deltaValue < 0)
				{
					zoomFactor = 1.0f / (1.0f - deltaValue * 0.001f);
				}

				zoom *= zoomFactor;

				// The int casts truncate, so repeated wheel zooms can let the pivot drift by a
				// pixel.
				int afterOffsetX = (int)(beforeOffsetX * zoomFactor);
				int afterOffsetY = (int)(beforeOffsetY * zoomFactor);

				offsetX += afterOffsetX - beforeOffsetX;
				offsetY += afterOffsetY - beforeOffsetY;

				pnDrawing.Invalidate();
			}
		}

		private void btFitView_Click(object sender, EventArgs e)
		{
			reinitZoomToFitView();
			pnDrawing.Invalidate();
		}

		/// <summary>
		/// 0 picks one lap by hand, 1 adds the best complete lap of the replay, and 2 adds each
		/// driver's best complete lap. The matching menu item's icon and text are copied onto the
		/// split button, so a plain button click repeats the last choice.
		/// </summary>
		private void setAddMode(int newMode)
		{
			addMode = newMode;
			if (addMode == 0)
			{
				btAddLaps.Image = mnuAddLap.Image;
				btAddLaps.Text = mnuAddLap.Text;
			}
			else if (addMode == 1)
			{
				btAddLaps.Image = mnuAddBestLap.Image;
				btAddLaps.Text = mnuAddBestLap.Text;
			}
			else if (addMode == 2)
			{
				btAddLaps.Image = mnuAddAllBestLaps.Image;
				btAddLaps.Text = mnuAddAllBestLaps.Text;
			}
		}

		private void cbVcrFile_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is the designer's "Browse..." entry. A chosen path is added to the list only
			// once and becomes the combo text that btAddLaps_ButtonClick reads.
			if (cbVcrFile.SelectedIndex == 0)
			{
				DialogResult dr = openFileDialog1.ShowDialog();
				if (dr == DialogResult.OK)
				{
					if (!cbVcrFile.Items.Contains(openFileDialog1.FileName))
					{
						cbVcrFile.Items.Add(openFileDialog1.FileName);
					}
					cbVcrFile.Text = openFileDialog1.FileName;
				}
			}
		}

		/// <summary>
		/// Stretches the file combo box over whatever width the other toolbar items leave, keeping
		/// 15 px in reserve. The width never goes below 0, and the dropdown list is never narrower
		/// than 400 px.
		/// </summary>
		private void toolStrip1_Layout(object sender, LayoutEventArgs e)
		{
			int availableSpace = toolStripContainer1.Size.Width - 15;

			foreach (ToolStripItem item in toolStrip1.Items)
			{
				if (item != cbVcrFile)
				{
					availableSpace -= item.Width;
					availableSpace -= item.Margin.Horizontal;
				}
			}


			cbVcrFile.Width = Math.Max(0, availableSpace - cbVcrFile.Margin.Horizontal);
			cbVcrFile.DropDownWidth = Math.Max(400, cbVcrFile.Width);
		}

		private void toolStripContainer1_TopToolStripPanel_Resize(object sender, EventArgs e)
		{
			toolStrip1_Layout(null, null);
		}

		/// <summary>
		/// The only replay kept parsed. collectLocationLapsTask reads its unzipped file, and that
		/// file is deleted when another replay is parsed or when the form closes.
		/// </summary>
		private ReplayContent<IContextData> lastReplayParsed = null;
		/// <summary>
		/// Progress worker for parsing. It deletes the previous unzipped file and clears
		/// lastReplayParsed before parsing, so a failed or cancelled parse leaves no parsed replay
		/// and the next add parses again.
		/// </summary>
		private void parseReplayFile(ProgressForm sender, DoWorkEventArgs e)
		{
			if (lastReplayParsed != null)
			{
				File.Delete(lastReplayParsed.vcrUnzippedFilename);
				lastReplayParsed = null;
			}
			ReplayContent<IContextData> replay = (ReplayContent<IContextData>)e.Argument;

			replay.parse(sender, rF2ReplayParser.ParsingType.LAP_ANALYZER, false);
		}

		/// <summary>
		/// Kept in ascending S3 order by the insert logic in collectLocationLapsTask. Paint order
		/// and selection both walk this list.
		/// </summary>
		public BindingList<LapItem> displayedLaps = new BindingList<LapItem>();


		/// <summary>
		/// The min fields start at MaxValue and the max fields at MinValue, so the first
		/// Math.Min/Math.Max takes the replay's own values. The bounds only ever grow: every parsed
		/// replay and every loaded track widens them, and removing laps never shrinks them. minPosX
		/// and maxPosZ are the origin of the screen mapping.
		/// </summary>
		float minPosX = float.MaxValue;
		float minPosY = float.MaxValue;
		float minPosZ = float.MaxValue;
		float maxPosX = float.MinValue;
		float maxPosY = float.MinValue;
		float maxPosZ = float.MinValue;


		/// <summary>
		/// Parses again only when nothing is parsed yet or when the combo text differs from the
		/// parsed file; otherwise it reuses lastReplayParsed. Then it adds laps according to
		/// addMode.
		/// </summary>
		private void btAddLaps_ButtonClick(object sender, EventArgs e)
		{
			if (lastReplayParsed == null || lastReplayParsed.vcrFilename != cbVcrFile.Text)
			{
				// A blank or whitespace-only path is rejected before the file-existence check.
				if ("".Equals(cbVcrFile.Text.Trim()))
				{
					MessageBox.Show("Please provide a VCR file.");
					return;
				}
				if (!File.Exists(cbVcrFile.Text))
				{
					MessageBox.Show("File not found: " + cbVcrFile.Text);
					return;
				}
				if (!cbVcrFile.Items.Contains(cbVcrFile.Text))
				{
					cbVcrFile.Items.Add(cbVcrFile.Text);
				}
				ProgressForm progressForm = new ProgressForm();
				progressForm.DoWork += new ProgressForm.DoWorkEventHandler(parseReplayFile);
				ReplayContent<IContextData> replay = new ReplayContent<IContextData>(cbVcrFile.Text);
				progressForm.Argument = replay;
				DialogResult dr = progressForm.ShowDialog();
				// Cancel and Abort return before any lap is added; the earlier parse result was
				// already dropped in parseReplayFile.
				if (dr == DialogResult.Cancel)
				{
					return;
				}
				else if (dr == DialogResult.Abort)
				{
					MessageBox.Show(progressForm.Result.Error.Message);
					return;
				}
				else if (dr == DialogResult.OK)
				{
					lastReplayParsed = replay;

					// Widens the shared bounds by this replay's extent, so laps from several
					// replays share one coordinate frame.
					minPosX = Math.Min(minPosX, replay.minPosX);
					minPosY = Math.Min(minPosY, replay.minPosY);
					minPosZ = Math.Min(minPosZ, replay.minPosZ);
					maxPosX = Math.Max(maxPosX, replay.maxPosX);
					maxPosY = Math.Max(maxPosY, replay.maxPosY);
					maxPosZ = Math.Max(maxPosZ, replay.maxPosZ);
				}
			}
			if (addMode == 0)
			{
				collectReplayRowToAdd(lastReplayParsed);
			}
			else if (addMode == 1)
			{
				collectBestReplayRowToAdd(lastReplayParsed);
			}
			else if (addMode == 2)
			{
				collectAllBestReplayRowToAdd(lastReplayParsed);
			}
		}

		/// <summary>
		/// Opens the modal lap picker with the parsed replay and a reference to this form.
		/// </summary>
		private void collectReplayRowToAdd(ReplayContent<IContextData> replay)
		{
			PickLapForm pickLapForm = new PickLapForm(null, replay, this);
			pickLapForm.ShowDialog();
		}

		/// <summary>
		/// Keeps one lap per driver key. A lap counts only when S1, S2, S3 and startAt are all set
		/// (not -1). The lowest S3 wins, and because the comparison is strict, a tie keeps the lap
		/// met first.
		/// </summary>
		private void collectAllBestReplayRowToAdd(ReplayContent<IContextData> replay)
		{
			Dictionary<byte, Replay.Entity.Lap> bestLaps = new Dictionary<byte, Replay.Entity.Lap>();
			foreach (KeyValuePair<byte, List<Replay.Entity.Lap>> lapsByDriver in replay.driverLaps)
			{
				foreach (Replay.Entity.Lap lap in lapsByDriver.Value)
				{
					if (lap.S1 != -1 && lap.S2 != -1 && lap.S3 != -1 && lap.startAt != -1)
					{
						if (bestLaps.ContainsKey(lapsByDriver.Key))
						{
							if (lap.S3 < bestLaps[lapsByDriver.Key].S3)
							{
								bestLaps.Remove(lapsByDriver.Key);
								bestLaps[lapsByDriver.Key] = lap;
							}
						}
						else
						{
							bestLaps[lapsByDriver.Key] = lap;
						}
					}
				}
			}
			// Each item takes its driver from replay.drivers under the same byte key as in
			// driverLaps, and keeps the replay, its file name and its header.
			List<LapItem> lapItems = new List<LapItem>();
			LapItem lapItem;
			foreach (KeyValuePair<byte, Replay.Entity.Lap> lapsByDriver in bestLaps)
			{
				lapItem = new LapItem();
				lapItem.lap = lapsByDriver.Value;
				lapItem.driver = replay.drivers[lapsByDriver.Key];
				lapItem.vcr = replay.vcrFilename;
				lapItem.vcrHeader = replay.header;
				lapItem.replay = replay;
				lapItems.Add(lapItem);
			}

			collectCarPaths(lapItems);
		}

		/// <summary>
		/// Finds the single complete lap with the lowest S3 over all drivers; a tie keeps the first
		/// lap found. If no lap has all sectors and a start, the method returns without adding
		/// anything or showing a message.
		/// </summary>
		private void collectBestReplayRowToAdd(ReplayContent<IContextData> replay)
		{
			// Zero is only a placeholder; it is read only once bestLap is set, and by then it
			// holds the winning key.
			byte bestDriverId = 0x00;
			Replay.Entity.Lap bestLap = null;
			foreach (KeyValuePair<byte, List<Replay.Entity.Lap>> lapsByDriver in replay.driverLaps)
			{
				foreach (Replay.Entity.Lap lap in lapsByDriver.Value)
				{
					if (lap.S1 != -1 && lap.S2 != -1 && lap.S3 != -1 && lap.startAt != -1)
					{
						if (bestLap == null)
						{
							bestDriverId = lapsByDriver.Key;
							bestLap = lap;
						}
						else
						{
							if (lap.S3 < bestLap.S3)
							{
								bestDriverId = lapsByDriver.Key;
								bestLap = lap;
							}
						}
					}
				}
			}

			if (bestLap != null)
			{
				LapItem lapItem = new LapItem();
				lapItem.lap = bestLap;
				lapItem.driver = replay.drivers[bestDriverId];
				lapItem.vcrHeader = replay.header;
				lapItem.vcr = replay.vcrFilename;
				lapItem.replay = replay;
				List<LapItem> lapItems = new List<LapItem>();
				lapItems.Add(lapItem);

				collectCarPaths(lapItems);
			}
		}


		/// <summary>
		/// Runs collectLocationLapsTask in a ProgressForm. On Cancel or Abort it removes these
		/// items from displayedLaps again, so laps inserted before the stop do not remain; Remove
		/// simply returns false for items never inserted. On OK it resynchronizes all laps and fits
		/// the view.
		/// </summary>
		public void collectCarPaths(List<LapItem> laps)
		{
			ProgressForm progressForm = new ProgressForm();
			progressForm.DoWork += new ProgressForm.DoWorkEventHandler(collectLocationLapsTask);
			progressForm.Argument = laps;
			DialogResult dr = progressForm.ShowDialog();
			if (dr == DialogResult.Cancel)
			{
				this.Invoke(new MethodInvoker(delegate
				{
					foreach (LapItem lapItem in laps)
					{
						displayedLaps.Remove(lapItem);
					}
				}));
			}
			else if (dr == DialogResult.Abort)
			{
				// The task can throw before it resets this flag, so it is cleared here; otherwise
				// tableLaps_SelectionChanged would keep ignoring every selection.
				inLapTableRefresh = false;
				this.Invoke(new MethodInvoker(delegate
				{
					foreach (LapItem lapItem in laps)
					{
						displayedLaps.Remove(lapItem);
					}
				}));
				MessageBox.Show(progressForm.Result.Error.Message);
			}
			else if (dr == DialogResult.OK)
			{
				// synchronizeLaps runs first because the new laps change replayDuration and every
				// offset. The zoom is refit afterwards, and the repaint queued by synchronizeLaps
				// picks up the new zoom.
				synchronizeLaps();
				tableLaps.Invalidate();
				reinitZoomToFitView();
			}
		}

		/// <summary>
		/// True while the worker inserts rows, so the SelectionChanged events those inserts raise
		/// do not change selectedLapItem.
		/// </summary>
		bool inLapTableRefresh = false;

		/// <summary>
		/// Reads the path of each item from lastReplayParsed's unzipped file, so every item passed
		/// in must belong to that replay. For each item it seeks to lap.startSlicePosInFile and
		/// decodes slices for the driver's id. It keeps locations from startAt on and stops after
		/// the first one at or past lastLocAt, at or past the driver's garage time, or at end of
		/// file.
		/// </summary>
		private void collectLocationLapsTask(ProgressForm sender, DoWorkEventArgs e)
		{
			inLapTableRefresh = true;
			using (FileStream fs = new FileStream(lastReplayParsed.vcrUnzippedFilename, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
			{

				BinaryReader br = new BinaryReader(fs);
				List<LapItem> carLaps = (List<LapItem>)e.Argument;
				foreach (LapItem lapItem in carLaps)
				{
					// Progress is reset to 0 for each driver.
					sender.SetProgress(0, "Collect car path for " + lapItem.driver.name);
					fs.Position = lapItem.lap.startSlicePosInFile;
					List<DriverLocation> locations = new List<DriverLocation>();
					while (true)
					{
						// Checked before every slice. The dialog result is set to Cancel and the
						// method returns, leaving inserted items for collectCarPaths to remove.
						if (sender.CancellationPending)
						{
							sender.DialogResult = DialogResult.Cancel;
							inLapTableRefresh = false;
							return;
						}

						DriverLocation location = rF2ReplayParser.extractDriverLocationFromSlice(fs, br, lapItem.driver.id);
						// Slices that give no location, or a location before the lap start, are
						// skipped, but the end-of-file check below still runs for them.
						if (location != null && location.time >= lapItem.lap.startAt)
						{
							locations.Add(location);
							// The location that crosses lastLocAt or the garage time is added
							// before the loop stops, so the path includes that final point.
							if (location.time >= lapItem.lap.lastLocAt || (lapItem.driver.onGarageAt != -1 && location.time >= lapItem.driver.onGarageAt))
							{
								break;
							}
							else
							{
								// Percent of the way from startAt to S3At. With startAt 100, S3At
								// 190 and location time 145, it reports 50.
								sender.SetProgress((int)(((location.time-lapItem.lap.startAt) / (lapItem.lap.S3At-lapItem.lap.startAt)) * 100));
							}
						}
						if (fs.Position >= fs.Length)
						{
							break;
						}
					}
					lapItem.locations = locations;

					// Inserts in S3 order. The item goes before the first displayed lap with a
					// larger S3. If the loop meets the same file, driver and lap number first,
					// nothing is inserted. Because the comparison is strict, an equal S3 falls
					// through to later checks, so the duplicate is reached before any larger S3.
					// Example: S3 values 80, 85, 90 and a new 86 give index 2.
					bool foundSamePlace = false;
					MethodInvoker method = null;
					for (int i = 0; i < displayedLaps.Count; i++)
					{
						if (lapItem.lap.S3 < displayedLaps[i].lap.S3)
						{
							// Invoke runs the delegate synchronously on the form's thread before
							// the break, so the captured i still holds the insert index.
							method = delegate { displayedLaps.Insert(i, lapItem); };
							this.Invoke(method);
							foundSamePlace = true;
							break;
						}
						else if (lapItem.vcr.Equals(displayedLaps[i].vcr) &&
							 lapItem.driver == displayedLaps[i].driver &&
							 lapItem.lap.num == displayedLaps[i].lap.num)
						{
							foundSamePlace = true;
							break;
						}
					}

					// No larger S3 and no duplicate, so the item goes at the end of the list.
					if (!foundSamePlace)
					{
						method = delegate { displayedLaps.Add(lapItem); };
						this.Invoke(method);
					}
				}
			}
			// Clears the guard, then runs the selection handler once on the form's thread, so
			// selectedLapItem matches the grid after the inserts.
			inLapTableRefresh = false;
			this.Invoke(new MethodInvoker(delegate { tableLaps_SelectionChanged(null, null); }));
		}

		/// <summary>
		/// Sizes the combo box once, when the final form layout is known.
		/// </summary>
		private void LapAnalyzerForm_Shown(object sender, EventArgs e)
		{
			toolStrip1_Layout(null, null);
		}

		/// <summary>
		/// Each of the three menu handlers sets the add mode first, because btAddLaps_ButtonClick
		/// dispatches on addMode.
		/// </summary>
		private void mnuAddLap_Click(object sender, EventArgs e)
		{
			setAddMode(0);
			btAddLaps_ButtonClick(sender, e);
		}

		private void mnuAddBestLap_Click(object sender, EventArgs e)
		{
			setAddMode(1);
			btAddLaps_ButtonClick(sender, e);
		}

		private void mnuAddAllBestLaps_Click(object sender, EventArgs e)
		{
			setAddMode(2);
			btAddLaps_ButtonClick(sender, e);
		}

		/// <summary>
		/// Closes the chart windows and deletes the temporary unzipped replay.
		/// </summary>
		private void LapAnalyzerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			graphControler.closeAll();
			if (lastReplayParsed != null)
			{
				File.Delete(lastReplayParsed.vcrUnzippedFilename);
				lastReplayParsed = null;
			}
		}

		/// <summary>
		/// Row index -1 is the header row. Column 0 (Visible) is read-only, so clicking it toggles
		/// LapItem.Visible here. Column 1 opens the colour dialog, and the map and charts are
		/// updated only when the user confirms.
		/// </summary>
		private void tableLaps_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
				return;
			if (e.ColumnIndex == 0)
			{
				LapItem lapItem = (LapItem)tableLaps.Rows[e.RowIndex].DataBoundItem;
				lapItem.Visible = !lapItem.Visible;
				graphControler.ShowHideLapItem(lapItem);
				pnDrawing.Invalidate();
			}
			else if (e.ColumnIndex == 1)
			{
				LapItem lapItem = (LapItem)tableLaps.Rows[e.RowIndex].DataBoundItem;
				colorDialog1.Color = lapItem.Color;
				if (colorDialog1.ShowDialog() == DialogResult.OK)
				{
					lapItem.Color = colorDialog1.Color;
					pnDrawing.Invalidate();
					graphControler.SetColor(lapItem);
				}
			}
			
		}

		/// <summary>
		/// Column 1 has no bound property; its cell is painted in the lap's colour, including when
		/// the row is selected, so the colour stays visible.
		/// </summary>
		private void tableLaps_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex != 1)
				return;
			e.CellStyle.BackColor = ((LapItem)tableLaps.Rows[e.RowIndex].DataBoundItem).Color;
			e.CellStyle.SelectionBackColor = ((LapItem)tableLaps.Rows[e.RowIndex].DataBoundItem).Color;
		}

		/// <summary>
		/// Removes each selected row's lap, then resynchronizes so the slider range and offsets
		/// reflect only the laps that remain. The world bounds are left unchanged.
		/// </summary>
		private void btRemoveLaps_Click(object sender, EventArgs e)
		{
			for (int i = tableLaps.SelectedRows.Count - 1; i >= 0; i--)
			{
				displayedLaps.RemoveAt(tableLaps.SelectedRows[i].Index);
			}
			synchronizeLaps();
		}
		Font drawFont = new Font("Arial", 13);
		SolidBrush drawBrush = new SolidBrush(Color.Black);
		/// <summary>
		/// Extra pixels kept between the selected car and the panel edge by
		/// ensureSelectedDriverVisible.
		/// </summary>
		int visibleMargin = 50;
		/// <summary>
		/// Fill for waypoint path 0; PitPathBrush fills every other path.
		/// </summary>
		SolidBrush trackPathBrush = new SolidBrush(Color.WhiteSmoke);
		SolidBrush PitPathBrush = new SolidBrush(Color.LightYellow);

		/// <summary>
		/// Uses the fastest drawing settings. With no laps it returns before clearing or drawing
		/// anything. Draw order: track, synchro marker, every visible lap except the selected one,
		/// then the selected lap last so it is drawn on top. Any exception is swallowed, so one bad
		/// frame does not break painting.
		/// </summary>
		private void pnDrawing_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
				g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				g.PixelOffsetMode= System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;

				if (displayedLaps.Count <= 0)
					return;


				PaintTrack(g, zoom);
				if (synchro == rF2ReplayLapsWriter.CarSynchronization.Location)
				{
					// Same world-to-screen mapping as the paths. Subtracting 16 on each axis
					// places the image's 16,16 point on the synchro location.
					int x = (-offsetX + (int)((synchroWorldX - minPosX) * zoom));
					int z = (-offsetY + (int)((maxPosZ - synchroWorldY) * zoom));
					g.DrawImage(Resources.synchro_point, x - 16, z - 16);
				}

				// Scratch values reused for every lap in this frame; paintCarData overwrites them
				// on each call.
				Point center = new Point();
				double angleY = 0;
				Point[] carPoints = new Point[5];
				Vector2 vector2 = new Vector2();


				float adjustedTime;
				double radiusX;
				double radiusZ;
				foreach(LapItem lapItem in displayedLaps )
				{
					// Maps slider time to this lap's replay time. For example, time 10, startAt
					// 500 and offset -2 give 508.
					adjustedTime = time + lapItem.lap.startAt + lapItem.AddedTimeOffset;
					// Half the car's width and length in pixels. paintCarData draws the heading
					// outline only when one of them is over 3 px.
					radiusX = lapItem.minWithToTriggerTouchEvent * zoom/2;
					radiusZ = lapItem.minHeightToTriggerTouchEvent * zoom/2;
					if (!lapItem.Visible)
					{ 
					}
					else
					{
						// A lap is skipped entirely once its driver has gone to the garage at or
						// before the adjusted time.
						if (lapItem.driver.onGarageAt != -1 &&
							adjustedTime >= lapItem.driver.onGarageAt)
						{
							continue;
						}
						else
						{
							// A path needs at least two locations.
							if (lapItem.locations.Count > 1)
							{
								if (lapItem != selectedLapItem)
								{
									paintCarData(g, adjustedTime, minPosX, maxPosZ, zoom, ref center, ref angleY, radiusX, radiusZ, carPoints, vector2, lapItem);
								}
							}
						}
					}
				}

				// The selected lap is drawn after the loop with the same garage rule, so it is
				// never hidden under other laps.
				if (selectedLapItem != null &&
					selectedLapItem.Visible)
				{
					adjustedTime = time + selectedLapItem.AddedTimeOffset + selectedLapItem.lap.startAt;
					if (selectedLapItem.driver.onGarageAt == -1 ||
						adjustedTime < selectedLapItem.driver.onGarageAt)
					{
						radiusX = selectedLapItem.minWithToTriggerTouchEvent * zoom / 2;
						radiusZ = selectedLapItem.minHeightToTriggerTouchEvent * zoom / 2;
						paintCarData(g, adjustedTime, minPosX, maxPosZ, zoom, ref center, ref angleY, radiusX, radiusZ, carPoints, vector2, selectedLapItem);
					}
				}
			}
			catch (Exception)
			{ 
			}
		}

		/// <summary>
		/// Walks the locations once and does two jobs: it builds polylines clipped to the panel,
		/// and it finds the car position at timeInReplay by interpolation. A point is kept when it
		/// or the point before it is inside the panel, so lines that cross the edge keep their
		/// outside endpoint. A run of outside points splits the path into separate polylines.
		/// </summary>
		private void paintCarData(Graphics g, float timeInReplay, float minX, float maxZ, double zoom, ref Point carCenter, ref double carAngleY, double carRadiusX, double carRadiusY, Point[] carPoints, Vector2 vector, LapItem lapItem)
		{
			try
			{
				List<Point[]> pointsList = new List<Point[]>();
				Point[] points = new Point[lapItem.locations.Count];
				Pen currentPen = lapItem == selectedLapItem ? lapItem.SelectedPen : lapItem.Pen;
				// Index of the last kept point in points. It starts at -1, and
				// previousPointVisible starts true, so the first point always lands in slot 0.
				int usedPoints = -1;
				bool previousPointVisible = true;
				bool currentPointVisible = true;
				bool needRecord = false;
				for (int i = 0; i < lapItem.locations.Count; i++)
				{
					int currentPointX = (-offsetX + (int)((lapItem.locations[i].posX - minX) * zoom));
					int currentPointY = (-offsetY + (int)((maxZ - lapItem.locations[i].posZ) * zoom));
					if (currentPointX < 0 ||
						currentPointY < 0 ||
						currentPointX > pnDrawing.Width ||
						currentPointY > pnDrawing.Height)
					{
						currentPointVisible = false;
					}
					else
					{
						currentPointVisible = true;
					}
					if (previousPointVisible || currentPointVisible)
					{
						needRecord = true;
						usedPoints++;
					}
					else
					{
						// Trace for in, in, out, out, out, in: points 0-2 are kept; at point 3 the
						// run [p0, p1, p2] is saved and usedPoints is reset to 0. Points 3 and 4
						// each overwrite slot 0, and point 5 goes to slot 1. The final flush below
						// then saves [p4, p5], so the next line starts from the last point outside
						// the panel.
						if (needRecord)
						{
							needRecord = false;
							if (usedPoints > 0)
							{
								Point[] linePoints = new Point[usedPoints + 1];
								Array.Copy(points, linePoints, usedPoints + 1);
								pointsList.Add(linePoints);
							}
							usedPoints = 0;
						}
					}
					previousPointVisible = currentPointVisible;
					points[usedPoints].X = currentPointX;
					points[usedPoints].Y = currentPointY;

					if (i > 0)
					{
						// When the time falls between two locations, the position is interpolated
						// linearly and the heading through MathUtil.interpolateAngle. Times 10 and
						// 12 with time 10.5 give 0.25. A later matching pair overwrites an earlier
						// one, and if no pair brackets the time, the centre stays at the first
						// location, which the i == 0 branch sets.
						if (lapItem.locations[i - 1].time <= timeInReplay && timeInReplay <= lapItem.locations[i].time)
						{
							float interpolationPersent = (timeInReplay - lapItem.locations[i - 1].time) / (lapItem.locations[i].time - lapItem.locations[i - 1].time);
							carCenter.X = (-offsetX + (int)((lapItem.locations[i - 1].posX + interpolationPersent * (lapItem.locations[i].posX - lapItem.locations[i - 1].posX) - minX) * zoom));
							carCenter.Y = (-offsetY + (int)((maxZ - (lapItem.locations[i - 1].posZ + interpolationPersent * (lapItem.locations[i].posZ - lapItem.locations[i - 1].posZ))) * zoom));
							carAngleY = MathUtil.interpolateAngle(lapItem.locations[i - 1].angY, lapItem.locations[i].angY, interpolationPersent);
						}
					}
					else
					{
						carCenter.X = (-offsetX + (int)((lapItem.locations[0].posX - minX) * zoom));
						carCenter.Y = (-offsetY + (int)((maxZ - lapItem.locations[0].posZ) * zoom));
						carAngleY = lapItem.locations[0].angY;
					}
				}

				// Saves the last open run; a run with only one point is dropped.
				if (usedPoints > 0)
				{
					Point[] linePoints = new Point[usedPoints + 1];
					Array.Copy(points, linePoints, usedPoints + 1);
					pointsList.Add(linePoints);
				}
				foreach (Point[] pathPart in pointsList)
				{
					Point[] linePoints = pathPart;
					g.DrawLines(currentPen, linePoints);
				}

				// The marker shows only between lap start and S3At. It is a square for the
				// selected lap and a circle otherwise, never smaller than 10 px; at zoom 22 it is
				// 20 px.
				if (timeInReplay >= lapItem.lap.startAt && timeInReplay <= lapItem.lap.S3At)
				{
					int ovalSize = Math.Max(10, (int)(10.0 * zoom / 11.0));
					if (lapItem == selectedLapItem)
					{
						g.FillRectangle(lapItem.Brush, carCenter.X - ovalSize / 2f, carCenter.Y - ovalSize / 2f, ovalSize, ovalSize);
					}
					else
					{
						g.FillEllipse(lapItem.Brush, carCenter.X - ovalSize / 2f, carCenter.Y - ovalSize / 2f, ovalSize, ovalSize);
					}
				}
				if (timeInReplay >= lapItem.lap.startAt && timeInReplay <= lapItem.lap.S3At)
				{
					// The outline rectangle is built from four corners rotated by the negated
					// heading. The fifth point repeats the first, so DrawLines closes the shape.
					if (carRadiusX > 3 || carRadiusY > 3)
					{
						vector.X = carRadiusX;
						vector.Y = carRadiusY;
						vector.Rotate(-carAngleY);
						carPoints[0].X = (int)(carCenter.X + vector.X);
						carPoints[0].Y = (int)(carCenter.Y + vector.Y);

						vector.X =-carRadiusX;
						vector.Y =carRadiusY;
						vector.Rotate(-carAngleY);
						carPoints[1].X = (int)(carCenter.X + vector.X);
						carPoints[1].Y = (int)(carCenter.Y + vector.Y);

						vector.X =-carRadiusX;
						vector.Y =-carRadiusY;
						vector.Rotate(-carAngleY);
						carPoints[2].X = (int)(carCenter.X + vector.X);
						carPoints[2].Y = (int)(carCenter.Y + vector.Y);

						vector.X =carRadiusX;
						vector.Y =-carRadiusY;
						vector.Rotate(-carAngleY);
						carPoints[3].X = (int)(carCenter.X + vector.X);
						carPoints[3].Y = (int)(carCenter.Y + vector.Y);

						carPoints[4].X = carPoints[0].X;
						carPoints[4].Y = carPoints[0].Y;

						g.DrawLines(lapItem.SelectedPen, carPoints);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Pans the view, without touching the zoom, so the selected car plus visibleMargin stays
		/// inside the panel. It repeats the interpolation in paintCarData and must stay in step
		/// with it. Example: panel width 800, centre X 790 and radius 60 give 790 + 60 - 800 = 50,
		/// so offsetX grows by 50 and the car moves to 740.
		/// </summary>
		private void ensureSelectedDriverVisible()
		{
			if (displayedLaps.Count <= 0)
				return;
			if (selectedLapItem == null)
				return;


			float adjustedTime = time + selectedLapItem.lap.startAt + selectedLapItem.AddedTimeOffset;
			// Returns early while the lap is outside its window, for example when time plus the
			// offset is negative.
			if (adjustedTime < selectedLapItem.lap.startAt || adjustedTime > selectedLapItem.lap.S3At)
				return;
			Point center = new Point();
			double angleY = 0;
			double radiusX = visibleMargin + selectedLapItem.minWithToTriggerTouchEvent * zoom / 2;
			double radiusZ = visibleMargin + selectedLapItem.minHeightToTriggerTouchEvent * zoom / 2;
			if (selectedLapItem != null &&
				selectedLapItem.Visible)
			{
				if (selectedLapItem.driver.onGarageAt == -1 ||
					adjustedTime < selectedLapItem.driver.onGarageAt)
				{
					for (int i = 0; i < selectedLapItem.locations.Count; i++)
					{
						if (i > 0)
						{
							if (selectedLapItem.locations[i - 1].time <= adjustedTime && adjustedTime <= selectedLapItem.locations[i].time)
							{
								float interpolationPersent = (adjustedTime - selectedLapItem.locations[i - 1].time) / (selectedLapItem.locations[i].time - selectedLapItem.locations[i - 1].time);
								center.X = (-offsetX + (int)((selectedLapItem.locations[i - 1].posX + interpolationPersent * (selectedLapItem.locations[i].posX - selectedLapItem.locations[i - 1].posX) - minPosX) * zoom));
								center.Y = (-offsetY + (int)((maxPosZ - (selectedLapItem.locations[i - 1].posZ + interpolationPersent * (selectedLapItem.locations[i].posZ - selectedLapItem.locations[i - 1].posZ))) * zoom));
								angleY = MathUtil.interpolateAngle(selectedLapItem.locations[i - 1].angY, selectedLapItem.locations[i].angY, interpolationPersent);
							}
						}
						else
						{
							center.X = (-offsetX + (int)((selectedLapItem.locations[0].posX - minPosX) * zoom));
							center.Y = -offsetY + (int)((maxPosZ - selectedLapItem.locations[0].posZ) * zoom);
							angleY = selectedLapItem.locations[0].angY;
						}
					}

					if (center.X - Math.Max(10, radiusX) < 0)
					{
						offsetX += (int)(center.X - Math.Max(10, radiusX));
					}
					else if (center.X + Math.Max(10, radiusX) > pnDrawing.Width)
					{
						offsetX += (int)(center.X + Math.Max(10, radiusX) - pnDrawing.Width);
					}

					if (center.Y - Math.Max(10, radiusZ) < 0)
					{
						offsetY += (int)(center.Y - Math.Max(10, radiusZ));
					}
					else if (center.Y + Math.Max(10, radiusZ) > pnDrawing.Height)
					{
						offsetY += (int)(center.Y + Math.Max(10, radiusZ) - pnDrawing.Height);
					}
				}
			}
		}

		/// <summary>
		/// Path 0 is drawn last with the main brush, so it covers the other paths wherever they
		/// overlap.
		/// </summary>
		private void PaintTrack(Graphics g, double zoom)
		{
			if (loadedTrack == null)
			{
				g.Clear(Color.WhiteSmoke);
			}
			else
			{
				g.Clear(Color.LightGreen);
				foreach (KeyValuePair<int, List<Waypoint>> path in loadedTrack.computedWaypointPaths)
				{
					if (path.Key != 0)
					{
						paintTrackPath(g, zoom, path.Value, false);
					}
				}
				if (loadedTrack.computedWaypointPaths.ContainsKey(0))
				{
					paintTrackPath(g, zoom, loadedTrack.computedWaypointPaths[0], true);
				}
			}
		}

		/// <summary>
		/// Builds one polygon from the right edge, read forward, and the left edge, read backward.
		/// With three waypoints, a side path gives R0 R1 R2 L2 L1 L0 R0. The main path gives R0 R1
		/// R2 R0 L0 L2 L1 L0 R0, closing both edges into loops joined by a seam. Under the default
		/// alternate fill, only the area inside one loop (the road surface) is filled.
		/// </summary>
		private void paintTrackPath(Graphics g, double zoom, List<Waypoint> pointsList, bool isMainPath)
		{
			int numberOfWaypoints = pointsList.Count;
			Point[] poligonPoints = new Point[numberOfWaypoints * 2 + (isMainPath ? 3 : 1)];

			Waypoint waypoint;

			for (int i = 0; i < pointsList.Count; i++)
			{
				waypoint = pointsList[i];
				// The right edge is the centre pushed along perp by roadRight. Z is subtracted
				// because the screen Y axis runs opposite to world Z.
				int positionX = (-offsetX + (int)((waypoint.X + waypoint.perp.X * waypoint.roadRight - minPosX) * zoom));
				int positionZ = (-offsetY + (int)((maxPosZ - waypoint.Z - waypoint.perp.Z * waypoint.roadRight) * zoom));
				poligonPoints[i].X = positionX;
				poligonPoints[i].Y = positionZ;
				if (i == 0)
				{
					if (isMainPath)
					{
						poligonPoints[numberOfWaypoints].X = positionX;
						poligonPoints[numberOfWaypoints].Y = positionZ;
					}
					poligonPoints[poligonPoints.Length - 1].X = positionX;
					poligonPoints[poligonPoints.Length - 1].Y = positionZ;
				}

				positionX = (-offsetX + (int)((waypoint.X - waypoint.perp.X * waypoint.roadLeft - minPosX) * zoom));
				positionZ = (-offsetY + (int)((maxPosZ - waypoint.Z + waypoint.perp.Z * waypoint.roadLeft) * zoom));
				poligonPoints[poligonPoints.Length - 2 - i].X = positionX;
				poligonPoints[poligonPoints.Length - 2 - i].Y = positionZ;
				if (i == 0)
				{
					if (isMainPath)
					{
						poligonPoints[numberOfWaypoints + 1].X = positionX;
						poligonPoints[numberOfWaypoints + 1].Y = positionZ;
					}
				}
			}

			if (isMainPath)
			{
				g.FillPolygon(trackPathBrush, poligonPoints);
			}
			else
			{

				g.FillPolygon(PitPathBrush, poligonPoints);
			}
		}

		/// <summary>
		/// Picks the zoom that fits the whole bounds rectangle into the panel and resets the
		/// scroll, so minPosX and maxPosZ sit at the top-left corner. Bounds of 2000 by 1000 in a
		/// 1000 by 800 panel give min(0.5, 0.8) = 0.5. A zero width or height falls back to 1, and
		/// with no laps nothing changes.
		/// </summary>
		private void reinitZoomToFitView()
		{
			if (displayedLaps.Count > 0)
			{
				float sourceWidth = maxPosX - minPosX;
				float sourceHeight = maxPosZ - minPosZ;

				if (sourceWidth != 0 && sourceHeight != 0)
				{
					zoom = Math.Min(pnDrawing.Width / sourceWidth, pnDrawing.Height / sourceHeight);
				}
				else
				{
					zoom = 1;
				}
				offsetX = 0;
				offsetY = 0;
			}
		}

		/// <summary>
		/// Decides what a click on the map does: select a lap, pan, zoom, or set the synchro
		/// location.
		/// </summary>
		MouseMode mouseMode = MouseMode.Select;

		private void btSelectView_Click(object sender, EventArgs e)
		{
			mouseMode = MouseMode.Select;
			pnDrawing.Cursor = Cursors.Default;
			lblTips.Text = "Click on a car path to select the driver.";
		}

		private void btSpanView_Click(object sender, EventArgs e)
		{
			mouseMode = MouseMode.Span;
			pnDrawing.Cursor = Cursors.Hand;
			lblTips.Text = "Hold click and drag to move the view.";
		}

		private void btZoomView_Click(object sender, EventArgs e)
		{
			mouseMode = MouseMode.Zoom;
			pnDrawing.Cursor = new Cursor(Resources.zoom_cursor.Handle);
			lblTips.Text = "Left click to zoom in. Right click to zoom out and Middle click to fit all in the view.";
		}

		/// <summary>
		/// Needs at least one lap, because the AIW chooser takes the first lap's replay header.
		/// Playback is paused first. On success the track's extent widens the shared bounds, but
		/// the view is not refit.
		/// </summary>
		private void btLoadTrack_Click(object sender, EventArgs e)
		{
			if (displayedLaps.Count > 0)
			{
				pauseAnimation();
				RaceAnalyzer.AiwChooser aiwChooser = new RaceAnalyzer.AiwChooser(displayedLaps[0].vcrHeader);
				if (aiwChooser.ShowDialog() == DialogResult.OK)
				{
					ProgressForm progressForm = new ProgressForm();
					progressForm.DoWork += new ProgressForm.DoWorkEventHandler(parseTrack);
					Track track = new Track();
					track.aiwFile = aiwChooser.selectedAIW;
					progressForm.Argument = track;
					DialogResult dr = progressForm.ShowDialog();
					if (dr == DialogResult.Cancel)
					{
					}
					else if (dr == DialogResult.Abort)
					{
						MessageBox.Show(progressForm.Result.Error.Message);
					}
					else if (dr == DialogResult.OK)
					{
						if (track.minX < minPosX)
						{
							minPosX = track.minX;
						}
						if (track.minY < minPosY)
						{
							minPosY = track.minY;
						}
						if (track.minZ < minPosZ)
						{
							minPosZ = track.minZ;
						}
						if (track.maxX > maxPosX)
						{
							maxPosX = track.maxX;
						}
						if (track.maxY > maxPosY)
						{
							maxPosY = track.maxY;
						}
						if (track.maxZ > maxPosZ)
						{
							maxPosZ = track.maxZ;
						}
						loadedTrack = track;
						pnDrawing.Invalidate();
						lblTrackInfo.Text = "Length=" + (int)loadedTrack.lapLength + "m / S1=" + (int)loadedTrack.s1Length + "m / S2=" + (int)loadedTrack.s2Length + "m  (" + loadedTrack.aiwFile + ")";
					}
				}
			}
		}

		private void parseTrack(ProgressForm sender, DoWorkEventArgs e)
		{
			TrackReader.parse(sender, (Track)e.Argument);
		}

		/// <summary>
		/// Slider length in seconds, set by synchronizeLaps.
		/// </summary>
		float replayDuration = 0f;
		/// <summary>
		/// Slider time at which every lap reaches the synchro point.
		/// </summary>
		float synchroPointET = 0;
		/// <summary>
		/// World X and Z of the custom synchro point; synchroWorldY holds a Z value.
		/// </summary>
		double synchroWorldX = 0;
		double synchroWorldY = 0;
		/// <summary>
		/// Current slider time in seconds; the slider counts hundredths.
		/// </summary>
		float time = 0;
		string timeEndLabel = null;
		/// <summary>
		/// Pixels per world unit, changed by the wheel, zoom clicks and fit-to-view.
		/// </summary>
		double zoom = 1;
		/// <summary>
		/// Pixel scroll of the zoomed map; positive values move the view right and down.
		/// </summary>
		int offsetX = 0;
		int offsetY = 0;
		bool mouseSpaning = false;
		/// <summary>
		/// Stops playback only when it is running, by reusing the toggle handler so the button
		/// image stays in step.
		/// </summary>
		private void pauseAnimation()
		{
			if (timerAnimation.Enabled)
			{
				btAnimation_ButtonClick(null, null);
			}
		}

		private void btAnimation_ButtonClick(object sender, EventArgs e)
		{
			timerAnimation.Enabled = !timerAnimation.Enabled;
			updateBtAnimImage();
		}


		/// <summary>
		/// speedMultiplier never becomes 0, because every setter keeps or sets a non-zero sign, so
		/// one of the two stopped images is always chosen.
		/// </summary>
		private void updateBtAnimImage()
		{
			if (timerAnimation.Enabled)
			{
				btAnimation.Image = Resources.pause;
			}
			else
			{
				if (speedMultiplier > 0)
				{
					btAnimation.Image = Resources.play;
				}
				else if (speedMultiplier < 0)
				{
					btAnimation.Image = Resources.playback;
				}
			}
		}

		/// <summary>
		/// Play and rewind keep the current speed and only set the direction.
		/// </summary>
		private void btPlay_Click(object sender, EventArgs e)
		{
			speedMultiplier = Math.Abs(speedMultiplier);
			timerAnimation.Enabled = true;
			updateBtAnimImage();
		}

		private void btRewind_Click(object sender, EventArgs e)
		{
			speedMultiplier = -Math.Abs(speedMultiplier);
			timerAnimation.Enabled = true;
			updateBtAnimImage();
		}

		private void btPause_Click(object sender, EventArgs e)
		{
			timerAnimation.Enabled = false;
			updateBtAnimImage();
		}

		/// <summary>
		/// Setting Value raises ValueChanged, which updates the time and repaints.
		/// </summary>
		private void btBegin_Click(object sender, EventArgs e)
		{
			pauseAnimation();
			trackBar1.Value = trackBar1.Minimum;
		}

		private void btEnd_Click(object sender, EventArgs e)
		{
			pauseAnimation();
			trackBar1.Value = trackBar1.Maximum;
		}

		/// <summary>
		/// Dragging the slider pauses playback, so the timer does not fight the user.
		/// </summary>
		private void trackBar1_Scroll(object sender, EventArgs e)
		{
			pauseAnimation();
		}


		/// <summary>
		/// All time changes go through here. Value 1234 becomes 12.34 s. The view is panned before
		/// Invalidate, so the repaint uses the new offsets.
		/// </summary>
		private void trackBar1_ValueChanged(object sender, EventArgs e)
		{
			time = trackBar1.Value / 100.0f;
			updateTimeLabel();
			ensureSelectedDriverVisible();
			pnDrawing.Invalidate();
			graphControler.SetStartX(time);
		}

		SolidBrush trackPositionBrush = new SolidBrush(Color.Black);

		/// <summary>
		/// Does nothing without laps. In Zoom mode the click point is the pivot, as for the wheel:
		/// offsetX 0 and X 400 give before 400 and after 500, so offsetX becomes 100 and the point
		/// stays at 400. Setting the synchro location switches back to Select mode.
		/// </summary>
		private void pnDrawing_MouseClick(object sender, MouseEventArgs e)
		{
			if (displayedLaps.Count > 0)
			{
				if (mouseMode == MouseMode.Select)
				{
					selectLapItemAtMouse(e.X, e.Y);
				}
				else if (mouseMode == MouseMode.Zoom)
				{
					mouseStartX = e.X;
					mouseStartY = e.Y;
					if (e.Button == MouseButtons.Left)
					{
						float beforeZoomOffsetX = offsetX + mouseStartX;
						float beforeZoomOffsetY = offsetY + mouseStartY;
						zoom *= 1.25;
						float afterZooomX = beforeZoomOffsetX * 1.25f;
						float afterZooomY = beforeZoomOffsetY * 1.25f;


						offsetX += (int)(afterZooomX - beforeZoomOffsetX);
						offsetY += (int)(afterZooomY - beforeZoomOffsetY);
					}
					else if (e.Button == MouseButtons.Right)
					{
						float beforeZoomOffsetX = offsetX + mouseStartX;
						float beforeZoomOffsetY = offsetY + mouseStartY;

						zoom /= 1.25;
						float afterZooomX = beforeZoomOffsetX / 1.25f;
						float afterZooomY = beforeZoomOffsetY / 1.25f;

						offsetX += (int)(afterZooomX - beforeZoomOffsetX);
						offsetY += (int)(afterZooomY - beforeZoomOffsetY);
					}
					else if (e.Button == MouseButtons.Middle)
					{
						reinitZoomToFitView();
					}
					pnDrawing.Invalidate();
				}
				else if (mouseMode == MouseMode.SynchroLoc)
				{
					// Turns the click into a world point with the inverse screen mapping, over
					// the form-wide bounds the map is drawn with.
					double worldX = minPosX + (e.X + offsetX) / zoom;
					double worldY = maxPosZ - (e.Y + offsetY) / zoom;
					synchroWorldX = worldX;
					synchroWorldY = worldY;
					setSynchroMode(rF2ReplayLapsWriter.CarSynchronization.Location);
					synchronizeLaps();
					btSelectView_Click(null, null);
				}
			}
		}
		/// <summary>
		/// Two passes. The first looks for car markers whose centre lies within a square of max(10,
		/// half the car width) pixels around the click; the nearest by squared pixel distance wins.
		/// If none is found, the second pass picks the path segment nearest the click in world
		/// units, with no distance limit, so a click anywhere selects some lap that has a segment.
		/// </summary>
		private void selectLapItemAtMouse(int x, int y)
		{
			if (displayedLaps.Count <= 0)
				return;


			// Inverse of the screen mapping; Z is flipped the same way as in painting.
			double mouseWorldPositionX = minPosX + (x + offsetX) / zoom;
			double mouseWorldPositionZ = maxPosZ - (y + offsetY) / zoom;

			Point center = new Point();
			double angleY=0;
			double minDistance = double.MaxValue;
			LapItem bestCandidateWorldPoint = null;
			float adjustedTime;
			double radiusX;
			double radiusZ;
			double radiusToCheck;
			foreach (LapItem lapItem in displayedLaps)
			{
				if (!lapItem.Visible)
				{
					continue;
				}
				adjustedTime = time + lapItem.lap.startAt + lapItem.AddedTimeOffset;
				// The first pass only considers laps inside their lap window and not yet in the
				// garage.
				if (adjustedTime < lapItem.lap.startAt ||
					adjustedTime > lapItem.lap.S3At)
				{
					continue;
				}
				radiusX = lapItem.minWithToTriggerTouchEvent * zoom / 2;
				radiusZ = lapItem.minHeightToTriggerTouchEvent * zoom / 2; 
				// The half-width radius is used for both axes of the hit square.
				radiusToCheck = Math.Max(10, radiusX);
				if (lapItem.driver.onGarageAt == -1 ||
					adjustedTime < lapItem.driver.onGarageAt)
				{
					for (int i = 0; i < lapItem.locations.Count; i++)
					{
						if (i > 0)
						{
							if (lapItem.locations[i - 1].time <= adjustedTime && adjustedTime <= lapItem.locations[i].time)
							{
								float interpolationPersent = (adjustedTime - lapItem.locations[i - 1].time) / (lapItem.locations[i].time - lapItem.locations[i - 1].time);
								center.X = (-offsetX + (int)(((lapItem.locations[i - 1].posX + interpolationPersent * (lapItem.locations[i].posX - lapItem.locations[i - 1].posX)) - minPosX) * zoom));
								center.Y = (-offsetY + (int)((maxPosZ - ((lapItem.locations[i - 1].posZ + interpolationPersent * (lapItem.locations[i].posZ - lapItem.locations[i - 1].posZ)))) * zoom));
								angleY = MathUtil.interpolateAngle(lapItem.locations[i - 1].angY, lapItem.locations[i].angY, interpolationPersent);
							}
						}
						else
						{
							center.X = (-offsetX + (int)((lapItem.locations[0].posX - minPosX) * zoom));
							center.Y = -offsetY + (int)((maxPosZ - lapItem.locations[0].posZ) * zoom);
							angleY = lapItem.locations[0].angY;
						}
					}

					if (Math.Abs(center.X - x) <= radiusToCheck &&
						Math.Abs(center.Y - y) <= radiusToCheck)
					{
						double currentDistance = Math.Abs(center.X - x) * Math.Abs(center.X - x) + Math.Abs(center.Y - y) * Math.Abs(center.Y - y);
						if (currentDistance < minDistance)
						{
							minDistance = currentDistance;
							bestCandidateWorldPoint = lapItem;
						}
					}
				}
			}

			if (bestCandidateWorldPoint != null)
			{
				
				selectLapItem(bestCandidateWorldPoint);
			}
			else
			{
				double[] lineStartPoint = new double[2];
				double[] lineEndPoint = new double[2];
				double[] mousePoint = new double[] { mouseWorldPositionX, mouseWorldPositionZ };
				minDistance = double.MaxValue;

				double currentDistance;
				foreach (LapItem lapItem in displayedLaps)
				{
					if (!lapItem.Visible)
					{
						continue;
					}
					// The second pass skips only laps that have not started; laps already past
					// S3At can still be chosen through their path.
					adjustedTime = time + lapItem.lap.startAt + lapItem.AddedTimeOffset;
					if (adjustedTime < lapItem.lap.startAt)
					{
						continue;
					}

					if (lapItem.driver.onGarageAt == -1 ||
						adjustedTime < lapItem.driver.onGarageAt)
					{
						for (int i = 0; i < lapItem.locations.Count; i++)
						{
							// The end point is copied into the start point after each step, so
							// from the second location on, each distance is measured to the
							// segment between consecutive locations.
							lineEndPoint[0] = lapItem.locations[i].posX;
							lineEndPoint[1] = lapItem.locations[i].posZ;
							if (i > 0)
							{
								lineEndPoint[0] = lapItem.locations[i].posX;
								lineEndPoint[1] = lapItem.locations[i].posZ;
								currentDistance = MathUtil.LineToPointDistance2D(lineStartPoint, lineEndPoint, mousePoint, true);
								if (currentDistance < minDistance)
								{
									minDistance = currentDistance;
									bestCandidateWorldPoint = lapItem;
								}
							}
							lineStartPoint[0] = lineEndPoint[0];
							lineStartPoint[1] = lineEndPoint[1];

						}
					}
				}

				if (bestCandidateWorldPoint != null)
				{
					selectLapItem(bestCandidateWorldPoint);
				}
			}
		}

		/// <summary>
		/// Deselects every other row and selects the matching one. selectedLapItem changes only
		/// when the item is found in the grid.
		/// </summary>
		private void selectLapItem(LapItem lapItem)
		{
			if (lapItem != null)
			{
				int selectedLine = -1;
				for (int i = 0; i < tableLaps.Rows.Count; i++)
				{
					LapItem item = (LapItem)tableLaps.Rows[i].DataBoundItem;
					if (item == lapItem)
					{
						selectedLine = i;
					}
					else
					{
						tableLaps.Rows[i].Selected = false;
					}
				}

				if (selectedLine != -1)
				{
					selectedLapItem = lapItem;
					tableLaps.Rows[selectedLine].Selected = true;
				}
				tableLaps.Invalidate();
				pnDrawing.Invalidate();
			}
		}

		private void pnDrawing_MouseLeave(object sender, EventArgs e)
		{
			mouseSpaning = false;
		}

		/// <summary>
		/// A drag starts only in Span mode; mouse up or leaving the panel ends it.
		/// </summary>
		private void pnDrawing_MouseDown(object sender, MouseEventArgs e)
		{
			if (mouseMode == MouseMode.Span)
			{
				mouseStartX = e.X;
				mouseStartY = e.Y;
				mouseSpaning = true;
			}
		}

		/// <summary>
		/// True only when this form's own window is in the foreground; a dialog or another window
		/// in front gives false.
		/// </summary>
		public bool ApplicationIsActivated()
		{
			var activatedHandle = GetForegroundWindow();
			if (activatedHandle == IntPtr.Zero)
			{
				return false;       // No window is currently activated
			}

			return (this.Handle == activatedHandle);
		}

		/// <summary>
		/// Wheel events go to the focused control, so the panel takes focus on hover, but only
		/// while this form is active.
		/// </summary>
		private void pnDrawing_MouseEnter(object sender, EventArgs e)
		{
			if (ApplicationIsActivated())
			{
				pnDrawing.Focus();
			}
		}

		/// <summary>
		/// The view moves by the mouse delta and the anchor is reset on every move, so the map
		/// follows the cursor.
		/// </summary>
		private void pnDrawing_MouseMove(object sender, MouseEventArgs e)
		{
			if (displayedLaps.Count > 0)
			{
				if (mouseSpaning)
				{
					offsetX -= e.X - mouseStartX;
					offsetY -= e.Y - mouseStartY;
					mouseStartX = e.X;
					mouseStartY = e.Y;
					pnDrawing.Invalidate();
				}
			}
		}

		private void pnDrawing_MouseUp(object sender, MouseEventArgs e)
		{
			mouseSpaning = false;
		}

		/// <summary>
		/// The x1, x2, x5 and x10 handlers keep the direction and set the magnitude; the label
		/// shows the magnitude only.
		/// </summary>
		private void x1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			speedMultiplier = Math.Sign(speedMultiplier);
			btTimeMultiplier.Text = "x" + Math.Abs(speedMultiplier);
		}

		private void x2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			speedMultiplier = Math.Sign(speedMultiplier) * 2;
			btTimeMultiplier.Text = "x" + Math.Abs(speedMultiplier);
		}

		private void x5ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			speedMultiplier = Math.Sign(speedMultiplier) * 5;
			btTimeMultiplier.Text = "x" + Math.Abs(speedMultiplier);
		}

		private void x10ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			speedMultiplier = Math.Sign(speedMultiplier) * 10;
			btTimeMultiplier.Text = "x" + Math.Abs(speedMultiplier);
		}

		private rF2ReplayLapsWriter.CarSynchronization synchro = rF2ReplayLapsWriter.CarSynchronization.Start;
		/// <summary>
		/// Gives each lap an AddedTimeOffset so that at slider time synchroPointET, startAt +
		/// offset + time is the lap's sync moment. The slider length is the longest time before the
		/// sync point plus the longest time after it. In Start mode every offset is 0 and the
		/// length is the largest S3.
		/// </summary>
		private void synchronizeLaps()
		{
			Cursor = Cursors.WaitCursor;
			replayDuration = 0f;
			synchroPointET = 0;
			
			if (synchro == rF2ReplayLapsWriter.CarSynchronization.Start)
			{
				foreach (LapItem lapItem in displayedLaps)
				{
					if (replayDuration < lapItem.lap.S3)
					{
						replayDuration = lapItem.lap.S3;
					}
					lapItem.AddedTimeOffset = 0f;
				}
				synchroPointET = 0f;
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.S1)
			{
				// Example with S1 30 and 32 and S3 90 and 91: maxSync is 32, the longest remainder
				// is 60, and the length is 92. The offsets are -2 and 0, so at slider 32 both laps
				// are at their own S1.
				float maxSync = 0;
				float maxAfterSync = 0;
				foreach (LapItem lapItem in displayedLaps)
				{
					if (maxSync < lapItem.lap.S1)
					{
						maxSync = lapItem.lap.S1;
					}

					if (maxAfterSync < (lapItem.lap.S3 - lapItem.lap.S1))
					{
						maxAfterSync = lapItem.lap.S3 - lapItem.lap.S1;
					}
				}
				replayDuration = maxSync + maxAfterSync;
				synchroPointET = maxSync;
				foreach (LapItem lapItem in displayedLaps)
				{
					lapItem.AddedTimeOffset = -(synchroPointET - lapItem.lap.S1);
				}
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.S2)
			{
				float maxSync = 0;
				float maxAfterSync = 0;
				foreach (LapItem lapItem in displayedLaps)
				{
					if (maxSync < lapItem.lap.S2)
					{
						maxSync = lapItem.lap.S2;
					}

					if (maxAfterSync < (lapItem.lap.S3 - lapItem.lap.S2))
					{
						maxAfterSync = lapItem.lap.S3 - lapItem.lap.S2;
					}
				}
				replayDuration = maxSync + maxAfterSync;
				synchroPointET = maxSync;
				foreach (LapItem lapItem in displayedLaps)
				{
					lapItem.AddedTimeOffset = -(synchroPointET - lapItem.lap.S2);
				}
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.S3)
			{
				// Every lap ends at the end of the slider: the offset is -(largest S3 - own S3).
				foreach (LapItem lapItem in displayedLaps)
				{
					if (replayDuration < lapItem.lap.S3)
					{
						replayDuration = lapItem.lap.S3;
					}
				}
				synchroPointET = replayDuration;
				foreach (LapItem lapItem in displayedLaps)
				{
					lapItem.AddedTimeOffset = -(synchroPointET - lapItem.lap.S3);
				}
			}
			else if (synchro == rF2ReplayLapsWriter.CarSynchronization.Location)
			{
				// Samples each path segment at 101 points and keeps the sample closest to the
				// synchro point, by squared world distance. Its interpolated time, minus startAt,
				// becomes laptimeAtSynchroPoint. A lap with fewer than two locations keeps its
				// previous value.
				Vector2 worldMousePositionCurentPart = new Vector2();
				Vector2 worldMousePositionPreviousPart = new Vector2();
				double currentTimeInLocationList = 0;
				float maxSync = 0;
				float maxAfterSync = 0;
				float padding;
				foreach (LapItem lapItem in displayedLaps)
				{
					double minDistanceToSelectedXZ = double.MaxValue;
					for (int i = 0; i < lapItem.locations.Count; i++)
					{
						worldMousePositionCurentPart.X = lapItem.locations[i].posX;
						worldMousePositionCurentPart.Y = lapItem.locations[i].posZ;
						if (i > 0)
						{
							for (int m = 0; m <= 100; m++)
							{
								double lerpX = worldMousePositionPreviousPart.X + ((float)m / 100) * (worldMousePositionCurentPart.X - worldMousePositionPreviousPart.X);
								double lerpY = worldMousePositionPreviousPart.Y + ((float)m / 100) * (worldMousePositionCurentPart.Y - worldMousePositionPreviousPart.Y);

								double distanceToSelected = (lerpX - synchroWorldX) * (lerpX - synchroWorldX) + (lerpY - synchroWorldY) * (lerpY - synchroWorldY);

								if (distanceToSelected < minDistanceToSelectedXZ)
								{
									minDistanceToSelectedXZ = distanceToSelected; 
									// This local shadows the field time, so the slider time is not
									// changed here.
									double time = currentTimeInLocationList + (float)m / 100 * (lapItem.locations[i].time - currentTimeInLocationList);
									lapItem.laptimeAtSynchroPoint = (float)time - lapItem.lap.startAt;
								}
							}
						}

						currentTimeInLocationList = lapItem.locations[i].time;
						worldMousePositionPreviousPart.X = worldMousePositionCurentPart.X;
						worldMousePositionPreviousPart.Y = worldMousePositionCurentPart.Y;

					}

					padding = lapItem.lap.S3 - lapItem.laptimeAtSynchroPoint;
					if (padding > maxAfterSync)
					{
						maxAfterSync = padding;
					}

					if (lapItem.laptimeAtSynchroPoint > maxSync)
					{
						maxSync = lapItem.laptimeAtSynchroPoint;
					}
				}
				replayDuration = maxSync + maxAfterSync;

				foreach (LapItem lapItem in displayedLaps)
				{
					// At slider maxSync, the adjusted time is maxSync + startAt + laptime -
					// maxSync = startAt + laptime, the moment the lap passes the point.
					lapItem.AddedTimeOffset = lapItem.laptimeAtSynchroPoint - maxSync;
					lapItem.replayDurationSynchroLoc = replayDuration;
				}
				synchroPointET = maxSync;
			}
			Cursor = Cursors.Default;
			// Maximum is set before Value because a TrackBar rejects a value outside its range.
			// Setting Value raises ValueChanged when the value changes.
			trackBar1.Maximum = (int)(replayDuration*100);
			timeEndLabel = TimingUtil.timingToString(replayDuration, false, true, false); 
			trackBar1.Value = (int)(synchroPointET*100);
			updateTimeLabel();
			// The charts are rebuilt after the offsets change, because they depend on them.
			graphControler.buildGraphDataSources();
			pnDrawing.Invalidate();
		}

		private void atStartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			setSynchroMode(rF2ReplayLapsWriter.CarSynchronization.Start);
			synchronizeLaps();
		}

		private void atS1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			setSynchroMode(rF2ReplayLapsWriter.CarSynchronization.S1);
			synchronizeLaps();
		}

		private void atS2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			setSynchroMode(rF2ReplayLapsWriter.CarSynchronization.S2);
			synchronizeLaps();
		}

		private void atS3ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			setSynchroMode(rF2ReplayLapsWriter.CarSynchronization.S3);
			synchronizeLaps();
		}

		/// <summary>
		/// The sign is the playback direction and the magnitude is the speed.
		/// </summary>
		int speedMultiplier = 1;

		/// <summary>
		/// Adds 4 × speed hundredths on each 40 ms tick, so x1 advances 0.04 s every 40 ms, which
		/// is real time. The value is clamped to the slider range.
		/// </summary>
		private void timerAnimation_Tick(object sender, EventArgs e)
		{
			trackBar1.Value = Math.Min(trackBar1.Maximum, Math.Max(trackBar1.Minimum, trackBar1.Value + 4 * speedMultiplier));
		}

		/// <summary>
		/// Drawn last with a square marker and SelectedPen, kept in view while the slider moves.
		/// </summary>
		private LapItem selectedLapItem = null;
		int addMode = 0;

		/// <summary>
		/// One selected row sets the selected lap; none, or several, clears it. Ignored while the
		/// worker inserts rows.
		/// </summary>
		private void tableLaps_SelectionChanged(object sender, EventArgs e)
		{
			if (inLapTableRefresh)
				return;
			if (tableLaps.SelectedRows.Count == 1)
			{
				selectedLapItem = (LapItem)tableLaps.SelectedRows[0].DataBoundItem;
			}
			else
			{
				selectedLapItem = null;
			}
			ensureSelectedDriverVisible();
			pnDrawing.Invalidate();
		}

		/// <summary>
		/// The next map click sets the synchro point and runs synchronizeLaps in Location mode.
		/// </summary>
		private void btSynchroLoc_Click(object sender, EventArgs e)
		{
			mouseMode = MouseMode.SynchroLoc;
			pnDrawing.Cursor = new Cursor(Resources.synchro.Handle);
			lblTips.Text = "Click on the track (car path) to synchronize all cars at this location.";
		}

		/// <summary>
		/// Needs at least one lap. On the first save the folder follows the open dialog. The writer
		/// runs in a ProgressForm, and only an error is reported.
		/// </summary>
		private void btSaveVcr_Click(object sender, EventArgs e)
		{
			if (tableLaps.RowCount <= 0)
			{
				MessageBox.Show("Add at least one lap.");
			}
			else
			{
				if ("".Equals(saveFileDialog1.FileName))
				{
					saveFileDialog1.InitialDirectory = openFileDialog1.InitialDirectory;
				}
				DialogResult dr = saveFileDialog1.ShowDialog();
				if (dr == DialogResult.OK)
				{
					ProgressForm progressForm = new ProgressForm();
					progressForm.DoWork += new ProgressForm.DoWorkEventHandler(saveVCRTask);
					progressForm.Argument = saveFileDialog1.FileName;
					dr = progressForm.ShowDialog();
					if (dr == DialogResult.Cancel)
					{
					}
					else if (dr == DialogResult.Abort)
					{
						MessageBox.Show(progressForm.Result.Error.Message);
					}
					else if (dr == DialogResult.OK)
					{

					}
				}
			}
		}

		/// <summary>
		/// Writes every displayed lap together with the current synchronization mode.
		/// </summary>
		private void saveVCRTask(ProgressForm sender, DoWorkEventArgs e)
		{
			rF2ReplayLapsWriter.write(sender, (string)e.Argument, displayedLaps, synchro);
		}

		private void btNewChart_Click(object sender, EventArgs e)
		{
			graphControler.createNewChart();
		}

		private enum MouseMode
		{
			Select = 0,
			Span = 1,
			Zoom = 2,
			SynchroLoc = 3,
		}

		/// <summary>
		/// Designer container; it owns timerAnimation and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Event wiring that matters elsewhere: the slider's LargeChange of 100
		/// equals one second, the timer ticks every 40 ms, and the combo's first item is the
		/// "Browse..." entry that its handler treats as index 0. The grid columns bind to LapItem
		/// properties; the colour column has no binding and is painted in CellFormatting.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LapAnalyzerForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.tableLaps = new DoubleBufferedDataGrid();
			this.Column9 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.cbVcrFile = new System.Windows.Forms.ToolStripComboBox();
			this.btAddLaps = new System.Windows.Forms.ToolStripSplitButton();
			this.mnuAddLap = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddBestLap = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddAllBestLaps = new System.Windows.Forms.ToolStripMenuItem();
			this.btNewChart = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btSaveVcr = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripSeparator();
			this.btRemoveLaps = new System.Windows.Forms.ToolStripButton();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.toolStripContainer3 = new System.Windows.Forms.ToolStripContainer();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lblTips = new System.Windows.Forms.ToolStripStatusLabel();
			this.pnDrawing = new DoubleBufferedPanel();
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.btSelectView = new System.Windows.Forms.ToolStripButton();
			this.btSpanView = new System.Windows.Forms.ToolStripButton();
			this.btZoomView = new System.Windows.Forms.ToolStripSplitButton();
			this.btFitView = new System.Windows.Forms.ToolStripMenuItem();
			this.cbSynchroMode = new System.Windows.Forms.ToolStripDropDownButton();
			this.btSynchroStart = new System.Windows.Forms.ToolStripMenuItem();
			this.btSynchroS1 = new System.Windows.Forms.ToolStripMenuItem();
			this.btSynchroS2 = new System.Windows.Forms.ToolStripMenuItem();
			this.btSynchroS3 = new System.Windows.Forms.ToolStripMenuItem();
			this.btSynchroLoc = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip4 = new System.Windows.Forms.ToolStrip();
			this.btLoadTrack = new System.Windows.Forms.ToolStripButton();
			this.lblTrackInfo = new System.Windows.Forms.ToolStripLabel();
			this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.btBegin = new System.Windows.Forms.ToolStripButton();
			this.btAnimation = new System.Windows.Forms.ToolStripSplitButton();
			this.btPlay = new System.Windows.Forms.ToolStripMenuItem();
			this.btRewind = new System.Windows.Forms.ToolStripMenuItem();
			this.btPause = new System.Windows.Forms.ToolStripMenuItem();
			this.btTimeMultiplier = new System.Windows.Forms.ToolStripDropDownButton();
			this.x1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.x2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.x5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.x10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.btEnd = new System.Windows.Forms.ToolStripButton();
			this.lbTimeLabel = new System.Windows.Forms.ToolStripLabel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.timerAnimation = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tableLaps)).BeginInit();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.toolStripContainer3.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer3.ContentPanel.SuspendLayout();
			this.toolStripContainer3.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer3.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.toolStrip4.SuspendLayout();
			this.toolStripContainer2.ContentPanel.SuspendLayout();
			this.toolStripContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.toolStripContainer1);
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(1539, 1014);
			this.splitContainer1.SplitterDistance = 385;
			this.splitContainer1.TabIndex = 0;
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLaps);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(381, 985);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(381, 1010);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.TopToolStripPanel.Resize += new System.EventHandler(this.toolStripContainer1_TopToolStripPanel_Resize);
			// 
			// tableLaps
			// 
			this.tableLaps.AllowUserToAddRows = false;
			this.tableLaps.AllowUserToDeleteRows = false;
			this.tableLaps.AllowUserToResizeRows = false;
			this.tableLaps.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.tableLaps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.tableLaps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column9,
			this.Column7,
			this.Column1,
			this.Column2,
			this.Column3,
			this.Column4,
			this.Column5,
			this.Column6});
			this.tableLaps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLaps.Location = new System.Drawing.Point(0, 0);
			this.tableLaps.Name = "tableLaps";
			this.tableLaps.ReadOnly = true;
			this.tableLaps.RowHeadersVisible = false;
			this.tableLaps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.tableLaps.Size = new System.Drawing.Size(381, 985);
			this.tableLaps.TabIndex = 0;
			this.tableLaps.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.tableLaps_CellClick);
			this.tableLaps.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.tableLaps_CellFormatting);
			this.tableLaps.SelectionChanged += new System.EventHandler(this.tableLaps_SelectionChanged);
			// 
			// Column9
			// 
			this.Column9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.Column9.DataPropertyName = "Visible";
			this.Column9.HeaderText = "V";
			this.Column9.Name = "Column9";
			this.Column9.ReadOnly = true;
			this.Column9.ToolTipText = "Visible";
			this.Column9.Width = 20;
			// 
			// Column7
			// 
			this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.Column7.HeaderText = "C";
			this.Column7.Name = "Column7";
			this.Column7.ReadOnly = true;
			this.Column7.ToolTipText = "Color";
			this.Column7.Width = 20;
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.DataPropertyName = "Driver";
			this.Column1.HeaderText = "Driver";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			// 
			// Column2
			// 
			this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.Column2.DataPropertyName = "Lap";
			this.Column2.HeaderText = "Lap";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.Width = 30;
			// 
			// Column3
			// 
			this.Column3.DataPropertyName = "S1";
			this.Column3.HeaderText = "S1";
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			this.Column3.Width = 45;
			// 
			// Column4
			// 
			this.Column4.DataPropertyName = "S2";
			this.Column4.HeaderText = "S2";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			this.Column4.Width = 45;
			// 
			// Column5
			// 
			this.Column5.DataPropertyName = "S3";
			this.Column5.HeaderText = "S3";
			this.Column5.Name = "Column5";
			this.Column5.ReadOnly = true;
			this.Column5.Width = 45;
			// 
			// Column6
			// 
			this.Column6.DataPropertyName = "Laptime";
			this.Column6.HeaderText = "Laptime";
			this.Column6.Name = "Column6";
			this.Column6.ReadOnly = true;
			this.Column6.Width = 69;
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabel1,
			this.cbVcrFile,
			this.btAddLaps,
			this.btNewChart,
			this.toolStripSeparator1,
			this.btSaveVcr,
			this.toolStripButton1,
			this.btRemoveLaps});
			this.toolStrip1.Location = new System.Drawing.Point(3, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(281, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Layout += new System.Windows.Forms.LayoutEventHandler(this.toolStrip1_Layout);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(42, 22);
			this.toolStripLabel1.Text = "Replay";
			// 
			// cbVcrFile
			// 
			this.cbVcrFile.AutoSize = false;
			this.cbVcrFile.DropDownWidth = 400;
			this.cbVcrFile.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.cbVcrFile.Items.AddRange(new object[] {
			"Browse..."});
			this.cbVcrFile.Name = "cbVcrFile";
			this.cbVcrFile.Size = new System.Drawing.Size(121, 23);
			this.cbVcrFile.SelectedIndexChanged += new System.EventHandler(this.cbVcrFile_SelectedIndexChanged);
			// 
			// btAddLaps
			// 
			this.btAddLaps.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btAddLaps.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuAddLap,
			this.mnuAddBestLap,
			this.mnuAddAllBestLaps});
			this.btAddLaps.Image = global::rF2ReplayOffice.Properties.Resources.add1;
			this.btAddLaps.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btAddLaps.Name = "btAddLaps";
			this.btAddLaps.Size = new System.Drawing.Size(32, 22);
			this.btAddLaps.Text = "Add Lap(s)";
			this.btAddLaps.ButtonClick += new System.EventHandler(this.btAddLaps_ButtonClick);
			// 
			// mnuAddLap
			// 
			this.mnuAddLap.Image = global::rF2ReplayOffice.Properties.Resources.add1;
			this.mnuAddLap.Name = "mnuAddLap";
			this.mnuAddLap.Size = new System.Drawing.Size(165, 22);
			this.mnuAddLap.Text = "Add...";
			this.mnuAddLap.Click += new System.EventHandler(this.mnuAddLap_Click);
			// 
			// mnuAddBestLap
			// 
			this.mnuAddBestLap.Image = global::rF2ReplayOffice.Properties.Resources.cup_best;
			this.mnuAddBestLap.Name = "mnuAddBestLap";
			this.mnuAddBestLap.Size = new System.Drawing.Size(165, 22);
			this.mnuAddBestLap.Text = "Add Best Lap";
			this.mnuAddBestLap.Click += new System.EventHandler(this.mnuAddBestLap_Click);
			// 
			// mnuAddAllBestLaps
			// 
			this.mnuAddAllBestLaps.Image = global::rF2ReplayOffice.Properties.Resources.cup_all_best;
			this.mnuAddAllBestLaps.Name = "mnuAddAllBestLaps";
			this.mnuAddAllBestLaps.Size = new System.Drawing.Size(165, 22);
			this.mnuAddAllBestLaps.Text = "Add All Best Laps";
			this.mnuAddAllBestLaps.Click += new System.EventHandler(this.mnuAddAllBestLaps_Click);
			// 
			// btNewChart
			// 
			this.btNewChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btNewChart.Image = global::rF2ReplayOffice.Properties.Resources.chart;
			this.btNewChart.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btNewChart.Name = "btNewChart";
			this.btNewChart.Size = new System.Drawing.Size(23, 22);
			this.btNewChart.Text = "Open new Chart";
			this.btNewChart.Click += new System.EventHandler(this.btNewChart_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// btSaveVcr
			// 
			this.btSaveVcr.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btSaveVcr.Image = global::rF2ReplayOffice.Properties.Resources.save_clips;
			this.btSaveVcr.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btSaveVcr.Name = "btSaveVcr";
			this.btSaveVcr.Size = new System.Drawing.Size(23, 22);
			this.btSaveVcr.Text = "Create new Vcr";
			this.btSaveVcr.Click += new System.EventHandler(this.btSaveVcr_Click);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(6, 25);
			// 
			// btRemoveLaps
			// 
			this.btRemoveLaps.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btRemoveLaps.Image = global::rF2ReplayOffice.Properties.Resources.remove1;
			this.btRemoveLaps.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btRemoveLaps.Name = "btRemoveLaps";
			this.btRemoveLaps.Size = new System.Drawing.Size(23, 22);
			this.btRemoveLaps.Text = "Remove Lap(s)";
			this.btRemoveLaps.Click += new System.EventHandler(this.btRemoveLaps_Click);
			// 
			// splitContainer2
			// 
			this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer2.Panel2.Controls.Add(this.toolStripContainer3);
			this.splitContainer2.Size = new System.Drawing.Size(1150, 1014);
			this.splitContainer2.SplitterDistance = 158;
			this.splitContainer2.TabIndex = 0;
			// 
			// toolStripContainer3
			// 
			this.toolStripContainer3.BottomToolStripPanel.Controls.Add(this.statusStrip1);
			this.toolStripContainer3.ContentPanel.Controls.Add(this.pnDrawing);
			this.toolStripContainer3.ContentPanel.Size = new System.Drawing.Size(1146, 801);
			this.toolStripContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer3.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer3.Name = "toolStripContainer3";
			this.toolStripContainer3.Size = new System.Drawing.Size(1146, 848);
			this.toolStripContainer3.TabIndex = 0;
			this.toolStripContainer3.Text = "toolStripContainer3";
			this.toolStripContainer3.TopToolStripPanel.Controls.Add(this.toolStrip3);
			this.toolStripContainer3.TopToolStripPanel.Controls.Add(this.toolStrip4);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.lblTips});
			this.statusStrip1.Location = new System.Drawing.Point(0, 0);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1146, 22);
			this.statusStrip1.TabIndex = 0;
			// 
			// lblTips
			// 
			this.lblTips.Image = global::rF2ReplayOffice.Properties.Resources.tips;
			this.lblTips.Name = "lblTips";
			this.lblTips.Size = new System.Drawing.Size(32, 17);
			this.lblTips.Text = "...";
			// 
			// pnDrawing
			// 
			this.pnDrawing.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnDrawing.Location = new System.Drawing.Point(0, 0);
			this.pnDrawing.Name = "pnDrawing";
			this.pnDrawing.Size = new System.Drawing.Size(1146, 801);
			this.pnDrawing.TabIndex = 0;
			this.pnDrawing.Paint += new System.Windows.Forms.PaintEventHandler(this.pnDrawing_Paint);
			this.pnDrawing.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnDrawing_MouseClick);
			this.pnDrawing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnDrawing_MouseDown);
			this.pnDrawing.MouseEnter += new System.EventHandler(this.pnDrawing_MouseEnter);
			this.pnDrawing.MouseLeave += new System.EventHandler(this.pnDrawing_MouseLeave);
			this.pnDrawing.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnDrawing_MouseMove);
			this.pnDrawing.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnDrawing_MouseUp);
			// 
			// toolStrip3
			// 
			this.toolStrip3.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btSelectView,
			this.btSpanView,
			this.btZoomView,
			this.cbSynchroMode});
			this.toolStrip3.Location = new System.Drawing.Point(3, 0);
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.Size = new System.Drawing.Size(110, 25);
			this.toolStrip3.TabIndex = 1;
			// 
			// btSelectView
			// 
			this.btSelectView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btSelectView.Image = global::rF2ReplayOffice.Properties.Resources.select;
			this.btSelectView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btSelectView.Name = "btSelectView";
			this.btSelectView.Size = new System.Drawing.Size(23, 22);
			this.btSelectView.Text = "Select a driver";
			this.btSelectView.Click += new System.EventHandler(this.btSelectView_Click);
			// 
			// btSpanView
			// 
			this.btSpanView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btSpanView.Image = global::rF2ReplayOffice.Properties.Resources.move;
			this.btSpanView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btSpanView.Name = "btSpanView";
			this.btSpanView.Size = new System.Drawing.Size(23, 22);
			this.btSpanView.Text = "Move view";
			this.btSpanView.Click += new System.EventHandler(this.btSpanView_Click);
			// 
			// btZoomView
			// 
			this.btZoomView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btZoomView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btFitView});
			this.btZoomView.Image = global::rF2ReplayOffice.Properties.Resources.zoom;
			this.btZoomView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btZoomView.Name = "btZoomView";
			this.btZoomView.Size = new System.Drawing.Size(32, 22);
			this.btZoomView.Text = "Zoom in/out";
			this.btZoomView.Click += new System.EventHandler(this.btZoomView_Click);
			// 
			// btFitView
			// 
			this.btFitView.Image = global::rF2ReplayOffice.Properties.Resources.fit;
			this.btFitView.Name = "btFitView";
			this.btFitView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Space)));
			this.btFitView.Size = new System.Drawing.Size(193, 22);
			this.btFitView.Text = "Fit to view";
			this.btFitView.Click += new System.EventHandler(this.btFitView_Click);
			// 
			// cbSynchroMode
			// 
			this.cbSynchroMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cbSynchroMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btSynchroStart,
			this.btSynchroS1,
			this.btSynchroS2,
			this.btSynchroS3,
			this.btSynchroLoc});
			this.cbSynchroMode.Image = global::rF2ReplayOffice.Properties.Resources.synchro_at;
			this.cbSynchroMode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cbSynchroMode.Name = "cbSynchroMode";
			this.cbSynchroMode.Size = new System.Drawing.Size(29, 22);
			this.cbSynchroMode.ToolTipText = "Synchronize laps at";
			// 
			// btSynchroStart
			// 
			this.btSynchroStart.Image = global::rF2ReplayOffice.Properties.Resources.synchro_start;
			this.btSynchroStart.Name = "btSynchroStart";
			this.btSynchroStart.Size = new System.Drawing.Size(162, 22);
			this.btSynchroStart.Text = "Start";
			this.btSynchroStart.Click += new System.EventHandler(this.atStartToolStripMenuItem_Click);
			// 
			// btSynchroS1
			// 
			this.btSynchroS1.Image = global::rF2ReplayOffice.Properties.Resources.synchro_s1;
			this.btSynchroS1.Name = "btSynchroS1";
			this.btSynchroS1.Size = new System.Drawing.Size(162, 22);
			this.btSynchroS1.Text = "S1";
			this.btSynchroS1.Click += new System.EventHandler(this.atS1ToolStripMenuItem_Click);
			// 
			// btSynchroS2
			// 
			this.btSynchroS2.Image = global::rF2ReplayOffice.Properties.Resources.synchro_s2;
			this.btSynchroS2.Name = "btSynchroS2";
			this.btSynchroS2.Size = new System.Drawing.Size(162, 22);
			this.btSynchroS2.Text = "S2";
			this.btSynchroS2.Click += new System.EventHandler(this.atS2ToolStripMenuItem_Click);
			// 
			// btSynchroS3
			// 
			this.btSynchroS3.Image = global::rF2ReplayOffice.Properties.Resources.synchro_s3;
			this.btSynchroS3.Name = "btSynchroS3";
			this.btSynchroS3.Size = new System.Drawing.Size(162, 22);
			this.btSynchroS3.Text = "S3";
			this.btSynchroS3.Click += new System.EventHandler(this.atS3ToolStripMenuItem_Click);
			// 
			// btSynchroLoc
			// 
			this.btSynchroLoc.Image = global::rF2ReplayOffice.Properties.Resources.synchro_at;
			this.btSynchroLoc.Name = "btSynchroLoc";
			this.btSynchroLoc.Size = new System.Drawing.Size(162, 22);
			this.btSynchroLoc.Text = "Custom location";
			this.btSynchroLoc.Click += new System.EventHandler(this.btSynchroLoc_Click);
			// 
			// toolStrip4
			// 
			this.toolStrip4.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip4.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip4.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btLoadTrack,
			this.lblTrackInfo});
			this.toolStrip4.Location = new System.Drawing.Point(113, 0);
			this.toolStrip4.Name = "toolStrip4";
			this.toolStrip4.Size = new System.Drawing.Size(101, 25);
			this.toolStrip4.TabIndex = 2;
			// 
			// btLoadTrack
			// 
			this.btLoadTrack.Image = global::rF2ReplayOffice.Properties.Resources.road;
			this.btLoadTrack.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btLoadTrack.Name = "btLoadTrack";
			this.btLoadTrack.Size = new System.Drawing.Size(82, 22);
			this.btLoadTrack.Text = "Load track";
			this.btLoadTrack.Click += new System.EventHandler(this.btLoadTrack_Click);
			// 
			// lblTrackInfo
			// 
			this.lblTrackInfo.ForeColor = System.Drawing.SystemColors.AppWorkspace;
			this.lblTrackInfo.Name = "lblTrackInfo";
			this.lblTrackInfo.Size = new System.Drawing.Size(16, 22);
			this.lblTrackInfo.Text = "...";
			// 
			// toolStripContainer2
			// 
			this.toolStripContainer2.ContentPanel.Controls.Add(this.splitContainer3);
			this.toolStripContainer2.ContentPanel.Size = new System.Drawing.Size(1539, 1050);
			this.toolStripContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer2.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer2.Name = "toolStripContainer2";
			this.toolStripContainer2.Size = new System.Drawing.Size(1539, 1075);
			this.toolStripContainer2.TabIndex = 0;
			this.toolStripContainer2.Text = "toolStripContainer2";
			// 
			// splitContainer3
			// 
			this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer3.IsSplitterFixed = true;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer3.Panel1.Controls.Add(this.splitContainer1);
			this.splitContainer3.Panel2.Controls.Add(this.trackBar1);
			this.splitContainer3.Panel2.Controls.Add(this.toolStrip2);
			this.splitContainer3.Size = new System.Drawing.Size(1539, 1050);
			this.splitContainer3.SplitterDistance = 1014;
			this.splitContainer3.TabIndex = 1;
			// 
			// trackBar1
			// 
			this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBar1.LargeChange = 100;
			this.trackBar1.Location = new System.Drawing.Point(235, 5);
			this.trackBar1.Maximum = 0;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(1297, 45);
			this.trackBar1.TabIndex = 3;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
			// 
			// toolStrip2
			// 
			this.toolStrip2.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btBegin,
			this.btAnimation,
			this.btTimeMultiplier,
			this.btEnd,
			this.lbTimeLabel});
			this.toolStrip2.Location = new System.Drawing.Point(0, 3);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(232, 25);
			this.toolStrip2.TabIndex = 2;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// btBegin
			// 
			this.btBegin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btBegin.Image = global::rF2ReplayOffice.Properties.Resources.back_begin;
			this.btBegin.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btBegin.Name = "btBegin";
			this.btBegin.Size = new System.Drawing.Size(23, 22);
			this.btBegin.Click += new System.EventHandler(this.btBegin_Click);
			// 
			// btAnimation
			// 
			this.btAnimation.AutoToolTip = false;
			this.btAnimation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btAnimation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btPlay,
			this.btRewind,
			this.btPause});
			this.btAnimation.Image = global::rF2ReplayOffice.Properties.Resources.play;
			this.btAnimation.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btAnimation.Name = "btAnimation";
			this.btAnimation.Size = new System.Drawing.Size(32, 22);
			this.btAnimation.Text = "toolStripButton2";
			this.btAnimation.ButtonClick += new System.EventHandler(this.btAnimation_ButtonClick);
			// 
			// btPlay
			// 
			this.btPlay.Image = global::rF2ReplayOffice.Properties.Resources.play;
			this.btPlay.Name = "btPlay";
			this.btPlay.Size = new System.Drawing.Size(113, 22);
			this.btPlay.Text = "Play";
			this.btPlay.Click += new System.EventHandler(this.btPlay_Click);
			// 
			// btRewind
			// 
			this.btRewind.Image = global::rF2ReplayOffice.Properties.Resources.playback;
			this.btRewind.Name = "btRewind";
			this.btRewind.Size = new System.Drawing.Size(113, 22);
			this.btRewind.Text = "Rewind";
			this.btRewind.Click += new System.EventHandler(this.btRewind_Click);
			// 
			// btPause
			// 
			this.btPause.Image = global::rF2ReplayOffice.Properties.Resources.pause;
			this.btPause.Name = "btPause";
			this.btPause.Size = new System.Drawing.Size(113, 22);
			this.btPause.Text = "Pause";
			this.btPause.Click += new System.EventHandler(this.btPause_Click);
			// 
			// btTimeMultiplier
			// 
			this.btTimeMultiplier.AutoToolTip = false;
			this.btTimeMultiplier.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btTimeMultiplier.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.x1ToolStripMenuItem,
			this.x2ToolStripMenuItem,
			this.x5ToolStripMenuItem,
			this.x10ToolStripMenuItem});
			this.btTimeMultiplier.Image = ((System.Drawing.Image)(resources.GetObject("btTimeMultiplier.Image")));
			this.btTimeMultiplier.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btTimeMultiplier.Name = "btTimeMultiplier";
			this.btTimeMultiplier.Size = new System.Drawing.Size(37, 22);
			this.btTimeMultiplier.Text = "x10";
			this.btTimeMultiplier.ToolTipText = "Change animation speed";
			// 
			// x1ToolStripMenuItem
			// 
			this.x1ToolStripMenuItem.Name = "x1ToolStripMenuItem";
			this.x1ToolStripMenuItem.Size = new System.Drawing.Size(91, 22);
			this.x1ToolStripMenuItem.Text = "x1";
			this.x1ToolStripMenuItem.Click += new System.EventHandler(this.x1ToolStripMenuItem_Click);
			// 
			// x2ToolStripMenuItem
			// 
			this.x2ToolStripMenuItem.Name = "x2ToolStripMenuItem";
			this.x2ToolStripMenuItem.Size = new System.Drawing.Size(91, 22);
			this.x2ToolStripMenuItem.Text = "x2";
			this.x2ToolStripMenuItem.Click += new System.EventHandler(this.x2ToolStripMenuItem_Click);
			// 
			// x5ToolStripMenuItem
			// 
			this.x5ToolStripMenuItem.Name = "x5ToolStripMenuItem";
			this.x5ToolStripMenuItem.Size = new System.Drawing.Size(91, 22);
			this.x5ToolStripMenuItem.Text = "x5";
			this.x5ToolStripMenuItem.Click += new System.EventHandler(this.x5ToolStripMenuItem_Click);
			// 
			// x10ToolStripMenuItem
			// 
			this.x10ToolStripMenuItem.Name = "x10ToolStripMenuItem";
			this.x10ToolStripMenuItem.Size = new System.Drawing.Size(91, 22);
			this.x10ToolStripMenuItem.Text = "x10";
			this.x10ToolStripMenuItem.Click += new System.EventHandler(this.x10ToolStripMenuItem_Click);
			// 
			// btEnd
			// 
			this.btEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btEnd.Image = global::rF2ReplayOffice.Properties.Resources.go_end;
			this.btEnd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btEnd.Name = "btEnd";
			this.btEnd.Size = new System.Drawing.Size(23, 22);
			this.btEnd.Click += new System.EventHandler(this.btEnd_Click);
			// 
			// lbTimeLabel
			// 
			this.lbTimeLabel.AutoSize = false;
			this.lbTimeLabel.Name = "lbTimeLabel";
			this.lbTimeLabel.Size = new System.Drawing.Size(114, 22);
			this.lbTimeLabel.Text = "999:99:99 / 999:99:99";
			this.lbTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Replay file|*.Vcr";
			this.openFileDialog1.Title = "Choose a replay file";
			// 
			// timerAnimation
			// 
			this.timerAnimation.Interval = 40;
			this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "Vcr";
			this.saveFileDialog1.Filter = "Replay file|*.Vcr";
			// 
			// LapAnalyzerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1539, 1075);
			this.Controls.Add(this.toolStripContainer2);
			this.Name = "LapAnalyzerForm";
			this.Text = "Lap Analyzer";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LapAnalyzerForm_FormClosing);
			this.Shown += new System.EventHandler(this.LapAnalyzerForm_Shown);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tableLaps)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.toolStripContainer3.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer3.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer3.ContentPanel.ResumeLayout(false);
			this.toolStripContainer3.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer3.TopToolStripPanel.PerformLayout();
			this.toolStripContainer3.ResumeLayout(false);
			this.toolStripContainer3.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.toolStrip4.ResumeLayout(false);
			this.toolStrip4.PerformLayout();
			this.toolStripContainer2.ContentPanel.ResumeLayout(false);
			this.toolStripContainer2.ResumeLayout(false);
			this.toolStripContainer2.PerformLayout();
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		/// <summary>
		/// Grid bound to displayedLaps; its row order is the S3 order of the list.
		/// </summary>
		private DoubleBufferedDataGrid tableLaps;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripComboBox cbVcrFile;
		private System.Windows.Forms.ToolStripSplitButton btAddLaps;
		private System.Windows.Forms.ToolStripButton btRemoveLaps;
		private System.Windows.Forms.ToolStripMenuItem mnuAddLap;
		private System.Windows.Forms.ToolStripMenuItem mnuAddBestLap;
		private System.Windows.Forms.ToolStripMenuItem mnuAddAllBestLaps;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripContainer toolStripContainer2;
		/// <summary>
		/// The map surface; every paint and mouse handler uses its Width and Height for clipping
		/// and fitting.
		/// </summary>
		private DoubleBufferedPanel pnDrawing;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.ToolStripContainer toolStripContainer3;
		private System.Windows.Forms.ToolStrip toolStrip3;
		private System.Windows.Forms.ToolStripButton btSelectView;
		private System.Windows.Forms.ToolStripButton btSpanView;
		private System.Windows.Forms.ToolStripSplitButton btZoomView;
		private System.Windows.Forms.ToolStripMenuItem btFitView;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripButton btBegin;
		private System.Windows.Forms.ToolStripSplitButton btAnimation;
		private System.Windows.Forms.ToolStripMenuItem btPlay;
		private System.Windows.Forms.ToolStripMenuItem btRewind;
		private System.Windows.Forms.ToolStripMenuItem btPause;
		private System.Windows.Forms.ToolStripDropDownButton btTimeMultiplier;
		private System.Windows.Forms.ToolStripMenuItem x1ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem x2ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem x5ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem x10ToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton btEnd;
		private System.Windows.Forms.ToolStripLabel lbTimeLabel;
		/// <summary>
		/// Counts hundredths of a second; Maximum comes from replayDuration × 100.
		/// </summary>
		private System.Windows.Forms.TrackBar trackBar1;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Column9;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lblTips;
		private System.Windows.Forms.ToolStrip toolStrip4;
		private System.Windows.Forms.ToolStripButton btLoadTrack;
		private System.Windows.Forms.ToolStripLabel lblTrackInfo;
		private System.Windows.Forms.Timer timerAnimation;
		private System.Windows.Forms.ToolStripDropDownButton cbSynchroMode;
		private System.Windows.Forms.ToolStripMenuItem btSynchroStart;
		private System.Windows.Forms.ToolStripMenuItem btSynchroS1;
		private System.Windows.Forms.ToolStripMenuItem btSynchroS2;
		private System.Windows.Forms.ToolStripMenuItem btSynchroS3;
		private System.Windows.Forms.ToolStripMenuItem btSynchroLoc;
		private System.Windows.Forms.ToolStripButton btSaveVcr;
		private System.Windows.Forms.ToolStripSeparator toolStripButton1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolStripButton btNewChart;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	}
}
