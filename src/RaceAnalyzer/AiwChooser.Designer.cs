namespace rF2ReplayOffice.RaceAnalyzer
{
    partial class AiwChooser
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbMethod = new System.Windows.Forms.ComboBox();
            this.pnRF2Param = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btMasLocation = new System.Windows.Forms.Button();
            this.txtMasLocation = new System.Windows.Forms.TextBox();
            this.chlOverride = new System.Windows.Forms.CheckBox();
            this.txtAIW = new System.Windows.Forms.TextBox();
            this.btAIW = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtModMgr = new System.Windows.Forms.TextBox();
            this.btModMgr = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.openModMgr = new System.Windows.Forms.OpenFileDialog();
            this.btOpen = new System.Windows.Forms.Button();
            this.folderAIWExtract = new System.Windows.Forms.FolderBrowserDialog();
            this.pnManual = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btAIWFile = new System.Windows.Forms.Button();
            this.txtAIWFile = new System.Windows.Forms.TextBox();
            this.openAIWFile = new System.Windows.Forms.OpenFileDialog();
            this.folderTrackMAS = new System.Windows.Forms.FolderBrowserDialog();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnRF2Param.SuspendLayout();
            this.pnManual.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Method:";
            // 
            // cbMethod
            // 
            this.cbMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMethod.FormattingEnabled = true;
            this.cbMethod.Items.AddRange(new object[] {
            "Auto extract from rF2",
            "Choose AIW file manualy"});
            this.cbMethod.Location = new System.Drawing.Point(64, 12);
            this.cbMethod.Name = "cbMethod";
            this.cbMethod.Size = new System.Drawing.Size(421, 21);
            this.cbMethod.TabIndex = 1;
            this.cbMethod.SelectedIndexChanged += new System.EventHandler(this.cbMethod_SelectedIndexChanged);
            // 
            // pnRF2Param
            // 
            this.pnRF2Param.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnRF2Param.Controls.Add(this.label5);
            this.pnRF2Param.Controls.Add(this.btMasLocation);
            this.pnRF2Param.Controls.Add(this.txtMasLocation);
            this.pnRF2Param.Controls.Add(this.chlOverride);
            this.pnRF2Param.Controls.Add(this.txtAIW);
            this.pnRF2Param.Controls.Add(this.btAIW);
            this.pnRF2Param.Controls.Add(this.label3);
            this.pnRF2Param.Controls.Add(this.txtModMgr);
            this.pnRF2Param.Controls.Add(this.btModMgr);
            this.pnRF2Param.Controls.Add(this.label2);
            this.pnRF2Param.Location = new System.Drawing.Point(8, 39);
            this.pnRF2Param.Name = "pnRF2Param";
            this.pnRF2Param.Size = new System.Drawing.Size(476, 141);
            this.pnRF2Param.TabIndex = 7;
            this.pnRF2Param.TabStop = false;
            this.pnRF2Param.Text = "rF2 parameters";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 91);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Track MAS path";
            // 
            // btMasLocation
            // 
            this.btMasLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btMasLocation.Location = new System.Drawing.Point(443, 86);
            this.btMasLocation.Name = "btMasLocation";
            this.btMasLocation.Size = new System.Drawing.Size(27, 23);
            this.btMasLocation.TabIndex = 15;
            this.btMasLocation.Text = "...";
            this.btMasLocation.UseVisualStyleBackColor = true;
            this.btMasLocation.Click += new System.EventHandler(this.btMasLocation_Click);
            // 
            // txtMasLocation
            // 
            this.txtMasLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMasLocation.Location = new System.Drawing.Point(100, 88);
            this.txtMasLocation.Name = "txtMasLocation";
            this.txtMasLocation.Size = new System.Drawing.Size(337, 20);
            this.txtMasLocation.TabIndex = 14;
            // 
            // chlOverride
            // 
            this.chlOverride.AutoSize = true;
            this.chlOverride.Location = new System.Drawing.Point(100, 118);
            this.chlOverride.Name = "chlOverride";
            this.chlOverride.Size = new System.Drawing.Size(146, 17);
            this.chlOverride.TabIndex = 13;
            this.chlOverride.Text = "Override exisiting AIW file";
            this.chlOverride.UseVisualStyleBackColor = true;
            this.chlOverride.CheckedChanged += new System.EventHandler(this.chlOverride_CheckedChanged);
            // 
            // txtAIW
            // 
            this.txtAIW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAIW.Location = new System.Drawing.Point(100, 54);
            this.txtAIW.Name = "txtAIW";
            this.txtAIW.Size = new System.Drawing.Size(337, 20);
            this.txtAIW.TabIndex = 12;
            // 
            // btAIW
            // 
            this.btAIW.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btAIW.Location = new System.Drawing.Point(443, 52);
            this.btAIW.Name = "btAIW";
            this.btAIW.Size = new System.Drawing.Size(27, 23);
            this.btAIW.TabIndex = 11;
            this.btAIW.Text = "...";
            this.btAIW.UseVisualStyleBackColor = true;
            this.btAIW.Click += new System.EventHandler(this.btAIW_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "AIW extract Path:";
            // 
            // txtModMgr
            // 
            this.txtModMgr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModMgr.Location = new System.Drawing.Point(100, 21);
            this.txtModMgr.Name = "txtModMgr";
            this.txtModMgr.Size = new System.Drawing.Size(337, 20);
            this.txtModMgr.TabIndex = 9;
            // 
            // btModMgr
            // 
            this.btModMgr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btModMgr.Location = new System.Drawing.Point(443, 19);
            this.btModMgr.Name = "btModMgr";
            this.btModMgr.Size = new System.Drawing.Size(27, 23);
            this.btModMgr.TabIndex = 8;
            this.btModMgr.Text = "...";
            this.btModMgr.UseVisualStyleBackColor = true;
            this.btModMgr.Click += new System.EventHandler(this.btModMgr_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "ModMgr.exe:";
            // 
            // openModMgr
            // 
            this.openModMgr.FileName = "ModMgr.exe";
            this.openModMgr.Filter = "Mod Manager|ModMgr.exe";
            // 
            // btOpen
            // 
            this.btOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOpen.Location = new System.Drawing.Point(409, 186);
            this.btOpen.Name = "btOpen";
            this.btOpen.Size = new System.Drawing.Size(75, 23);
            this.btOpen.TabIndex = 8;
            this.btOpen.Text = "Open";
            this.btOpen.UseVisualStyleBackColor = true;
            this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
            // 
            // pnManual
            // 
            this.pnManual.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnManual.Controls.Add(this.label4);
            this.pnManual.Controls.Add(this.btAIWFile);
            this.pnManual.Controls.Add(this.txtAIWFile);
            this.pnManual.Location = new System.Drawing.Point(8, 40);
            this.pnManual.Name = "pnManual";
            this.pnManual.Size = new System.Drawing.Size(477, 139);
            this.pnManual.TabIndex = 9;
            this.pnManual.TabStop = false;
            this.pnManual.Text = "Manual parameters";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "AIW to open";
            // 
            // btAIWFile
            // 
            this.btAIWFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btAIWFile.Location = new System.Drawing.Point(443, 18);
            this.btAIWFile.Name = "btAIWFile";
            this.btAIWFile.Size = new System.Drawing.Size(27, 23);
            this.btAIWFile.TabIndex = 9;
            this.btAIWFile.Text = "...";
            this.btAIWFile.UseVisualStyleBackColor = true;
            this.btAIWFile.Click += new System.EventHandler(this.btAIWFile_Click);
            // 
            // txtAIWFile
            // 
            this.txtAIWFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAIWFile.Location = new System.Drawing.Point(79, 19);
            this.txtAIWFile.Name = "txtAIWFile";
            this.txtAIWFile.Size = new System.Drawing.Size(358, 20);
            this.txtAIWFile.TabIndex = 0;
            // 
            // openAIWFile
            // 
            this.openAIWFile.DefaultExt = "AIW";
            this.openAIWFile.Filter = "Track|*.AIW";
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.ForeColor = System.Drawing.Color.ForestGreen;
            this.lblMessage.Location = new System.Drawing.Point(5, 191);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(0, 13);
            this.lblMessage.TabIndex = 10;
            // 
            // AiwChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 215);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btOpen);
            this.Controls.Add(this.cbMethod);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnRF2Param);
            this.Controls.Add(this.pnManual);
            this.Name = "AiwChooser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose the track file (AIW)";
            this.Load += new System.EventHandler(this.AiwChooser_Load);
            this.pnRF2Param.ResumeLayout(false);
            this.pnRF2Param.PerformLayout();
            this.pnManual.ResumeLayout(false);
            this.pnManual.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbMethod;
        private System.Windows.Forms.GroupBox pnRF2Param;
        private System.Windows.Forms.TextBox txtAIW;
        private System.Windows.Forms.Button btAIW;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtModMgr;
        private System.Windows.Forms.Button btModMgr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.OpenFileDialog openModMgr;
        private System.Windows.Forms.Button btOpen;
        private System.Windows.Forms.CheckBox chlOverride;
        private System.Windows.Forms.FolderBrowserDialog folderAIWExtract;
        private System.Windows.Forms.GroupBox pnManual;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btAIWFile;
        private System.Windows.Forms.TextBox txtAIWFile;
        private System.Windows.Forms.OpenFileDialog openAIWFile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btMasLocation;
        private System.Windows.Forms.TextBox txtMasLocation;
        private System.Windows.Forms.FolderBrowserDialog folderTrackMAS;
        private System.Windows.Forms.Label lblMessage;
    }
}
