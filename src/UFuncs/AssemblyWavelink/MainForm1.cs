/*
 * Builds a fixed-border form whose buttons each run a new link object, read from the check box's
 * state at the time of the click. The constructor makes the check box first; each AddButton call
 * then puts a button where the check box sits and moves the check box below it. Buttons therefore
 * appear top to bottom in call order, with the check box last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NXOpen.GeometricUtilities;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    /// <summary>
    /// One button per link: Link (create only), the booleans, one per fastener reference set pair
    /// and Sub Tool; each acts on the picks that follow, blanking the tools when the box is checked.
    /// </summary>
    public class MainForm1 : BasicUFuncForm
    {
        public MainForm1()
            : base(typeof(Program))
        {
            InitializeComponent();
            AddButton("Link", () => new LinkBoolean(BooleanOperation.BooleanType.Create, chkBlankTools.Checked).Execute());
            AddButton("Unite", () => new LinkBoolean(BooleanOperation.BooleanType.Unite, chkBlankTools.Checked).Execute());
            AddButton("Subtract", () => new LinkBoolean(BooleanOperation.BooleanType.Subtract, chkBlankTools.Checked).Execute());
            AddButton("Intersect", () => new LinkBoolean(BooleanOperation.BooleanType.Intersect, chkBlankTools.Checked).Execute());
            // C# gives each foreach iteration its own variable, so each button keeps its own
            // fastener value.
            foreach (LinkFastenersExtended.ButtonsFasteners fastener in Enum.GetValues(typeof(LinkFastenersExtended.ButtonsFasteners)))
                AddButton(fastener.ToString(), () => new LinkFastenersExtended(fastener, chkBlankTools.Checked).Execute());
            AddButton("Sub Tool", () => new LinkSubTool(chkBlankTools.Checked).Execute());
            // Must come after every AddButton call, since it reads the check box's final position.
            ClientSize = new Size(184, chkBlankTools.Bottom + 8);
            // Minimizing stays possible (BasicUFuncForm turns it off on load).
            Load += (sender, args) => MinimizeBox = true;
        }

        /// <summary>
        /// The next button down, above the check box.
        /// </summary>
        private void AddButton(string text, Func<bool> link)
        {
            var button = new Button
            {
                Name = "btn" + text.Replace(" ", ""),
                Text = text,
                Location = new Point(12, chkBlankTools.Top),
                Size = new Size(160, 27),
                TabIndex = Controls.Count
            };
            // The bool the link returns is ignored.
            button.Click += (sender, args) => link();
            Controls.Add(button);
            // Each button adds 35 pixels: the first sits at 12 to 39, which moves the check box to
            // 47.
            chkBlankTools.Top = button.Bottom + 8;
        }

        #region Designer

        private CheckBox chkBlankTools;

        private void InitializeComponent()
        {
            chkBlankTools = new CheckBox();
            SuspendLayout();
            // 
            // chkBlankTools
            // 
            chkBlankTools.AutoSize = true;
            chkBlankTools.Location = new Point(12, 12);
            chkBlankTools.Name = "chkBlankTools";
            chkBlankTools.Text = "Blank tool components";
            // 
            // MainForm1
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(chkBlankTools);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm1";
            Text = "MainForm1";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
