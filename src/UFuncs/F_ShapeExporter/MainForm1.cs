/*
 * A fixed dialog with a label, one text box and an OK button; AcceptButton lets Enter press OK,
 * and the click handler stores the text in Answer before closing.
 */
using System;
using System.Windows.Forms;

namespace TalvaZa.UFuncs.F_ShapeExporter
{
    /// <summary>
    /// Asks for the simulation number. Answer is what was typed when OK was pressed, and empty
    /// when the form was closed any other way.
    /// </summary>
    public class MainForm1 : Form
    {
        public MainForm1()
        {
            InitializeComponent();
        }

        public string Answer { get; private set; } = "";

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Set before Close, so the text is in place once the dialog returns.
            Answer = txtSimNumber.Text;
            Close();
        }

        #region Designer

        private Label lblSimNumber;
        private TextBox txtSimNumber;
        private Button btnOk;

        private void InitializeComponent()
        {
            lblSimNumber = new Label();
            txtSimNumber = new TextBox();
            btnOk = new Button();
            SuspendLayout();
            // 
            // lblSimNumber
            // 
            lblSimNumber.AutoSize = true;
            lblSimNumber.Location = new System.Drawing.Point(12, 15);
            lblSimNumber.Name = "lblSimNumber";
            lblSimNumber.Text = "Sim #";
            // 
            // txtSimNumber
            // 
            txtSimNumber.Location = new System.Drawing.Point(60, 12);
            txtSimNumber.Name = "txtSimNumber";
            txtSimNumber.Size = new System.Drawing.Size(60, 23);
            txtSimNumber.TabIndex = 0;
            // 
            // btnOk
            // 
            btnOk.Location = new System.Drawing.Point(126, 11);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(50, 25);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.Click += BtnOk_Click;
            // 
            // MainForm1
            // 
            AcceptButton = btnOk;
            ClientSize = new System.Drawing.Size(188, 47);
            Controls.Add(lblSimNumber);
            Controls.Add(txtSimNumber);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainForm1";
            Text = "F Shape Exporter";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
