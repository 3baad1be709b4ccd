/*
 * Runs a caller-supplied DoWork handler on a BackgroundWorker once the dialog is shown, passing
 * Argument through. The handler reports through SetProgress from the worker thread, which posts
 * the update to the UI thread. It also polls CancellationPending, which the Cancel button or an
 * attempt to close sets. On completion the worker's event args are stored in Result, and
 * DialogResult is set, which closes the modal dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace rF2ReplayOffice
{
    /// <summary>
    /// Runs DoWork off the UI thread while it shows the progress. ShowDialog returns OK when the
    /// work ends, Cancel when it was cancelled and Abort when it threw (Result.Error).
    /// </summary>
    public class ProgressForm : Form
    {
        public delegate void DoWorkEventHandler(ProgressForm sender, DoWorkEventArgs e);

        public event DoWorkEventHandler DoWork;
        public object Argument;
        public RunWorkerCompletedEventArgs Result;
        /// <summary>
        /// Written on the UI thread and read by the handler on the worker thread.
        /// </summary>
        private volatile bool cancellationPending = false;
        /// <summary>
        /// Remembers the last percent posted, so calling SetProgress(42) twice sends only one
        /// update to the UI thread.
        /// </summary>
        private int lastPercent = -1;
        private BackgroundWorker worker = new BackgroundWorker();

        public ProgressForm()
        {
            InitializeComponent();
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        public bool CancellationPending
        {
            get { return cancellationPending; }
        }

        public void SetProgress(int percent)
        {
            SetProgress(percent, null);
        }

        public void SetProgress(string message)
        {
            SetProgress(-1, message);
        }

        /// <summary>
        /// A negative percent or a null message leaves that part as it is.
        /// </summary>
        public void SetProgress(int percent, string message)
        {
            // Nothing would change without a message when the percent is negative or repeated, so
            // no UI call is made.
            if (message == null && (percent < 0 || percent == lastPercent))
            {
                return;
            }
            if (percent >= 0)
            {
                lastPercent = percent;
            }
            if (InvokeRequired)
            {
                // BeginInvoke queues the update without waiting, so the worker does not block on
                // the UI thread.
                BeginInvoke(new MethodInvoker(delegate { showProgress(percent, message); }));
            }
            else
            {
                showProgress(percent, message);
            }
        }

        private void showProgress(int percent, string message)
        {
            if (percent >= 0)
            {
                // ProgressBar.Value rejects values outside 0..100 with its default range, so e.g.
                // 120 shows as 100.
                progressBar.Value = Math.Max(0, Math.Min(100, percent));
            }
            if (message != null)
            {
                lblMessage.Text = message;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Work starts only once the dialog is visible, so Argument and DoWork must be set
            // before ShowDialog.
            worker.RunWorkerAsync(Argument);
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DoWork != null)
            {
                DoWork(this, e);
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Result = e;
            // An error takes precedence over a cancel. A cancel the handler ignored still gives
            // Cancel, because cancellationPending is checked as well as e.Cancelled.
            if (e.Error != null)
            {
                DialogResult = DialogResult.Abort;
            }
            else if (cancellationPending || e.Cancelled)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // This only raises the flag; the work stops when the handler next checks
            // CancellationPending.
            cancellationPending = true;
            lblMessage.Text = "Cancelling...";
        }

        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The dialog stays until the work has ended; closing it asks for a cancel.
            if (worker.IsBusy)
            {
                cancellationPending = true;
                // The close is refused. The form closes once completion sets DialogResult.
                e.Cancel = true;
            }
        }

        private ProgressBar progressBar;
        private Label lblMessage;
        private Button btCancel;

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(360, 20);
            this.lblMessage.Text = "Please wait...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 32);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 23);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(297, 64);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // ProgressForm
            // 
            this.ClientSize = new System.Drawing.Size(384, 96);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Working...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
