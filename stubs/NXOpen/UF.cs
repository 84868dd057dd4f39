// Stand-in for the host CAD system's API (namespace NXOpen.UF): the UF session's functions over
// the same in-memory session. Written only from how src/ calls it.
using System;

namespace NXOpen.UF
{
    public class UFSession
    {
        private static readonly UFSession TheUFSession = new UFSession();

        public static UFSession GetUFSession() => TheUFSession;

        public UFUi Ui { get; } = new UFUi();

        public UFPart Part { get; } = new UFPart();

        public UFObj Obj { get; } = new UFObj();

        public UFDisp Disp { get; } = new UFDisp();

        public UFModl Modl { get; } = new UFModl();
    }

    public class UFUi
    {
        /// <summary>Prompts print to standard output.</summary>
        public void SetPrompt(string prompt) => Console.WriteLine(prompt);
    }

    public class UFPart
    {
        /// <summary>1 when a part of that full path or leaf name is loaded, else 0.</summary>
        public int IsLoaded(string partName) => Session.GetSession().Parts.FindObject(partName) == null ? 0 : 1;

        /// <summary>The new part becomes the display and work part, as in the host.</summary>
        public void New(string partPath, int units, out Tag partTag)
        {
            PartCollection parts = Session.GetSession().Parts;
            NXOpen.Part part = parts.Add(new NXOpen.Part(partPath));
            parts.SetDisplay(part, false, false, out PartLoadStatus _);
            partTag = part.Tag;
        }
    }

    public class UFObj
    {
        public struct DispProps
        {
            public bool highlight_status;
        }

        public void AskDisplayProperties(Tag tag, out DispProps properties)
        {
            properties = new DispProps { highlight_status = ((DisplayableObject)NXObjectManager.Get(tag)).IsHighlighted };
        }

        public void DeleteObject(Tag tag) => NXObjectManager.Delete(tag);
    }

    public class UFDisp
    {
        /// <summary>Display only: the flag is kept and nothing is drawn.</summary>
        public void SetDisplay(int display) => Display = display;

        internal int Display { get; private set; } = 1;
    }

    public class UFModl
    {
        /// <summary>Features are made with their results at once, so there is nothing to update.</summary>
        public void Update() { }
    }
}
