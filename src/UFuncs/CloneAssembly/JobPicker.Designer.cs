namespace TalvaZa.UFuncs.CloneAssembly
{
    partial class JobPicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnExecute = new System.Windows.Forms.Button();
            this.lblJobStatus = new System.Windows.Forms.Label();
            this.txtJob = new System.Windows.Forms.TextBox();
            this.lblDrive = new System.Windows.Forms.Label();
            this.cmbDrive = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(5, 36);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(76, 20);
            this.btnSelect.TabIndex = 0;
            this.btnSelect.Text = "Select Job";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // btnExecute
            // 
            this.btnExecute.Location = new System.Drawing.Point(5, 61);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(76, 20);
            this.btnExecute.TabIndex = 1;
            this.btnExecute.Text = "Execute";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.BtnExecute_Click);
            // 
            // lblJobStatus
            // 
            this.lblJobStatus.AutoSize = true;
            this.lblJobStatus.Location = new System.Drawing.Point(87, 64);
            this.lblJobStatus.Name = "lblJobStatus";
            this.lblJobStatus.Size = new System.Drawing.Size(57, 13);
            this.lblJobStatus.TabIndex = 2;
            this.lblJobStatus.Text = "Job Status";
            // 
            // txtJob
            // 
            this.txtJob.AutoCompleteCustomSource.AddRange(new string[] {
            "000001-ProgComplete",
            "000002",
            "000002-Test",
            "000003-TestProg",
            "000003-Transfer",
            "000003-TransferComplete",
            "004474 (Fabrikam)"});
            this.txtJob.Location = new System.Drawing.Point(87, 36);
            this.txtJob.Name = "txtJob";
            this.txtJob.Size = new System.Drawing.Size(213, 20);
            this.txtJob.TabIndex = 3;
            this.txtJob.TextChanged += new System.EventHandler(this.TxtJob_TextChanged);
            // 
            // lblDrive
            // 
            this.lblDrive.AutoSize = true;
            this.lblDrive.Location = new System.Drawing.Point(5, 6);
            this.lblDrive.Name = "lblDrive";
            this.lblDrive.Size = new System.Drawing.Size(27, 13);
            this.lblDrive.TabIndex = 4;
            this.lblDrive.Text = "Job:";
            // 
            // cmbDrive
            // 
            this.cmbDrive.FormattingEnabled = true;
            this.cmbDrive.Location = new System.Drawing.Point(87, 3);
            this.cmbDrive.Name = "cmbDrive";
            this.cmbDrive.Size = new System.Drawing.Size(213, 21);
            this.cmbDrive.TabIndex = 5;
            this.cmbDrive.Visible = false;
            // 
            // JobPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.cmbDrive);
            this.Controls.Add(this.lblJobStatus);
            this.Controls.Add(this.txtJob);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.lblDrive);
            this.Name = "JobPicker";
            this.Size = new System.Drawing.Size(312, 91);
            this.Load += new System.EventHandler(this.JobPicker_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Label lblJobStatus;
        private System.Windows.Forms.TextBox txtJob;
        private System.Windows.Forms.Label lblDrive;
        private System.Windows.Forms.ComboBox cmbDrive;
    }
}
