using Snap;
using Snap.UI;
using Snap.UI.Block;

namespace TalvaZa.UFuncs.AddFasteners
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Base dialog for reference set box selection and other Snap.UI projects.
    /// </summary>
    public class ObjectSelectorBox : BlockForm
    {
        private readonly ListBox _lstBox;

        public bool WasSelected { get; private set; }

        public string Selected { get; private set; }

        // ReSharper disable once InconsistentNaming
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectSelectorBox"/> class.
        /// </summary>
        /// <param name="title">Title of the rs box.</param>
        /// <param name="items">The reference sets or any items that want to be listed.</param>
        public ObjectSelectorBox(string title, params string[] items)
        {
            Title = title;
            Cue = "Cue";
            // Height is set to one row per item, so an empty items array gives zero height.
            // SingleSelect means only SelectedItems[0] is ever read.
            _lstBox = new ListBox
                      {
                              ListItems           = items,
                              Expanded            = true,
                              Label               = "Reference Sets",
                              ResizeHeightWithDialog = true,
                              SingleSelect        = true,
                              Height              = items.Length
                      };
        
            AddBlocks( _lstBox );
       
            // This stays false until OnUpdate records a pick, so callers can tell a dialog closed
            // with no choice.
            WasSelected = false;
        }

        /// <summary>
        /// Occurs when OK button is pressed.
        /// </summary>
        public override void OnOK()
        {
            // Pressing OK with nothing selected only writes a message. It neither keeps the dialog
            // open nor changes WasSelected.
            if (_lstBox.SelectedItems.Length == 0)
               InfoWindow.WriteLine("You haven't selected a reference set.");
        }

        /// <summary>
        /// Called when Apply button is pressed.
        /// </summary>
        public override void OnApply()
        {
        }

        /// <summary>
        /// Occurs when the box is pressed. Records the selected item.
        /// </summary>
        /// <param name="changedBlock"></param>
        public override void OnUpdate(General changedBlock )
        {
            // Updates from any other block are ignored.
            if (changedBlock != (General) _lstBox) return;
            // No item, or -1, means no selection. In that case Selected keeps whatever value it had
            // before.
            if (_lstBox.SelectedItems.Length == 0 || _lstBox.SelectedItems[0]           == -1) return;

            WasSelected = true;
            var index = _lstBox.SelectedItems[0];
            Selected = _lstBox.ListItems[index];
        }
    }
}
