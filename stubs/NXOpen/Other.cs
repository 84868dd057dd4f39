// Stand-in for the host CAD system's API: new part files, component builders, navigator orders,
// copy and paste of features, drawing sheets, and the exports. Nothing is rendered, translated
// or printed here: an export writes a plain text file naming what it was given. Written only from
// how src/ calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.Features;
using Snap;

namespace NXOpen
{
    public enum FileNewTemplateType { Item, Part, Drawing }

    /// <summary>Commits a new, empty part at the new file name.</summary>
    [Serializable]
    public class FileNew : Builder
    {
        public string TemplateFileName { get; set; }
        public bool UseBlankTemplate { get; set; }
        public string ApplicationName { get; set; }
        public BasePart.Units Units { get; set; }
        public string RelationType { get; set; }
        public string UsesMasterModel { get; set; }
        public FileNewTemplateType TemplateType { get; set; }
        public string TemplatePresentationName { get; set; }
        public string ItemType { get; set; }
        public string Specialization { get; set; }
        public string NewFileName { get; set; }
        public string MasterFileName { get; set; }
        public bool MakeDisplayedPart { get; set; }

        /// <summary>
        /// The flag is ignored in this stub. The host uses it to allow an alternate representation
        /// to be created for the new part.
        /// </summary>
        public void SetCanCreateAltrep(bool canCreateAltrep) { }

        /// <summary>The new part, written at its path at once as in the host.</summary>
        internal override NXObject CommitObject()
        {
            PartCollection parts = Session.GetSession().Parts;
            // A template found in the host's template folder (UGII_TEMPLATE_DIR) is the new part's seed.
            string template = UseBlankTemplate || TemplateFileName == null ? null
                : System.IO.Path.Combine(Environment.GetEnvironmentVariable("UGII_TEMPLATE_DIR") ?? "", TemplateFileName);
            Part part = template != null && System.IO.File.Exists(template) ? (Part)BasePart.ReadFrom(template) : new Part(NewFileName, Units);
            part.FullPath = PartCollection.HostPath(NewFileName);
            parts.Add(part).Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
            if (MakeDisplayedPart) parts.SetDisplay(part, false, false, out PartLoadStatus _);
            return part;
        }
    }

    public class DisplayModification : System.IDisposable
    {
        public bool ApplyToAllFaces { get; set; }
        public bool ApplyToOwningParts { get; set; }
        public int NewColor { get; set; }

        /// <summary>
        /// Only the color is set in this stub, and ApplyToAllFaces and ApplyToOwningParts have no
        /// effect. In the host those settings change which faces and which owning parts are
        /// recolored.
        /// </summary>
        public void Apply(DisplayableObject[] objects)
        {
            foreach (DisplayableObject o in objects) o.Color = NewColor;
        }

        /// <summary>
        /// Disposing does nothing in this stub. In the host it frees the modification's underlying
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class DisplayManager
    {
        public DisplayModification NewDisplayModification() => new DisplayModification();
    }

    [Serializable]
    public class PlotManager
    {
        public PrintPDFBuilder CreatePrintPdfbuilder() => new PrintPDFBuilder();
    }

    [Serializable]
    public class PlotSourceBuilder
    {
        internal NXObject[] Sheets { get; private set; } = new NXObject[0];

        public void SetSheets(NXObject[] sheets) => Sheets = sheets;
    }

    [Serializable]
    public class PrintPDFBuilder : Builder
    {
        public enum SizeOption { ScaleFactor, Specify }
        public enum OutputTextOption { Text, Polylines }
        public enum UnitsOption { English, Metric }
        public enum Color { AsDisplayed, Mono, BlackOnWhite }

        public double Scale { get; set; }
        public SizeOption Size { get; set; }
        public OutputTextOption OutputText { get; set; }
        public UnitsOption Units { get; set; }
        public double XDimension { get; set; }
        public double YDimension { get; set; }
        public bool RasterImages { get; set; }
        public Color Colors { get; set; }
        public string Watermark { get; set; }
        public string Filename { get; set; }
        public PlotSourceBuilder SourceBuilder { get; } = new PlotSourceBuilder();

        internal override NXObject CommitObject()
        {
            File.WriteAllLines(Filename, SourceBuilder.Sheets.Select(sheet => $"sheet {sheet.Name} of {sheet.OwningPart.Leaf}"));
            return null;
        }
    }

