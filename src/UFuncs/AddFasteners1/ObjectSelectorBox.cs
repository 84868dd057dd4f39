/*
 * A Snap block dialog that lists the given strings in one single-select list box labelled for
 * reference sets. WasSelected starts false and Selected starts null.
 */
using Snap.UI;
using Snap.UI.Block;

namespace TalvaZa.UFuncs.AddFasteners1
{
    public class ObjectSelectorBox : BlockForm
    {
        private readonly ListBox _lstBox;
        public bool WasSelected { get; private set; }
        public string Selected { get; private set; }

        public ObjectSelectorBox(string title, params string[] items)
        {
            Title = title;
            Cue = "Cue";

            // Height equals the item count, so each item shows without scrolling; calling with no
            // items gives an empty array and a height of zero.
            _lstBox = new ListBox
            {
                ListItems = items,
                Expanded = true,
                Label = "Reference Sets",
                ResizeHeightWithDialog = true,
                SingleSelect = true,
                Height = items.Length
            };

            AddBlocks(_lstBox);

            WasSelected = false;
        }
    }
}
