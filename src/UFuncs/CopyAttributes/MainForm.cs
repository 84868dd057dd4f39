/*
 * Select picks a component and, only when its name passes IsNameValid, stores it in _detail and
 * refills the text boxes and drop-downs from the display part's component tree. Apply then writes
 * whatever the boxes hold at that moment, edits included, onto the stored component's prototype
 * part. Apply does nothing before a successful select. Exceptions in either handler are caught and
 * passed to _PrintException, so the form stays open.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Assemblies;
using Snap;
using TalvaZa.Extensions;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs.CopyAttributes
{
    /// <summary>
    /// Fills in a picked detail's attributes: its detail number (its three-digit component name),
    /// its quantity, and SHOP, SHOP 1 NAME and UNITS, offered as the values the displayed
    /// assembly's parts already carry; Apply writes them to the detail's part.
    /// </summary>
    public class MainForm : BasicUFuncForm
    {
        /// <summary>
        /// Set only by a successful select and null until then. A later rejected pick leaves the
        /// previous detail in place.
        /// </summary>
        private Component _detail;

        public MainForm()
            : base(typeof(Program))
        {
            InitializeComponent();
        }

        /// <summary>
        /// A detail is named by its three-digit detail number, whatever its op (RTS 500 numbers too).
        /// </summary>
        public static bool IsNameValid(string componentName) => Regex.IsMatch(componentName, @"^\d{3}$");

        /// <summary>
        /// The drop-downs of SHOP, SHOP 1 NAME and UNITS; each holds its attribute's title in Tag.
        /// </summary>
        private ComboBox[] ValueBoxes => new[] { cmbShop, cmbShop1Name, cmbUnits };

        #region Private Methods

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            try
            {
                var detail = Ui.Selection.SelectComponent();
                // Nothing picked ends the handler with the form unchanged.
                if (detail == null) return;
                if (!IsNameValid(detail.Name))
                {
                    // A rejected name, such as "12A" or "1234", is reported in the info window and
                    // leaves _detail and every box as they were.
                    InfoWindow.WriteLine($"Component \"{detail.Name}\" is not named by a detail number.");
                    return;
                }

                _detail = detail;
                // The component list is read once and reused both for the quantity count and for
                // the part list below.
                var components = Globals._DisplayPart._RootComponent()._Descendants().ToArray();
                txtDetailNumber.Text = detail.Name;
                // Components whose owner shows the Empty reference set are not counted.
                txtQuantity.Text = components.Count(component => component.Name == detail.Name && component.OwningComponent?.ReferenceSet != "Empty").ToString();
                // Several components can share one prototype, so Distinct keeps each part once,
                // and OfType drops prototypes that are not a Part.
                var parts = components.Select(component => component.Prototype).OfType<Part>().Distinct().ToArray();
                foreach (var comboBox in ValueBoxes)
                {
                    comboBox.Items.Clear();
                    // For each box, this takes each part's value of the attribute titled by the
                    // box's Tag, skips parts lacking it and removes repeats before wrapping. For
                    // example, SHOP values "A", "A", none and "B" give two items.
                    comboBox.Items.AddRange(parts.Select(part => part._GetAttributeValueOrNull((string)comboBox.Tag)).Where(value => value != null).Distinct()
                        .Select(value => new WelvanixAttributes((string)comboBox.Tag, value)).ToArray<object>());
                }
            }
            catch (Exception ex)
            {
                // Errors from picking or reading attributes are printed, and the boxes keep
                // whatever was filled before the failure.
                ex._PrintException();
            }
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            try
            {
                if (_detail == null) return;
                // The attributes go to the component's prototype part, not to the component
                // itself.
                var part = (Part)_detail.Prototype;
                // Both text boxes are written as they stand, even if they were edited or emptied
                // after select.
                part.SetUserAttribute("DETAIL NUMBER", -1, txtDetailNumber.Text, NXOpen.Update.Option.Now);
                part.SetUserAttribute("QTY", -1, txtQuantity.Text, NXOpen.Update.Option.Now);
                // A blank drop-down is skipped, so the part keeps any value it already had for
                // that title.
                foreach (var comboBox in ValueBoxes.Where(comboBox => comboBox.Text != ""))
                    part.SetUserAttribute((string)comboBox.Tag, -1, comboBox.Text, NXOpen.Update.Option.Now);
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
        }

        #endregion

        #region Designer

        private Button btnSelect;
        private Label lblDetailNumber;
        private TextBox txtDetailNumber;
        private Label lblQuantity;
        private TextBox txtQuantity;
        private Label lblShop;
        private ComboBox cmbShop;
        private Label lblShop1Name;
        private ComboBox cmbShop1Name;
        private Label lblUnits;
        private ComboBox cmbUnits;
        private Button btnApply;

        /// <summary>
        /// Each drop-down's Tag is set here to the attribute title it edits, and ValueBoxes and
        /// both handlers read it as the attribute name.
        /// </summary>
        private void InitializeComponent()
        {
            btnSelect = new Button { Name = "btnSelect", Text = "Select Detail", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(200, 27) };
            btnSelect.Click += BtnSelect_Click;
            lblDetailNumber = new Label { Text = "DETAIL NUMBER", Location = new System.Drawing.Point(12, 50), AutoSize = true };
            txtDetailNumber = new TextBox { Name = "txtDetailNumber", Location = new System.Drawing.Point(112, 47), Size = new System.Drawing.Size(100, 23) };
            lblQuantity = new Label { Text = "QTY", Location = new System.Drawing.Point(12, 79), AutoSize = true };
            txtQuantity = new TextBox { Name = "txtQuantity", Location = new System.Drawing.Point(112, 76), Size = new System.Drawing.Size(100, 23) };
            lblShop = new Label { Text = "SHOP", Location = new System.Drawing.Point(12, 108), AutoSize = true };
            cmbShop = new ComboBox { Name = "cmbShop", Tag = "SHOP", Location = new System.Drawing.Point(112, 105), Size = new System.Drawing.Size(100, 23) };
            lblShop1Name = new Label { Text = "SHOP 1 NAME", Location = new System.Drawing.Point(12, 137), AutoSize = true };
            cmbShop1Name = new ComboBox { Name = "cmbShop1Name", Tag = "SHOP 1 NAME", Location = new System.Drawing.Point(112, 134), Size = new System.Drawing.Size(100, 23) };
            lblUnits = new Label { Text = "UNITS", Location = new System.Drawing.Point(12, 166), AutoSize = true };
            cmbUnits = new ComboBox { Name = "cmbUnits", Tag = "UNITS", Location = new System.Drawing.Point(112, 163), Size = new System.Drawing.Size(100, 23) };
            btnApply = new Button { Name = "btnApply", Text = "Apply", Location = new System.Drawing.Point(12, 198), Size = new System.Drawing.Size(200, 27) };
            btnApply.Click += BtnApply_Click;
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(224, 237);
            Controls.AddRange(new Control[] { btnSelect, lblDetailNumber, txtDetailNumber, lblQuantity, txtQuantity, lblShop, cmbShop, lblShop1Name, cmbShop1Name, lblUnits, cmbUnits, btnApply });
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MainForm";
            Text = "MainForm";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