    [Serializable]
    public class DxfdwgCreator : Builder
    {
        public enum ExportDataOption { Display, File }
        public enum AutoCADRevisionOptions { R2013 }
        public enum ExportFromOption { Modeling, Drawings }
        public enum OutputFileTypeOption { DXF, DWG }
        public enum WidthfactorMethodOptions { WidthFactorFromFile }

        [Serializable]
        public class ObjectTypesBuilder
        {
            public bool Curves { get; set; }
            public bool Annotations { get; set; }
            public bool Structures { get; set; }
        }

        public ExportDataOption ExportData { get; set; }
        public AutoCADRevisionOptions AutoCADRevision { get; set; }
        public bool ViewEditMode { get; set; }
        public bool FlattenAssembly { get; set; }
        public string SettingsFile { get; set; }
        public ExportFromOption ExportFrom { get; set; }
        public OutputFileTypeOption OutputFileType { get; set; }
        public string OutputFile { get; set; }
        public ObjectTypesBuilder ObjectTypes { get; } = new ObjectTypesBuilder();
        public string InputFile { get; set; }
        public WidthfactorMethodOptions WidthFactorMode { get; set; }
        public string LayerMask { get; set; }
        public string DrawingList { get; set; }

        internal override NXObject CommitObject()
        {
            File.WriteAllText(OutputFile, $"{OutputFileType} of {InputFile}, drawings {DrawingList}, layers {LayerMask}");
            return null;
        }
    }

    public class DexManager
    {
        public DxfdwgCreator CreateDxfdwgCreator() => new DxfdwgCreator();
    }
}

namespace NXOpen.Drawings
{
    [Serializable]
    public class DrawingSheet : NXObject
    {
        /// <summary>Display only: opening a sheet draws nothing here.</summary>
        public void Open() { }
    }

    public class DrawingSheetCollection : PartObjects<DrawingSheet>
    {
        internal DrawingSheetCollection(BasePart part) : base(part) { }

        /// <summary>
        /// The sheet argument is ignored here, so every commit adds a new sheet. In the host,
        /// passing an existing sheet makes the builder edit that sheet.
        /// </summary>
        public DrawingSheetBuilder DrawingSheetBuilder(DrawingSheet drawingSheet) => new DrawingSheetBuilder(Part);
    }

    /// <summary>A new, empty sheet of the name given.</summary>
    public class DrawingSheetBuilder : Builder
    {
        private readonly BasePart _part;

        internal DrawingSheetBuilder(BasePart part) => _part = part;

        public string Name { get; set; }

        internal override NXObject CommitObject()
        {
            var sheet = _part.Add(new DrawingSheet());
            sheet.SetName(Name);
            return sheet;
        }
    }
}

namespace NXOpen.Assemblies
{
    [Serializable]
    public class Order
    {
        public enum Type { UserDefined, Sequential, Chronological, Alphanumeric, Alphabetic }
    }

    [Serializable]
    public class ComponentOrder : NXObject
    {
        internal ComponentOrder(ComponentAssembly assembly, string name)
        {
            Assembly = assembly;
            SetName(name);
        }

        internal ComponentAssembly Assembly { get; }

        public void Activate() => Assembly.ActiveOrder = this;
    }

    [Serializable]
    public class OrdersSet
    {
        private readonly ComponentAssembly _assembly;

        internal OrdersSet(ComponentAssembly assembly) => _assembly = assembly;

        /// <summary>
        /// Any name gives a new order in this stub, even a name the assembly has no order for. The
        /// host's FindObject throws when no object of that name exists.
        /// </summary>
        public ComponentOrder FindObject(string name) => new ComponentOrder(_assembly, name);
    }

    [Serializable]
    public class CreateNewComponentBuilder : Builder
    {
        public enum ComponentReferenceSetType { EntirePartOnly, Named, Other }
        public enum ComponentOriginType { Work, Absolute }
        public enum ComponentLayerOptionType { Original, Work, AsSpecified, UserDefined }

        private readonly BasePart _part;

        internal CreateNewComponentBuilder(BasePart part) => _part = part;

        public string NewComponentName { get; set; }
        public ComponentReferenceSetType ReferenceSet { get; set; }
        public string ReferenceSetName { get; set; }
        public ComponentOriginType ComponentOrigin { get; set; }
        public ComponentLayerOptionType LayerOption { get; set; }
        public int LayerNumber { get; set; }
        public SelectDisplayableObjectList ObjectForNewComponent { get; } = new SelectDisplayableObjectList();
        public bool OriginalObjectsDeleted { get; set; }
        public FileNew NewFile { get; set; }

