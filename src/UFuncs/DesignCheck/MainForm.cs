/*
 * On load, builds a tree of design-check failures for the display part's assembly. Validator
 * classes are found by reflection, each part is checked by each validator through Model.Check, and
 * only Fail results are shown, grouped by validator under their part. A validator that throws is
 * reported and skipped for that part only, so the remaining checks still run. Nothing is shown
 * when there is no display part.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalvaZa.Extensions;
using TalvaZa.Forms;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.UFuncs.DesignCheck.UI;

namespace TalvaZa.UFuncs.DesignCheck
{
    /// <summary>
    /// The design check of the displayed assembly: a node for each part that fails a check, with
    /// a node for each validator it fails holding what was found.
    /// </summary>
    public class MainForm : BasicUFuncForm
    {
        public MainForm()
            : base(typeof(Program))
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            var display = Globals._DisplayPart;
            if (display == null) return;
            // Recorded before any check, since Model.Check compares parts with it and changes the
            // display part while checking.
            Model.OriginalDisplayPart = display;
            // The validators are the classes of the Validators namespace that can be made.
            var validators = GetType().Assembly.GetTypes()
                .Where(type => type.Namespace == typeof(Validators.Dimensions).Namespace && !type.IsAbstract && typeof(IBaseValidator).IsAssignableFrom(type))
                .Select(type => (IBaseValidator)Activator.CreateInstance(type)).ToArray();
            // When the display part has no root component, it alone is checked.
            var parts = display.ComponentAssembly.RootComponent?._DescendantParts().ToArray() ?? new[] { display };
            foreach (var part in parts)
            {
                var partNode = new PartNode(part);
                foreach (var validator in validators)
                {
                    try
                    {
                        // Check is lazy, so ToArray runs it here inside the try, and exceptions
                        // from the validator are caught; Pass and Ignore results are dropped.
                        var failed = Model.Check(validator, part).Where(result => result.Result == Result.Fail).ToArray();
                        if (failed.Length == 0) continue;
                        var validatorNode = new ValidatorNode(validator);
                        validatorNode.AddRange(failed.SelectMany(result => result.ObjectNodes));
                        partNode.Add(validatorNode);
                    }
                    catch (Exception ex)
                    {
                        ex._PrintException();
                    }
                }
                // A part that fails no validator gets no node in the tree.
                if (partNode.Nodes.Count != 0) treeView.Nodes.Add(partNode);
            }
        }

        #region Designer

        private UI.TreeView treeView;

        private void InitializeComponent()
        {
            treeView = new UI.TreeView();
            SuspendLayout();
            // 
            // treeView
            // 
            treeView.Dock = DockStyle.Fill;
            treeView.Name = "treeView";
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(400, 500);
            Controls.Add(treeView);
            Name = "MainForm";
            Text = "Design Check";
            Load += MainForm_Load;
            ResumeLayout(false);
        }

        #endregion
    }
}
