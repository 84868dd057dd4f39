// Stand-in for the host CAD system's API (namespace NXOpen): the session, its parts, undo marks,
// updates and the UI, one of each per process, plain and in memory. Written only from how src/
// calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.Utilities;

namespace NXOpen
{
    public class Session
    {
        private static readonly Session TheSession = new Session();
        private readonly List<UndoMarkId> _marks = new List<UndoMarkId>();
        private int _lastMark;

        public enum LibraryUnloadOption { Explicitly, Immediately, AtTermination }

        public enum MarkVisibility { Invisible, Visible, AnyVisibility }

        [Serializable]
        public struct UndoMarkId
        {
            internal int Id;
            internal string Name;
        }

        public static Session GetSession() => TheSession;

        public PartCollection Parts { get; } = new PartCollection();

        public UpdateManager UpdateManager { get; } = new UpdateManager();

        public Preferences.SessionPreferences Preferences { get; } = new Preferences.SessionPreferences();

        public ListingWindow ListingWindow { get; } = new ListingWindow();

        public DexManager DexManager { get; } = new DexManager();

        public PartCleanup NewPartCleanup() => new PartCleanup();

        public Information.InformationManager Information { get; } = new Information.InformationManager();

        /// <summary>There is a person at this session (answering from NXOpen.Answers).</summary>
        public bool IsBatch => false;

        public DisplayManager DisplayManager { get; } = new DisplayManager();

        /// <summary>There are no applications here: the switch does nothing.</summary>
        public void ApplicationSwitchImmediate(string application) { }

        public NXObjectManagerHandle GetObjectManager() => new NXObjectManagerHandle();

        public UndoMarkId SetUndoMark(MarkVisibility visibility, string name)
        {
            var mark = new UndoMarkId { Id = ++_lastMark, Name = name };
            _marks.Add(mark);
            return mark;
        }

        public void SetUndoMarkName(UndoMarkId mark, string name)
        {
            int index = _marks.FindIndex(m => m.Id == mark.Id);
            if (index >= 0) _marks[index] = new UndoMarkId { Id = mark.Id, Name = name };
        }

        public void DeleteUndoMark(UndoMarkId mark, string name) => _marks.RemoveAll(m => m.Id == mark.Id);

        internal IEnumerable<string> UndoMarkNames => _marks.Select(m => m.Name);
    }

    public class NXObjectManagerHandle
    {
        public TaggedObject GetTaggedObject(Tag tag) => NXObjectManager.Get(tag);
    }

    public class UpdateManager
    {
        private readonly List<TaggedObject> _deleteList = new List<TaggedObject>();
        private Update.FailureOption _failureOption = Update.FailureOption.Interrupt;

        /// <summary>Features are made with their results at once, so there is nothing to hold back.</summary>
        public void SetUpdateLock(bool locked) { }

        public int AddToDeleteList(TaggedObject taggedObject)
        {
            _deleteList.Add(taggedObject);
            return 0;
        }

        public int AddToDeleteList(TaggedObject[] taggedObjects)
        {
            _deleteList.AddRange(taggedObjects);
            return 0;
        }

        /// <summary>Deletes what was put on the delete list; features are made with their results at once.</summary>
        public int DoUpdate(Session.UndoMarkId mark)
        {
            foreach (TaggedObject taggedObject in _deleteList) NXObjectManager.Delete(taggedObject.Tag);
            _deleteList.Clear();
            return 0;
        }

        public Update.FailureOption GetDefaultUpdateFailureAction() => _failureOption;

        public void SetDefaultUpdateFailureAction(Update.FailureOption option) => _failureOption = option;
    }

    /// <summary>The listing window prints to standard output, or writes to a file while that is its device.</summary>
    public class ListingWindow
    {
        public enum DeviceType { Window, File, FileAndWindow }

        private System.IO.StreamWriter _file;

        internal bool IsOpen { get; private set; }

        public void Open() => IsOpen = true;

        public void WriteLine(string line)
        {
            if (_file != null) _file.WriteLine(line);
            else Console.WriteLine(line);
        }

        /// <summary>The file is started afresh; the window is used again when it is chosen.</summary>
        public void SelectDevice(DeviceType device, string fileName)
        {
            _file?.Dispose();
            _file = device == DeviceType.Window ? null : new System.IO.StreamWriter(fileName, false);
        }

        public void CloseWindow() => IsOpen = false;
    }

    [Serializable]
    public class PartLoadStatus : IDisposable
    {
        public void Dispose() { }
    }