        /// <summary>The objects go (or are copied, for curves) into a new part, written with them, in the named reference set, added as a component.</summary>
        internal override NXObject CommitObject()
        {
            var part = (Part)NewFile.Commit();
            var moved = new List<NXObject>();
            foreach (DisplayableObject o in ObjectForNewComponent)
            {
                if (OriginalObjectsDeleted) o.Owner?.Remove(o);
                moved.Add(part.Add(OriginalObjectsDeleted || !(o is Curve curve) ? o : curve.CopyMoved(Snap.Geom.Transform.Identity)));
            }
            if (ReferenceSet == ComponentReferenceSetType.Named)
            {
                ReferenceSet set = part.CreateReferenceSet();
                set.SetName(ReferenceSetName);
                set.AddObjectsToReferenceSet(moved.ToArray());
            }
            string referenceSet = ReferenceSet == ComponentReferenceSetType.Named ? ReferenceSetName : "Entire Part";
            part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
            int layer = LayerOption == ComponentLayerOptionType.UserDefined ? LayerNumber : _part.Layers.WorkLayer;
            return _part.ComponentAssembly.AddComponent(part, referenceSet, NewComponentName, new Point3d(), Orientation.Identity, layer, out PartLoadStatus _);
        }
    }

    /// <summary>The objects a builder is given, one or an array at a time.</summary>
    [Serializable]
    public class SelectList<T> : IEnumerable<T> where T : NXObject
    {
        private readonly List<T> _objects = new List<T>();

        public bool Add(T nxObject)
        {
            _objects.Add(nxObject);
            return true;
        }

        public bool Add(DisplayableObject[] nxObjects)
        {
            _objects.AddRange(nxObjects.Cast<T>());
            return true;
        }

        public IEnumerator<T> GetEnumerator() => _objects.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Serializable]
    public class SelectComponentList : SelectList<Component> { }

    [Serializable]
    public class SelectDisplayableObjectList : SelectList<DisplayableObject> { }

    [Serializable]
    public class ReplaceComponentBuilder : Builder
    {
        public enum ComponentNameOption { AsSpecified, FromFile, Maintain, AfterTheReplacementPart }
        public enum ComponentReferenceSet { Maintain, Original, Others }

        public ComponentNameOption ComponentNameType { get; set; }
        public SelectComponentList ComponentsToReplace { get; } = new SelectComponentList();
        public bool MaintainRelationships { get; set; }
        public string ComponentName { get; set; }
        public string ReplacementPart { get; set; }
        public bool ReplaceAllOccurrences { get; set; }

        /// <summary>
        /// Both arguments are ignored in this stub. The host applies the chosen reference set to
        /// the replacement components.
        /// </summary>
        public void SetComponentReferenceSetType(ComponentReferenceSet type, string referenceSet) { }

        /// <summary>
        /// The status returned here is never filled in by the commit. In the host it collects the
        /// load status of the replacement part.
        /// </summary>
        public PartLoadStatus RegisterReplacePartLoadStatus() => new PartLoadStatus();

        /// <summary>
        /// Each component (with all components of the same part, if asked) now names the
        /// replacement part, opened if needed; for an occurrence, so does the component it stands
        /// for, in its owning part, which is then modified.
        /// </summary>
        internal override NXObject CommitObject()
        {
            PartCollection parts = Session.GetSession().Parts;
            if (parts.FindObject(ReplacementPart) == null) parts.Open(ReplacementPart, out PartLoadStatus _);
            IEnumerable<Component> replacing = ComponentsToReplace;
            if (ReplaceAllOccurrences)
                replacing = ComponentsToReplace.SelectMany(c => c.OwningPart.ComponentAssembly.RootComponent.GetDescendants().Where(d => d.PartPath == c.PartPath)).ToArray();
            string name = (ComponentNameType == ComponentNameOption.AsSpecified ? ComponentName : BasePart.LeafOf(ReplacementPart)).ToUpper();
            Component last = null;
            foreach (Component component in replacing.Distinct())
            {
                foreach (Component changed in new[] { component, component.Instance })
                {
                    changed.PartPath = ReplacementPart;
                    changed.SetName(name);
                }
                component.Instance.OwningPart.IsModified = true;
                last = component;
            }
            return last;
        }
    }

