using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpen.Assemblies;
using NXOpenUI;
using System.Drawing;
using NXOpen.Drawings;
using Snap;

namespace TalvaZa.UFuncs.AssemblyWavelink
{/// <summary>
    ///Form for selection the proper Reference set with the <see cref="TalvaZa.UFuncs.AssemblyWavelink.Link"/> class
    /// </summary>
    public class RefSetForm : FormWelvanixReferenceSet
    {
        /// <summary>
        /// Null until InitializeComponent runs.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Accepts an <see cref="IEnumerable{T}"/> of <see cref="Snap.NX.Component"/>.
        /// </summary>
        /// <param name="components"></param>
        public RefSetForm(IEnumerable<Snap.NX.Component> components) : this(
            components.Select(component => component.NXOpenComponent))
        {
        }

        /// <summary>
        /// Accepts an <see cref="IEnumerable{T}"/> of <see cref="NXOpen.Assemblies.Component"/>.
        /// </summary>
        /// <param name="components"></param>
        public RefSetForm(IEnumerable<NXOpen.Assemblies.Component> components) : base(components)
        {
            // Positioning is done on Load, so it applies when the form opens rather than when it
            // is built.
            Load += RefSetForm_Load;
        }

        void RefSetForm_Load(object sender, EventArgs e)
        {
            // Both values are in screen coordinates, so the form's top-left corner sits at the
            // mouse pointer.
            Location = Cursor.Position;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The null-conditional covers the case where components was never created.
            if (disposing) components?.Dispose();
            // Always called, so the base form releases its own resources whether or not disposing
            // is true.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "RefSetForm";
        }
    }
}