    public class PartCollection : IEnumerable
    {
        private readonly List<BasePart> _parts = new List<BasePart>();

        public Part Display { get; private set; }

        public Part Work { get; private set; }

        public Component WorkComponent { get; private set; }

        public LoadOptions LoadOptions { get; } = new LoadOptions();

        /// <summary>A path as the host reports it: with '\\' throughout when it starts with a drive letter.</summary>
        internal static string HostPath(string path) =>
            path.Length > 1 && path[1] == ':' && char.IsLetter(path[0]) ? path.Replace('/', '\\') : path;

        internal Part Add(Part part)
        {
            _parts.Add(part);
            return part;
        }

        internal void Remove(BasePart part)
        {
            _parts.Remove(part);
            if (Display == part) Display = null;
            if (Work == part) SetWork(Display);
        }

        public IEnumerator GetEnumerator() => _parts.ToArray().GetEnumerator();

        public BasePart[] ToArray() => _parts.ToArray();

        /// <summary>The loaded part whose full path or leaf name is the given name, else null.</summary>
        public BasePart FindObject(string name) => _parts.FirstOrDefault(part => part.FullPath == HostPath(name) || part.Leaf == name);

        /// <summary>The loaded part of that path, or of its leaf name (part names are unique in a session), else null.</summary>
        internal BasePart FindByPath(string path) => FindObject(path) ?? FindObject(BasePart.LeafOf(path));

        /// <summary>
        /// The part read from its file (a path with no file is refused and nothing is loaded),
        /// with the parts of its components found as the load options say when they ask for all.
        /// </summary>
        public Part Open(string path, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            path = HostPath(path);
            if (FindByPath(path) != null) throw NXException.Create(-4);
            if (!System.IO.File.Exists(path)) throw NXException.Create(-2);
            Part part = Add((Part)BasePart.ReadFrom(path));
            if (LoadOptions.ComponentsToLoad == LoadOptions.LoadComponents.All && part.ComponentAssembly.RootComponent != null)
                part.ComponentAssembly.OpenComponents(ComponentAssembly.OpenOption.WholeAssembly, new[] { part.ComponentAssembly.RootComponent }, out _);
            return part;
        }

        public BasePart OpenBase(string path, out PartLoadStatus loadStatus) => Open(path, out loadStatus);

        public Part OpenDisplay(string path, out PartLoadStatus loadStatus)
        {
            Part part = Open(path, out loadStatus);
            SetDisplay(part, false, false, out loadStatus);
            return part;
        }

        public BasePart OpenBaseDisplay(string path, out PartLoadStatus loadStatus) => OpenDisplay(path, out loadStatus);

        public FileNew FileNew() => new FileNew();

        /// <summary>As in the host, the new display part is also the work part.</summary>
        public void SetDisplay(Part part, bool makeVisible, bool fitAll, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Display = part;
            SetWork(part);
        }

        public delegate void WorkPartChangedHandler(BasePart newWorkPart);

        private readonly Dictionary<int, WorkPartChangedHandler> _workPartChangedHandlers = new Dictionary<int, WorkPartChangedHandler>();
        private int _nextHandlerId;

        public int AddWorkPartChangedHandler(WorkPartChangedHandler handler)
        {
            _workPartChangedHandlers[++_nextHandlerId] = handler;
            return _nextHandlerId;
        }

        public void RemoveWorkPartChangedHandler(int handlerId) => _workPartChangedHandlers.Remove(handlerId);

        private void WorkChanged(Part old)
        {
            if (old != Work)
                foreach (WorkPartChangedHandler handler in _workPartChangedHandlers.Values.ToArray()) handler(Work);
        }

        public void SetWork(Part part)
        {
            Part old = Work;
            Work = part;
            WorkComponent = null;
            WorkChanged(old);
        }

        /// <summary>A null component makes the display part the work part; any other must be in the displayed assembly.</summary>
        public void SetWorkComponent(Component component, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            if (component != null && component.OwningPart != Display) throw NXException.Create(3635014);
            Part old = Work;
            Work = component == null ? Display : (Part)component.Prototype;
            WorkComponent = component;
            WorkChanged(old);
        }

        public void CloseAll(BasePart.CloseModified closeModified, PartCloseResponses responses)
        {
            foreach (BasePart part in _parts.ToArray()) Remove(part);
        }
    }

    [Serializable]
    public class PartCloseResponses { }

    /// <summary>Where the parts of components are looked for when they are loaded.</summary>
    public class LoadOptions
    {
        public enum LoadMethod { AsSaved, FromDirectory, SearchDirectories }

