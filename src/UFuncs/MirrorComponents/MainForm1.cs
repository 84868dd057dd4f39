/*
 * A one-button form on BasicUFuncForm, which gets this namespace's Program type; each click of
 * Mirror makes a new MirrorComponents1.Program and runs its Execute.
 */
using System;
using System.Windows.Forms;
using TalvaZa.Extensions;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs.MirrorComponents
{
    /// <summary>
    /// Mirrors the component named "ORIGINAL" when its button is pressed; an error is printed to
    /// the info window and the form stays.
    /// </summary>
    public class MainForm1 : BasicUFuncForm
    {
        public MainForm1()
            : base(typeof(Program))
        {
            InitializeComponent();
        }

        private void BtnMirror_Click(object sender, EventArgs e)
        {
            try
            {
                new MirrorComponents1.Program().Execute();
            }
            catch (Exception ex)
            {
                // The exception is caught inside the click handler, so it ends at the info window
                // and does not reach the form's message loop.
                ex._PrintException();
            }
        }

        #region Designer

        private Button btnMirror;

        private void InitializeComponent()
        {
            btnMirror = new Button();
            SuspendLayout();
            // 
            // btnMirror
            // 
            btnMirror.Location = new System.Drawing.Point(12, 12);
            btnMirror.Name = "btnMirror";
            btnMirror.Size = new System.Drawing.Size(160, 27);
            btnMirror.TabIndex = 0;
            btnMirror.Text = "Mirror";
            btnMirror.UseVisualStyleBackColor = true;
            btnMirror.Click += BtnMirror_Click;
            // 
            // MainForm1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(184, 51);
            Controls.Add(btnMirror);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm1";
            Text = "MainForm1";
            ResumeLayout(false);
        }

        #endregion
    }
}