    /// <summary>The selected components' parts are written to the names they were given to be made unique, opened, and used.</summary>
    [Serializable]
    public class MakeUniquePartBuilder : Builder
    {
        public List<Component> SelectedComponents { get; } = new List<Component>();

        internal override NXObject CommitObject()
        {
            foreach (Component component in SelectedComponents)
            {
                var prototype = (BasePart)component.Prototype;
                prototype.WriteTo(prototype.MakeUniqueName);
                Session.GetSession().Parts.Open(prototype.MakeUniqueName, out PartLoadStatus _);
                component.PartPath = prototype.MakeUniqueName;
            }
            return null;
        }
    }

    [Serializable]
    public class AssemblyManager
    {
        private readonly BasePart _part;

        internal AssemblyManager(BasePart part) => _part = part;

        public CreateNewComponentBuilder CreateNewComponentBuilder() => new CreateNewComponentBuilder(_part);

        public ReplaceComponentBuilder CreateReplaceComponentBuilder() => new ReplaceComponentBuilder();

        public MakeUniquePartBuilder CreateMakeUniquePartBuilder() => new MakeUniquePartBuilder();
    }
}

namespace NXOpen.Features
{
    [Serializable]
    public class MatchedReferenceBuilder
    {
        public enum ResolvedStatus { MustUse, MustGetCleanAreaAfterReroute, Optional, Auto }

        public ResolvedStatus MatchedStatus { get; set; }

        public NXObject MatchedEntity { get; set; }
    }

    [Serializable]
    public class FeatureReferencesBuilder
    {
        private readonly MatchedReferenceBuilder[] _references;

        internal FeatureReferencesBuilder(int count) => _references = Enumerable.Range(0, count).Select(i => new MatchedReferenceBuilder()).ToArray();

        public MatchedReferenceBuilder[] GetMatchedReferences() => _references;
    }

    /// <summary>Pastes a copy of the feature, with the values of its builder, into the work part; matched sections, directions or collectors take the place of the original's.</summary>
    [Serializable]
    public class CopyPasteBuilder : Builder
    {
        public enum ExpressionTransferOption { None, NoExpr, LinkToOriginal }
        public enum ParentSelectOption { PasteNoSelect, InputForOriginalParents }
        public enum BuilderVersion { Nx7, EnhancedPasteBehaviour }

        private readonly Feature _feature;
        private readonly FeatureReferencesBuilder _references;

        internal CopyPasteBuilder(Feature feature)
        {
            _feature = feature;
            _references = new FeatureReferencesBuilder(feature.Spec.ReferenceCount);
        }

        public ExpressionTransferOption ExpressionOption { get; set; }
        public ParentSelectOption SelectOption { get; set; }
        public bool CopyResolveGeometry { get; set; }

        /// <summary>
        /// The version is ignored in this stub. In the host it selects which paste behavior the
        /// builder follows.
        /// </summary>
        public void SetBuilderVersion(BuilderVersion version) { }

        public FeatureReferencesBuilder GetFeatureReferences() => _references;

        internal override NXObject CommitObject()
        {
            var copy = (FeatureBuilder)_feature.Spec.Clone();
            copy.Feature = null;
            copy.Features = Session.GetSession().Parts.Work.Features;
            foreach (MatchedReferenceBuilder reference in _references.GetMatchedReferences()) copy.Match(reference.MatchedEntity);
            return copy.Commit();
        }
    }

    [Serializable]
    public class EditWithRollbackManager : TaggedObject
    {
        /// <summary>
        /// All three methods of this manager do nothing in this stub. In the host they update the
        /// edited feature, end the rollback edit and free the manager.
        /// </summary>
        public void UpdateFeature(bool updateFlag) { }

        public void Stop() { }

        public void Destroy() { }
    }
}

namespace NXOpen
{
    public class Selection
    {
        public enum SelectionScope { AnyInAssembly, WorkPart, WorkPartAndOccurrence }

        public enum SelectionScopeType { AnyInAssembly, WorkPart, WorkPartAndOccurrence }

        public enum SelectionType { All, Features, Curves, Faces, Edges }
    }
}

namespace NXOpen
{
    public enum AxisOrientation { Horizontal, Vertical }
}

namespace NXOpen.Annotations
{
    public enum LineWidth { Thin, Normal, Thick, One, Two, Three }