        public enum LoadComponents { All, None }

        public enum Parent { Immediate, ImmediateParent, All }

        public enum UpdateSubsetOnLoad { None, FullyLoad }

        public enum BookmarkComponents { VisibleComponents }

        public enum BookmarkRefsets { Ignore }

        private string[] _searchDirectories = new string[0];
        private bool[] _searchSubdirectories = new bool[0];

        public LoadMethod ComponentLoadMethod { get; set; }
        public LoadComponents ComponentsToLoad { get; set; }
        public bool LoadLatest { get; set; }
        public bool UsePartialLoading { get; set; }
        public bool UseLightweightRepresentations { get; set; }
        public bool AllowSubstitution { get; set; }
        public bool GenerateMissingPartFamilyMembers { get; set; }
        public bool AbortOnFailure { get; set; }
        public bool ReferenceSetOverride { get; set; }
        public UpdateSubsetOnLoad OptionUpdateSubsetOnLoad { get; set; }
        public BookmarkRefsets BookmarkRefsetLoadBehavior { get; set; }

        public void SetSearchDirectories(string[] directories, bool[] searchSubdirectories)
        {
            _searchDirectories = directories;
            _searchSubdirectories = searchSubdirectories;
        }

        public void SetInterpartData(bool load, Parent parent) { }

        public void SetDefaultReferenceSets(string[] referenceSets) { }

        public void SetBookmarkComponentsToLoad(bool load, bool loadLatest, BookmarkComponents components) { }

        /// <summary>
        /// The file of a component's part: as saved, in the folder of its parent's part, or the
        /// first of its name in the search folders; null when there is none.
        /// </summary>
        internal string FindFile(Component component)
        {
            string file = BasePart.LeafOf(component.PartPath) + ".prt";
            switch (ComponentLoadMethod)
            {
                case LoadMethod.AsSaved:
                    return System.IO.File.Exists(component.PartPath) ? component.PartPath : null;
                case LoadMethod.FromDirectory:
                    string parentPath = component.Parent?.PartPath ?? component.PartPath;
                    string candidate = parentPath.Substring(0, parentPath.LastIndexOfAny(new[] { '\\', '/' }) + 1) + file;
                    return System.IO.File.Exists(candidate) ? candidate : null;
                default:
                    for (int i = 0; i < _searchDirectories.Length; i++)
                    {
                        if (!System.IO.Directory.Exists(_searchDirectories[i])) continue;
                        string found = System.IO.Directory.GetFiles(_searchDirectories[i], file,
                            _searchSubdirectories[i] ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();
                        if (found != null) return found;
                    }
                    return null;
            }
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

        public enum Status { Unlocked, Locked }

        public static UI GetUI() => TheUI;

        private Status _status = Status.Unlocked;

        public Status AskLockStatus() => _status;

        public void LockAccess() => _status = Status.Locked;

        public void UnlockAccess() => _status = Status.Unlocked;

        public NXMessageBox NXMessageBox { get; } = new NXMessageBox();
    }

    /// <summary>A message box prints its title and message; nothing waits for a click.</summary>
    public class NXMessageBox
    {
        public enum DialogType { Error, Information, Question, Warning }

        public void Show(string title, DialogType type, string message) => Console.WriteLine($"{title}: {message}");
    }
}

namespace NXOpen.Preferences
{
    public class SessionPreferences
    {
        public SessionModeling Modeling { get; } = new SessionModeling();

        public SessionAssemblies Assemblies { get; } = new SessionAssemblies();
    }

    public class SessionModeling
    {
        public bool InterruptUpdateOnError { get; set; } = true;

        public bool InterruptUpdateOnWarning { get; set; } = true;

        public bool UpdatePending { get; set; }
    }

    public class SessionAssemblies
    {
        public bool InterpartPositioning { get; set; }
    }
}

namespace NXOpen.Information
{
    public enum DisplayFeatureType { CopiedMember, Parents, Children }

    public class InformationManager
    {
        /// <summary>A linked body's link status ("Up to Date", or "Broken" once it is not associative) goes to the listing window.</summary>
        public void DisplayFeatureDetails(Features.Feature feature, DisplayFeatureType type)
        {
            var listing = Session.GetSession().ListingWindow;
            listing.WriteLine("Feature " + feature.GetFeatureName());
            if (feature.Spec is Features.ExtractFaceBuilder link)
                listing.WriteLine("Link Status            " + (link.Associative ? "Up to Date" : "Broken"));
        }
    }
}
