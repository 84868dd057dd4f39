// Stand-in for the host CAD system's API (namespace NXOpen): the session, its parts and the UI,
// one of each per process, plain and in memory. Written only from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;

namespace NXOpen
{
    public class Session
    {
        private static readonly Session TheSession = new Session();

        public enum LibraryUnloadOption { Explicitly, Immediately, AtTermination }

        public static Session GetSession() => TheSession;

        public PartCollection Parts { get; } = new PartCollection();

        public PartCleanup NewPartCleanup() => new PartCleanup();

        /// <summary>There are no applications here: the switch does nothing.</summary>
        public void ApplicationSwitchImmediate(string application) { }
    }

    public class PartLoadStatus : IDisposable
    {
        public void Dispose() { }
    }

    public class BasePart : NXObject
    {
        internal BasePart(string fullPath)
        {
            FullPath = fullPath;
            Curves = new CurveCollection(this);
        }

        internal List<NXObject> Objects { get; } = new List<NXObject>();

        internal T Add<T>(T nxObject) where T : NXObject
        {
            nxObject.Owner = this;
            Objects.Add(nxObject);
            return nxObject;
        }

        public string FullPath { get; }

        /// <summary>The file name without folder and extension, whichever separator the path uses.</summary>
        public string Leaf
        {
            get
            {
                string name = FullPath.Substring(FullPath.LastIndexOfAny(new[] { '\\', '/' }) + 1);
                return name.EndsWith(".prt", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
            }
        }

        public CurveCollection Curves { get; }

        public LayerManager Layers { get; } = new LayerManager();

        public ModelingViewCollection Views { get; } = new ModelingViewCollection();

        internal Snap.Orientation WcsOrientation { get; set; } = Snap.Orientation.Identity;
    }

    public class Part : BasePart
    {
        internal Part(string fullPath) : base(fullPath) { }
    }

    public class LayerManager
    {
        public int WorkLayer { get; set; } = 1;
    }

    public class ModelingViewCollection
    {
        /// <summary>Display only: nothing is drawn here.</summary>
        public void Regenerate() { }
    }

    public class PartCollection
    {
        private readonly List<BasePart> _parts = new List<BasePart>();

        public Part Display { get; private set; }

        public Part Work { get; private set; }

        public Component WorkComponent { get; private set; }

        internal Part Add(Part part)
        {
            _parts.Add(part);
            return part;
        }

        /// <summary>The loaded part whose full path or leaf name is the given name, else null.</summary>
        public BasePart FindObject(string name) => _parts.FirstOrDefault(part => part.FullPath == name || part.Leaf == name);

        public Part Open(string path, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            return Add(new Part(path));
        }

        /// <summary>As in the host, the new display part is also the work part.</summary>
        public void SetDisplay(Part part, bool makeVisible, bool fitAll, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Display = part;
            SetWork(part);
        }

        public void SetWork(Part part)
        {
            Work = part;
            WorkComponent = null;
        }

        /// <summary>A null component makes the display part the work part.</summary>
        public void SetWorkComponent(Component component, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Work = component == null ? Display : (Part)component.Prototype;
            WorkComponent = component;
        }
    }

    public class PartCleanup : IDisposable
    {
        public bool TurnOffHighlighting { get; set; }

        public void DoCleanup()
        {
            if (!TurnOffHighlighting) return;
            foreach (DisplayableObject displayableObject in NXObjectManager.All.OfType<DisplayableObject>())
                displayableObject.IsHighlighted = false;
        }

        public void Dispose() { }
    }

    public class UI
    {
        private static readonly UI TheUI = new UI();

        public static UI GetUI() => TheUI;

        internal bool IsLocked { get; private set; }

        public void LockAccess() => IsLocked = true;

        public void UnlockAccess() => IsLocked = false;
    }
}

namespace NXOpen.Assemblies
{
    public class Component : DisplayableObject
    {
        public NXObject Prototype { get; internal set; }
    }
}
