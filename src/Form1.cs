/*
 * Shows a small fixed-size window with two buttons. Each click creates and shows a new modeless
 * analyzer window, so repeated clicks open further independent windows.
 */
using System;
using System.Windows.Forms;
using rF2ReplayOffice.LapAnalyzer;

namespace rF2ReplayOffice
{
    /// <summary>
    /// Main window: opens the analyzers.
    /// </summary>
    public class Form1 : Form
    {
        public Form1()
        {
            // Builds the buttons and wires their Click handlers.
            InitializeComponent();
        }

        private void btLapAnalyzer_Click(object sender, EventArgs e)
        {
            new LapAnalyzerForm().Show();
        }

        private void btRaceAnalyzer_Click(object sender, EventArgs e)
        {
            new RaceAnalyzer.RaceAnalyzer().Show();
        }

        private Button btLapAnalyzer;
        private Button btRaceAnalyzer;

        private void InitializeComponent()
        {
            this.btLapAnalyzer = new System.Windows.Forms.Button();
            this.btRaceAnalyzer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btLapAnalyzer
            // 
            this.btLapAnalyzer.Location = new System.Drawing.Point(12, 12);
            this.btLapAnalyzer.Name = "btLapAnalyzer";
            this.btLapAnalyzer.Size = new System.Drawing.Size(200, 40);
            this.btLapAnalyzer.Text = "Lap Analyzer";
            this.btLapAnalyzer.Click += new System.EventHandler(this.btLapAnalyzer_Click);
            // 
            // btRaceAnalyzer
            // 
            this.btRaceAnalyzer.Location = new System.Drawing.Point(12, 58);
            this.btRaceAnalyzer.Name = "btRaceAnalyzer";
            this.btRaceAnalyzer.Size = new System.Drawing.Size(200, 40);
            this.btRaceAnalyzer.Text = "Race Analyzer";
            this.btRaceAnalyzer.Click += new System.EventHandler(this.btRaceAnalyzer_Click);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(224, 110);
            this.Controls.Add(this.btLapAnalyzer);
            this.Controls.Add(this.btRaceAnalyzer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "rF2 Replay Office";
            this.ResumeLayout(false);
        }
    }
}
