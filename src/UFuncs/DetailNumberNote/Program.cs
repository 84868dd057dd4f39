/*
 * Etches a detail number note into a chosen part for each die component, then gathers the notes
 * and layer-1 bodies into that part's ETCH reference set. Execute1 asks for two selections: only
 * the first component of the first list is used, as the part that receives the notes, and the
 * second list gives the die components. A component is handled when its part units match the
 * display part and its work part gives a non-null _DynamicBlockOrNull. For each such component,
 * the loop makes the chosen part the work component and writes the last three characters of the
 * component's name as a note on the work layer. It then displays the chosen part to find or create
 * ETCH, and finally displays the die assembly again. Layer 231 links the steps: notes are created
 * on it, and only notes on it are collected. Any exception ends the whole run and is printed, and
 * display is un-suppressed in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

using TalvaZa;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using Globals = TalvaZa.Globals;
using Part = NXOpen.Part;

namespace TalvaZa.UFuncs.DetailNumberNote
{
    /// <summary>
    /// The constructor hooks the UFunc's ExecuteUFunc event to the static Execute1, and
    /// StaticInstance holds the instance built when the type is initialized.
    /// </summary>
    [UFunc("DetailNumberNote")]
    [RevisionLog("DetailPart number Note")]
    [RevisionEntry("1.0", "2017", "06", "05")]
    [Revision("1.0.1", "Revision Log Created for NX 11.")]
    [RevisionEntry("1.1", "2017", "08", "22")]
    [Revision("1.1.1", "Signed so it will run outside of WELVANIX.")]
    [RevisionEntry("10", "2021", "02", "17")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFunc
    {
        public Program() : base()
        {
            // The event arguments are ignored, and every raise runs the full selection and etch
            // pass.
            ExecuteUFunc += (sender, args) => Execute1();
        }

        [UFuncEntry()]
        public static void Execute1()
        {
            // The invisible undo mark is set once before any change, so the visible marks made
            // later for the reference set edits come after it.
            Globals.TheSession.SetUndoMark(Session.MarkVisibility.Invisible, "Etch DetailPart Number");
            using (new Utilities.DisplayReset())
            {
                try
                {
                    // An empty first selection makes extractedComponents[0] throw when a component
                    // reaches the note step, and the catch below prints it.
                    List<Component> extractedComponents = Ui.Selection.SelectComponents().ToList();

                    Component[] dieComps = Ui.Selection.SelectComponents();
                    // The WCS origin and orientation are saved before the loop so each pass can
                    // put them back after the note position is read.
                    Point3d dieOrigin = Globals._DisplayPart.WCS.CoordinateSystem.Origin;
                    Matrix3x3 dieOrientation = Globals._DisplayPart.WCS.CoordinateSystem.Orientation.Element;
                    NXOpen.BasePart.Units displayPartUnits = Globals._DisplayPart.PartUnits;
                    // diePart keeps the die assembly so the end of each pass can display it again
                    // after the chosen part has been displayed.
                    Part diePart = Globals._DisplayPart;
                    // Graphics stay suppressed for the run, are suppressed again after each note,
                    // and the finally block calls UnSuppressDisplay whatever happens.
                    Globals.TheUFSession.Disp.SetDisplay(UFConstants.UF_DISP_SUPPRESS_DISPLAY);

                    // The work layer is set to 231 at the top of each pass because the end of a
                    // pass sets it back to 1, and the note lands on the work layer.
                    foreach (var comp in dieComps)
                    {
                        //Put Note On Work Layer 

                        Globals._DisplayPart.Layers.WorkLayer =
                            231;
                        var prototypePart = ((BasePart) comp.Prototype);
                        NXOpen.BasePart.Units comp_PartUnits = prototypePart.PartUnits;


                        // Components whose part units differ from the display part's, such as a
                        // millimetre part under an inch assembly, are skipped without a note.
                        if (displayPartUnits != comp_PartUnits)
                            continue;

                        // Making comp the work component makes its part the work part, which
                        // _DynamicBlockOrNull is then asked about.
                        Globals._WorkComponentOrNull = comp;

                        var referenceBoxOrNull = Globals._WorkPart._DynamicBlockOrNull();
                        // A null result skips the component. Otherwise, the note position is read
                        // from the display part's WCS origin before the WCS is put back to the
                        // saved die origin and orientation.
                        if (referenceBoxOrNull != null)
                        {
                            //Origin 
                            Point3d point3d = new Point3d
                            {
                                X = Globals._DisplayPart.WCS.Origin.X,
                                Y = Globals._DisplayPart.WCS.Origin.Y,
                                Z = Globals._DisplayPart.WCS.Origin.Z
                            };

                            ((BasePart) Globals._DisplayPart).WCS.SetOriginAndMatrix(dieOrigin, dieOrientation);


                            // Setting the first extracted component as work component makes its
                            // part the work part, so the lettering preferences and CreateNote
                            // below act on that part.
                            Globals.TheSession.Parts.SetWorkComponent(extractedComponents[0],
                                out var partLoadStatus);
                            //SET THE NOTE GENERAL PROPERTIES 
                            partLoadStatus.Dispose();



                            // Preferences come from the work part, are changed to the lettering
                            // below and passed to CreateNote, and both preference objects are
                            // disposed once the note exists.
                            NXOpen.Annotations.LetteringPreferences letteringPreferences =
                                ((BasePart) Globals._WorkPart).Annotations.Preferences.GetLetteringPreferences();
                            NXOpen.Annotations.UserSymbolPreferences userSymbolPreferences =
                                ((BasePart) Globals._WorkPart).Annotations.NewUserSymbolPreferences(
                                    NXOpen.Annotations.UserSymbolPreferences.SizeType
                                        .ScaleAspectRatio, 1d, 1d);


                            // These values only reach the part through SetGeneralText; building
                            // the Lettering object alone changes nothing.
                            NXOpen.Annotations.Lettering lettering = new NXOpen.Annotations.Lettering
                            {
                                Size = 0.375,
                                CharacterSpaceFactor = 0.9,
                                AspectRatio = 0.65,
                                LineSpaceFactor = 1d,
                                Cfw =
                                {
                                    Color = 7,
                                    Font = 1,
                                    Width = NXOpen.Annotations.LineWidth.One
                                },
                                Italic = false
                            };


                            letteringPreferences.SetGeneralText(lettering);

                            // The note text is the last three characters of the display name, so
                            // "DIE-045" gives "045". A name shorter than three characters makes
                            // Substring throw and ends the run through the catch.
                            string[] detail_num1 = {comp.DisplayName.Substring(comp.DisplayName.Length - 3, 3)};

                            // Creating A Desired Note On That Point : 
                            ((BasePart) Globals._WorkPart).Annotations.CreateNote(detail_num1, point3d,
                                NXOpen.AxisOrientation.Horizontal, letteringPreferences, userSymbolPreferences);

                            letteringPreferences.Dispose();
                            userSymbolPreferences.Dispose();


                            Globals.TheUFSession.Disp.SetDisplay(UFConstants.UF_DISP_SUPPRESS_DISPLAY);

                            //Reset to A previous Part from Which Note Was ExtractedComponent

                            var partPrototype = ((NXOpen.Part) extractedComponents[0].Prototype);

                            // Displaying the extracted part also makes it the work part, so the
                            // reference set search and edits below run in the part that holds the
                            // new note.
                            Globals.TheSession.Parts.SetDisplay(partPrototype,
                                false, false, out var panels3);
                            panels3.Dispose();

                            // activeElement ends up holding the ETCH set's tag when one exists,
                            // and updateTskF records whether it was found.
                            Tag activeElement = default;
                            Tag ruleItem = default;

                            List<Tag> tagObject = new List<Tag>();
                            bool updateTskF = false;

                            // CycleObjsInPart starts from Tag.Null and returns the reference set
                            // after the tag passed in, or Tag.Null when none is left, so every
                            // reference set of the work part is listed once.
                            do
                            {
                                Globals.TheUFSession.Obj.CycleObjsInPart(Globals._WorkPart.Tag,
                                    UFConstants.UF_reference_set_type,
                                    ref ruleItem);
                                if (ruleItem == Tag.Null)
                                    break;
                                tagObject.Add(ruleItem);
                            } while (ruleItem != 0);


                            // The first set named exactly ETCH, case included, is taken and the
                            // search stops there.
                            foreach (var arc in tagObject)
                            {
                                Globals.TheUFSession.Obj.AskName(arc,
                                    out var outName);
                                if (outName != "ETCH")
                                {
                                }
                                else
                                {
                                    updateTskF = true;
                                    activeElement = arc;
                                    break;
                                }
                            }


                            // With no ETCH set, a new one is created, emptied and filled.
                            // Otherwise the found set gets the same kind of objects added. Each
                            // change has its own visible undo mark followed by DoUpdate on that
                            // mark.
                            if (!updateTskF) //CreateOrNull New Ref Set, Edit Objects In Ref Set 
                            {
                                //Mark 2 
                                NXOpen.Session.UndoMarkId markId2 =
                                    Globals.TheSession.SetUndoMark(Session.MarkVisibility.Visible,
                                        "CreateOrNull New Reference Set");
                                ReferenceSet refSetComp = Globals._WorkPart.CreateReferenceSet();
                                // Automatic adding is off, so components added to the part later
                                // do not join ETCH by themselves.
                                refSetComp.SetAddComponentsAutomatically(false, false);
                                refSetComp.SetName("ETCH");

                                Globals.TheSession.UpdateManager.DoUpdate(markId2);

                                NXOpen.Session.UndoMarkId markId3 =
                                    Globals.TheSession.SetUndoMark(Session.MarkVisibility.Visible,
                                        "Remove Components");

                                // Any members the new set starts with are removed, and an empty
                                // member list skips the call.
                                var objectList = refSetComp.AskMembersInReferenceSet();
                                if (objectList.Length > 0)
                                    refSetComp.RemoveObjectsFromReferenceSet(objectList);

                                Globals.TheSession.UpdateManager.DoUpdate(markId3);


                                //Mark 4 

                                List<NXObject> ListOfRefObj =
                                    Globals._WorkPart.Bodies.Cast<Body>()
                                        .Where(body => body.Layer == 1).Cast<NXObject>()
                                        .ToList();
                                // ETCH gets every body on layer 1 plus every note on layer 231,
                                // the layer the notes were made on; Contains keeps a note from
                                // being listed twice.
                                foreach (NXOpen.Annotations.Note etchNote in Globals._WorkPart.Notes)
                                {
                                    if (etchNote.Layer != 231)
                                        continue;

                                    if (!ListOfRefObj.Contains(etchNote))
                                        ListOfRefObj.Add(etchNote);
                                }

                                NXOpen.Session.UndoMarkId markId4 =
                                    Globals.TheSession.SetUndoMark(Session.MarkVisibility.Visible,
                                        "Edit Objects of Reference Set");
                                refSetComp.AddObjectsToReferenceSet(ListOfRefObj.ToArray());
                                Globals.TheSession.UpdateManager.DoUpdate(markId4);
                            }
                            else
                            {
                                ReferenceSet referenceSetRef =
                                    (ReferenceSet) NXOpen.Utilities.NXObjectManager.Get(activeElement);
                                // For an existing set the same layer-1 bodies and layer-231 notes
                                // are gathered, including notes made on earlier passes.
                                List<NXObject> ListOfRefObj =
                                    Globals._WorkPart.Bodies.Cast<Body>()
                                        .Where(body => body.Layer == 1).Cast<NXObject>()
                                        .ToList();
                                ListOfRefObj.AddRange(Globals._WorkPart.Notes
                                    .Cast<NXOpen.Annotations.Note>()
                                    .Where(etchNote => etchNote.Layer == 231).Cast<NXObject>());

                                NXOpen.Session.UndoMarkId markId5 =
                                    Globals.TheSession.SetUndoMark(Session.MarkVisibility.Visible,
                                        "Edit Objects of Reference Set");
                                referenceSetRef.AddObjectsToReferenceSet(ListOfRefObj.ToArray());
                                Globals.TheSession.UpdateManager.DoUpdate(markId5);
                            }

                            // The die assembly is displayed again, so the next detail is found in it.
                            Globals._DisplayPart = diePart;
                            // The work layer goes back to 1 before the next component, and the
                            // next pass sets 231 again.
                            Globals._DisplayPart.Layers.WorkLayer = 1;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Printing is the only handling, so the loop does not go on past a failing
                    // component.
                    exc._PrintException();
                }
                finally
                {
                    Globals.UnSuppressDisplay();
                }
            }
        }

        [Singleton]
        public static Program StaticInstance { get; } = new Program();
    }
}
