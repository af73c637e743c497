namespace iRacingLights
{
    partial class frmMain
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
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbLoad = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbSave = new System.Windows.Forms.Button();
            this.cmbStart = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lstRec = new System.Windows.Forms.ListBox();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.lblStatus = new System.Windows.Forms.Label();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 15;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbLoad);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 104);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Load and race";
            // 
            // cmbLoad
            // 
            this.cmbLoad.Location = new System.Drawing.Point(16, 26);
            this.cmbLoad.Name = "cmbLoad";
            this.cmbLoad.Size = new System.Drawing.Size(358, 63);
            this.cmbLoad.TabIndex = 0;
            this.cmbLoad.Text = "Load light file...";
            this.cmbLoad.UseVisualStyleBackColor = true;
            this.cmbLoad.Click += new System.EventHandler(this.cmbLoad_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbSave);
            this.groupBox2.Controls.Add(this.cmbStart);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.lstRec);
            this.groupBox2.Location = new System.Drawing.Point(12, 122);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(383, 142);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Record";
            // 
            // cmbSave
            // 
            this.cmbSave.Enabled = false;
            this.cmbSave.Location = new System.Drawing.Point(209, 87);
            this.cmbSave.Name = "cmbSave";
            this.cmbSave.Size = new System.Drawing.Size(165, 43);
            this.cmbSave.TabIndex = 6;
            this.cmbSave.Text = "Save...";
            this.cmbSave.UseVisualStyleBackColor = true;
            this.cmbSave.Click += new System.EventHandler(this.cmbSave_Click);
            // 
            // cmbStart
            // 
            this.cmbStart.Enabled = false;
            this.cmbStart.Location = new System.Drawing.Point(209, 35);
            this.cmbStart.Name = "cmbStart";
            this.cmbStart.Size = new System.Drawing.Size(165, 43);
            this.cmbStart.TabIndex = 5;
            this.cmbStart.Text = "Start capturing";
            this.cmbStart.UseVisualStyleBackColor = true;
            this.cmbStart.Click += new System.EventHandler(this.cmbStart_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Recorded inputs:";
            // 
            // lstRec
            // 
            this.lstRec.FormattingEnabled = true;
            this.lstRec.Location = new System.Drawing.Point(16, 35);
            this.lstRec.Name = "lstRec";
            this.lstRec.Size = new System.Drawing.Size(187, 95);
            this.lstRec.TabIndex = 3;
            // 
            // sfd
            // 
            this.sfd.DefaultExt = "irl";
            this.sfd.FileName = "mylights";
            this.sfd.Filter = "iRacing Lights File|*.irl";
            this.sfd.Title = "\"Save lights file\"";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(15, 268);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(379, 16);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Idle...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ofd
            // 
            this.ofd.DefaultExt = "irl";
            this.ofd.Filter = "iRacing Lights File|*.irl";
            this.ofd.Title = "Open lights file";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 290);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Name = "frmMain";
            this.Text = "iRacing Lights";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmMain_KeyPress);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button cmbLoad;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmbSave;
        private System.Windows.Forms.Button cmbStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lstRec;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.OpenFileDialog ofd;
    }
}
