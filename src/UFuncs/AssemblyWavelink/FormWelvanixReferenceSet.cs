/*
 * Shows a small dialog that lists reference-set names merged from the given tool components. It
 * reports whether one was chosen, with Select or a double-click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    /// <summary>
    /// Lists the reference sets every tool has, in name order, under a label naming the tool, and
    /// keeps the one chosen with Select.
    /// </summary>
    public class FormWelvanixReferenceSet : Form
    {
        /// <summary>
        /// More than one tool shows "Multiple Tools"; a layout or blank shows its component name,
        /// any other tool its display name.
        /// </summary>
        public FormWelvanixReferenceSet(IEnumerable<NXOpen.Assemblies.Component> components)
        {
            InitializeComponent();
            var tools = components.ToArray();
            // An empty sequence makes this index throw, so callers must pass at least one
            // component.
            var tool = tools[0];
            // The "blank" test is case-sensitive and looks only at the first tool's child part
            // name.
            lblTool.Text = tools.Length > 1 ? "Multiple Tools"
                : PredicateMethods.IsLayout(tool) || Methods.AskPartNameOfChild(tool).Contains("blank") ? tool.Name : tool.DisplayName;
            // Ordinal order puts upper case before lower case, so "Z" lists before "a".
            lstReferenceSets.Items.AddRange(LinkBoolean.MergeStrings(tools.Select(component => (Snap.NX.Component)component))
                .OrderBy(name => name, StringComparer.Ordinal).ToArray<object>());
        }

        public bool IsSelected { get; private set; }

        public string SelectedReferenceSetName => (string)lstReferenceSets.SelectedItem;

        public void RemoveReferenceSet(string referenceSetName) => lstReferenceSets.Items.Remove(referenceSetName);

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // Closing with nothing selected, or through the window's close box, leaves IsSelected
            // false.
            IsSelected = lstReferenceSets.SelectedItem != null;
            Close();
        }

        #region Designer

        private Label lblTool;
        private ListBox lstReferenceSets;
        private Button btnSelect;

        private void InitializeComponent()
        {
            lblTool = new Label();
            lstReferenceSets = new ListBox();
            btnSelect = new Button();
            SuspendLayout();
            // 
            // lblTool
            // 
            lblTool.Location = new System.Drawing.Point(12, 9);
            lblTool.Name = "lblTool";
            lblTool.Size = new System.Drawing.Size(160, 18);
            // 
            // lstReferenceSets
            // 
            lstReferenceSets.Location = new System.Drawing.Point(12, 30);
            lstReferenceSets.Name = "lstReferenceSets";
            lstReferenceSets.Size = new System.Drawing.Size(160, 160);
            lstReferenceSets.TabIndex = 0;
            lstReferenceSets.DoubleClick += BtnSelect_Click;
            // 
            // btnSelect
            // 
            btnSelect.Location = new System.Drawing.Point(12, 196);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new System.Drawing.Size(160, 27);
            btnSelect.TabIndex = 1;
            btnSelect.Text = "Select";
            btnSelect.Click += BtnSelect_Click;
            // 
            // FormWelvanixReferenceSet
            // 
            AcceptButton = btnSelect;
            ClientSize = new System.Drawing.Size(184, 232);
            Controls.Add(lblTool);
            Controls.Add(lstReferenceSets);
            Controls.Add(btnSelect);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "FormWelvanixReferenceSet";
            StartPosition = FormStartPosition.Manual;
            ResumeLayout(false);
        }

        #endregion
    }
}
