/*
 * Plots one telemetry channel for a set of laps as curves on a GraphLib plotter, either overlaid
 * or stacked. Menu clicks store the chosen channel or layout. Channel changes call
 * buildGraphDataSources, which reuses or creates one DataSource per LapItem and fills it with
 * lap-relative time against the channel value. The datasources dictionary is the shared state:
 * ShowHideLapItem and SetColor look a lap up in it to change visibility or colour without a
 * rebuild. setDownSampling acts only on the sources that are on the plotter at that moment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using GraphLib;

namespace rF2ReplayOffice.LapAnalyzer
{
  public class LapGrapher : Form
  {
    /// <summary>
    /// Channel chosen in the Viewed Data menu; with None, a rebuild clears the plotter and adds no
    /// sources.
    /// </summary>
    private enum GraphData
    {
      None,
      Gear,
      RPM,
      YAW,
      THROTTLE,
      SPEED,
      BREAK
    }

    /// <summary>
    /// Layout chosen in the Graph Mode menu; the click handlers copy it into the plotter's
    /// PanelLayout, which is what changes the drawing.
    /// </summary>
    private enum GraphMode
    {
      Normal,
      Stacked
    }

    private IContainer components = null;

    private ToolStripContainer ContainerGraph;
    private PlotterDisplayEx plotterDisplayEx1;
    private ToolStrip toolStrip5;
    private ToolStripLabel toolStripLabel3;
    private ToolStripDropDownButton cbGraphData;
    private ToolStripMenuItem mnuNoneGraphData;
    private ToolStripMenuItem mnuGearGraphData;
    private ToolStripMenuItem mnuRPMGraphData;
    private ToolStripMenuItem mnuSteeringYawGaphData;
    /// <summary>
    /// Laps to plot, supplied by the caller and read again on each rebuild, so laps added to the
    /// collection later appear only after the next buildGraphDataSources call.
    /// </summary>
    private Collection<LapItem> displayedLaps;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripLabel toolStripLabel2;
    private ToolStripDropDownButton cbGraphMode;
    private ToolStripMenuItem mnuNormalGraphMode;
    private ToolStripMenuItem mnuStackedGraphMode;
    private ToolStripMenuItem mnuThrottleGraphData;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripLabel toolStripLabel1;
    private ToolStripDropDownButton btDownSampling;
    private ToolStripMenuItem toolStripMenuItem2;
    private ToolStripMenuItem toolStripMenuItem3;
    private ToolStripMenuItem toolStripMenuItem4;
    private ToolStripMenuItem toolStripMenuItem5;
    private ToolStripMenuItem toolStripMenuItem6;
    private ToolStripMenuItem mnuSpeedGraphData;
    private ToolStripMenuItem mnuBreakGraphData;

    public LapGrapher(Collection<LapItem> displayedLaps)
    {
      InitializeComponent();
      this.displayedLaps = displayedLaps;
      // Set after InitializeComponent because the designer code sets HideControlPanel to false.
      plotterDisplayEx1.HideControlPanel = true;
    }

    /// <summary>
    /// Each channel handler shows the item text on the drop-down button, stores the channel and
    /// then rebuilds, in that order, because buildGraphDataSources branches on graphData.
    /// </summary>
    private void mnuNoneGraphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuNoneGraphData.Text;
      graphData = GraphData.None;
      buildGraphDataSources();
    }

    private void mnuGearGraphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuGearGraphData.Text;
      graphData = GraphData.Gear;
      buildGraphDataSources();
    }

    private void mnuRPMGraphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuRPMGraphData.Text;
      graphData = GraphData.RPM;
      buildGraphDataSources();
    }

    private void mnuSteeringYawGaphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuSteeringYawGaphData.Text;
      graphData = GraphData.YAW;
      buildGraphDataSources();
    }

    private void mnuThrottleGraphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuThrottleGraphData.Text;
      graphData = GraphData.THROTTLE;
      buildGraphDataSources();
    }

    /// <summary>
    /// Changing layout only switches the plotter's panel layout and redraws; the samples are not
    /// rebuilt.
    /// </summary>
    private void mnuNormalGraphMode_Click(object sender, EventArgs e)
    {
      cbGraphMode.Text = mnuNormalGraphMode.Text;
      graphMode = GraphMode.Normal;
      plotterDisplayEx1.PanelLayout = PlotterGraphPaneEx.LayoutMode.NORMAL;
      plotterDisplayEx1.Refresh();
    }

    private void mnuStackedGraphMode_Click(object sender, EventArgs e)
    {
      cbGraphMode.Text = mnuStackedGraphMode.Text;
      graphMode = GraphMode.Stacked;
      plotterDisplayEx1.PanelLayout = PlotterGraphPaneEx.LayoutMode.STACKED;
      plotterDisplayEx1.Refresh();
    }

    /// <summary>
    /// Keeps one DataSource per lap across rebuilds, so switching channel refills the same object
    /// and ShowHideLapItem and SetColor can find a lap's curve.
    /// </summary>
    Dictionary<LapItem, DataSource> datasources = new Dictionary<LapItem, DataSource>();

    private GraphData graphData = GraphData.None;
    private GraphMode graphMode = GraphMode.Normal;

    /// <summary>
    /// Clears the plotter and re-adds a DataSource per displayed lap for the current channel. Each
    /// x is time minus lap start minus AddedTimeOffset, so laps line up from near 0: time 125.4,
    /// startAt 120 and offset 0.4 give x = 5.0. Every channel except Gear runs two passes: the
    /// first fills samples and collects min and max over all laps, and the second gives every lap
    /// the same grid and Y range so the curves share one scale. Each rebuild resets the X view to
    /// 0..10.
    /// </summary>
    public void buildGraphDataSources()
    {
      plotterDisplayEx1.SetDisplayRangeX(0, 10);
      plotterDisplayEx1.SetGridDistanceX(1);
      plotterDisplayEx1.UniqueYLegend = true;
      plotterDisplayEx1.DataSources.Clear();
      DataSource ds = null;
      
      if (graphData == GraphData.Gear)
      {
        foreach (var lapItem in displayedLaps)
        {
          ds = null;
          if (datasources.ContainsKey(lapItem))
          {
            ds = datasources[lapItem];
          }
          else
          {
            ds = new DataSource();
            datasources[lapItem] = ds;
          }
          // Active hides a curve while leaving it on the plotter, which is what lets
          // ShowHideLapItem toggle it without a rebuild.
          ds.Active = lapItem.Visible;
          plotterDisplayEx1.DataSources.Add(ds);
          // Length is set to the location count before Samples is filled using the same index.
          ds.Length = lapItem.locations.Count;
          ds.SetGridDistanceY(1);

          // Gear range is per lap, not shared: a lap using gears 2 to 5 gets 1.99 to 5.01, while a
          // lap with only gears above 7 keeps 7 as its minimum.
          int minGear = 7;
          int maxGear = -1;
          {
            for (int i = 0; i < lapItem.locations.Count; i++)
            {
              var s = lapItem.locations[i];
              ds.Samples[i].x = s.time - lapItem.lap.startAt - lapItem.AddedTimeOffset;
              ds.Samples[i].y = s.gear;
              minGear = (int) Math.Min(s.gear, minGear);
              maxGear = (int)Math.Max(s.gear, maxGear);
            }
            ds.SetGridOriginY(0);
            // The 0.01 margin keeps a lap that stays in one gear from getting a zero-height range.
            ds.SetDisplayRangeY(minGear - 0.01F, maxGear + 0.01F);

            ds.GraphColor = lapItem.Color;
            ds.OnRenderYAxisLabel = new DataSource.OnDrawYAxisLabelEvent(RenderYLabelInt);
          }
        }
      }
      else if (graphData == GraphData.RPM)
      {
        {
          // RPM bounds are gathered across all laps in this pass and applied to every lap in the
          // next one.
          long minRPM = long.MaxValue;
          int maxRPM = 0;
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            else
            {
              ds = new DataSource();
              datasources[lapItem] = ds;
            }
            ds.Active = lapItem.Visible;
            plotterDisplayEx1.DataSources.Add(ds);
            ds.Length = lapItem.locations.Count;

            for (int i = 0; i < lapItem.locations.Count; i++)
            {
              var s = lapItem.locations[i];
              ds.Samples[i].x = s.time - lapItem.lap.startAt - lapItem.AddedTimeOffset;
              ds.Samples[i].y = s.rpm;
              minRPM = (int)Math.Min(s.rpm, minRPM);
              maxRPM = (int)Math.Max(s.rpm, maxRPM);
            }
            ds.GraphColor = lapItem.Color;
          }
          foreach (var lapItem in displayedLaps)
          {
            // The first pass has already stored every displayed lap in datasources, so this lookup
            // finds it.
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            ds.SetGridDistanceY(1000);
            // Grid lines start at the first multiple of 1000 above the minimum: a minimum of 3450
            // gives 3450 - 450 + 1000 = 4000.
            ds.SetGridOriginY(minRPM - (minRPM % 1000) + 1000);
            ds.SetDisplayRangeY(minRPM - 0.01F, maxRPM + 0.01F);
            ds.OnRenderYAxisLabel = new DataSource.OnDrawYAxisLabelEvent(RenderYLabelInt);
          }
        }
      }
      else if (graphData == GraphData.YAW)
      {
        {
          // Bounds start at the long extremes, so the first sample sets both of them.
          long minSteer = long.MaxValue;
          long maxSteer = long.MinValue;
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            else
            {
              ds = new DataSource();
              datasources[lapItem] = ds;
            }
            ds.Active = lapItem.Visible;
            plotterDisplayEx1.DataSources.Add(ds);
            ds.Length = lapItem.locations.Count;

            for (int i = 0; i < lapItem.locations.Count; i++)
            {
              var s = lapItem.locations[i];
              ds.Samples[i].x = s.time - lapItem.lap.startAt - lapItem.AddedTimeOffset;
              // Raw steering is centred on 512 and scaled to a percentage with the sign flipped:
              // 512 gives 0, 256 gives 50 and 768 gives -50.
              float v = -100 * ((s.steerYaw - 512)/(512.0F));
              ds.Samples[i].y = v;
              // Values are widened to whole numbers, so a minimum of -37.8 becomes -38.
              minSteer = (int)Math.Floor(Math.Min(v, minSteer));
              maxSteer = (int)Math.Ceiling(Math.Max(v, maxSteer));
            }
            ds.GraphColor = lapItem.Color;
          }
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            // Every lap gets grid lines every 25 percent from 0, inside the range shared across
            // laps.
            ds.SetGridDistanceY(25);
            ds.SetGridOriginY(0);
            ds.SetDisplayRangeY(minSteer - 0.01F, maxSteer + 0.01F);
            ds.OnRenderYAxisLabel = new DataSource.OnDrawYAxisLabelEvent(RenderYLabelPercent);
          }
        }
      }
      else if (graphData == GraphData.THROTTLE)
      {
        {
          long minThrottle = long.MaxValue;
          long maxThrottle = long.MinValue;
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            else
            {
              ds = new DataSource();
              datasources[lapItem] = ds;
            }
            ds.Active = lapItem.Visible;
            plotterDisplayEx1.DataSources.Add(ds);
            ds.Length = lapItem.locations.Count;

            for (int i = 0; i < lapItem.locations.Count; i++)
            {
              var s = lapItem.locations[i];
              ds.Samples[i].x = s.time - lapItem.lap.startAt - lapItem.AddedTimeOffset;
              // Raw throttle is scaled so 63 reads as 100 percent; a raw 21 gives about 33.3.
              float v = 100 * (s.throttle / (63.0F));
              ds.Samples[i].y = v;
              // The int cast cuts bounds to whole numbers toward zero, so a sample of 33.3
              // contributes 33.
              minThrottle = (int)Math.Min(v, minThrottle);
              maxThrottle = (int)Math.Max(v, maxThrottle);
            }
            ds.OnRenderYAxisLabel = new DataSource.OnDrawYAxisLabelEvent(RenderYLabelPercent);
            ds.GraphColor = lapItem.Color;
          }
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            ds.SetGridDistanceY(25);
            ds.SetGridOriginY(0);
            ds.SetDisplayRangeY(minThrottle - 0.01F, maxThrottle + 0.01F);
          }
        }
      }
      else if (graphData == GraphData.BREAK)
      {
        {
          long minValue = long.MaxValue;
          long maxValue = long.MinValue;
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            else
            {
              ds = new DataSource();
              datasources[lapItem] = ds;
            }
            ds.Active = lapItem.Visible;
            plotterDisplayEx1.DataSources.Add(ds);
            ds.Length = lapItem.locations.Count;

            for (int i = 0; i < lapItem.locations.Count; i++)
            {
              var s = lapItem.locations[i];
              ds.Samples[i].x = s.time - lapItem.lap.startAt - lapItem.AddedTimeOffset;
              // Brake uses the same scaling as throttle, with 63 as 100 percent.
              float v = 100 * (s.breakV / (63.0F));
              ds.Samples[i].y = v;
              minValue = (int)Math.Min(v, minValue);
              maxValue = (int)Math.Max(v, maxValue);
            }
            ds.OnRenderYAxisLabel = new DataSource.OnDrawYAxisLabelEvent(RenderYLabelPercent);
            ds.GraphColor = lapItem.Color;
          }
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            ds.SetGridDistanceY(25);
            ds.SetGridOriginY(0);
            ds.SetDisplayRangeY(minValue - 0.01F, maxValue + 0.01F);
          }
        }
      }
      else if (graphData == GraphData.SPEED)
      {
        {
          var minValue = long.MaxValue;
          var maxValue = long.MinValue;
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            else
            {
              ds = new DataSource();
              datasources[lapItem] = ds;
            }
            ds.Active = lapItem.Visible;
            plotterDisplayEx1.DataSources.Add(ds);
            ds.Length = lapItem.locations.Count;

            for (int i = 0; i < lapItem.locations.Count; i++)
            {
              var s = lapItem.locations[i];
              ds.Samples[i].x = s.time - lapItem.lap.startAt - lapItem.AddedTimeOffset;
              // Speed is plotted as stored; only the axis label adds the km/h unit.
              float v = s.speed;
              ds.Samples[i].y = v;
              minValue = (int)Math.Min(v, minValue);
              maxValue = (int)Math.Max(v, maxValue);
            }
            ds.GraphColor = lapItem.Color;
          }
          foreach (var lapItem in displayedLaps)
          {
            ds = null;
            if (datasources.ContainsKey(lapItem))
            {
              ds = datasources[lapItem];
            }
            ds.SetGridDistanceY(25);
            ds.SetGridOriginY(0);
            ds.SetDisplayRangeY(minValue - 0.01F, maxValue + 0.01F);
            ds.OnRenderYAxisLabel = new DataSource.OnDrawYAxisLabelEvent(RenderYLabelSpeed);
          }
        }
      }
      plotterDisplayEx1.Refresh();
    }


    /// <summary>
    /// Attached to each DataSource as OnRenderYAxisLabel; the {0:0} format rounds to a whole
    /// number, so 37.6 shows as 38%.
    /// </summary>
    private string RenderYLabelPercent(DataSource s, float value)
    {
      return string.Format("{0:0}%", value);
    }
    private string RenderYLabelSpeed(DataSource s, float value)
    {
      return string.Format("{0:0} km/h", value);
    }
    private string RenderYLabelInt(DataSource s, float value)
    {
      return string.Format("{0:0}", value);
    }

    /// <summary>
    /// Moves the plotter's start to a lap-relative time on the same axis as the sample x values.
    /// </summary>
    internal void SetStartX(float time)
    {
      plotterDisplayEx1.StartX = time;
    }

    public void RefreshChart()
    {
      plotterDisplayEx1.Refresh();
    }

    /// <summary>
    /// Sets the factor only on sources already on the plotter, so with None selected there is
    /// nothing to change.
    /// </summary>
    private void setDownSampling(int v)
    {
      btDownSampling.Text = "" + v;
      foreach (var ds in plotterDisplayEx1.DataSources)
      {
        ds.Downsampling = v;
      }
    }

    /// <summary>
    /// The five menu items set factors 1, 2, 3, 5 and 10.
    /// </summary>
    private void toolStripMenuItem2_Click(object sender, EventArgs e)
    {
      setDownSampling(1);
    }

    private void toolStripMenuItem3_Click(object sender, EventArgs e)
    {
      setDownSampling(2);
    }

    private void toolStripMenuItem4_Click(object sender, EventArgs e)
    {
      setDownSampling(3);
    }

    private void toolStripMenuItem5_Click(object sender, EventArgs e)
    {
      setDownSampling(5);
    }

    private void toolStripMenuItem6_Click(object sender, EventArgs e)
    {
      setDownSampling(10);
    }

    /// <summary>
    /// A lap gets an entry only once a rebuild has included it; for any other lap this call does
    /// nothing.
    /// </summary>
    internal void ShowHideLapItem(LapItem lapItem)
    {
      if(datasources.ContainsKey(lapItem))
      {
        var ds = datasources[lapItem];
        ds.Active = lapItem.Visible;
        RefreshChart();
      }
    }

    /// <summary>
    /// Like ShowHideLapItem, this acts only on laps that already have a DataSource.
    /// </summary>
    internal void SetColor(LapItem lapItem)
    {
      if (datasources.ContainsKey(lapItem))
      {
        var ds = datasources[lapItem];
        ds.GraphColor = lapItem.Color;
        RefreshChart();
      }
    }

    private void mnuSpeedGraphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuSpeedGraphData.Text;
      graphData = GraphData.SPEED;
      buildGraphDataSources();
    }

    private void mnuBreakGraphData_Click(object sender, EventArgs e)
    {
      cbGraphData.Text = mnuBreakGraphData.Text;
      graphData = GraphData.BREAK;
      buildGraphDataSources();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds the designer-created components, while base.Dispose takes care of the
      // form's child controls.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LapGrapher));
      this.ContainerGraph = new System.Windows.Forms.ToolStripContainer();
      this.toolStrip5 = new System.Windows.Forms.ToolStrip();
      this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
      this.cbGraphData = new System.Windows.Forms.ToolStripDropDownButton();
      this.mnuNoneGraphData = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuGearGraphData = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRPMGraphData = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuSpeedGraphData = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuThrottleGraphData = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuBreakGraphData = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuSteeringYawGaphData = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this.cbGraphMode = new System.Windows.Forms.ToolStripDropDownButton();
      this.mnuNormalGraphMode = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuStackedGraphMode = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.btDownSampling = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
      this.plotterDisplayEx1 = new GraphLib.PlotterDisplayEx();
      this.ContainerGraph.ContentPanel.SuspendLayout();
      this.ContainerGraph.TopToolStripPanel.SuspendLayout();
      this.ContainerGraph.SuspendLayout();
      this.toolStrip5.SuspendLayout();
      this.SuspendLayout();
      // 
      // ContainerGraph
      // 
      // 
      // ContainerGraph.ContentPanel
      // 
      this.ContainerGraph.ContentPanel.Controls.Add(this.plotterDisplayEx1);
      this.ContainerGraph.ContentPanel.Size = new System.Drawing.Size(748, 462);
      this.ContainerGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ContainerGraph.Location = new System.Drawing.Point(0, 0);
      this.ContainerGraph.Name = "ContainerGraph";
      this.ContainerGraph.Size = new System.Drawing.Size(748, 487);
      this.ContainerGraph.TabIndex = 1;
      this.ContainerGraph.Text = "toolStripContainer4";
      // 
      // ContainerGraph.TopToolStripPanel
      // 
      this.ContainerGraph.TopToolStripPanel.Controls.Add(this.toolStrip5);
      // 
      // toolStrip5
      // 
      this.toolStrip5.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip5.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.cbGraphData,
            this.toolStripSeparator1,
            this.toolStripLabel2,
            this.cbGraphMode,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.btDownSampling});
      this.toolStrip5.Location = new System.Drawing.Point(3, 0);
      this.toolStrip5.Name = "toolStrip5";
      this.toolStrip5.Size = new System.Drawing.Size(431, 25);
      this.toolStrip5.TabIndex = 0;
      // 
      // toolStripLabel3
      // 
      this.toolStripLabel3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.toolStripLabel3.Name = "toolStripLabel3";
      this.toolStripLabel3.Size = new System.Drawing.Size(81, 22);
      this.toolStripLabel3.Text = "Viewed Data:";
      // 
      // cbGraphData
      // 
      this.cbGraphData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.cbGraphData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNoneGraphData,
            this.mnuGearGraphData,
            this.mnuRPMGraphData,
            this.mnuSpeedGraphData,
            this.mnuThrottleGraphData,
            this.mnuBreakGraphData,
            this.mnuSteeringYawGaphData});
      this.cbGraphData.Image = ((System.Drawing.Image)(resources.GetObject("cbGraphData.Image")));
      this.cbGraphData.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cbGraphData.Name = "cbGraphData";
      this.cbGraphData.Size = new System.Drawing.Size(49, 22);
      this.cbGraphData.Text = "None";
      // 
      // mnuNoneGraphData
      // 
      this.mnuNoneGraphData.Name = "mnuNoneGraphData";
      this.mnuNoneGraphData.Size = new System.Drawing.Size(152, 22);
      this.mnuNoneGraphData.Text = "None";
      this.mnuNoneGraphData.Click += new System.EventHandler(this.mnuNoneGraphData_Click);
      // 
      // mnuGearGraphData
      // 
      this.mnuGearGraphData.Name = "mnuGearGraphData";
      this.mnuGearGraphData.Size = new System.Drawing.Size(152, 22);
      this.mnuGearGraphData.Text = "Gear";
      this.mnuGearGraphData.Click += new System.EventHandler(this.mnuGearGraphData_Click);
      // 
      // mnuRPMGraphData
      // 
      this.mnuRPMGraphData.Name = "mnuRPMGraphData";
      this.mnuRPMGraphData.Size = new System.Drawing.Size(152, 22);
      this.mnuRPMGraphData.Text = "Engine RPM";
      this.mnuRPMGraphData.Click += new System.EventHandler(this.mnuRPMGraphData_Click);
      // 
      // mnuSpeedGraphData
      // 
      this.mnuSpeedGraphData.Name = "mnuSpeedGraphData";
      this.mnuSpeedGraphData.Size = new System.Drawing.Size(152, 22);
      this.mnuSpeedGraphData.Text = "Speed";
      this.mnuSpeedGraphData.Click += new System.EventHandler(this.mnuSpeedGraphData_Click);
      // 
      // mnuThrottleGraphData
      // 
      this.mnuThrottleGraphData.Name = "mnuThrottleGraphData";
      this.mnuThrottleGraphData.Size = new System.Drawing.Size(152, 22);
      this.mnuThrottleGraphData.Text = "Throttle";
      this.mnuThrottleGraphData.Click += new System.EventHandler(this.mnuThrottleGraphData_Click);
      // 
      // mnuBreakGraphData
      // 
      this.mnuBreakGraphData.Name = "mnuBreakGraphData";
      this.mnuBreakGraphData.Size = new System.Drawing.Size(152, 22);
      this.mnuBreakGraphData.Text = "Break";
      this.mnuBreakGraphData.Click += new System.EventHandler(this.mnuBreakGraphData_Click);
      // 
      // mnuSteeringYawGaphData
      // 
      this.mnuSteeringYawGaphData.Name = "mnuSteeringYawGaphData";
      this.mnuSteeringYawGaphData.Size = new System.Drawing.Size(152, 22);
      this.mnuSteeringYawGaphData.Text = "Steering Yaw";
      this.mnuSteeringYawGaphData.Click += new System.EventHandler(this.mnuSteeringYawGaphData_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripLabel2
      // 
      this.toolStripLabel2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.toolStripLabel2.Name = "toolStripLabel2";
      this.toolStripLabel2.Size = new System.Drawing.Size(79, 22);
      this.toolStripLabel2.Text = "Graph Mode:";
      // 
      // cbGraphMode
      // 
      this.cbGraphMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.cbGraphMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNormalGraphMode,
            this.mnuStackedGraphMode});
      this.cbGraphMode.Image = ((System.Drawing.Image)(resources.GetObject("cbGraphMode.Image")));
      this.cbGraphMode.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cbGraphMode.Name = "cbGraphMode";
      this.cbGraphMode.Size = new System.Drawing.Size(60, 22);
      this.cbGraphMode.Text = "Normal";
      // 
      // mnuNormalGraphMode
      // 
      this.mnuNormalGraphMode.Name = "mnuNormalGraphMode";
      this.mnuNormalGraphMode.Size = new System.Drawing.Size(115, 22);
      this.mnuNormalGraphMode.Text = "Normal";
      this.mnuNormalGraphMode.Click += new System.EventHandler(this.mnuNormalGraphMode_Click);
      // 
      // mnuStackedGraphMode
      // 
      this.mnuStackedGraphMode.Name = "mnuStackedGraphMode";
      this.mnuStackedGraphMode.Size = new System.Drawing.Size(115, 22);
      this.mnuStackedGraphMode.Text = "Stacked";
      this.mnuStackedGraphMode.Click += new System.EventHandler(this.mnuStackedGraphMode_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(90, 22);
      this.toolStripLabel1.Text = "Down sampling";
      // 
      // btDownSampling
      // 
      this.btDownSampling.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.btDownSampling.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6});
      this.btDownSampling.Image = ((System.Drawing.Image)(resources.GetObject("btDownSampling.Image")));
      this.btDownSampling.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btDownSampling.Name = "btDownSampling";
      this.btDownSampling.Size = new System.Drawing.Size(26, 22);
      this.btDownSampling.Text = "1";
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(86, 22);
      this.toolStripMenuItem2.Text = "1";
      this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(86, 22);
      this.toolStripMenuItem3.Text = "2";
      this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(86, 22);
      this.toolStripMenuItem4.Text = "3";
      this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
      // 
      // toolStripMenuItem5
      // 
      this.toolStripMenuItem5.Name = "toolStripMenuItem5";
      this.toolStripMenuItem5.Size = new System.Drawing.Size(86, 22);
      this.toolStripMenuItem5.Text = "5";
      this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
      // 
      // toolStripMenuItem6
      // 
      this.toolStripMenuItem6.Name = "toolStripMenuItem6";
      this.toolStripMenuItem6.Size = new System.Drawing.Size(86, 22);
      this.toolStripMenuItem6.Text = "10";
      this.toolStripMenuItem6.Click += new System.EventHandler(this.toolStripMenuItem6_Click);
      // 
      // plotterDisplayEx1
      // 
      this.plotterDisplayEx1.BackColor = System.Drawing.Color.Transparent;
      this.plotterDisplayEx1.BackgroundColorBot = System.Drawing.Color.White;
      this.plotterDisplayEx1.BackgroundColorTop = System.Drawing.Color.White;
      this.plotterDisplayEx1.DashedGridColor = System.Drawing.Color.DarkGray;
      this.plotterDisplayEx1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.plotterDisplayEx1.DoubleBuffering = true;
      this.plotterDisplayEx1.HideControlPanel = false;
      this.plotterDisplayEx1.Location = new System.Drawing.Point(0, 0);
      this.plotterDisplayEx1.Name = "plotterDisplayEx1";
      this.plotterDisplayEx1.PlaySpeed = 0.5F;
      this.plotterDisplayEx1.Size = new System.Drawing.Size(748, 462);
      this.plotterDisplayEx1.SolidGridColor = System.Drawing.Color.DarkGray;
      this.plotterDisplayEx1.StartX = 0F;
      this.plotterDisplayEx1.TabIndex = 0;
      this.plotterDisplayEx1.UniqueYLegend = true;
      // 
      // LapGrapher
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(748, 487);
      this.Controls.Add(this.ContainerGraph);
      this.Name = "LapGrapher";
      this.Text = "Lap Chart";
      this.ContainerGraph.ContentPanel.ResumeLayout(false);
      this.ContainerGraph.TopToolStripPanel.ResumeLayout(false);
      this.ContainerGraph.TopToolStripPanel.PerformLayout();
      this.ContainerGraph.ResumeLayout(false);
      this.ContainerGraph.PerformLayout();
      this.toolStrip5.ResumeLayout(false);
      this.toolStrip5.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
