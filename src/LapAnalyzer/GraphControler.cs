/*
 * Keeps a list of open LapGrapher chart windows for a LapAnalyzerForm and forwards each refresh,
 * start-time, data-source, visibility and color request to every chart in it. Charts are created
 * on demand and taken off the list when their window starts closing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using rF2ReplayOffice.Properties;

namespace rF2ReplayOffice.LapAnalyzer
{
    #region "GraphControler"

    public class GraphControler
    {
        private LapAnalyzerForm form;
        /// <summary>
        /// Holds only charts whose windows have not begun closing, so the broadcast methods below
        /// reach just live windows.
        /// </summary>
        private List<LapGrapher> charts = new List<LapGrapher>();

        public GraphControler(LapAnalyzerForm form)
        {
            this.form = form;
        }

        internal void Refresh()
        {
            foreach (LapGrapher chart in charts)
            {
                chart.RefreshChart();
            }
        }

        internal void SetStartX(float time)
        {
            foreach (LapGrapher chart in charts)
            {
                chart.SetStartX(time);
            }
        }

        internal void buildGraphDataSources()
        {
            foreach (LapGrapher chart in charts)
            {
                chart.buildGraphDataSources();
            }
        }

        internal void createNewChart()
        {
            // Each new chart is built from the form's displayedLaps as they are when it opens.
            LapGrapher chart = new LapGrapher(form.displayedLaps);
            chart.FormClosing += Chart_FormClosing;
            charts.Add(chart);

            chart.Show();
        }

        private void Chart_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The cast holds because this handler is attached only to LapGrapher instances in
            // createNewChart.
            charts.Remove((LapGrapher)sender);
        }

        internal void closeAll()
        {
            foreach (LapGrapher chart in charts)
            {
                chart.Dispose();
            }
        }

        internal void ShowHideLapItem(LapItem lapItem)
        {
            foreach (LapGrapher chart in charts)
            {
                chart.ShowHideLapItem(lapItem);
            }
        }

        internal void SetColor(LapItem lapItem)
        {
            foreach (LapGrapher chart in charts)
            {
                chart.SetColor(lapItem);
            }
        }
    }

    #endregion
}
