/*
 * Forwards checkbox changes and button clicks as events and exposes the setters the presenter
 * calls back. The presenter made in the constructor subscribes to these events, so it must come
 * after InitializeComponent has created the controls. The presenter is not stored; the form's
 * event handlers hold it.
 */
using System;
using System.Windows.Forms;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs.CreateBurnout
{
    /// <summary>
    /// The burnout form, with its presenter; the revision in the title comes from BasicUFuncForm.
    /// </summary>
    public class MainForm1 : BasicUFuncForm, ICreateBurnoutView
    {
        public MainForm1()
            : base(typeof(Program))
        {
            InitializeComponent();
            // The presenter sets EnableSelection to false at once, so both buttons start disabled.
            _ = new CreateBurnoutPresenter(this, new CreateBurnoutModel());
        }

        public event EventHandler OnSelect;

        public event EventHandler OnSelectAll;

        public event EventHandler<bool> OnCreateBurnoutChanged;

        public event EventHandler<bool> OnDeleteBurnoutChanged;

        public bool EnableSelection
        {
            get => btnSelect.Enabled;
            // One flag drives both buttons; the getter reads only btnSelect.
            set => btnSelect.Enabled = btnSelectAll.Enabled = value;
        }

        /// <summary>
        /// Returns the value assigned. Setting Checked raises CheckedChanged only on a real change,
        /// which then reaches the presenter through the view's event.
        /// </summary>
        public bool SetCreateBurnouts(bool value) => chkCreateBurnouts.Checked = value;

        public bool SetDeleteBurnouts(bool value) => chkDeleteBurnouts.Checked = value;

        #region Private Methods

        /// <summary>
        /// Handles both "Select" and "Select All".
        /// </summary>
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // Any sender other than btnSelectAll counts as a plain Select.
            if (sender == btnSelectAll)
                OnSelectAll?.Invoke(this, e);
            else
                OnSelect?.Invoke(this, e);
        }

        private void ChkCreateBurnouts_CheckedChanged(object sender, EventArgs e) => OnCreateBurnoutChanged?.Invoke(this, chkCreateBurnouts.Checked);

        private void ChkDeleteBurnouts_CheckedChanged(object sender, EventArgs e) => OnDeleteBurnoutChanged?.Invoke(this, chkDeleteBurnouts.Checked);

        #endregion

        #region Designer

        private Button btnSelect;
        private Button btnSelectAll;
        private CheckBox chkCreateBurnouts;
        private CheckBox chkDeleteBurnouts;

        private void InitializeComponent()
        {
            btnSelect = new Button();
            btnSelectAll = new Button();
            chkCreateBurnouts = new CheckBox();
            chkDeleteBurnouts = new CheckBox();
            SuspendLayout();
            // 
            // chkCreateBurnouts
            // 
            chkCreateBurnouts.AutoSize = true;
            chkCreateBurnouts.Location = new System.Drawing.Point(12, 12);
            chkCreateBurnouts.Name = "chkCreateBurnouts";
            chkCreateBurnouts.TabIndex = 0;
            chkCreateBurnouts.Text = "Create Burnouts";
            chkCreateBurnouts.CheckedChanged += ChkCreateBurnouts_CheckedChanged;
            // 
            // chkDeleteBurnouts
            // 
            chkDeleteBurnouts.AutoSize = true;
            chkDeleteBurnouts.Location = new System.Drawing.Point(12, 37);
            chkDeleteBurnouts.Name = "chkDeleteBurnouts";
            chkDeleteBurnouts.TabIndex = 1;
            chkDeleteBurnouts.Text = "Delete Burnouts";
            chkDeleteBurnouts.CheckedChanged += ChkDeleteBurnouts_CheckedChanged;
            // 
            // btnSelect
            // 
            btnSelect.Location = new System.Drawing.Point(12, 64);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new System.Drawing.Size(75, 27);
            btnSelect.TabIndex = 2;
            btnSelect.Text = "Select";
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += BtnSelect_Click;
            // 
            // btnSelectAll
            // 
            btnSelectAll.Location = new System.Drawing.Point(93, 64);
            btnSelectAll.Name = "btnSelectAll";
            btnSelectAll.Size = new System.Drawing.Size(75, 27);
            btnSelectAll.TabIndex = 3;
            btnSelectAll.Text = "Select All";
            btnSelectAll.UseVisualStyleBackColor = true;
            btnSelectAll.Click += BtnSelect_Click;
            // 
            // MainForm1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(180, 100);
            Controls.Add(chkCreateBurnouts);
            Controls.Add(chkDeleteBurnouts);
            Controls.Add(btnSelect);
            Controls.Add(btnSelectAll);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm1";
            Text = "MainForm1";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
