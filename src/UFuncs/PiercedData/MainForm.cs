/*
 * Adds punch, retainer and button components for slug faces the user picks on a job-folder lsp or
 * usp part. Reset is the shared gate: it runs on load, on every work-part change and whenever Same
 * Assembly is toggled, and it enables the Select Slug button only when every check passes. It also
 * fills the three number boxes with the next detail numbers. The click handler classifies each
 * picked face and groups equal slugs by type and two dimensions. For each group it adds
 * components, constrains punch to retainer, saves the new parts to detail paths and renames their
 * occurrences.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TalvaZa.Attributes;
using TalvaZa.Forms;
using TalvaZa.JobFolders;
using TalvaZa.Properties;
using TalvaZa.UFuncs.PiercedData.Slugs;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;
using Snap;
using static TalvaZa.Extensions.Extension;
using static TalvaZa.Extensions.Extensions_Component;
using static TalvaZa.Extensions.Extensions_Exception;
using static TalvaZa.Extensions.Extensions_int;
using static TalvaZa.Extensions.Extensions_Part;
using static TalvaZa.UFuncs.PiercedData.Program;

#endregion

namespace TalvaZa.UFuncs.PiercedData
{
    [Location("AddPierceComponentsWindowLocation")]
    [Form]
    public class MainForm : BasicUFuncForm
    {
        #region Constructors

        public MainForm()
            : this(typeof(Program))
        {
        }

        /// <summary>
        /// Passes the type on to the base form, then builds the controls; InitializeComponent is
        /// also where the Load, FormClosed, Click and CheckedChanged handlers are wired.
        /// </summary>
        public MainForm(Type type)
            : base(type)
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Caption as set by the designer, captured on load; Reset rebuilds Text from it each time,
        /// so status messages replace each other instead of piling up.
        /// </summary>
        private string _version;
        /// <summary>
        /// Index returned when the work-part handler is registered; FormClosed needs it to
        /// unregister the same handler.
        /// </summary>
        private int _workPartChangedHandlerIndex;

        #region Private Methods

        private void MainForm_Load(object sender, EventArgs e)
        {
            _workPartChangedHandlerIndex =
                Globals.TheSession.Parts.AddWorkPartChangedHandler(WorkPartChangeHandler);
            // Must be read before Reset runs, because Reset writes status messages into Text.
            _version = Text;
            Location = Settings.Default.PierecedDataWindowLocation;
            Reset();
        }

        /// <summary>
        /// Re-runs every check whenever the work part changes, so making another part the work part
        /// disables the button.
        /// </summary>
        private void WorkPartChangeHandler(BasePart part)
        {
            Reset();
        }

        /// <summary>
        /// Unregisters the work-part handler so the session no longer calls into the closed form,
        /// then persists the window position.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Globals.TheSession.Parts.RemoveWorkPartChangedHandler(_workPartChangedHandlerIndex);
            Settings.Default.PierecedDataWindowLocation = Location;
            Settings.Default.Save();
        }

        /// <summary>
        /// Runs the checks in order; the first failure disables the button, writes its reason into
        /// the caption and returns, leaving the number boxes unchanged.
        /// </summary>
        private void Reset()
        {
            try
            {
                if (Globals.TheSession.Parts.Display == null)
                {
                    btnSelectSlug.Enabled = false;
                    Text = _version + ": There is no display part loaded.";
                    return;
                }

                // Parts are compared by Tag, not by reference.
                if (Globals._DisplayPart.Tag != Globals._WorkPart.Tag)
                {
                    btnSelectSlug.Enabled = false;
                    Text = _version + ": The Work part must be the display part.";
                    return;
                }

                var welbeLia = GFolder.CreateOrNull(Globals._DisplayPart);
                if (welbeLia == null)
                {
                    btnSelectSlug.Enabled = false;
                    Text = _version + ": Current display part is not in a job folder.";
                    return;
                }

                // Example: leaf "123456-010-lsp" gives customerNum 123456, opNum 010, subPlate lsp
                // and an empty extraOpNum; "123456-010-usp20" gives subPlate usp and extraOpNum
                // 20.
                var regexMatch = Regex.Match(Globals._DisplayPart.Leaf,
                    "^(?<customerNum>\\d+)-(?<opNum>\\d+)-(?<subPlate>lsp|usp)(?<extraOpNum>\\d+)?$");
                if (!regexMatch.Success)
                {
                    btnSelectSlug.Enabled = false;
                    Text = _version + ": Current display part a usp or lsp.";
                    return;
                }

                var isLowerPart = regexMatch.Groups["subPlate"].Value == "lsp";
                // For a progressive die the tooling number is extraOpNum, which is an empty string
                // when the leaf ends right after lsp or usp.
                var toolingPartNumber = welbeLia.IsProgDie
                    ? regexMatch.Groups["extraOpNum"].Value
                    : regexMatch.Groups["opNum"].Value;
                // Same assembly: three consecutive numbers come from one side, lower for an lsp
                // and upper for a usp; button takes the first, punch the second, retainer the
                // third.
                if (chkSameAssembly.Checked)
                {
                    var upperLower = isLowerPart
                        ? Constants.AssemblyUprLwr.Lower
                        : Constants.AssemblyUprLwr.Upper;
                    var numbers = welbeLia._GetNextDetailNumbersAsStrings(toolingPartNumber, 3, upperLower);
                    // The number boxes allow only 0 to 999, so a larger number throws, and the
                    // catch below handles it.
                    numUpDownButton.Value = Convert.ToDecimal(numbers[0]);
                    numUpDownPunch.Value = Convert.ToDecimal(numbers[1]);
                    numUpDownRetainer.Value = Convert.ToDecimal(numbers[2]);
                }
                else
                {
                    // Separate assemblies: punch (index 0) and retainer (index 1) come from the
                    // upper side, while the button takes one number from the lower side.
                    var number = welbeLia._GetNextDetailNumbersAsStrings(toolingPartNumber, 2, Constants.AssemblyUprLwr.Upper);
                    numUpDownRetainer.Value = Convert.ToDecimal(number[1]);
                    numUpDownPunch.Value = Convert.ToDecimal(number[0]);
                    numUpDownButton.Value
                        = Convert.ToDecimal(
                            welbeLia._GetNextDetailNumberAsString(toolingPartNumber, Constants.AssemblyUprLwr.Lower));
                }

                Text = _version;
                btnSelectSlug.Enabled = true;
            }
            catch (Exception ex)
            {
                // On any exception the button keeps whatever Enabled state it had before this
                // call, because it is only enabled at the end of the try block.
                ex._PrintException();
            }
        }

        private void BtnSelectSlug_Click(object sender, EventArgs e)
        {
            try
            {
                var welbeLia = GFolder.Create(Globals._DisplayPart);

                var regexMatch = Regex.Match(Globals._DisplayPart.Leaf,
                    "^(?<customerNum>\\d+)-(?<opNum>\\d+)-(?<subPlate>lsp|usp)(?<extraOpNum>\\d+)?$");
                // Repeats the leaf test from Reset; a leaf that doesn't match ends the click
                // silently.
                if (!regexMatch.Success) return;
                var isLowerPart = regexMatch.Groups["subPlate"].Value == "lsp";
                var toolingPartNumber = welbeLia.IsProgDie
                    ? regexMatch.Groups["extraOpNum"].Value
                    : regexMatch.Groups["opNum"].Value;

                // Builds JobFolder\cust-op\cust-op-lsp{extra}.prt from the folder's
                // CustomerNumber; e.g. 123456, 010 and 20 give
                // JobFolder\123456-010\123456-010-lsp20.prt. Both plates are loaded even in
                // same-assembly mode.
                var lsp = Globals.FindOrLoadPart(welbeLia.JobFolder + "\\" +
                                                 welbeLia.CustomerNumber + "-" +
                                                 regexMatch.Groups["opNum"].Value
                                                 + "\\" + welbeLia.CustomerNumber + "-" +
                                                 regexMatch.Groups["opNum"].Value
                                                 + "-lsp" + regexMatch.Groups["extraOpNum"].Value + ".prt");
                var usp = Globals.FindOrLoadPart(welbeLia.JobFolder + "\\" +
                                                 welbeLia.CustomerNumber + "-" +
                                                 regexMatch.Groups["opNum"].Value
                                                 + "\\" + welbeLia.CustomerNumber + "-" +
                                                 regexMatch.Groups["opNum"].Value
                                                 + "-usp" + regexMatch.Groups["extraOpNum"].Value + ".prt");
                // Order matters: the first finder that returns a non-null SlugPW classifies the
                // face, so later finders are never asked about it.
                var slugFinders = new ISlugFinder[]
                {
                    new CircleSlug(),
                    new HalfOblongSlug(),
                    new RoundedRectangleSlug(),
                    new RectangleSlug(),
                    new OblongSlug()
                };
                // Metric is checked by default, so the message branch is reached only if neither
                // radio button is checked.
                Constants.UnitEnum unit;
                if (rdoEnglish.Checked)
                {
                    unit = Constants.UnitEnum.Inches;
                }
                else if (rdoMetric.Checked)
                {
                    unit = Constants.UnitEnum.Millimeters;
                }
                else
                {
                    InfoWindow.WriteLine("Need to specify a unit type.");
                    return;
                }

                // An empty selection returns without adding anything.
                var faces = Ui.Selection.SelectPlanarFaces();
                if (faces.Length == 0) return;
                // Key1: SlugType, key2: P, key3: W
                var slugInfoBlocker = new Dictionary<Type, Dictionary<double, Dictionary<double, List<SlugPW>>>>();
                foreach (var face in faces)
                {
                    // Faces with any edge that is neither linear nor circular are reported and
                    // skipped; the remaining faces are still processed.
                    if (!face.GetEdges().All(edge =>
                        edge.SolidEdgeType == Edge.EdgeType.Linear || edge.SolidEdgeType == Edge.EdgeType.Circular))
                    {
                        InfoWindow.WriteLine("Slug must contain only lines and arcs.");
                        continue;
                    }

                    SlugPW slugPW = null;
                    foreach (var slugFinder in slugFinders)
                    {
                        slugPW = slugFinder.CreateSlugInfo(face);
                        if (slugPW == null)
                        {
                            continue;
                        }

                        break;
                    }

                    if (slugPW == null)
                    {
                        InfoWindow.WriteLine("Selected face was not a valid slug.");
                        continue;
                    }

                    // The P and W levels use DoubleComparer as their key comparer, so dimension
                    // lookups go through it rather than through default double equality.
                    if (!slugInfoBlocker.ContainsKey(slugPW.SlugType))
                        slugInfoBlocker.Add(slugPW.SlugType, new Dictionary<double, Dictionary<double, List<SlugPW>>>(new DoubleComparer()));

                    if (!slugInfoBlocker[slugPW.SlugType].ContainsKey(slugPW.P)) slugInfoBlocker[slugPW.SlugType].Add(slugPW.P, new Dictionary<double, List<SlugPW>>(new DoubleComparer()));

                    if (!slugInfoBlocker[slugPW.SlugType][slugPW.P].ContainsKey(slugPW.W)) slugInfoBlocker[slugPW.SlugType][slugPW.P].Add(slugPW.W, new List<SlugPW>());

                    slugInfoBlocker[slugPW.SlugType][slugPW.P][slugPW.W].Add(slugPW);
                }

                // Each (type, P, W) group gets a single set of detail paths, fetched before any
                // part of that group is saved.
                foreach (var slugType in slugInfoBlocker.Keys)
                {
                    foreach (var arc in slugInfoBlocker[slugType].Keys)
                    foreach (var att in slugInfoBlocker[slugType][arc].Keys)
                    {
                        var slugPWBox = slugInfoBlocker[slugType][arc][att];
                        string retainerPath;
                        string punchPath;
                        string buttonPath;
                        if (chkSameAssembly.Checked)
                        {
                            var upperLower = isLowerPart
                                ? Constants.AssemblyUprLwr.Lower
                                : Constants.AssemblyUprLwr.Upper;
                            var paths = welbeLia._GetNextDetailPaths(toolingPartNumber, 3, upperLower);
                            buttonPath = paths[0];
                            punchPath = paths[1];
                            retainerPath = paths[2];
                        }
                        else
                        {
                            var paths = welbeLia._GetNextDetailPaths(toolingPartNumber, 2, Constants.AssemblyUprLwr.Upper);
                            retainerPath = paths[1];
                            punchPath = paths[0];
                            buttonPath = welbeLia._GetNextDetailPath(toolingPartNumber, Constants.AssemblyUprLwr.Lower);
                        }

                        // These hold the component added for the most recent slug in the group;
                        // its prototype is the part saved below for the whole group.
                        Component retainer = null, punch = null, button = null;
                        // Same assembly puts everything under the display part; otherwise punch
                        // and retainer go under the usp and the button under the lsp.
                        var punchRootPart = chkSameAssembly.Checked ? Globals._DisplayPart : usp;
                        var retainerRootPart = chkSameAssembly.Checked ? Globals._DisplayPart : usp;
                        var buttonRootPart = chkSameAssembly.Checked ? Globals._DisplayPart : lsp;
                        foreach (var slugPW in slugPWBox)
                        {
                            if (chkPunch.Checked) punch = AddPunch(punchRootPart, slugPW, unit);

                            if (chkRetainer.Checked) retainer = AddRetainer(retainerRootPart, slugPW, unit);

                            if (chkButton.Checked) button = AddButton(buttonRootPart, slugPW, unit);

                            // Constraining needs both a retainer and a punch; with either
                            // unchecked, each slug is only added.
                            if (retainer == null || punch == null) continue;
                            // Reference sets are switched to MATE and ALIGN inside this scope
                            // while constraining; the empty loop only enumerates every constraint
                            // the call yields and uses none of them.
                            using (new Utilities.ReferenceSetReset(retainer, punch))
                            {
                                retainer._ReferenceSet("MATE");
                                punch._ReferenceSet("ALIGN");
                                foreach (var displayedConstraint in ConstrainPunchToRetainer(punch, retainer))
                                {
                                }
                            }
                        }

                        if (punch != null)
                        {
                            // Saves the prototype to its new detail path, then names every
                            // occurrence of that part under the root after its detail number.
                            var newPart = (Part)punch.Prototype;
                            newPart.SaveAs(punchPath);
                            foreach (var component in punchRootPart._AskOccsOfPart(newPart)) component.SetName(component._AskDetailNumber());
                        }

                        if (retainer != null)
                        {
                            var newPart = (Part)retainer.Prototype;
                            newPart.SaveAs(retainerPath);
                            foreach (var component in retainerRootPart._AskOccsOfPart(newPart)) component.SetName(component._AskDetailNumber());
                        }

                        // A missing button skips to the next group; the braces that follow are a
                        // plain block, not an else.
                        if (button == null) continue;
                        {
                            var newPart = (Part)button.Prototype;
                            newPart.SaveAs(buttonPath);
                            foreach (var component in buttonRootPart._AskOccsOfPart(newPart)) component.SetName(component._AskDetailNumber());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
        }

        /// <summary>
        /// Upper or lower numbering depends on this box, so the previewed detail numbers must be
        /// recomputed.
        /// </summary>
        private void ChkSameAssembly_CheckedChanged(object sender, EventArgs e)
        {
            Reset();
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private NumericUpDownEx numUpDownPunch;
        private NumericUpDownEx numUpDownButton;
        private NumericUpDownEx numUpDownRetainer;
        private ToolTip toolTip1;
        private Button btnSelectSlug;
        private CheckBox chkSameAssembly;
        private GroupBox grpBoxAdd;
        private CheckBox chkRetainer;
        private CheckBox chkButton;
        private CheckBox chkPunch;
        private GroupBox grpBoxUnits;
        private RadioButton rdoEnglish;
        private RadioButton rdoMetric;

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: all three Add boxes and Metric start checked, and each number box has a
        /// maximum of 999.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            numUpDownPunch = new NumericUpDownEx();
            numUpDownButton = new NumericUpDownEx();
            numUpDownRetainer = new NumericUpDownEx();
            toolTip1 = new ToolTip(components);
            btnSelectSlug = new Button();
            chkSameAssembly = new CheckBox();
            grpBoxAdd = new GroupBox();
            chkRetainer = new CheckBox();
            chkButton = new CheckBox();
            chkPunch = new CheckBox();
            grpBoxUnits = new GroupBox();
            rdoEnglish = new RadioButton();
            rdoMetric = new RadioButton();
            ((System.ComponentModel.ISupportInitialize)numUpDownPunch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUpDownButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUpDownRetainer).BeginInit();
            grpBoxAdd.SuspendLayout();
            grpBoxUnits.SuspendLayout();
            SuspendLayout();
            // 
            // numUpDownPunch
            // 
            numUpDownPunch.Location = new System.Drawing.Point(92, 47);
            numUpDownPunch.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            numUpDownPunch.Name = "numUpDownPunch";
            numUpDownPunch.Size = new System.Drawing.Size(56, 23);
            numUpDownPunch.TabIndex = 1;
            numUpDownPunch.TabStop = false;
            // 
            // numUpDownButton
            // 
            numUpDownButton.Location = new System.Drawing.Point(92, 21);
            numUpDownButton.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            numUpDownButton.Name = "numUpDownButton";
            numUpDownButton.Size = new System.Drawing.Size(56, 23);
            numUpDownButton.TabIndex = 3;
            numUpDownButton.TabStop = false;
            // 
            // numUpDownRetainer
            // 
            numUpDownRetainer.Location = new System.Drawing.Point(92, 75);
            numUpDownRetainer.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            numUpDownRetainer.Name = "numUpDownRetainer";
            numUpDownRetainer.Size = new System.Drawing.Size(56, 23);
            numUpDownRetainer.TabIndex = 5;
            numUpDownRetainer.TabStop = false;
            // 
            // btnSelectSlug
            // 
            btnSelectSlug.Location = new System.Drawing.Point(15, 224);
            btnSelectSlug.Name = "btnSelectSlug";
            btnSelectSlug.Size = new System.Drawing.Size(154, 27);
            btnSelectSlug.TabIndex = 10;
            btnSelectSlug.Text = "Select Slug";
            btnSelectSlug.UseVisualStyleBackColor = true;
            btnSelectSlug.Click += BtnSelectSlug_Click;
            // 
            // chkSameAssembly
            // 
            chkSameAssembly.AutoSize = true;
            chkSameAssembly.Location = new System.Drawing.Point(22, 77);
            chkSameAssembly.Name = "chkSameAssembly";
            chkSameAssembly.Size = new System.Drawing.Size(109, 19);
            chkSameAssembly.TabIndex = 11;
            chkSameAssembly.Text = "Same Assembly";
            chkSameAssembly.UseVisualStyleBackColor = true;
            chkSameAssembly.CheckedChanged += ChkSameAssembly_CheckedChanged;
            // 
            // grpBoxAdd
            // 
            grpBoxAdd.Controls.Add(chkRetainer);
            grpBoxAdd.Controls.Add(chkButton);
            grpBoxAdd.Controls.Add(chkPunch);
            grpBoxAdd.Controls.Add(numUpDownButton);
            grpBoxAdd.Controls.Add(numUpDownPunch);
            grpBoxAdd.Controls.Add(numUpDownRetainer);
            grpBoxAdd.Location = new System.Drawing.Point(14, 104);
            grpBoxAdd.Name = "grpBoxAdd";
            grpBoxAdd.Size = new System.Drawing.Size(155, 112);
            grpBoxAdd.TabIndex = 9;
            grpBoxAdd.TabStop = false;
            grpBoxAdd.Text = "Add";
            // 
            // chkRetainer
            // 
            chkRetainer.AutoSize = true;
            chkRetainer.Checked = true;
            chkRetainer.CheckState = CheckState.Checked;
            chkRetainer.Location = new System.Drawing.Point(8, 78);
            chkRetainer.Name = "chkRetainer";
            chkRetainer.Size = new System.Drawing.Size(69, 19);
            chkRetainer.TabIndex = 2;
            chkRetainer.Text = "Retainer";
            chkRetainer.UseVisualStyleBackColor = true;
            // 
            // chkButton
            // 
            chkButton.AutoSize = true;
            chkButton.Checked = true;
            chkButton.CheckState = CheckState.Checked;
            chkButton.Location = new System.Drawing.Point(7, 22);
            chkButton.Name = "chkButton";
            chkButton.Size = new System.Drawing.Size(62, 19);
            chkButton.TabIndex = 1;
            chkButton.Text = "Button";
            chkButton.UseVisualStyleBackColor = true;
            // 
            // chkPunch
            // 
            chkPunch.AutoSize = true;
            chkPunch.Checked = true;
            chkPunch.CheckState = CheckState.Checked;
            chkPunch.Location = new System.Drawing.Point(7, 48);
            chkPunch.Name = "chkPunch";
            chkPunch.Size = new System.Drawing.Size(60, 19);
            chkPunch.TabIndex = 0;
            chkPunch.Text = "Punch";
            chkPunch.UseVisualStyleBackColor = true;
            // 
            // grpBoxUnits
            // 
            grpBoxUnits.Controls.Add(rdoEnglish);
            grpBoxUnits.Controls.Add(rdoMetric);
            grpBoxUnits.Location = new System.Drawing.Point(14, 14);
            grpBoxUnits.Name = "grpBoxUnits";
            grpBoxUnits.Size = new System.Drawing.Size(155, 57);
            grpBoxUnits.TabIndex = 8;
            grpBoxUnits.TabStop = false;
            grpBoxUnits.Text = "Units";
            // 
            // rdoEnglish
            // 
            rdoEnglish.AutoSize = true;
            rdoEnglish.Location = new System.Drawing.Point(79, 23);
            rdoEnglish.Name = "rdoEnglish";
            rdoEnglish.Size = new System.Drawing.Size(63, 19);
            rdoEnglish.TabIndex = 1;
            rdoEnglish.TabStop = true;
            rdoEnglish.Text = "English";
            rdoEnglish.UseVisualStyleBackColor = true;
            // 
            // rdoMetric
            // 
            rdoMetric.AutoSize = true;
            rdoMetric.Checked = true;
            rdoMetric.Location = new System.Drawing.Point(8, 23);
            rdoMetric.Name = "rdoMetric";
            rdoMetric.Size = new System.Drawing.Size(59, 19);
            rdoMetric.TabIndex = 0;
            rdoMetric.TabStop = true;
            rdoMetric.Text = "Metric";
            rdoMetric.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(185, 260);
            Controls.Add(btnSelectSlug);
            Controls.Add(chkSameAssembly);
            Controls.Add(grpBoxAdd);
            Controls.Add(grpBoxUnits);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm";
            Text = "MainForm";
            FormClosed += MainForm_FormClosed;
            Load += MainForm_Load;
            ((System.ComponentModel.ISupportInitialize)numUpDownPunch).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUpDownButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUpDownRetainer).EndInit();
            grpBoxAdd.ResumeLayout(false);
            grpBoxAdd.PerformLayout();
            grpBoxUnits.ResumeLayout(false);
            grpBoxUnits.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }

    /// <summary>
    /// Number box whose text is produced by _PadInt(3) from the integer part of Value, with a range
    /// of 0 to 999.
    /// </summary>
    public class NumericUpDownEx : NumericUpDown
    {
        public NumericUpDownEx()
        {
            Minimum = 0;
            Maximum = 999;
        }

        protected override void UpdateEditText()
        {
            // The cast drops any fractional part of Value before it is formatted.
            var value = (int)Value;
            Text = value._PadInt(3);
        }
    }
}
