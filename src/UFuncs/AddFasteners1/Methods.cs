/*
 * Static helpers for placing and managing screw, dowel and jack screw components in an NX
 * assembly. A fastener's kind comes from substrings in a part path or display name. That kind
 * picks a section of one of two marker-delimited text files, which Input reads, and the section's
 * rows give reference sets, subtraction sets, features, layers, sizes and cycle values. Each
 * component keeps its subtraction choice in a string attribute, which falls back to "CBORE" when
 * it is missing or does not work. Other members move a component with the mouse, build and inspect
 * WAVE links, save and restore the display and work parts, and set the WCS from the work part's
 * dynamic block. Some state is shared: MoveComponentWithMouse must store the component before its
 * motion callback runs, and a register call must come before an unregister call.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using TalvaZa.src.UFuncs.AddFasteners1;

using Snap;

#endregion

namespace TalvaZa.UFuncs.AddFasteners1
{ 
    using NXOpen;
    using NXOpen.Assemblies;
    using NXOpen.Features;
    using NXOpen.Positioning;
    using NXOpen.UF;
    using NXOpen.Utilities;
    using TalvaZa.Extensions;

    public static class Methods
    {
        /// <summary>
        /// Text file with one ":&lt;kind&gt;_start:" to ":&lt;kind&gt;_end:" section per fastener
        /// kind. ReadFastenerText and the Load...RefSets methods read it.
        /// </summary>
        public const string FastenersTxt = @"U:\nxFiles\UfuncFiles\Fasteners.txt";
        /// <summary>
        /// Title of the instance string attribute that holds a fastener's subtraction choice.
        /// </summary>
        const string Subtract = "subtract";
        /// <summary>
        /// Component moved by MotionCallback. MoveComponentWithMouse stores it there before the
        /// screen-position dialog opens, because the callback receives no component argument.
        /// </summary>
        private static Snap.NX.Component _snapComponent;
        public const string UcfTxt = @"U:\NX110\Concept\ConceptControlFile.UCF";

        /// <summary>
        /// Define a temporary wcs 
        /// with the same origin as the 
        /// block.
        /// </summary>
        public static void SetWcsToWorkPart()
        {
            // The block comes from the work part, so its origin and orientation are in work-part
            // coordinates. When the work part is a component, they must be brought into
            // display-part coordinates.
            Block dynamicBlock = Globals._WorkPart._DynamicBlock();

            Snap.Position newOrigin;
            Snap.Orientation newOrientation;

            // When the work part is the display part, no mapping is needed and the block's values
            // are used directly.
            if (Snap.Globals.WorkPart.NXOpenTag == Snap.Globals.DisplayPart.NXOpenTag)
            {
                newOrigin = dynamicBlock._Origin();
                // The orientation is rebuilt from the block's X and Y axes only. The Z axis
                // follows from those two.
                newOrientation = new Snap.Orientation(dynamicBlock._Orientation().AxisX, dynamicBlock._Orientation().AxisY);
            }
            else
            {
                // Two temporary coordinate systems in the display part (the third argument marks
                // them temporary). The first is at the work component's placement, the second at
                // the current WCS. They serve as the source and target frames for mapping the
                // origin.
                CartesianCoordinateSystem workCsys = Globals._DisplayPart.CoordinateSystems.CreateCoordinateSystem(
                                                                                                                    Globals._WorkComponent._Origin(),
                                                                                                                    Globals._WorkComponent._Orientation(),
                                                                                                                    true);

                CartesianCoordinateSystem displayCsys = Globals._DisplayPart.CoordinateSystems.CreateCoordinateSystem(
                                                                                                                    Globals._DisplayPart.WCS.Origin,
                                                                                                                    Globals.WcsOrientation,
                                                                                                                    true);



                // The block origin is mapped from the work component's frame into the WCS frame.
                newOrigin = Snap.NX.CoordinateSystem.MapCsysToCsys(dynamicBlock._Origin(), workCsys, displayCsys);

                // Switch Orientation
                Snap.NX.CoordinateSystem temporaryWcs = Snap.Create.CoordinateSystem(
                                                                                                    newOrigin,
                                                                                                    dynamicBlock._Orientation());

                // The csys just created lives in the work part. Its occurrence under the work
                // component gives the same axes as seen in the display part, which is why the
                // occurrence's orientation is read instead of the block's.
                NXObject correspondingOccurence = Globals._WorkComponent.FindOccurrence(temporaryWcs);
                // Anything other than a coordinate system here means the occurrence lookup failed.
                // The method stops without changing the WCS.
                if (!(correspondingOccurence is CartesianCoordinateSystem))
                    throw new Exception();

                newOrientation = (correspondingOccurence as CartesianCoordinateSystem).Orientation.Element;

                // Once the orientation has been read, the occurrence of the helper csys is
                // deleted.
                Snap.NX.NXObject.Wrap(correspondingOccurence.Tag).Delete();


            }

            Globals._DisplayPart.WCS.SetOriginAndMatrix(newOrigin, newOrientation);


        }

        /// <summary>
        /// True when the work part is set through a component occurrence rather than as the display
        /// part itself.
        /// </summary>
        public static bool IsWorkComponentActive
        {
            get
            {
                return Session.GetSession().Parts.WorkComponent != null;
            }
        }

        public static bool IsWorkComponentNull
        {
            get
            {
                return IsWorkComponentActive == false;
            }
        }

        public static IEnumerable<NXOpen.Assemblies.Component> ChildrenNXOpen
        {
            get
            {
                // Children are taken from the work component when there is one, otherwise from the
                // work part's root component. The list is copied, so later changes to the assembly
                // do not alter it.
                Component parent = IsWorkComponentActive ? Session.GetSession().Parts.WorkComponent : Session.GetSession().Parts.Work.ComponentAssembly.RootComponent;

                return parent.GetChildren().ToList();
            }
        }

        public static IEnumerable<Snap.NX.Component> ChildrenSnap
        {
            get
            {


                return ChildrenNXOpen.Select(component => Snap.NX.Component.Wrap(component.Tag)).ToList();
            }
        }

        /// <summary>
        /// The UF load query returns 1 only for a fully loaded part. Partial loads and unloaded
        /// parts give false.
        /// </summary>
        public static bool IsFullyLoaded(string name)
        {
            return UFSession.GetUFSession().Part.IsLoaded(name) == 1;
        }

        public static bool IsFullyLoaded(Component nxComp)
        {
            // Looks the part up by the component's display name, not by the prototype's full path.
            return IsFullyLoaded(nxComp.DisplayName);
        }

        /// <summary>
        /// Returns the first solid body found among the occurrence's objects, or null when there is
        /// none.
        /// </summary>
        public static Body GetCurrentBody(Snap.NX.Component snapComponent)
        {
            if (snapComponent == null || snapComponent.NXOpenComponent == null)
                throw new ArgumentNullException("snapComponent");

            Tag nextTag;
            Tag previousTag = Tag.Null;
            do
            {
                // Starting from Tag.Null begins the cycle. Each call passes the previous tag to
                // get the next, and Tag.Null marks the end.
                nextTag = UFSession.GetUFSession().Assem.CycleEntsInPartOcc(snapComponent.NXOpenTag, previousTag);

                if (nextTag != Tag.Null)
                {
                    int type, subtype;
                    UFSession.GetUFSession().Obj.AskTypeAndSubtype(nextTag, out type, out subtype);

                    // Only solid bodies count. Sheet bodies and other objects are skipped.
                    if (type == UFConstants.UF_solid_type && subtype == UFConstants.UF_solid_body_subtype)
                        return Snap.NX.Body.Wrap(nextTag);
                }

                previousTag = nextTag;

            } while (nextTag != Tag.Null);


            return null;
        }

        /// <summary>
        /// Maps a fastener kind to the section name in the fasteners text file. ReadFastenerText
        /// wraps it as ":&lt;name&gt;_start:" and ":&lt;name&gt;_end:". For example, dowel gives
        /// ":dowel_start:" and ":dowel_end:".
        /// </summary>
        private static string FastenerTextFileDelimeter(src.UFuncs.AddFasteners1.Fast type)
        {
            switch (type)
            {
                case src.UFuncs.AddFasteners1.Fast.screw:
                    return "shcs";
                case src.UFuncs.AddFasteners1.Fast.dowel:
                    return "dowel";
                case src.UFuncs.AddFasteners1.Fast.jigJack:
                    return "jck-screw";
                case src.UFuncs.AddFasteners1.Fast.jigJackTsg:
                    return "jck-screw-tsg";
                default:
                    throw new Exception("Could not identify the type of fastener");
            }
        }

        /// <summary>
        /// Finds the section row whose first token equals subtractSet and returns the token at the
        /// position given by the integer value of set. It throws when no row matches.
        /// </summary>
        private static string ReadFastenerText(string fastenerDelimeter, string subtractSet, FastenerSetEnum set)
        {
            string[] text = Input(FastenersTxt, ":" + fastenerDelimeter + "_start:", ":" + fastenerDelimeter + "_end:");
                     
            // Remove all "*"
            foreach (string s in text)
            {
                // Stars mark entries elsewhere in the file. They are removed here so they do not
                // become part of a token.
                string value = s.Replace("*", "");

                int length;
                // Repeats until the length stops changing, so any run of spaces becomes one space.
                // Four spaces become two on the first pass, one on the second, and the third pass
                // stops the loop. Split on a single space then gives one token per column.
                do
                {
                    length = value.Length;
                    value = value.Replace("  ", " ");
                }
                while (value.Length != length);

                string[] splitValue = value.Split(' ');

                // The match is exact and case-sensitive. A row with a leading space has an empty
                // first token and never matches.
                if (splitValue[0] == subtractSet)
                {
                    return splitValue[(int)set];
                }
            }

            throw new Exception();
        }

        /// <summary>
        /// Writes the choice as an instance attribute (index -1 means not an array entry) and
        /// updates at once. It throws for components whose display name is not a fastener.
        /// </summary>
        public static void SetSubtractionAtt(NXOpen.Assemblies.Component component, string subtractSet = "CBORE")
        {
            if (!IsFastener(component))
                throw new Exception();

            component.SetInstanceUserAttribute(Subtract, -1, subtractSet, NXOpen.Update.Option.Now);
        }

        /// <summary>
        /// Reading the value has a side effect: a component with no attribute gets "CBORE" written
        /// to it before "CBORE" is returned.
        /// </summary>
        public static string GetSubtractionAtt(NXOpen.Assemblies.Component component)
        {
            if (!IsFastener(component))
                throw new Exception();

            if (component.HasInstanceUserAttribute(Subtract, NXObject.AttributeType.String, -1))
            {
                return component.GetInstanceUserAttributeAsString(Subtract, NXObject.AttributeType.String, -1);
            }
            else
            {
                SetSubtractionAtt(component, "CBORE");
                return "CBORE";
            }
        }

        /// <summary>
        /// Looks up the subtraction set for the component's stored choice. If that lookup throws,
        /// for example because the stored choice has no row, the attribute is reset to "CBORE" and
        /// the lookup runs once more. Errors from the second try are not caught.
        /// </summary>
        public static string GetSubtractionSet(NXOpen.Assemblies.Component component)
        {
            Part prototype = component.Prototype as Part;
            try
            {
                if (prototype != null)
                    return GetSubtractionSet(prototype.FullPath, GetSubtractionAtt(component));
            }
            catch (Exception)
            {
                SetSubtractionAtt(component, "CBORE");
                if (prototype != null)
                    return GetSubtractionSet(prototype.FullPath, "CBORE");
            }

            // Reached only when the prototype is not a loaded Part. This throw is outside the try,
            // so it is not retried.
            throw new Exception();
        }

        /// <summary>
        /// Returns the feature name prefixed with "PROTO#.Bodies|". This is the same form the
        /// path-based overload builds.
        /// </summary>
        public static string GetProtoFeature(NXOpen.Assemblies.Component component)
        {
            string value;
            try
            {
                value = "PROTO#.Bodies|" + GetFeature(component);
            }
            catch (Exception)
            {
                // GetFeature already retries with "CBORE". This catch therefore runs mostly when
                // the prototype is not a Part, and in that case the else branch throws.
                SetSubtractionAtt(component, "CBORE");
                if (component.Prototype is Part prototype)
                {
                    value = GetProtoFeature(prototype.FullPath, "CBORE");
                }
                else
                {
                    throw new Exception();
                }
            }

            return value;


           
        }

        /// <summary>
        /// Follows the same retry-with-"CBORE" pattern as GetSubtractionSet, but reads the feature
        /// column.
        /// </summary>
        public static string GetFeature(NXOpen.Assemblies.Component component)
        {
            Part prototype = component.Prototype as Part;
            try
            {
                if (prototype != null)
                    return GetFeature(prototype.FullPath, GetSubtractionAtt(component));
            }
            catch (Exception)
            {
                SetSubtractionAtt(component, "CBORE");
                if (prototype != null) return GetFeature(prototype.FullPath, "CBORE");
            }

            throw new Exception();
        }

        /// <summary>
        /// The path overloads find the kind by substring in the path and then read the table with
        /// the given subtraction choice.
        /// </summary>
        public static string GetSubtractionSet(string path, string subtractAtt)
        {
            Fast type = GetFastenerType(path);
            return GetSubtractionSet(type, subtractAtt);
        }

        public static string GetFeature(string path, string subtractAtt)
        {
            Fast type = GetFastenerType(path);
            return GetFeature(type, subtractAtt);
        }

        public static string GetProtoFeature(string path, string subtractAtt)
        {
            Fast type = GetFastenerType(path);
            return "PROTO#.Bodies|" + GetFeature(type, subtractAtt);
        }

        /// <summary>
        /// Each of these kind-based getters reads the fasteners file again on every call. They
        /// differ only in which column of the matching row they return.
        /// </summary>
        public static string GetReferenceSet(Fast type, string subtractAtt)
        {
            return ReadFastenerText(FastenerTextFileDelimeter(type), subtractAtt,
                                    FastenerSetEnum.ReferenceSet);
        }

        public static string GetSubtractionSet(Fast type, string subtractAtt)
        {

            return ReadFastenerText(FastenerTextFileDelimeter(type), subtractAtt,
                                    FastenerSetEnum.SubtractSet);
        }

        public static string GetFeature(Fast type, string subtractAtt)
        {
            return ReadFastenerText(FastenerTextFileDelimeter(type), subtractAtt,
                                    FastenerSetEnum.Feature);

        }

        /// <summary>
        /// The layer column must hold an integer. int.Parse throws otherwise.
        /// </summary>
        public static int GetLayer(Fast type, string subtractAtt)
        {
            return int.Parse(ReadFastenerText(FastenerTextFileDelimeter(type), subtractAtt,
                                              FastenerSetEnum.Layer));
        }

        public static int GetLayer(Component component, string subtractAtt)
        {
            Fast type = GetFastenerType(component);
            return GetLayer(type, subtractAtt);
        }

        public static string GetReferenceSet(Component component, string subtractAtt)
        {
            Fast type = GetFastenerType(component);
            return GetReferenceSet(type, subtractAtt);
        }

        public static string GetSubtractionSet(Component component, string subtractAtt)
        {
            Fast type = GetFastenerType(component);
            return GetSubtractionSet(type, subtractAtt);
        }
       
        /// <summary>
        /// Throws ArgumentException when the prototype is not a Part, which happens when the
        /// component's part is not loaded.
        /// </summary>
        public static Fast GetFastenerType(Component component)
        {
            if (!(component.Prototype is Part)) throw new ArgumentException("Component was unloaded.", nameof(component));

            Part prototype = (Part)component.Prototype;
            Fast type = GetFastenerType(prototype.FullPath);
            return type;
        }

        /// <summary>
        /// The checks run in a fixed order, so a path holding several markers gets the first match.
        /// A path with both "shcs" and "dwl" is a screw. "jck-screw-tsg" fails IsJigJack because of
        /// "tsg" and reaches the last check. Any other path throws with the path as the message.
        /// </summary>
        public static Fast GetFastenerType(string path)
        {
            if (IsScrew(path))
                return Fast.screw;
            if (IsDowel(path))
                return Fast.dowel;
            if (IsJigJack(path))
                return Fast.jigJack;
            if (IsJigJackTsg(path))
                return Fast.jigJackTsg;
            throw new Exception(path);
        }
        
        /// <summary>
        /// Builds a library file path from a display name. The name is lowercased first, and every
        /// substring test below runs on the lowercased name.
        /// </summary>
        public static string ConstructFilePath(string displayName)
        {
            displayName = displayName.ToLower();
            
            

            // Dowel lock names go straight to their own folder, ahead of the general rules.
            if (displayName.Contains("mm-dwl-lck"))
                return @"G:\0Library\Fasteners\Metric\DowelLocks\" + displayName + ".prt";


            string path = @"G:\0Library\Fasteners\";
            int dashIndex = displayName.IndexOf('-');      

            // Any name containing "mm" counts as metric. All others count as English.
            path += displayName.Contains("mm") ? "Metric\\" : "English\\";                      

            if (displayName.Contains("shcs"))
            {
                // SocketHeadCapScrew Folder
                path += "SocketHeadCapScrews\\";

                // Subfolder
                if (path.Contains(Metric))
                {
                    // The metric diameter is the text before the first 'm', padded with zeros.
                    // "6mm-shcs-20" gives "6" and folder "006". "10mm-shcs-20" gives "10" and
                    // folder "010".
                    int index = displayName.IndexOf('m');
                    string diameter = displayName.Substring(0, index);
                    path += diameter.Length == 1 ? "00" + diameter + "\\" : "0" + diameter + "\\";
                }
                else path = path + displayName.Substring(0, dashIndex) + "\\";
               
            }
            else
            {
                // Names that are neither screws nor dowel locks go to the dowel folder if they
                // contain "dwl", and to the jack screw folder otherwise.
                path += displayName.Contains("dwl") ? "Dowels\\" : "JackScrews\\";

            }
            path = path + displayName + ".prt";

            return path;
        }

        /// <summary>
        /// Invoked by the screen-position dialog while the cursor moves, with the cursor's model
        /// position in positionArray. Each call drags _snapComponent so that its position lands on
        /// the cursor.
        /// </summary>
        static void MotionCallback(double[] positionArray, ref UFUi.MotionCbData mtnCbData, IntPtr clientData)
        {
            // Each call builds a fresh positioning network with only the stored component in the
            // moving group, then tears it down at the end. No network carries over between calls.
            ComponentPositioner positioner = Globals._WorkPart.ComponentAssembly.Positioner;
            positioner.ClearNetwork();
            positioner.BeginMoveComponent();
            
            ComponentNetwork network = (ComponentNetwork)positioner.EstablishNetwork();

            network.SetMovingGroup(new NXObject[] { (Component)_snapComponent });

            network.BeginDrag();
            

            // The translation is the cursor position minus the component's current position, so
            // repeated calls move it to the cursor rather than adding up offsets.
            Snap.Vector dragAmount = (Snap.Position)positionArray - _snapComponent.Position;
            network.DragByTranslation(dragAmount);

            network.EndDrag();
            network.ResetDisplay();
            // The drag is applied to the model and solved, so the component stays where it was
            // released.
            network.ApplyToModel();
            network.Solve();
            positioner.ClearNetwork();

            // Dispose
            Snap.NX.NXObject.Wrap(network.Tag).Delete();
            positioner.DeleteNonPersistentConstraints();
            positioner.EndMoveComponent();

        }

        /// <summary>
        /// Lets the user place a component with the mouse. It returns the dialog's response code.
        /// </summary>
        public static int MoveComponentWithMouse(Component component)
        {
            _snapComponent = (Snap.NX.Component)component;
            // UI access is locked for the custom dialog and unlocked once it returns.
            Globals.TheUFSession.Ui.LockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);

            double[] viewCenter = new double[3];

            Tag viewTag;
            int responseInt;
            // MotionCallback runs during this call and reads the component stored above.
            Globals.TheUFSession.Ui.SpecifyScreenPosition("Move Object", MotionCallback, IntPtr.Zero, viewCenter, out viewTag, out responseInt);

            Globals.TheUFSession.Ui.UnlockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);

            return responseInt;
        }

        /// <summary>
        /// A name or path is a fastener when it holds any of the four kind markers. The tests are
        /// plain case-sensitive substring checks.
        /// </summary>
        public static bool IsFastener(string path)
        {
            return IsScrew(path) || IsDowel(path) || IsJigJackTsg(path) || IsJigJack(path);
        }

        public static bool IsFastener(NXOpen.Assemblies.Component component)
        {
            // Uses the component's display name, so the result depends on how the component is
            // named rather than on its part file.
            return IsFastener(component.DisplayName);
        }

        public static bool IsScrew(string path)
        {
            return path.Contains("shcs");
        }

        public static bool IsDowel(string path)
        {
            return path.Contains("dwl");
        }

        public static bool IsJigJack(string path)
        {
            return path.Contains("jck-screw") && !path.Contains("tsg");
        }

        public static bool IsJigJackTsg(string path)
        {
            return path.Contains("jck-screw-tsg");

        }

        public static bool IsAssemblyHolder(Part nxPart)
        {
            return nxPart != null && IsAssemblyHolder(nxPart.FullPath);
        }

        /// <summary>
        /// Checks the file name's last dash-separated piece. "1234-lwr.prt" gives "-lwr", which
        /// ends with "lwr", so the result is true. "1234-lsp2" gives "-lsp2", which contains "lsp",
        /// so the result is also true. Names with no dash, and null or empty input, give false.
        /// </summary>
        public static bool IsAssemblyHolder(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            str = System.IO.Path.GetFileNameWithoutExtension(str);

            int lastIndex = str.LastIndexOf('-');
            if (lastIndex < 0) return false;

            string value = str.Substring(lastIndex);
            string[] bases = { "lwr", "upr", "lsh", "ush", "000" };
            string[] supports = { "lsp", "usp" };


            // Base suffixes must end the piece, while support codes may appear anywhere in it.
            return bases.Any(value.EndsWith) || supports.Any(value.Contains);
        }

        /// <summary>
        /// Creates an associative WAVE body link of the given body in the work part and returns the
        /// resulting extract feature.
        /// </summary>
        public static ExtractFace WaveLinkObject(Body body, ExtractFaceBuilder.ParentPartType parentType = ExtractFaceBuilder.ParentPartType.OtherPart)
        {
            WaveLinkBuilder waveLinkBuilder = Globals._WorkPart.BaseFeatures.CreateWaveLinkBuilder(null);

            waveLinkBuilder.ExtractFaceBuilder.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;


            // The body is collected with a dumb body rule, so only this body is linked.
            waveLinkBuilder.ExtractFaceBuilder.ExtractBodyCollector.ReplaceRules(new SelectionIntentRule[] { Globals._WorkPart.ScRuleFactory.CreateRuleBodyDumb(new Body[] { body }, false) }, false);

            ExtractFace extractFace = WaveLinkObject(waveLinkBuilder, WaveLinkBuilder.Types.BodyLink, parentType) as ExtractFace;

            // The committed feature is wrapped and cast again through its tag before it is
            // returned.
            return (ExtractFace)Snap.NX.ExtractFace.Wrap(extractFace.Tag);

            
        }

        /// <summary>
        /// Sets the link type and the associative flag, then commits. The builder is destroyed
        /// right after, so it cannot be reused.
        /// </summary>
        static NXObject WaveLinkObject(WaveLinkBuilder builder, NXOpen.Features.WaveLinkBuilder.Types type, ExtractFaceBuilder.ParentPartType parentType = ExtractFaceBuilder.ParentPartType.OtherPart)
        {
            builder.Type = type;
            builder.WaveDatumBuilder.Associative = true;
            // This assignment replaces the parent part type set earlier by the caller, so the
            // parentType argument is the one that applies.
            builder.ExtractFaceBuilder.ParentPart = parentType;
            NXObject nxObject = builder.Commit();
            builder.Destroy();
            return nxObject;
        }

        public static bool IsLinkBroken(Snap.NX.ExtractFace extractFace)
        {
            bool isBroken;

            Globals.TheUFSession.Wave.IsLinkBroken(extractFace.NXOpenTag, out isBroken);

            return isBroken;
        }

        /// <summary>
        /// True when the link's transform resolves to a part occurrence under the current context.
        /// That context is the root component when the work part is displayed, and the work
        /// component otherwise.
        /// </summary>
        public static bool IsLinkApartOfAssembly(Snap.NX.ExtractFace extractFace)
        {
            Tag transformTag;
            Globals.TheUFSession.Wave.AskLinkXform(extractFace.NXOpenTag, out transformTag);
            Tag occurenceTag = Snap.Globals.WorkPart.NXOpenTag == Snap.Globals.DisplayPart.NXOpenTag ? Snap.Globals.WorkPart.RootComponent.NXOpenTag : Globals._WorkComponent.Tag;

            ListingWindow listing = Globals.TheSession.ListingWindow;
            listing.Open();
            
            Tag associatedOccurence;
            Globals.TheUFSession.So.AskAssyCtxtPartOcc(transformTag, occurenceTag, out associatedOccurence);

            return associatedOccurence != Tag.Null;
        }

        public static bool IsLinkApartOfFastener(ExtractFace extractFace)
        {
            UFWave.LinkedFeatureInfo linkedFeatureInfo;
            // The source part name of the linked feature is passed to the fastener name test, so a
            // link counts as a fastener link only by its source file's name.
            Globals.TheUFSession.Wave.AskLinkedFeatureInfo(extractFace.Tag, out linkedFeatureInfo);

            return IsFastener(linkedFeatureInfo.source_part_name);
        }

        /// <summary>
        /// Returns the occurrence the link's transform resolves to under the work part's root
        /// component. If any step throws, it returns null.
        /// </summary>
        public static Component GetComponent(ExtractFace extract)
        {
            Component occurence = null;
            try
            {
                Tag transformTag;
                Globals.TheUFSession.Wave.AskLinkXform(extract.Tag, out transformTag);

                Tag associatedOccurence;
                Globals.TheUFSession.So.AskAssyCtxtPartOcc(transformTag, Snap.Globals.WorkPart.RootComponent.NXOpenTag, out associatedOccurence);

                occurence = (Component)NXObjectManager.Get(associatedOccurence);
            }
            catch
            {
                return occurence;
            }

            return occurence;
        }

        /// <summary>
        /// Returns the lines strictly between the first line equal to start and the next line equal
        /// to end. Markers must match whole lines exactly. Lines inside the section are returned
        /// unchanged, empty ones included.
        /// </summary>
        public static string[] Input(string path, string start, string end)
        {
            using StreamReader sr = new StreamReader(path);

            
            List<string> screws = new List<string>();

            bool loop = true;
            do
            {
                // The file is scanned line by line until the start marker is found. Reaching the
                // ":END:" line or the end of the file first throws "Bad delimeter." through
                // CheckDelimeter.
                string currentLine = sr.ReadLine();

                CheckDelimeter(path, start, currentLine);

                if (currentLine != start)
                {
                    continue;
                }
                
                do
                {
                    // Inside the section, ":END:" or the end of the file also throws before end is
                    // found. A section must therefore close before either of them.
                    currentLine = sr.ReadLine();


                    CheckDelimeter(path, start, currentLine);

                    if (currentLine != end)
                        screws.Add(currentLine);

                    else
                        loop = false;

                } while (currentLine != end);


            } while (loop);

            return screws.ToArray();
        }
        
        private static void CheckDelimeter(string path, string delimeter, string currentLine)
        {
            // ":END:" acts as a stop line for the whole file. Reading past the last line returns
            // null, and that also counts as a bad delimiter.
            if (currentLine == ":END:" || currentLine == null)
                throw new Exception("Bad delimeter.");
        }


        /// <summary>
        /// Saved translucency for UnSetTranslucency. The value -1 means nothing is saved.
        /// </summary>
        static int _translucency = -1;

        /// <summary>
        /// Sets the display part and, by default, makes the same part the work part.
        /// </summary>
        public static void SetDisplayPart(Snap.NX.Part part, bool makeWorkPart = true)
        {
            Snap.Globals.DisplayPart = part;

            if (makeWorkPart)
                Snap.Globals.WorkPart = part;
        }

        static Snap.NX.Part _display;
        static Snap.NX.Part _work;
        static Snap.NX.Component _workComp;

        /// <summary>
        /// Records the current display, work part and work component, then displays the work part
        /// and makes it the work part.
        /// </summary>
        public static void FullRegister()
        {
            HalfRegister();
            SetDisplayPart(_work, true);
        }

        /// <summary>
        /// Snapshots the session state into the static fields. A later FullUnregister restores from
        /// them.
        /// </summary>
        public static void HalfRegister()
        {
            _display = Snap.Globals.DisplayPart;
            _work = Snap.Globals.WorkPart;
            _workComp = (Snap.NX.Component)Globals.TheSession.Parts.WorkComponent;
        }

        /// <summary>
        /// Restores the display part first, because SetDisplayPart also sets the work part. After
        /// that, the saved work component or work part is reapplied. A register call must come
        /// before this one, and the saved fields are cleared at the end.
        /// </summary>
        public static void FullUnregister()
        {
            SetDisplayPart(_display, true);
            if (_workComp == null)
                Globals._WorkPart = _work;
            else
                Globals._WorkComponent = _workComp;

            HalfUnregister();
        }

        /// <summary>
        /// Clears the snapshot without changing the session.
        /// </summary>
        public static void HalfUnregister()
        {
            _display = null;
            _work = null;
            _workComp = null;
        }

        /// <summary>
        /// Wraps SpecialSelection to let the user pick several objects of type T, filtered by the
        /// predicate and masks.
        /// </summary>
        public static List<T> TypeMulti<T>(Predicate<T> predicate = null, Scope scope = Scope.UseDefault, bool keepHighlighted = false, string prompt = "Select", params UFUi.Mask[] masks) where T : NXOpen.DisplayableObject
        {
            SpecialSelection<T> selection = new SpecialSelection<T>(predicate, scope, keepHighlighted, prompt, masks);
            List<T> list = selection.SelectMultiple();

            return list;
        }

        /// <summary>
        /// Component-only form of TypeMulti, using the component selection mask.
        /// </summary>
        public static List<Component> ComponentMultiNXOpen(Predicate<NXOpen.Assemblies.Component> predicate = null, Scope scope = Scope.UseDefault, bool keepHighlighted = false, string prompt = "Select")
            => TypeMulti(predicate, scope, keepHighlighted, prompt, Constants.ComponentMask);
        
        /// <summary>
        /// Text file of size and cycle sections, each framed by start and end marker lines.
        /// </summary>
        public const string AddFastenersSizeFile = @"U:\nxFiles\UfuncFiles\AddFastenerSizes.txt";

        public static string[] ReadFastenerFile(string start, string end)
        {
            return Input(AddFastenersSizeFile, start, end);
        }

        /// <summary>
        /// Picks the section by kind and units. Any unit other than inches reads the metric
        /// section, and both jack kinds share the jack section.
        /// </summary>
        public static string[] LoadFastenerSizes(Fast type, BasePart.Units unit)
        {
            const string
                           englishScrewStart = ":English Screw:", englishScrewEnd = ":End English Screw:",
                           metricScrewStart = ":Metric Screw:", metricScrewEnd = ":End Metric Screw:",
                           englishDowelStart = ":English Dowel:", englishDowelEnd = ":End English Dowel:",
                           metricDowelStart = ":Metric Dowel:", metricDowelEnd = ":End Metric Dowel:",
                           englishJackStart = ":English Jack:", englishJackEnd = ":End English Jack:",
                           metricJackStart = ":Metric Jack:", metricJackEnd = ":End Metric Jack:";

            string[] se;

            switch (type)
            {
                case Fast.screw:
                    se = unit == BasePart.Units.Inches ? new[] { englishScrewStart, englishScrewEnd } : new[] { metricScrewStart, metricScrewEnd };
                    return Input(AddFastenersSizeFile, se[0], se[1]);
                case Fast.dowel:
                    se = unit == BasePart.Units.Inches ? new[] { englishDowelStart, englishDowelEnd } : new[] { metricDowelStart, metricDowelEnd };
                    return Input(AddFastenersSizeFile, se[0], se[1]);
                case Fast.jigJack:
                case Fast.jigJackTsg:
                    se = unit == BasePart.Units.Inches ? new[] { englishJackStart, englishJackEnd } : new[] { metricJackStart, metricJackEnd };
                    return Input(AddFastenersSizeFile, se[0], se[1]);
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Each cycle section starts with a single number, which goes into the shared static field.
        /// Every later line becomes one CycleAdd entry.
        /// </summary>
        public static void LoadCycleAdds(out CycleAdd[] metricCycle, out CycleAdd[] englishCycle)
        {
            // Load English Values
            string[] englishValues = Input(AddFastenersSizeFile, ":ENGLISH_CYCLE_ADD:", ":END_ENGLISH_CYCLE_ADD:");

            // The first line of the section is the shared cycle value, so the array below is one
            // shorter than the section.
            CycleAdd.EnglishCycle = double.Parse(englishValues[0]);

            // Store
            englishCycle = new CycleAdd[englishValues.Length - 1];
            for (int i = 0; i < englishCycle.Length; i++)
            {
                string str = englishValues[i + 1];
                // ex: .375 .3125 .3125 .15
                // ex: d short long jack

                string[] arr = str.Split(' ');

                englishCycle[i] = new CycleAdd
                                      (
                                          double.Parse(arr[0]),
                                          arr[1], arr[2], arr[3]);
            }

            // Load Metric Values
            string[] metricValues = Input(AddFastenersSizeFile, ":METRIC_CYCLE_ADD:", ":END_METRIC_CYCLE_ADD:");

            CycleAdd.MetricCycle = double.Parse(metricValues[0]);

            // Store
            metricCycle = new CycleAdd[metricValues.Length - 1];
            for (int i = 0; i < metricCycle.Length; i++)
            {
                string str = metricValues[i + 1];
                // ex: .375 .3125 .3125 .15
                // ex: d short long jack

                string[] arr = str.Split(' ');

                metricCycle[i] = new CycleAdd
                                 (
                                 double.Parse(arr[0]),
                                 arr[1], arr[2], arr[3]);
            }
        }

        /// <summary>
        /// Each of these loads one fasteners-file section and keeps the names marked with '*'.
        /// </summary>
        public static string[] LoadShcsRefSets()
        {
            const string shcsStart = ":shcs_start:", shcsEnd = ":shcs_end:";
            string[] strings = Input(FastenersTxt, shcsStart, shcsEnd);

            return GetRefSets(strings);
        }

        public static string[] LoadDowelRefSets()
        {
            const string dowelStart = ":dowel_start:", dowelEnd = ":dowel_end:";
            string[] strings = Input(FastenersTxt, dowelStart, dowelEnd);

            return GetRefSets(strings);
        }

        public static string[] LoadJckScrewTsgRefSets()
        {
            const string jckScrewTsgStart = ":jck-screw-tsg_start:", jckScrewTsgEnd = ":jck-screw-tsg_end:";
            string[] strings = Input(FastenersTxt, jckScrewTsgStart, jckScrewTsgEnd);

            return GetRefSets(strings);
        }

        /// <summary>
        /// Keeps only rows with a '*' and returns the text before the first one. A row "BODY* x"
        /// gives "BODY".
        /// </summary>
        static string[] GetRefSets(IEnumerable<string> strings)
        {
            return strings.Where(str => str.Contains('*')).Select(str => str.Substring(0, str.IndexOf('*'))).ToArray();
        }

        /// <summary>
        /// Clears translucency on the work part's dynamic block when the work part is displayed,
        /// and on the work component otherwise.
        /// </summary>
        public static void UnSetTranslucency()
        {
            if (Snap.Globals.WorkPart.NXOpenTag == Snap.Globals.DisplayPart.NXOpenTag)
            {
                // Without a dynamic block in the displayed work part there is nothing to change.
                if (!Globals._WorkPart._HasDynamicBlock())
                    return;

                Snap.NX.Block dynamicBlock = (Snap.NX.Block)Globals._WorkPart._DynamicBlock();
                // With nothing saved, only a translucency of exactly 75 is reset to 0, and other
                // values stay as they are. With a saved value, that value is restored and the
                // saved value is cleared.
                if (_translucency == -1)
                {

                    if (dynamicBlock.Translucency == 75)
                        dynamicBlock.Translucency = 0;
                }

                else
                {
                    dynamicBlock.Translucency = _translucency;
                    _translucency = -1;
                }
            }
            else
            {
                Snap.NX.Component workComponent = Snap.NX.Component.Wrap(Session.GetSession().Parts.WorkComponent.Tag);
                if (_translucency == -1)
                {

                    if (workComponent.Translucency == 75)
                        workComponent.Translucency = 0;
                }

                else
                {
                    workComponent.Translucency = _translucency;
                    _translucency = -1;
                }
            }
        }

        /// <summary>
        /// One row of a cycle section: a diameter and three text columns. MetricCycle and
        /// EnglishCycle are static, so they hold one value per units system for all entries, and
        /// LoadCycleAdds overwrites them on every call.
        /// </summary>
        public struct CycleAdd
        {
            public static double MetricCycle;
            public static double EnglishCycle;
            public double Diameter;
            public string ShortDowel;
            public string LongDowel;
            public string JackCycle;
            public CycleAdd(double diameter, string shortDowel, string longDowel, string
            jackCycle)
            {
                Diameter = diameter;
                ShortDowel = shortDowel;
                LongDowel = longDowel;
                JackCycle = jackCycle;
            }
        }

        /// <summary>
        /// Adds the part as a component of the work part on layer 1, using the "BODY_EDGE"
        /// reference set and the part's leaf name as the component name.
        /// </summary>
        public static Component AddFastener(Part part, Snap.Position position, Snap.Orientation orientation)
        {
            Component returnComponent;

            PartLoadStatus partLoadStatus;

            returnComponent = Globals._WorkPart.ComponentAssembly.AddComponent(part, "BODY_EDGE", part.Leaf, position, orientation, 1, out partLoadStatus);

            // The using block disposes the load status after the component reference is taken. The
            // load status is not checked.
            using (partLoadStatus)
            {
                return returnComponent;               
            }
        }

        /// <summary>
        /// Every access reads the size file again, so the result reflects the file at the time of
        /// the call.
        /// </summary>
        public static string[] GetMetricShcs
        {
            get
            {
                const string metricScrewStart = ":Metric Screw:", metricScrewEnd = ":End Metric Screw:";
                string[] input = Input(AddFastenersSizeFile, metricScrewStart, metricScrewEnd);

                return input;
            }
        }
        public static string[] GetEnglishShcs
        {
            get
            {
                const string englishScrewStart = ":English Screw:", englishScrewEnd = ":End English Screw:";
                string[] input = Input(AddFastenersSizeFile, englishScrewStart, englishScrewEnd);

                return input;
            }
        }
        /// <summary>
        /// Returns the first column of each metric screw row.
        /// </summary>
        public static string[] GetMetricShcsDiameters
        {
            get
            {
                var list = new List<string>();

                foreach (var str in GetMetricShcs)
                {
                    int index = str.IndexOf(" ");

                    // Every row must contain a space, because a row without one makes Substring
                    // throw. As in the English form, any "*" preference mark is removed.
                    string diameter = str.Substring(0, index);
                    list.Add(diameter.Replace("*", ""));
                }

                return list.ToArray();
            }
        }

        public static string[] GetEnglishShcsDiameters
        {
            get
            {
                var list = new List<string>();

                foreach (var str in GetEnglishShcs)
                {
                    int index = str.IndexOf(" ");

                    // The diameter is the text before the first space, with any preference star
                    // removed.
                    string diameter = str.Substring(0, index);
                    list.Add(diameter.Replace("*", ""));
                }

                return list.ToArray();
            }
        }

        /// <summary>
        /// The match is exact, so the diameter must be written just as it is in the file's first
        /// column.
        /// </summary>
        public static bool IsValidMetricDiameter(string diameter)
        {
            var validDiameters = GetMetricShcsDiameters;

            return validDiameters.Contains(diameter);
        }

        public static bool IsValidEnglishDiameter(string diameter)
        {
            var validDiameters = GetEnglishShcsDiameters;

            return validDiameters.Contains(diameter);
        }

        /// <summary>
        /// Building blocks for the size-file markers that GetDelimeters assembles. Metric is also
        /// used to detect the metric folder in ConstructFilePath.
        /// </summary>
        const string Metric = "Metric", English = "English";
        const string Screw = "Screw", Dowel = "Dowel", Jack = "Jack";

        const string EnglishScrewEnd = ":End English Screw:";
        const string MetricScrewStart = ":Metric Screw:", MetricScrewEnd = ":End Metric Screw:";

        const string EnglishDowelStart = ":English Dowel:", EnglishDowelEnd = ":End English Dowel:";
        const string MetricDowelStart = ":Metric Dowel:", MetricDowelEnd = ":End Metric Dowel:";

        const string EnglishJackStart = ":English Jack:", EnglishJackEnd = ":End English Jack:";
        const string MetricJackStart = ":Metric Jack:", MetricJackEnd = ":End Metric Jack:";

        const string ShcsStart = ":shcs_start:";
        const string DowelStart = ":dowel_start:", DowelEnd = ":dowel_end:";
        const string JckScrewTsgStart = ":jck-screw-tsg_start:", JckScrewTsgEnd = ":jck-screw-tsg_end:";
        const string JckScrewStart = ":jck-screw_start:", JckScrewEnd = ":jck-screw_end:";

        /// <summary>
        /// Millimeters maps to "Metric", and every other unit maps to "English".
        /// </summary>
        private static string GetDelimeters(BasePart.Units unit)
        {
            return unit == BasePart.Units.Millimeters ? Metric : English;
        }

        private static string GetDelimeters(Fast fastenerType)
        {
            switch (fastenerType)
            {
                case Fast.screw:
                    return Screw;
                case Fast.dowel:
                    return Dowel;
                case Fast.jigJack:
                case Fast.jigJackTsg:
                    return Jack;
                default: throw new ArgumentException("Invalid Exception in TalvaZa.UF.UFuncs.AddFasteners.GetDelimeters");
            }
        }

        /// <summary>
        /// Builds section markers from the units and kind. A dowel in inches gives ":English
        /// Dowel:" and ":End English Dowel:", the same strings LoadFastenerSizes uses.
        /// </summary>
        private static void GetDelimeters(Fast fastenerType, out string start, out string end, BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string type = GetDelimeters(fastenerType);
            string unitString = GetDelimeters(unit);
           
            start = ":" + unitString + " " + type + ":";
            end = ":End " + unitString + " " + type + ":";

        }

        /// <summary>
        /// Checks whether any screw row for the units begins with this diameter.
        /// </summary>
        public static bool IsValidDiameter(string diameter, BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string[] validDiameters = GetShcs(unit);

            foreach (var vd in validDiameters)
            {
                // The row's diameter, without its "*" mark, must be the whole argument, so "1" does
                // not match a row starting with "10". Any "*" in the argument is not removed.
                if (vd.Replace("*", "").StartsWith(diameter + " "))
                return true;
            }

            return false;
        }

        /// <summary>
        /// Preferred rows mark the diameter with a star straight after it. With "8" passed, a row
        /// starting "8*" counts and a row starting "8 " does not.
        /// </summary>
        public static bool IsPreferredDiameter(string diameter, BasePart.Units unit = BasePart.Units.Millimeters)
        {
            diameter = diameter.Replace("*", "");

            bool any = GetShcs(unit).AsEnumerable().Any(s => s.StartsWith(diameter + "*"));
            return any;
        }

        private static string[] GetShcs(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string start;
            string end;
            GetDelimeters(Fast.screw, out start, out end, unit);

            return ReadFastenerFile(start, end);
        }

        /// <summary>
        /// Returns the first column of each screw row without stars. With preferred set, it keeps
        /// only rows that contain a '*' anywhere.
        /// </summary>
        public static string[] GetShcsDiameters(BasePart.Units unit = BasePart.Units.Millimeters, bool preferred = false)
        {
            string[] shcsValues = GetShcs(unit);

            var diameters = new List<string>();

            foreach (string s in shcsValues)
            {
                string index = s.Substring(0, s.IndexOf(" "));

                if (preferred)
                {
                    if (s.Contains("*"))
                    {
                        diameters.Add(index.Replace("*", ""));
                    }
                }
                else diameters.Add(index.Replace("*", ""));
            }
            return diameters.ToArray();
        }

        /// <summary>
        /// Checks the diameter against the valid or the preferred list, and throws
        /// InvalidOperationException when it is not found.
        /// </summary>
        public static string[] GetShcsLengths(string diameter, BasePart.Units unit = BasePart.Units.Millimeters, bool preferred = false)
        {
            if (preferred)
            {
                if (!IsPreferredDiameter(diameter, unit)) throw new InvalidOperationException();
            }
            else
            {
                if (!IsValidDiameter(diameter, unit)) throw new InvalidOperationException();
            }

            // The match is made on the star-stripped row, but the lengths come from the raw row.
            // Any star on a length token is kept.
            string row = GetShcs(unit).First(s => s.Replace("*", "").StartsWith(diameter + " "));
            
            // The text after the first space is split with empty entries dropped, so extra spaces
            // between lengths are ignored. The row "6* 10 12 16" gives "10", "12" and "16".
            return row.Substring(row.IndexOf(' ') + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        }

        public static string[] GetDowels(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string start;
            string end;
            GetDelimeters(Fast.dowel, out start, out end, unit);

            return ReadFastenerFile(start, end);
        }

        /// <summary>
        /// Filters the shared jack section down to rows that name the "tsg" variant.
        /// </summary>
        public static string[] GetJigJacks(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string[] arrayOfJigAndJack = GetJigsAndJacks(unit);

            IEnumerable<string> jigJackTsg = arrayOfJigAndJack.Where(s => IsJigJackTsg(s));
            return jigJackTsg.ToArray();
        }

        /// <summary>
        /// Keeps rows of the jack section that name a jack screw without "tsg".
        /// </summary>
        public static string[] GetJackScrews(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string[] arrayOfJigAndJack = GetJigsAndJacks(unit);

            IEnumerable<string> jigJackTsg = arrayOfJigAndJack.Where(s => IsJigJack(s));
            return jigJackTsg.ToArray();
        }

        /// <summary>
        /// Both jack kinds map to the "Jack" markers, so this reads the one shared jack section for
        /// the units.
        /// </summary>
        public static string[] GetJigsAndJacks(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string start;
            string end;
            GetDelimeters(Fast.jigJackTsg, out start, out end, unit);

            return ReadFastenerFile(start, end);
        }
    }
}
