/*
 * Builds the fastener form: a fastener list, a subtraction-set list and a grid group, then a
 * column of buttons that each forward to the shared AddFastUF instance, with errors caught and
 * printed. On load, saved control states are restored and the fastener list is filled for the work
 * part's units. Picking a fastener refills the subtraction sets for its kind, and the chosen set
 * is kept in AddFastUF's static so it outlives the list. The grid controls push spacing and
 * visibility straight to AddFastUF, and the control states are saved again when the form closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Assemblies;
using TalvaZa.Extensions;
using TalvaZa.Forms;
using Point = System.Drawing.Point;
using Methods = TalvaZa.UFuncs.AddFasteners1.Methods;

namespace TalvaZa.UFuncs.AddFasteners
{
    /// <summary>
    /// The fastener form of AddFasteners and AddFasteners1: the fastener is picked from the size
    /// lists of the sizes file and its subtraction set from Fasteners.txt; each button runs one of
    /// AddFastUF's actions.
    /// </summary>
    public class MainFormAddFasteners : BasicUFuncForm
    {
        /// <summary>
        /// Every button and grid handler reads this static, so all actions on the form work against
        /// the same AddFastUF object.
        /// </summary>
        private static AddFastUF AddFast => AddFastUF.AddFast;

        public MainFormAddFasteners()
            : base(typeof(Program))
        {
            InitializeComponent();
            // Buttons stack in call order below the grid group, so reordering these calls reorders
            // the form.
            AddButton("Select Target", () => AddFast.SelectTarget());
            AddButton("Add", () => AddFast.AddSingleComponent(SelectedFastener, "BODY_EDGE", cmbReferenceSet.Text));
            // Unlike Add, this passes the default value rather than the subtraction set picked in
            // the list.
            AddButton("Add Multiple", () => AddFast.AddMultipleComponents(this, SelectedFastener, "BODY_EDGE", default));
            AddButton("Jig Jacks", () => AddFast.AddComponentJigJacks(this, SelectedFastener));
            AddButton("Wire Taps", () => AddFast.InsertWireTaps());
            AddButton("OK", () => AddFast.PressOkButton());
            AddButton("Wave Out", () => AddFast.WaveOut());
            AddButton("Substitute", () => AddFast.SubstituteFasteners(SelectedFastener));
            AddButton("Change Reference Set", () => AddFast.SelectChangeReferenceSet());
            // This must follow every AddButton call, because it sizes the form to 12 pixels below
            // the lowest button and replaces the designer's height of 200.
            ClientSize = new Size(ClientSize.Width, Controls.OfType<Button>().Max(button => button.Bottom) + 12);
        }

        #region Lookups

        /// <summary>
        /// These lookups only forward to the Methods class of AddFasteners1, which holds the logic.
        /// </summary>
        public static string GetSubtractionSet(Component component) => Methods.GetSubtractionSet(component);

        public static string GetSubtractionSet(Component component, string subtractAttribute) => Methods.GetSubtractionSet(component, subtractAttribute);

        public static int GetLayer(Component component, string subtractAttribute) => Methods.GetLayer(component, subtractAttribute);

        public static string GetReferenceSet(Component component, string subtractAttribute) => Methods.GetReferenceSet(component, subtractAttribute);

        /// <summary>
        /// A grid spacing as listed: equal when index and text are.
        /// </summary>
        public struct GridSpacing
        {
            /// <summary>
            /// ToString supplies the text the combo box shows, while Value is what reaches
            /// AddFastUF: "0.125" gives 0.125 and "Off" gives 0.
            /// </summary>
            public GridSpacing(int index, string spacing)
            {
                Index = index;
                Spacing = spacing;
            }

            public int Index { get; }

            public string Spacing { get; }

            /// <summary>
            /// "Off" is no spacing.
            /// </summary>
            public double Value => double.TryParse(Spacing, out var value) ? value : 0;

            public override string ToString() => Spacing;
        }

        #endregion

        /// <summary>
        /// The library part of the fastener picked in the list, opened if need be.
        /// </summary>
        private Part SelectedFastener => Globals.FindOrLoadPart(Methods.ConstructFilePath((string)cmbFastener.SelectedItem));

        #region Private Methods

        /// <summary>
        /// The next button down; its action's errors are printed.
        /// </summary>
        private void AddButton(string text, Action action)
        {
            // The first button goes 8 below the grid group and each later one 4 below the lowest
            // so far. The group ends at 184, so Select Target spans 192 to 217 and Add starts at
            // 221. Names drop spaces, as in btnAddMultiple.
            var button = new Button
            {
                Name = "btn" + text.Replace(" ", ""),
                Text = text,
                Location = new Point(12, Controls.OfType<Button>().Select(other => other.Bottom + 4).DefaultIfEmpty(grpGrid.Bottom + 8).Max()),
                Size = new Size(200, 25)
            };
            // Clicks run through Try, so an action's failure is printed instead of reaching the
            // host.
            button.Click += (sender, args) => Try(action);
            Controls.Add(button);
        }

        /// <summary>
        /// Keeps every exception inside the form: a MemberAccessException is dropped silently and
        /// any other is written to the info window.
        /// </summary>
        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (MemberAccessException)
            {
                // Nothing was selected.
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
        }

        private void MainFormAddFasteners_Load(object sender, EventArgs e)
        {
            // Each assignment that changes a control fires its handler: a new grid index sets
            // AddFast.GridSpacing and a new Show state sets GridVisible. The list is reloaded
            // below whether or not Preferred changed.
            chkPreferred.Checked = UserSettings.CheckPreferred;
            cmbGridSpacing.SelectedIndex = UserSettings.GridSpacingIndex;
            chkGrid.Checked = UserSettings.CheckGrid;
            LoadFasteners();
        }

        private void MainFormAddFasteners_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stores the three control states and saves them, so the next Load restores them.
            UserSettings.CheckPreferred = chkPreferred.Checked;
            UserSettings.CheckGrid = chkGrid.Checked;
            UserSettings.GridSpacingIndex = cmbGridSpacing.SelectedIndex;
            UserSettings.Save();
        }

        /// <summary>
        /// The screws (preferred diameters and lengths only, when asked), dowels and jig jacks of
        /// the work part's units.
        /// </summary>
        private void LoadFasteners()
        {
            Try(() =>
            {
                // A missing work part yields null here, which is not Inches, so the metric lists
                // are used.
                var isMetric = Globals._WorkPart?.PartUnits != BasePart.Units.Inches;
                // Preferred entries carry a trailing star. With Preferred checked, only starred
                // diameters are kept and preferred lengths are asked for. Stars are stripped from
                // the built names, so in metric, diameter "10*" and length "30*" give
                // "10mm-shcs-30".
                var screws = Fastener.GetFastenerDiameters(isMetric)
                    .Where(diameter => !chkPreferred.Checked || diameter.EndsWith("*"))
                    .Select(diameter => diameter.Replace("*", ""))
                    .SelectMany(diameter => Fastener.GetFastenerLengths(isMetric, diameter, chkPreferred.Checked)
                        .Select(length => $"{diameter}{(isMetric ? "mm" : "")}-shcs-{length.Replace("*", "")}"));
                cmbFastener.Items.Clear();
                // Dowels and jig jacks are appended without the Preferred filter, and their stars
                // are stripped too.
                cmbFastener.Items.AddRange(screws.Concat(Fastener.GetDowels(isMetric)).Concat(Fastener.GetJigJacks(isMetric))
                    .Select(name => name.Replace("*", "")).ToArray<object>());
                // Selecting the first entry fires CmbFastener_SelectedIndexChanged, which fills
                // the subtraction sets; an empty list leaves both lists unselected.
                if (cmbFastener.Items.Count > 0) cmbFastener.SelectedIndex = 0;
            });
        }

        /// <summary>
        /// The subtraction sets offered are those of the picked fastener's kind.
        /// </summary>
        private void CmbFastener_SelectedIndexChanged(object sender, EventArgs e)
        {
            Try(() =>
            {
                var name = (string)cmbFastener.SelectedItem;
                // A name that is neither a screw nor a dowel is taken as a jig jack.
                var subtractionSets = Methods.IsScrew(name) ? Methods.LoadShcsRefSets()
                    : Methods.IsDowel(name) ? Methods.LoadDowelRefSets()
                    : Methods.LoadJckScrewTsgRefSets();
                cmbReferenceSet.Items.Clear();
                cmbReferenceSet.Items.AddRange(subtractionSets.ToArray<object>());
                // Keeps the shared current set when the new list offers it, else takes the first,
                // or nothing for an empty list. The selection then writes back through
                // CmbReferenceSet_SelectedIndexChanged.
                cmbReferenceSet.SelectedItem = subtractionSets.Contains(AddFastUF.CurrentReferenceSet) ? AddFastUF.CurrentReferenceSet : subtractionSets.FirstOrDefault();
            });
        }

        /// <summary>
        /// The set lives in AddFastUF's static rather than in the form, so it carries over from one
        /// fastener to the next.
        /// </summary>
        private void CmbReferenceSet_SelectedIndexChanged(object sender, EventArgs e) => AddFastUF.CurrentReferenceSet = cmbReferenceSet.Text;

        private void ChkPreferred_CheckedChanged(object sender, EventArgs e) => LoadFasteners();

        /// <summary>
        /// Unboxes the picked GridSpacing and passes its Value, which is 0 for Off.
        /// </summary>
        private void CmbGridSpacing_SelectedIndexChanged(object sender, EventArgs e) =>
            Try(() => AddFast.GridSpacing = ((GridSpacing)cmbGridSpacing.SelectedItem).Value);

        private void ChkGrid_CheckedChanged(object sender, EventArgs e) => Try(() => AddFast.GridVisible = chkGrid.Checked);

        #endregion

        #region Designer

        private Label lblFastener;
        private ComboBox cmbFastener;
        private CheckBox chkPreferred;
        private Label lblReferenceSet;
        /// <summary>
        /// These three are internal, so other code in the assembly can reach them.
        /// </summary>
        internal ComboBox cmbReferenceSet;
        private GroupBox grpGrid;
        internal ComboBox cmbGridSpacing;
        internal CheckBox chkGrid;

        /// <summary>
        /// The order of the grid items gives the saved grid index its meaning, so inserting or
        /// reordering entries changes which spacing a saved index restores.
        /// </summary>
        private void InitializeComponent()
        {
            lblFastener = new Label();
            cmbFastener = new ComboBox();
            chkPreferred = new CheckBox();
            lblReferenceSet = new Label();
            cmbReferenceSet = new ComboBox();
            grpGrid = new GroupBox();
            cmbGridSpacing = new ComboBox();
            chkGrid = new CheckBox();
            grpGrid.SuspendLayout();
            SuspendLayout();
            // 
            // lblFastener, cmbFastener, chkPreferred
            // 
            lblFastener.AutoSize = true;
            lblFastener.Location = new Point(12, 12);
            lblFastener.Name = "lblFastener";
            lblFastener.Text = "Fastener";
            cmbFastener.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFastener.Location = new Point(12, 30);
            cmbFastener.Name = "cmbFastener";
            cmbFastener.Size = new Size(200, 23);
            cmbFastener.SelectedIndexChanged += CmbFastener_SelectedIndexChanged;
            chkPreferred.AutoSize = true;
            chkPreferred.Location = new Point(12, 58);
            chkPreferred.Name = "chkPreferred";
            chkPreferred.Text = "Preferred";
            chkPreferred.CheckedChanged += ChkPreferred_CheckedChanged;
            // 
            // lblReferenceSet, cmbReferenceSet
            // 
            lblReferenceSet.AutoSize = true;
            lblReferenceSet.Location = new Point(12, 84);
            lblReferenceSet.Name = "lblReferenceSet";
            lblReferenceSet.Text = "Subtraction";
            cmbReferenceSet.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbReferenceSet.Location = new Point(12, 102);
            cmbReferenceSet.Name = "cmbReferenceSet";
            cmbReferenceSet.Size = new Size(200, 23);
            cmbReferenceSet.SelectedIndexChanged += CmbReferenceSet_SelectedIndexChanged;
            // 
            // grpGrid
            // 
            grpGrid.Controls.Add(cmbGridSpacing);
            grpGrid.Controls.Add(chkGrid);
            grpGrid.Location = new Point(12, 132);
            grpGrid.Name = "grpGrid";
            grpGrid.Size = new Size(200, 52);
            grpGrid.TabStop = false;
            grpGrid.Text = "Grid";
            cmbGridSpacing.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGridSpacing.Items.AddRange(new object[]
            {
                new GridSpacing(0, "Off"), new GridSpacing(1, "1.000"), new GridSpacing(2, "0.500"), new GridSpacing(3, "0.250"),
                new GridSpacing(4, "0.125"), new GridSpacing(5, "0.100"), new GridSpacing(6, "0.050"), new GridSpacing(7, "10"),
                new GridSpacing(8, "5"), new GridSpacing(9, "1")
            });
            cmbGridSpacing.Location = new Point(8, 20);
            cmbGridSpacing.Name = "cmbGridSpacing";
            cmbGridSpacing.Size = new Size(100, 23);
            cmbGridSpacing.SelectedIndexChanged += CmbGridSpacing_SelectedIndexChanged;
            chkGrid.AutoSize = true;
            chkGrid.Location = new Point(116, 22);
            chkGrid.Name = "chkGrid";
            chkGrid.Text = "Show";
            chkGrid.CheckedChanged += ChkGrid_CheckedChanged;
            // 
            // MainFormAddFasteners
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(224, 200);
            Controls.Add(lblFastener);
            Controls.Add(cmbFastener);
            Controls.Add(chkPreferred);
            Controls.Add(lblReferenceSet);
            Controls.Add(cmbReferenceSet);
            Controls.Add(grpGrid);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainFormAddFasteners";
            Text = "MainFormAddFasteners";
            Load += MainFormAddFasteners_Load;
            FormClosed += MainFormAddFasteners_FormClosed;
            grpGrid.ResumeLayout(false);
            grpGrid.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
