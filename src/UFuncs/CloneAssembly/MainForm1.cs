/*
 * Presents a small always-on-top window with three tabs (progressive, transfer and strip) for
 * starting NX assembly clone jobs. Each tab's JobPicker raises Execute, and the handler wired in
 * the constructor reads that tab's radio buttons, hides the form, runs the matching Creator and
 * shows the form again in a finally block. The transfer tab also turns a TreeView of shoes and
 * ops, rooted at _node900, into a dictionary for Transfer000Creator. Selecting a tab fills in a
 * default radio choice and resizes the form, and the window location is restored on Load and saved
 * on FormClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using TalvaZa.Forms;
using TalvaZa.Properties;
using TalvaZa.UFuncs.CloneAssembly.Cloning;
using NXOpen;
using NXOpen.Utilities;
using Snap;

namespace TalvaZa.UFuncs.CloneAssembly
{
    [Location("InternalCloneWindowLocation")]
    public class MainForm1 : BasicUFuncForm
    {
        /// <summary>
        /// Progressive, Transfer and Strip supply the tab page and group box captions set in
        /// InitializeComponent.
        /// </summary>
        private const string Progressive = "Progressive";
        private const string Transfer = "Transfer";
        private const string Line = "Line";
        private const string Strip = "Strip";
        private const string Job = "Job";

        /// <summary>
        /// Root "900" node of the transfer tree. It stays null until CheckTransferTextBox builds
        /// the tree, and the transfer handler refuses to clone while it is null.
        /// </summary>
        private TreeNode _node900;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripComboBox sdfToolStripMenuItem;
        private System.Windows.Forms.TabPage tabStrip;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdoStrip900;
        private System.Windows.Forms.RadioButton rdoStrip010;
        private System.Windows.Forms.TabPage tabTransfer;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdoTransferEnglish;
        private System.Windows.Forms.RadioButton rdoTransferMetric;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.TabPage tabProgressive;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdoProgressiveEnglish;
        private System.Windows.Forms.RadioButton rdoProgressiveMetric;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Button btnReset;
        private JobPicker jobPickerStrip;
        private JobPicker jobPickerTransfer;
        private JobPicker jobPickerProgressive;

        /// <summary>
        /// Delegates to the Type overload with typeof(Program), so both constructors wire the same
        /// handlers.
        /// </summary>
        public MainForm1()
            : this(typeof(Program))
        {
        }

        private System.ComponentModel.IContainer components = null;

        public MainForm1(Type type)
            : base(type)
        {
            InitializeComponent();
            // These run after InitializeComponent, so the 300x150 size replaces the designer's
            // tree size.
            treeView1.LabelEdit = false;
            treeView1.Scrollable = true;
            treeView1.Size = new System.Drawing.Size(300, 150);
            jobPickerStrip.Execute += (sender, args) =>
            {
                try
                {
                    // Without a selected job nothing happens, and the finally block below still
                    // calls Show.
                    if (!jobPickerStrip.IsJobSelected) return;

                    if (rdoStrip010.Checked)
                    {
                        // The form is hidden while the creator works. The early return after
                        // IsCloned still reaches the finally block, so the form always comes back.
                        Hide();
                        var c = new Strip010Creator(jobPickerStrip.SelectedJob, false);

                        // IsCloned is checked before ExecuteClone, so an existing 010 strip is
                        // reported and left untouched.
                        if (c.IsCloned)
                        {
                            InfoWindow.WriteLine("The op 010 strip already exists.");
                            return;
                        }

                        c.ExecuteClone();
                    }
                    else if (rdoStrip900.Checked)
                    {
                        Hide();
                        var c = new Strip900Creator(jobPickerStrip.SelectedJob, false);

                        if (c.IsCloned)
                        {
                            InfoWindow.WriteLine("The op 900 strip already exists.");
                            return;
                        }

                        c.ExecuteClone();
                    }
                }
                catch (Exception exception)
                {
                    exception._PrintException();
                }
                finally
                {
                    // If a part is displayed once the clone is finished, Globals.SwitchToModeling
                    // is called. This also happens after an exception or an early return.
                    Show();

                    if (Globals.TheSession.Parts.Display != null)
                        Globals.SwitchToModeling();
                }
            };
            jobPickerProgressive.Execute += (sender, args) =>
            {
                try
                {
                    // Same flow as the strip handler, except that the two radio buttons choose the
                    // units passed to Progressive000Creator: English gives Inches and Metric gives
                    // Millimeters.
                    if (!jobPickerProgressive.IsJobSelected) return;

                    if (rdoProgressiveEnglish.Checked)
                    {
                        Hide();
                        var c = new Progressive000Creator(jobPickerProgressive.SelectedJob, Part.Units.Inches, false);

                        if (c.IsCloned)
                        {
                            InfoWindow.WriteLine("The op 010 die already exists.");
                            return;
                        }

                        c.ExecuteClone();
                    }
                    else if (rdoProgressiveMetric.Checked)
                    {
                        Hide();
                        var c = new Progressive000Creator(jobPickerProgressive.SelectedJob, Part.Units.Millimeters, false);

                        if (c.IsCloned)
                        {
                            InfoWindow.WriteLine("The op 010 die already exists.");
                            return;
                        }

                        c.ExecuteClone();
                    }
                }
                catch (Exception exception)
                {
                    exception._PrintException();
                }
                finally
                {
                    Show();

                    if (Globals.TheSession.Parts.Display != null)
                        Globals.SwitchToModeling();
                }
            };
            jobPickerTransfer.Execute += (sender, args) =>
            {
                try
                {
                    // Unlike the other two handlers, this one hides the form before checking the
                    // job. Its finally block only calls Show and does not switch to modeling.
                    Hide();

                    if (!jobPickerTransfer.IsJobSelected) return;

                    if (_node900 == null) {
                        InfoWindow.WriteLine("Please fill out ops.");
                        return;
                    }

                    // Find with false searches only the direct children of the 900 node, so it
                    // returns the shoe nodes but not the "Add Shoe" node.
                    var shoes = _node900.Nodes.Find("shoe", false);

                    var data = new Dictionary<string,string[]>();

                    foreach (var shoe in shoes) {
                        var ops = shoe.Nodes.Find("op", false);
                        // Each shoe's text becomes a key whose value is its op texts, in tree
                        // order. Dictionary.Add throws on a duplicate shoe text, and the catch
                        // below prints that exception.
                        data.Add(shoe.Text, ops.Select(o => o.Text).ToArray());
                    }

                    // Inches is the fallback when neither transfer radio button is checked.
                    var units = Part.Units.Inches;

                    if (rdoTransferEnglish.Checked)
                        units = Part.Units.Inches;
                    else if (rdoTransferMetric.Checked)
                        units = Part.Units.Millimeters;

                    var c = new Transfer000Creator(jobPickerTransfer.SelectedJob, data, units, false);
                    c.ExecuteClone();
                }
                catch (Exception exception)
                {
                    exception._PrintException();
                }
                finally
                {
                    Show();
                }
            };
        }

        private void Execute(object sender, EventArgs args)
        {
            if (sender == jobPickerProgressive)
            {
                InfoWindow.WriteLine("faisdjhf");
            }
        }

        /// <summary>
        /// Each tab makes sure one of its two radio buttons is checked, defaulting to Metric or
        /// 010, and resizes the tab control and the form to fit. The transfer tab also rebuilds its
        /// tree.
        /// </summary>
        private void TabControl1_Selected(object sender, TabControlEventArgs e)
        {
            switch (tabControl1.SelectedTab.Name)
            {
                case "tabProgressive":
                    if (!rdoProgressiveEnglish.Checked && !rdoProgressiveMetric.Checked)
                        rdoProgressiveMetric.Checked = true;
                    tabControl1.Size = new Size(329, 186);
                    Size = new Size(345, 225);
                    break;
                case "tabTransfer":
                    if (!rdoTransferEnglish.Checked && !rdoTransferMetric.Checked)
                        rdoTransferMetric.Checked = true;
                    tabControl1.Size = new Size(329, 473);
                    Size = new Size(345, 516);
                    CheckTransferTextBox();
                    break;
                case "tabStrip":
                    if (!rdoStrip010.Checked && !rdoStrip900.Checked)
                        rdoStrip010.Checked = true;
                    tabControl1.Size = new Size(329, 186);
                    Size = new Size(345, 232);
                    break;
                default:
                    InfoWindow.WriteLine($"Unknown tab \"{tabControl1.SelectedTab.Text}\".");
                    break;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                rdoProgressiveMetric.Checked = true;
                // At Load the selection starts on tabProgressive (index 0), so selecting
                // tabTransfer raises Selected. That builds the transfer tree and sets _node900
                // before the user can press Execute.
                tabControl1.SelectTab("tabTransfer");
                Location = Settings.Default.InternalCloneWindowLocation;
            }
            catch (Exception exception)
            {
                exception._PrintException();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the location that MainForm_Load reads back from the same setting on the next
            // open.
            Settings.Default.InternalCloneWindowLocation = Location;
            Settings.Default.Save();
        }

        private void BtnProgressiveSelectJob_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Please select a job folder.";
            folderBrowserDialog1.ShowDialog();
        }

        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
        }

        private void TextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            CheckProgressiveTextBox();
        }

        private void CheckProgressiveTextBox()
        {
        }

        private void BtnProgressiveClone_Click(object sender, EventArgs e)
        {
        }

        private void RdoProgressive_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void TxtTransferJob_TextChanged(object sender, EventArgs e)
        {
            // Each call rebuilds the tree from scratch, so every shoe and op entered so far is
            // discarded.
            CheckTransferTextBox();
        }

        private void TxtTransferJob_KeyPress(object sender, KeyPressEventArgs e)
        {
            CheckTransferTextBox();
        }

        private void AddShoe(object sender, EventArgs e)
        {
        }

        private void CheckTransferTextBox()
        {
            // Resets the tree to a "900" root with a single "Add Shoe" child. Clicking "Add Shoe"
            // appends the next shoe with its own "Add Op" child, and clicking a shoe's "Add Op"
            // appends the next op under that shoe.
            treeView1.Nodes.Clear();

            _node900 = treeView1.Nodes.Add("900", "900");
            var tempShoeNode = _node900.Nodes.Add("Add Shoe", "Add Shoe");

            // The handler compares the clicked node with this call's tempShoeNode, so clicks on
            // any other node are ignored.
            treeView1.NodeMouseClick += (sender1, args1) =>
            {
                if (tempShoeNode != args1.Node)
                    return;

                var shoes = _node900.Nodes.Find("shoe", false);

                // Shoe numbers start above 300 and only increase: with no shoes the first becomes
                // 301, and with shoes 301 and 305 the next becomes 306. Shoe texts that are not
                // integers are skipped.
                var max = 300;

                foreach (var shoe in shoes)
                {
                    if (!int.TryParse(shoe.Text, out var num))
                        continue;
                    max = Math.Max(max, num);
                }

                var newShoeNode = _node900.Nodes.Add("shoe", $"{max + 1}");

                var addOpNode = newShoeNode.Nodes.Add("Add Op", "Add Op");

                // A separate handler is attached for each new shoe, and it reacts only to that
                // shoe's own "Add Op" node.
                treeView1.NodeMouseClick += (sender2, args2) =>
                {
                    if (args2.Node != addOpNode)
                        return;
                    // Find with true searches every descendant of the 900 node, so op numbers
                    // climb across all shoes rather than per shoe. For example, if ops 010 and 020
                    // exist under any shoe, maxOp is 20 and the new op gets 30 passed through
                    // _PadInt(3).
                    var ops = _node900.Nodes.Find("op", true);
                    var maxOp = 0;

                    foreach (var op in ops) {
                        if (!int.TryParse(op.Text, out var maxNum))
                            continue;

                        maxOp = Math.Max(maxOp, maxNum);
                    }

                    var nn = newShoeNode.Nodes.Add("op", $"{(maxOp + 10)._PadInt(3)}");
                };
            };
        }

        private void Button_Click(object sender, EventArgs e)
        {
        }

        private void AddNodes(object sender, EventArgs e)
        {
        }

        private void TreeView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Writes the selected node's text to the NX info window, or "null node" when nothing
            // is selected.
            if (treeView1.SelectedNode == null)
            {
                InfoWindow.WriteLine("null node");
            }
            else InfoWindow.WriteLine(treeView1.SelectedNode.Text);
        }

        private void TreeView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (treeView1.SelectedNode == null)
                return;

            // Delete removes the selected node only if its text parses as an integer. That matches
            // the root, shoes and ops, but never the "Add Shoe" or "Add Op" nodes.
            if (e.KeyCode == Keys.Delete)
            {
                if (int.TryParse(treeView1.SelectedNode.Text, out var o))
                {
                    treeView1.SelectedNode.Remove();
                }
            }
        }

        private void TabProgressive_Click(object sender, EventArgs e)
        {
        }

        private void BtnFromJobExecute_Click(object sender, EventArgs e)
        {
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Reset rebuilds the transfer tree through the same path that selecting the transfer
            // tab uses.
            CheckTransferTextBox();
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container holds the tooltip and context menu created in
            // InitializeComponent. It is disposed only when disposing is true, before the base
            // form is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sdfToolStripMenuItem = new System.Windows.Forms.ToolStripComboBox();
            this.tabStrip = new System.Windows.Forms.TabPage();
            this.jobPickerStrip = new TalvaZa.UFuncs.CloneAssembly.JobPicker();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdoStrip900 = new System.Windows.Forms.RadioButton();
            this.rdoStrip010 = new System.Windows.Forms.RadioButton();
            this.tabTransfer = new System.Windows.Forms.TabPage();
            this.btnReset = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdoTransferEnglish = new System.Windows.Forms.RadioButton();
            this.rdoTransferMetric = new System.Windows.Forms.RadioButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.jobPickerTransfer = new TalvaZa.UFuncs.CloneAssembly.JobPicker();
            this.tabProgressive = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoProgressiveEnglish = new System.Windows.Forms.RadioButton();
            this.rdoProgressiveMetric = new System.Windows.Forms.RadioButton();
            this.jobPickerProgressive = new TalvaZa.UFuncs.CloneAssembly.JobPicker();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.contextMenuStrip1.SuspendLayout();
            this.tabStrip.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabTransfer.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabProgressive.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sdfToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(151, 31);
            // 
            // sdfToolStripMenuItem
            // 
            this.sdfToolStripMenuItem.Name = "sdfToolStripMenuItem";
            this.sdfToolStripMenuItem.Size = new System.Drawing.Size(90, 23);
            this.sdfToolStripMenuItem.Text = "sdf";
            // 
            // tabStrip
            // 
            this.tabStrip.Controls.Add(this.jobPickerStrip);
            this.tabStrip.Controls.Add(this.groupBox3);
            this.tabStrip.Location = new System.Drawing.Point(4, 22);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.Padding = new System.Windows.Forms.Padding(3);
            this.tabStrip.Size = new System.Drawing.Size(321, 359);
            this.tabStrip.TabIndex = 3;
            this.tabStrip.Text = global::TalvaZa.UFuncs.CloneAssembly.MainForm1.Strip;
            this.tabStrip.UseVisualStyleBackColor = true;
            // 
            // jobPickerStrip
            // 
            this.jobPickerStrip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.jobPickerStrip.Location = new System.Drawing.Point(3, 60);
            this.jobPickerStrip.Name = "jobPickerStrip";
            this.jobPickerStrip.Size = new System.Drawing.Size(312, 91);
            this.jobPickerStrip.TabIndex = 7;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdoStrip900);
            this.groupBox3.Controls.Add(this.rdoStrip010);
            this.groupBox3.Location = new System.Drawing.Point(6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(309, 49);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = global::TalvaZa.UFuncs.CloneAssembly.MainForm1.Strip;
            // 
            // rdoStrip900
            // 
            this.rdoStrip900.AutoSize = true;
            this.rdoStrip900.Location = new System.Drawing.Point(48, 19);
            this.rdoStrip900.Name = "rdoStrip900";
            this.rdoStrip900.Size = new System.Drawing.Size(43, 17);
            this.rdoStrip900.TabIndex = 1;
            this.rdoStrip900.TabStop = true;
            this.rdoStrip900.Text = "900";
            this.rdoStrip900.UseVisualStyleBackColor = true;
            this.rdoStrip900.CheckedChanged += new System.EventHandler(this.RdoProgressive_CheckedChanged);
            // 
            // rdoStrip010
            // 
            this.rdoStrip010.AutoSize = true;
            this.rdoStrip010.Location = new System.Drawing.Point(6, 19);
            this.rdoStrip010.Name = "rdoStrip010";
            this.rdoStrip010.Size = new System.Drawing.Size(43, 17);
            this.rdoStrip010.TabIndex = 0;
            this.rdoStrip010.TabStop = true;
            this.rdoStrip010.Text = "010";
            this.rdoStrip010.UseVisualStyleBackColor = true;
            this.rdoStrip010.CheckedChanged += new System.EventHandler(this.RdoProgressive_CheckedChanged);
            // 
            // tabTransfer
            // 
            this.tabTransfer.Controls.Add(this.btnReset);
            this.tabTransfer.Controls.Add(this.groupBox2);
            this.tabTransfer.Controls.Add(this.treeView1);
            this.tabTransfer.Controls.Add(this.jobPickerTransfer);
            this.tabTransfer.Location = new System.Drawing.Point(4, 22);
            this.tabTransfer.Name = "tabTransfer";
            this.tabTransfer.Padding = new System.Windows.Forms.Padding(3);
            this.tabTransfer.Size = new System.Drawing.Size(321, 359);
            this.tabTransfer.TabIndex = 1;
            this.tabTransfer.Text = global::TalvaZa.UFuncs.CloneAssembly.MainForm1.Transfer;
            this.tabTransfer.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(6, 161);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 14;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.BtnReset_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdoTransferEnglish);
            this.groupBox2.Controls.Add(this.rdoTransferMetric);
            this.groupBox2.Location = new System.Drawing.Point(3, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(314, 51);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Units";
            // 
            // rdoTransferEnglish
            // 
            this.rdoTransferEnglish.AutoSize = true;
            this.rdoTransferEnglish.Location = new System.Drawing.Point(62, 19);
            this.rdoTransferEnglish.Name = "rdoTransferEnglish";
            this.rdoTransferEnglish.Size = new System.Drawing.Size(59, 17);
            this.rdoTransferEnglish.TabIndex = 1;
            this.rdoTransferEnglish.TabStop = true;
            this.rdoTransferEnglish.Text = "English";
            this.rdoTransferEnglish.UseVisualStyleBackColor = true;
            // 
            // rdoTransferMetric
            // 
            this.rdoTransferMetric.AutoSize = true;
            this.rdoTransferMetric.Location = new System.Drawing.Point(6, 19);
            this.rdoTransferMetric.Name = "rdoTransferMetric";
            this.rdoTransferMetric.Size = new System.Drawing.Size(54, 17);
            this.rdoTransferMetric.TabIndex = 0;
            this.rdoTransferMetric.TabStop = true;
            this.rdoTransferMetric.Text = "Metric";
            this.rdoTransferMetric.UseVisualStyleBackColor = true;
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.Location = new System.Drawing.Point(9, 190);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(174, 0);
            this.treeView1.TabIndex = 12;
            this.treeView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TreeView1_KeyPress);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TreeView1_KeyUp);
            // 
            // jobPickerTransfer
            // 
            this.jobPickerTransfer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.jobPickerTransfer.Location = new System.Drawing.Point(3, 63);
            this.jobPickerTransfer.Name = "jobPickerTransfer";
            this.jobPickerTransfer.Size = new System.Drawing.Size(314, 94);
            this.jobPickerTransfer.TabIndex = 13;
            // 
            // tabProgressive
            // 
            this.tabProgressive.Controls.Add(this.flowLayoutPanel1);
            this.tabProgressive.Controls.Add(this.jobPickerProgressive);
            this.tabProgressive.Location = new System.Drawing.Point(4, 22);
            this.tabProgressive.Name = "tabProgressive";
            this.tabProgressive.Padding = new System.Windows.Forms.Padding(3);
            this.tabProgressive.Size = new System.Drawing.Size(321, 359);
            this.tabProgressive.TabIndex = 0;
            this.tabProgressive.Text = global::TalvaZa.UFuncs.CloneAssembly.MainForm1.Progressive;
            this.tabProgressive.UseVisualStyleBackColor = true;
            this.tabProgressive.Click += new System.EventHandler(this.TabProgressive_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.groupBox1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(316, 52);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoProgressiveEnglish);
            this.groupBox1.Controls.Add(this.rdoProgressiveMetric);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(310, 46);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Units";
            // 
            // rdoProgressiveEnglish
            // 
            this.rdoProgressiveEnglish.AutoSize = true;
            this.rdoProgressiveEnglish.Location = new System.Drawing.Point(62, 19);
            this.rdoProgressiveEnglish.Name = "rdoProgressiveEnglish";
            this.rdoProgressiveEnglish.Size = new System.Drawing.Size(59, 17);
            this.rdoProgressiveEnglish.TabIndex = 1;
            this.rdoProgressiveEnglish.TabStop = true;
            this.rdoProgressiveEnglish.Text = "English";
            this.rdoProgressiveEnglish.UseVisualStyleBackColor = true;
            this.rdoProgressiveEnglish.CheckedChanged += new System.EventHandler(this.RdoProgressive_CheckedChanged);
            // 
            // rdoProgressiveMetric
            // 
            this.rdoProgressiveMetric.AutoSize = true;
            this.rdoProgressiveMetric.Location = new System.Drawing.Point(6, 19);
            this.rdoProgressiveMetric.Name = "rdoProgressiveMetric";
            this.rdoProgressiveMetric.Size = new System.Drawing.Size(54, 17);
            this.rdoProgressiveMetric.TabIndex = 0;
            this.rdoProgressiveMetric.TabStop = true;
            this.rdoProgressiveMetric.Text = "Metric";
            this.rdoProgressiveMetric.UseVisualStyleBackColor = true;
            this.rdoProgressiveMetric.CheckedChanged += new System.EventHandler(this.RdoProgressive_CheckedChanged);
            // 
            // jobPickerProgressive
            // 
            this.jobPickerProgressive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.jobPickerProgressive.Location = new System.Drawing.Point(5, 62);
            this.jobPickerProgressive.Name = "jobPickerProgressive";
            this.jobPickerProgressive.Size = new System.Drawing.Size(313, 96);
            this.jobPickerProgressive.TabIndex = 8;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabProgressive);
            this.tabControl1.Controls.Add(this.tabTransfer);
            this.tabControl1.Controls.Add(this.tabStrip);
            this.tabControl1.Location = new System.Drawing.Point(1, 1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(329, 385);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabControl1_Selected);
            // 
            // MainForm1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(329, 541);
            this.Controls.Add(this.tabControl1);
            this.Name = "MainForm";
            this.Text = "2.0";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabStrip.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabTransfer.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabProgressive.ResumeLayout(false);
            this.tabProgressive.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
