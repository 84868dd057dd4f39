/*
 * Turns control changes into typed events for a subscriber. Checkbox states become bool, the units
 * radio pair becomes a Units value and the text boxes become parsed doubles. Select Face hides the
 * form while its handlers run. The second constructor sets initial values after
 * InitializeComponent, so each assignment that changes a control raises its event, but no
 * subscriber can be attached yet.
 */
using System;
using System.Windows.Forms;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs.DrainHoleCreator
{
    /// <summary>
    /// The drain-hole form: each change raises the view's event with the new value, and the form
    /// hides while the user picks faces.
    /// </summary>
    public class MainForm1 : BasicUFuncForm, IDrainHoleView
    {
        public MainForm1()
            : base(typeof(Program))
        {
            InitializeComponent();
        }

        public MainForm1(Units units, double diameter, bool subtract, bool midPoints, bool corners, double startLimit, double endLimit)
            : this()
        {
            // If units is neither Inches nor Millimeters, both buttons stay unchecked.
            rdoEnglish.Checked = units == Units.Inches;
            rdoMetric.Checked = units == Units.Millimeters;
            // Interpolation formats with the current culture, the same culture double.TryParse
            // uses when the TextChanged handlers read the text back.
            txtDiameter.Text = $"{diameter}";
            chkSubtract.Checked = subtract;
            chkMidpoints.Checked = midPoints;
            chkCorners.Checked = corners;
            txtStartLimit.Text = $"{startLimit}";
            txtEndLimit.Text = $"{endLimit}";
        }

        public event EventHandler MainButtonClicked;

        public event EventHandler<bool> MidpointsCheckChanged;

        public event EventHandler<bool> CornersCheckChanged;

        public event EventHandler<bool> SubtractCheckChanged;

        public event EventHandler<Units> UnitsChanged;

        public event EventHandler<double> DiameterChanged;

        public event EventHandler<double> StartLimitChanged;

        public event EventHandler<double> EndLimitChanged;

        #region Private Methods

        private void BtnSelectFace_Click(object sender, EventArgs e)
        {
            // Hidden so the user can pick in the graphics window; Show runs once the handlers
            // return.
            Hide();
            MainButtonClicked?.Invoke(this, e);
            Show();
        }

        private void ChkMidpoints_CheckedChanged(object sender, EventArgs e) => MidpointsCheckChanged?.Invoke(this, chkMidpoints.Checked);

        private void ChkCorners_CheckedChanged(object sender, EventArgs e) => CornersCheckChanged?.Invoke(this, chkCorners.Checked);

        private void ChkSubtract_CheckedChanged(object sender, EventArgs e) => SubtractCheckChanged?.Invoke(this, chkSubtract.Checked);

        /// <summary>
        /// Raised once per change, by the button that became checked.
        /// </summary>
        private void RdoUnits_CheckedChanged(object sender, EventArgs e)
        {
            // Switching from English to Metric runs this for both buttons. The value comes from
            // rdoMetric, not from the sender.
            if (((RadioButton)sender).Checked) UnitsChanged?.Invoke(this, rdoMetric.Checked ? Units.Millimeters : Units.Inches);
        }

        /// <summary>
        /// Text that is not a number raises nothing, so the last number stays in force.
        /// </summary>
        private void TxtDiameter_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke that leaves a number raises the event; typing 12 raises 1 and then
            // 12. An empty box raises nothing.
            if (double.TryParse(txtDiameter.Text, out var diameter)) DiameterChanged?.Invoke(this, diameter);
        }

        private void TxtStartLimit_TextChanged(object sender, EventArgs e)
        {
            // Unparsable text keeps the last start limit, as with the diameter.
            if (double.TryParse(txtStartLimit.Text, out var startLimit)) StartLimitChanged?.Invoke(this, startLimit);
        }

        private void TxtEndLimit_TextChanged(object sender, EventArgs e)
        {
            // Unparsable text keeps the last end limit.
            if (double.TryParse(txtEndLimit.Text, out var endLimit)) EndLimitChanged?.Invoke(this, endLimit);
        }

        #endregion

        #region Designer

        private Button btnSelectFace;
        private CheckBox chkMidpoints;
        private CheckBox chkCorners;
        private CheckBox chkSubtract;
        private GroupBox grpBoxUnits;
        private RadioButton rdoEnglish;
        private RadioButton rdoMetric;
        private Label lblDiameter;
        private Label lblStartLimit;
        private Label lblEndLimit;
        private TextBox txtDiameter;
        private TextBox txtStartLimit;
        private TextBox txtEndLimit;

        /// <summary>
        /// Both radio buttons sit in grpBoxUnits, which makes them one group in which checking one
        /// unchecks the other.
        /// </summary>
        private void InitializeComponent()
        {
            btnSelectFace = new Button();
            chkMidpoints = new CheckBox();
            chkCorners = new CheckBox();
            chkSubtract = new CheckBox();
            grpBoxUnits = new GroupBox();
            rdoEnglish = new RadioButton();
            rdoMetric = new RadioButton();
            lblDiameter = new Label();
            lblStartLimit = new Label();
            lblEndLimit = new Label();
            txtDiameter = new TextBox();
            txtStartLimit = new TextBox();
            txtEndLimit = new TextBox();
            grpBoxUnits.SuspendLayout();
            SuspendLayout();
            // 
            // grpBoxUnits
            // 
            grpBoxUnits.Controls.Add(rdoEnglish);
            grpBoxUnits.Controls.Add(rdoMetric);
            grpBoxUnits.Location = new System.Drawing.Point(12, 8);
            grpBoxUnits.Name = "grpBoxUnits";
            grpBoxUnits.Size = new System.Drawing.Size(160, 50);
            grpBoxUnits.TabStop = false;
            grpBoxUnits.Text = "Units";
            // 
            // rdoEnglish
            // 
            rdoEnglish.AutoSize = true;
            rdoEnglish.Location = new System.Drawing.Point(8, 20);
            rdoEnglish.Name = "rdoEnglish";
            rdoEnglish.Text = "English";
            rdoEnglish.CheckedChanged += RdoUnits_CheckedChanged;
            // 
            // rdoMetric
            // 
            rdoMetric.AutoSize = true;
            rdoMetric.Location = new System.Drawing.Point(84, 20);
            rdoMetric.Name = "rdoMetric";
            rdoMetric.Text = "Metric";
            rdoMetric.CheckedChanged += RdoUnits_CheckedChanged;
            // 
            // lblDiameter, txtDiameter
            // 
            lblDiameter.AutoSize = true;
            lblDiameter.Location = new System.Drawing.Point(12, 68);
            lblDiameter.Name = "lblDiameter";
            lblDiameter.Text = "Diameter";
            txtDiameter.Location = new System.Drawing.Point(92, 65);
            txtDiameter.Name = "txtDiameter";
            txtDiameter.Size = new System.Drawing.Size(80, 23);
            txtDiameter.TabIndex = 0;
            txtDiameter.TextChanged += TxtDiameter_TextChanged;
            // 
            // lblStartLimit, txtStartLimit
            // 
            lblStartLimit.AutoSize = true;
            lblStartLimit.Location = new System.Drawing.Point(12, 97);
            lblStartLimit.Name = "lblStartLimit";
            lblStartLimit.Text = "Start Limit";
            txtStartLimit.Location = new System.Drawing.Point(92, 94);
            txtStartLimit.Name = "txtStartLimit";
            txtStartLimit.Size = new System.Drawing.Size(80, 23);
            txtStartLimit.TabIndex = 1;
            txtStartLimit.TextChanged += TxtStartLimit_TextChanged;
            // 
            // lblEndLimit, txtEndLimit
            // 
            lblEndLimit.AutoSize = true;
            lblEndLimit.Location = new System.Drawing.Point(12, 126);
            lblEndLimit.Name = "lblEndLimit";
            lblEndLimit.Text = "End Limit";
            txtEndLimit.Location = new System.Drawing.Point(92, 123);
            txtEndLimit.Name = "txtEndLimit";
            txtEndLimit.Size = new System.Drawing.Size(80, 23);
            txtEndLimit.TabIndex = 2;
            txtEndLimit.TextChanged += TxtEndLimit_TextChanged;
            // 
            // chkMidpoints
            // 
            chkMidpoints.AutoSize = true;
            chkMidpoints.Location = new System.Drawing.Point(12, 155);
            chkMidpoints.Name = "chkMidpoints";
            chkMidpoints.TabIndex = 3;
            chkMidpoints.Text = "Midpoints";
            chkMidpoints.CheckedChanged += ChkMidpoints_CheckedChanged;
            // 
            // chkCorners
            // 
            chkCorners.AutoSize = true;
            chkCorners.Location = new System.Drawing.Point(92, 155);
            chkCorners.Name = "chkCorners";
            chkCorners.TabIndex = 4;
            chkCorners.Text = "Corners";
            chkCorners.CheckedChanged += ChkCorners_CheckedChanged;
            // 
            // chkSubtract
            // 
            chkSubtract.AutoSize = true;
            chkSubtract.Location = new System.Drawing.Point(12, 180);
            chkSubtract.Name = "chkSubtract";
            chkSubtract.TabIndex = 5;
            chkSubtract.Text = "Subtract";
            chkSubtract.CheckedChanged += ChkSubtract_CheckedChanged;
            // 
            // btnSelectFace
            // 
            btnSelectFace.Location = new System.Drawing.Point(12, 208);
            btnSelectFace.Name = "btnSelectFace";
            btnSelectFace.Size = new System.Drawing.Size(160, 27);
            btnSelectFace.TabIndex = 6;
            btnSelectFace.Text = "Select Face";
            btnSelectFace.UseVisualStyleBackColor = true;
            btnSelectFace.Click += BtnSelectFace_Click;
            // 
            // MainForm1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(184, 245);
            Controls.Add(grpBoxUnits);
            Controls.Add(lblDiameter);
            Controls.Add(txtDiameter);
            Controls.Add(lblStartLimit);
            Controls.Add(txtStartLimit);
            Controls.Add(lblEndLimit);
            Controls.Add(txtEndLimit);
            Controls.Add(chkMidpoints);
            Controls.Add(chkCorners);
            Controls.Add(chkSubtract);
            Controls.Add(btnSelectFace);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm1";
            Text = "MainForm1";
            grpBoxUnits.ResumeLayout(false);
            grpBoxUnits.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
