/*
 * Finds the track AIW file named in a replay header, either by extracting it from the track's MAS
 * archives with ModMgr.exe or by letting the user pick a file directly. The constructor restores
 * the ModMgr path, extract folder, override flag and rF2 data path from rF2ReplayOffice.ini, and
 * the browse handlers write new choices back. The Open button dispatches on the combo index; a
 * successful path sets selectedAIW, sets DialogResult to OK and disposes the form. updateMessage
 * is re-run after each change that affects whether an already extracted file can be reused.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using rF2ReplayOffice.Util;
using rF2ReplayOffice.Replay.Entity;

namespace rF2ReplayOffice.RaceAnalyzer
{
    public partial class AiwChooser : Form
    {
        /// <summary>
        /// Stays null unless one of the open paths succeeds; callers read it after the dialog
        /// returns OK.
        /// </summary>
        public string selectedAIW = null;

        private Header replayHeader;
        /// <summary>
        /// GetFullPath resolves the ini name against the current working directory.
        /// </summary>
        private IniFile iniFile = new IniFile(Path.GetFullPath("rF2ReplayOffice.ini"));
        /// <summary>
        /// Root used to build default MAS folders; replaced when the user browses to a folder under
        /// Installed\Locations.
        /// </summary>
        private string rf2DataPath;

        public AiwChooser(Header replayHeader)
        {
            InitializeComponent();
            this.Text = "Choose the Track file (" + replayHeader.aiw + ")";
            this.replayHeader = replayHeader;
            // Setting the index raises SelectedIndexChanged, which shows the rF2 panel and hides
            // the manual one; replayHeader is already assigned for the updateMessage call it
            // triggers.
            cbMethod.SelectedIndex = 0; //RF2 Auto extract
            txtModMgr.Text = iniFile.IniReadValue("Config", "ModMgr", "");
            txtAIW.Text = iniFile.IniReadValue("Config", "AIWExtractPath", "");
            chlOverride.Checked = "1".Equals(iniFile.IniReadValue("Config", "overrideAIW", "0"));
            rf2DataPath = iniFile.IniReadValue("Config", "rF2DataPath", "");

            // With a known track subpath, the MAS folder defaults to data path plus that subpath;
            // otherwise it defaults to the data path's Installed\Locations folder.
            if (replayHeader.originalTrackPath != null)
            {
                folderTrackMAS.SelectedPath = rf2DataPath + "\\" + replayHeader.originalTrackPath;
                txtMasLocation.Text = rf2DataPath + "\\" + replayHeader.originalTrackPath;
            }
            else
            {
                folderTrackMAS.SelectedPath = rf2DataPath;
                txtMasLocation.Text = rf2DataPath + "\\Installed\\Locations";
            }

            // Splits a stored path such as "C:\rF2\Bin64\ModMgr.exe" into InitialDirectory
            // "C:\rF2\Bin64" and FileName "ModMgr.exe".
            int lastBackSlash = txtModMgr.Text.LastIndexOf("\\");
            if (lastBackSlash != -1)
            {
                openModMgr.InitialDirectory = txtModMgr.Text.Substring(0, lastBackSlash);
                openModMgr.FileName = txtModMgr.Text.Substring(lastBackSlash + 1);
            }
            else
            {
                openModMgr.FileName = txtModMgr.Text;
            }

            folderAIWExtract.SelectedPath = txtAIW.Text;
 
            updateMessage();
        }

        private void updateMessage()
        {
            // The hint appears under the same condition that lets openFileViaRf2Method reuse an
            // existing file without running ModMgr.
            if (!chlOverride.Checked && cbMethod.SelectedIndex == 0 && File.Exists(txtAIW.Text + "\\" + replayHeader.aiw))
            {
                lblMessage.Text = replayHeader.aiw + " found. You can directly click ---->";
            }
            else
            {
                lblMessage.Text = "";
            }
        }

        private void btModMgr_Click(object sender, EventArgs e)
        {
            if (openModMgr.ShowDialog() == DialogResult.OK)
            {
                txtModMgr.Text = openModMgr.FileName;
                iniFile.IniWriteValue("Config", "ModMgr", txtModMgr.Text);
            }
        }

        private void cbMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both group boxes sit at almost the same spot, so only the one for the chosen mode is
            // shown.
            pnRF2Param.Visible = cbMethod.SelectedIndex == 0;
            pnManual.Visible = cbMethod.SelectedIndex == 1;

            updateMessage();
        }

        private void btAIW_Click(object sender, EventArgs e)
        {
            folderAIWExtract.SelectedPath = txtAIW.Text;
            if (folderAIWExtract.ShowDialog() == DialogResult.OK)
            {
                txtAIW.Text = folderAIWExtract.SelectedPath;
                iniFile.IniWriteValue("Config", "AIWExtractPath", txtAIW.Text);

                updateMessage();
            }
        }

        private void chlOverride_CheckedChanged(object sender, EventArgs e)
        {
            iniFile.IniWriteValue("Config", "overrideAIW", chlOverride.Checked ? "1" : "0");
            updateMessage();
        }

        /// <summary>
        /// On a validation failure each mode shows a message and leaves the dialog open.
        /// </summary>
        private void btOpen_Click(object sender, EventArgs e)
        {
            if (cbMethod.SelectedIndex == 0)
            {
                openFileViaRf2Method();
            }
            else if (cbMethod.SelectedIndex == 1)
            {
                openFileViaManual();
            }
        }

        private void btAIWFile_Click(object sender, EventArgs e)
        {
            // Starts the file dialog in the extract folder when one is set and pre-fills the
            // expected AIW name.
            if (!"".Equals(txtAIW.Text))
            {
                openAIWFile.InitialDirectory = txtAIW.Text;
            }
            openAIWFile.FileName = replayHeader.aiw;
            if (openAIWFile.ShowDialog() == DialogResult.OK)
            {
                txtAIWFile.Text = openAIWFile.FileName;
            }
        }

        private void openFileViaRf2Method()
        {
            // With override off, an AIW already in the extract folder is returned without any
            // extraction.
            if (!chlOverride.Checked && File.Exists(txtAIW.Text + "\\" + replayHeader.aiw))
            {
                selectedAIW = txtAIW.Text + "\\" + replayHeader.aiw;
                this.DialogResult = DialogResult.OK;
                this.Dispose();
                return;
            }

            if (!File.Exists(txtModMgr.Text))
            {
                MessageBox.Show("Please provide the ModMgr.exe path.");
                return;
            }

            // Each path is saved to the ini only after its existence check passes.
            iniFile.IniWriteValue("Config", "ModMgr", txtModMgr.Text);

            if (!Directory.Exists(txtAIW.Text))
            {
                MessageBox.Show("Please provide the AIW extract directory.");
                return;
            }

            iniFile.IniWriteValue("Config", "AIWExtractPath", txtAIW.Text);

            if (!Directory.Exists(txtAIW.Text))
            {
                MessageBox.Show("Please provide the AIW extract directory.");
                return;
            }

            if (!Directory.Exists(txtMasLocation.Text))
            {
                MessageBox.Show("Please provide an existing directory containing MAS file.");
                return;
            }
            
            // Without a SearchOption, only the top level of the chosen folder is searched.
            String[] filesList = Directory.GetFiles(txtMasLocation.Text, "*.MAS");
            if (filesList.Length == 0)
            {
                MessageBox.Show("There is no MAS file in :\n" + txtMasLocation.Text);
                return;
            }

            // Removing any earlier copy ensures the existence check after each extraction only
            // finds a file produced by this run.
            if (File.Exists(txtAIW.Text + "\\" + replayHeader.aiw))
            {
                File.Delete(txtAIW.Text + "\\" + replayHeader.aiw);
            }

            String modMgrCmd = txtModMgr.Text;
            // Quotes are stripped and trailing backslashes trimmed so the name can be wrapped in
            // quotes; a trailing backslash would escape the closing quote.
            String aiwArg = "\"" + (replayHeader.aiw ?? "").Replace("\"", "").TrimEnd('\\') + "\"";

            // Archives are tried in order and the loop stops at the first one after which the AIW
            // exists; a non-zero exit code aborts the whole search.
            for (int i = 0; i < filesList.Length; i++)
            {
                String masFile = filesList[i];

                // For "C:\T\a.MAS", AIW "x.AIW" and folder "C:\out" this yields -x"C:\T\a.MAS"
                // "x.AIW" -o"C:\out".
                String modCmdArg = "-x\"" + masFile.Replace("\"", "") + "\" " + aiwArg + " -o\"" + txtAIW.Text.Replace("\"", "") + "\"";

                Process rf2Proc = Process.Start(modMgrCmd, modCmdArg);
                // Blocks the UI thread until each extraction finishes.
                rf2Proc.WaitForExit();
                int exitCode = rf2Proc.ExitCode;
                rf2Proc.Dispose();
                if (exitCode != 0)
                {
                    MessageBox.Show("Error extracted AIW, ModMgr.exe exited with code: " + exitCode);
                    return;
                }

                String aiwExtractedFile = txtAIW.Text + "\\" + replayHeader.aiw;
                if (File.Exists(aiwExtractedFile))
                {
                    selectedAIW = aiwExtractedFile;
                    this.DialogResult = DialogResult.OK;
                    this.Dispose();
                    return;
                }
            }

            // Reached only when every archive extracted without error but the AIW never appeared.
            MessageBox.Show(replayHeader.aiw + " not found in any MAS file.");
        }

        private void openFileViaManual()
        {
            // Only existence is checked; the chosen name is not compared with the replay header's
            // AIW.
            if (!File.Exists(txtAIWFile.Text))
            {
                MessageBox.Show("File not found:\n" + txtAIWFile.Text);
                return;
            }

            selectedAIW = txtAIWFile.Text;
            this.DialogResult = DialogResult.OK;
            this.Dispose();
        }

        private void btMasLocation_Click(object sender, EventArgs e)
        {
            if (replayHeader.originalTrackPath != null)
            {
                // A data path captured at 555 ends with a backslash, so the separator is added
                // only when missing.
                if ( rf2DataPath.EndsWith("\\") ) {
                    folderTrackMAS.SelectedPath = rf2DataPath + replayHeader.originalTrackPath;
                } else {
                    folderTrackMAS.SelectedPath = rf2DataPath + "\\" + replayHeader.originalTrackPath;
                }
            }
            else
            {
                folderTrackMAS.SelectedPath = rf2DataPath;
            }
            if (folderTrackMAS.ShowDialog() == DialogResult.OK)
            {
                txtMasLocation.Text = folderTrackMAS.SelectedPath;
                // Everything before "Installed\Locations" becomes the data path, e.g.
                // "D:\rF2\Installed\Locations\Track" gives "D:\rF2\".
                int indexOfInstallationPath = folderTrackMAS.SelectedPath.IndexOf("Installed\\Locations");
                if (indexOfInstallationPath != -1)
                {
                    rf2DataPath = folderTrackMAS.SelectedPath.Substring(0, indexOfInstallationPath);
                    iniFile.IniWriteValue("Config", "rF2DataPath", rf2DataPath);
                }
            }
        }

        private void AiwChooser_Load(object sender, EventArgs e)
        {

        }
    }
}