    [Serializable]
    public struct LineCfw
    {
        public int Color;
        public int Font;
        public LineWidth Width;
    }

    [Serializable]
    public struct Lettering
    {
        public double Size;
        public double CharacterSpaceFactor;
        public double AspectRatio;
        public double LineSpaceFactor;
        public LineCfw Cfw;
        public bool Italic;
    }

    public class LetteringPreferences : System.IDisposable
    {
        internal Lettering GeneralText { get; private set; }

        public void SetGeneralText(Lettering lettering) => GeneralText = lettering;

        public void Dispose() { }
    }

    public class UserSymbolPreferences : System.IDisposable
    {
        public enum SizeType { ScaleAspectRatio, LengthHeight }

        public void Dispose() { }
    }

    public class AnnotationPreferences
    {
        public LetteringPreferences GetLetteringPreferences() => new LetteringPreferences();
    }

    /// <summary>A note: its lines of text at a point, drawn with the lettering given.</summary>
    [Serializable]
    public class Note : DisplayableObject
    {
        private readonly string[] _text;

        internal Note(string[] text, Point3d origin, Lettering lettering)
        {
            _text = text;
            Origin = origin;
            Lettering = lettering;
        }

        internal Point3d Origin { get; }

        internal Lettering Lettering { get; }

        public string[] GetText() => _text.ToArray();
    }

    /// <summary>A dimension between the objects it measures; it is retained once one of them is gone.</summary>
    [Serializable]
    public class Dimension : DisplayableObject
    {
        private readonly NXObject[] _associated;

        internal Dimension(NXObject[] associated) => _associated = associated;

        /// <summary>Gone: deleted, or no longer held by its part (as read back from a file).</summary>
        public bool IsRetained => _associated.Any(o => !Utilities.NXObjectManager.IsAlive(o.Tag) || o.Owner?.Objects.Contains(o) == false);
    }

    [Serializable]
    public class LinearDimension : Dimension
    {
        internal LinearDimension(NXObject[] associated) : base(associated) { }
    }

    public class DimensionCollection : PartObjects<Dimension>
    {
        internal DimensionCollection(BasePart part) : base(part) { }

        /// <summary>
        /// The dimension argument is ignored, so every commit adds a new dimension. In the host,
        /// passing an existing dimension makes the builder edit that dimension.
        /// </summary>
        public LinearDimensionBuilder CreateLinearDimensionBuilder(Dimension dimension) => new LinearDimensionBuilder(Part);
    }

    /// <summary>A dimension between the first and the second object picked.</summary>
    public class LinearDimensionBuilder : Builder
    {
        private readonly BasePart _part;

        internal LinearDimensionBuilder(BasePart part) => _part = part;

        public SelectNXObject FirstAssociativity { get; } = new SelectNXObject();

        public SelectNXObject SecondAssociativity { get; } = new SelectNXObject();

        internal override NXObject CommitObject() =>
            _part.Add(new LinearDimension(new[] { FirstAssociativity.Value, SecondAssociativity.Value }.Where(o => o != null).ToArray()));
    }

    public class SelectNXObject
    {
        public NXObject Value { get; set; }
    }

    public class AnnotationManager
    {
        private readonly BasePart _part;

        internal AnnotationManager(BasePart part) => _part = part;

        public AnnotationPreferences Preferences { get; } = new AnnotationPreferences();

        /// <summary>
        /// The size type, length and height are ignored in this stub, and the preferences hold none
        /// of them. The host keeps them for the symbols placed with these preferences.
        /// </summary>
        public UserSymbolPreferences NewUserSymbolPreferences(UserSymbolPreferences.SizeType sizeType, double length, double height) => new UserSymbolPreferences();

        /// <summary>
        /// The orientation and the symbol preferences are ignored here, and the note keeps only its
        /// text, its origin and the general-text lettering. The host also lays the text out along
        /// the orientation given.
        /// </summary>
        public Note CreateNote(string[] text, Point3d origin, AxisOrientation orientation, LetteringPreferences lettering, UserSymbolPreferences symbols) =>
            _part.Add(new Note(text, origin, lettering.GeneralText));
    }
}

namespace NXOpenUI
{
    /// <summary>The host's helpers for forms; src/ only imports the namespace.</summary>
    public static class FormUtilities { }
}
