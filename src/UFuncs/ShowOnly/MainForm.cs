/*
 * Picking builds a set of components to keep (the picked components' descendants plus every
 * ancestor of each picked one), then walks the whole tree of the displayed part and blanks or
 * unblanks each component by membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NXOpen.Assemblies;
using TalvaZa.Extensions;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs.ShowOnly
{
    /// <summary>
    /// Shows only the components picked in the displayed assembly (with what holds them and what
    /// they hold), hiding the others; Show All shows them all again.
    /// </summary>
    public class MainForm : BasicUFuncForm
    {
        public MainForm()
            : base(typeof(Program))
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read again on each use, so it follows whatever part is displayed at the time of the
        /// click.
        /// </summary>
        private static Component[] AllComponents => Globals._DisplayPart._RootComponent()._Descendants().ToArray();

        #region Private Methods

        private void BtnShowOnly_Click(object sender, EventArgs e)
        {
            try
            {
                var picked = Ui.Selection.SelectComponents();
                // With nothing picked, the current blanking stays as it is.
                if (picked.Length == 0) return;
                // A hash set, so a component reached from two picks is kept once and lookups stay
                // cheap.
                var shown = new HashSet<Component>(picked.SelectMany(component => component._Descendants()));
                // Walks up through Parent until null, so the assemblies holding a nested pick stay
                // visible.
                foreach (var component in picked)
                    for (var parent = component.Parent; parent != null; parent = parent.Parent)
                        shown.Add(parent);
                // Each component is set one way or the other, so ones blanked by an earlier Show
                // Only come back when now kept.
                foreach (var component in AllComponents)
                    if (shown.Contains(component))
                        component.Unblank();
                    else
                        component.Blank();
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
        }

        private void BtnShowAll_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (var component in AllComponents)
                    component.Unblank();
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
        }

        #endregion

        #region Designer

        private Button btnShowOnly;
        private Button btnShowAll;

        private void InitializeComponent()
        {
            btnShowOnly = new Button { Name = "btnShowOnly", Text = "Show Only", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(160, 27) };
            btnShowOnly.Click += BtnShowOnly_Click;
            btnShowAll = new Button { Name = "btnShowAll", Text = "Show All", Location = new System.Drawing.Point(12, 45), Size = new System.Drawing.Size(160, 27) };
            btnShowAll.Click += BtnShowAll_Click;
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(184, 84);
            Controls.Add(btnShowOnly);
            Controls.Add(btnShowAll);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm";
            Text = "MainForm";
            ResumeLayout(false);
        }

        #endregion
    }
}
