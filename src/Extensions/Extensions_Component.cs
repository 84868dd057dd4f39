using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TalvaZa.Equality;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.Positioning;
using NXOpen.UF;
using Snap;
using Geom = Snap.Geom;

namespace TalvaZa.Extensions
{
  /// <summary>
  /// Extension methods on NX assembly components; most helpers either throw or skip when the
  /// component is suppressed or its prototype is not loaded.
  /// </summary>
  public static class Extensions_Component
  {
    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function checks if a given component is an extended fastener
    /// @Inputs: NXOpen.Assemblies.Component component
    /// @Output: bool result
    /// </summary>
    public static bool _IsExtendedFastener(this NXOpen.Assemblies.Component component)
    {
      // Matching is a plain substring test on the lower-cased display name, so any name that
      // merely contains one of these keywords counts, e.g. "xdwl-part" is treated as an extended
      // fastener.
      string[] extendedFastenerKeywords = {"shcs", "dwl", "lhcs", "jck", "sss", "bhcs", "fhcs"};
      foreach (string extendedFastenerKeyword in extendedFastenerKeywords)
        if (component.DisplayName.ToLower().Contains(extendedFastenerKeyword.ToLower()))
          return true;
      return false;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns position of a NX Component in the 
    ///           current work part.
    /// @Inputs: Component component - NX object for which to find its position.
    /// @Output: Position - return value representing position of NX Component.
    /// </summary>
    public static Position _Origin(this Component component)
    {
      Point3d position;
      Matrix3x3 matrix;
      // The position comes back in the coordinates of the part that owns the component; the matrix
      // is discarded here.
      component.GetPosition(out position, out matrix);
      return position;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns a Boolean value indicating if a given component is an
    ///           immediate child of its parent.
    /// @Inputs: NXOpen.Assemblies.Component component
    /// @Output: bool _IsImmediateChild
    /// </summary>
    public static bool _IsImmediateChild(this Component component)
    {
      // Only the root component's direct children are checked, so a component nested deeper in the
      // owning part's assembly returns false even when it is the immediate child of some other
      // component.
      return component._OwningPart().ComponentAssembly.RootComponent
        .GetChildren().Any(child => child.Tag == component.Tag);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns Orientation of NX component in the current work part.
    /// @Inputs: Component component - NX object for which to find the orientation.
    /// @Output: Orientation - orientation of NX object
    /// </summary>
    public static Orientation _Orientation(this Component component)
    {
      Point3d position;
      Matrix3x3 matrix;
      // The origin is discarded here; only the rotation matrix is returned.
      component.GetPosition(out position, out matrix);
      return matrix;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns all descendants (sub-components) that the given 
    ///           Component contains
    /// @Inputs: Component component - NX object to get its descendants
    /// @Output: IList<Component> - list of Components
    /// </summary>
    public static IEnumerable<Component> _DescendantsAll(this Component component)
    {
      // Unlike the _Descendants overloads, this goes through SNAP and applies no suppression or
      // load filtering.
      return Snap.NX.Component.Wrap(component.Tag).Descendants
        .Select(descendant => descendant.NXOpenComponent);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns true if given component is loaded (if it has loaded 
    ///           prototype or part), false otherwise. 
    /// @Inputs: Component component - NX object to check if it is loaded
    /// @Output: bool - Boolean value indicating if given Component is loaded
    /// </summary>
    public static bool _IsLoaded(this Component component)
    {
      if (component == null) throw new ArgumentNullException(nameof(component));

      // An unloaded or partially resolved prototype is not a Part, so this cast test is what
      // decides "loaded".
      return component.Prototype is Part;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns true if given component is suppressed, false otherwise 
    /// @Inputs: component
    /// @Output: bool - True if suppressed.
    /// Note   : From UF documentation: 
    ///          Boolean suppress: TRUE if the specified component is now suppressed 
    ///          or later 
    ///          Boolean embossed: TRUE if the specified component is now suppressed 
    ///          by its parent 
    /// </summary>
    public static bool _Suppressed(this Component component)
    {
      if (component == null) throw new ArgumentNullException(nameof(component));

      // Suppression is read through UF rather than IsSuppressed so that a component suppressed by
      // its parent also counts.
      Globals.TheUFSession.Assem.AskPartOccSuppressState(component.Tag, 
        out var suppressed, out var embossed);
      // Either flag makes the component count as suppressed.
      return suppressed || embossed;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return any potential op OR NULL given by a 
    ///           NX component.
    /// @Inputs: component
    /// @Output: string OR NULL
    /// </summary>
    public static string _DetailOpOrNull(this Component component) => 
      component.DisplayName._DetailOpOrNull();

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return any potential job number OR NULL given by 
    ///           a NX component.
    /// @Inputs: component
    /// @Output: string OR NULL
    /// </summary>
    public static string _DetailJobNumberOrNull(this Component component) => 
      component.DisplayName._DetailJobNumberOrNull();

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return any potential part name OR NULL given by 
    ///           a NX component.
    /// @Inputs: component
    /// @Output: string OR NULL
    /// </summary>
    public static string _DetailNameOrNull(this Component component) => 
      component.DisplayName._DetailNameOrNull();

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return any potential part number OR NULL
    ///           given by a NX component. 
    /// @Inputs: component
    /// @Output: string OR NULL
    /// </summary>
    public static string _DetailNumberOrNull(this Component component) =>
      component.DisplayName._DetailNumberOrNull();

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return the op from a NX Component defined 
    ///           as a string. OR crash if OP does not exist.
    /// @Inputs: Component component
    /// @Output: string
    /// </summary>
    public static string _DetailOp(this Component component) => 
      component._DetailOpOrNull() ?? throw new ArgumentException(
        $"Component \"{component}\" did not have an op number.", nameof(component));

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return the job number from a NX Component
    ///           defined as string. OR crash if job number does not exist.
    /// @Inputs: Component component
    /// @Output: string
    /// </summary>
    public static string _DetailJobNumber(this Component component) =>
      component._DetailJobNumberOrNull() ?? throw new ArgumentException(
        $"Component \"{component}\" did not have a job number.", nameof(component));

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return the detail name from a NX Component
    ///           defined as a string. OR crash if detail number does not 
    ///           exist.
    /// @Inputs: Component component
    /// @Output: string
    /// </summary>
    public static string _DetailName(this Component component) =>
      component._DetailNameOrNull() ?? throw new ArgumentException(
        $"Component \"{component}\" did not have a detail name.", nameof(component));

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will return the detail number from a NX Component 
    ///           defined as a string. OR crash if the detail number does not exist.
    /// @Inputs: Component component
    /// @Output: string
    /// </summary>
    public static string _DetailNumber(this Component component) => 
      component._DetailNumberOrNull() ?? throw new ArgumentException(
        $"Component \"{component}\" did not have a detail number.", nameof(component));

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the given component and its descendants, optionally
    ///           including the root, suppressed components and unloaded components.
    /// @Inputs: Component rootComponent, bool includeRoot, bool includeSuppressed,
    ///          bool includeUnloaded
    /// @Output: IEnumerable<Component>
    /// </summary>
    public static IEnumerable<Component> _Descendants(this Component rootComponent, bool includeRoot,
      bool includeSuppressed, bool includeUnloaded)
    {
      // The root is yielded before any filtering, so a suppressed or unloaded root is still
      // returned when includeRoot is true.
      if (includeRoot) yield return rootComponent;

      foreach (var child in rootComponent.GetChildren())
      {
        // A skipped child prunes its whole subtree, because its descendants are never visited.
        if (child.IsSuppressed && !includeSuppressed) continue;
        if (!child._IsLoaded() && !includeUnloaded) continue;

        // Recursion always passes includeRoot as true so every accepted child appears in the
        // output before its own descendants (pre-order).
        foreach (var descendant in child._Descendants(true, includeSuppressed, includeUnloaded))
          yield return descendant;
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the given component and its loaded, unsuppressed descendants.
    /// @Inputs: Component rootComponent
    /// @Output: IEnumerable<Component>
    /// </summary>
    public static IEnumerable<Component> _Descendants(this Component rootComponent) =>
      rootComponent._Descendants(true, false, false);

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the distinct loaded parts of the given component
    ///           and all of its descendants.
    /// @Inputs: Component component
    /// @Output: IEnumerable<Part>
    /// </summary>
    public static IEnumerable<Part> _DescendantParts(this Component component)
    {
      ISet<Part> parts = new HashSet<Part>();
      // All suppressed and unloaded descendants are walked, but only the ones with a loaded Part
      // prototype contribute.
      foreach (var descendant in component._Descendants(true, true, true))
        if (descendant.Prototype is Part part)
          parts.Add(part);
      return parts;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the assembly path of the given component as a string.
    /// @Inputs: Component component
    /// @Output: string
    /// </summary>
    public static string _AssemblyPathString(this Component component)
    {
      // The path runs from the component up to the root, and every name is followed by ", ", so a
      // single root gives "{ root, }".
      return component._AssemblyPath()
        .Aggregate("{ ", (str, cmp) => str + cmp.DisplayName + ", ") + "}";
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the given component followed by each of its parents
    ///           up to the root component.
    /// @Inputs: Component component
    /// @Output: IEnumerable<Component>
    /// </summary>
    public static IEnumerable<Component> _AssemblyPath(this Component component)
    {
      // The given component is always yielded first, even when it is itself the root with no
      // parent.
      do
      {
        yield return component;
        component = component.Parent;
      } while (component != null);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the depth of the given component in its assembly.
    /// @Inputs: Component component
    /// @Output: int
    /// </summary>
    public static int _Depth(this Component component)
    {
      return Snap.NX.Component.Wrap(component.Tag).Depth;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns true if the given component has an instance attribute
    ///           with the given title.
    /// @Inputs: Component component, string attributeTitle
    /// @Output: bool
    /// </summary>
    public static bool _HasInstanceAttribute(this Component component, string attributeTitle)
    {
      return _GetInstanceAttributeImpl(component, attributeTitle) != null;
    }

    /// <summary>
    /// Helper function to Extensions_Component class.
    /// @Purpose: This function returns the value of the instance attribute with the given
    ///           title OR NULL.
    /// </summary>
    private static string _GetInstanceAttributeImpl(Component component, string attributeTitle)
    {
      // Titles are matched ignoring case, and the first match wins when several attributes share a
      // title.
      return component.GetInstanceUserAttributes()
        .Where(attribute => string.Equals(attribute.Title, attributeTitle, 
          StringComparison.CurrentCultureIgnoreCase))
        .Select(attribute => attribute.StringValue)
        .FirstOrDefault();
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the value of the instance attribute with the given
    ///           title. OR crash if the attribute does not exist.
    /// @Inputs: Component component, string attributeTitle
    /// @Output: string
    /// </summary>
    public static string _GetInstanceAttribute(this Component component, string attributeTitle)
    {
      // A missing attribute and an attribute whose string value is null look the same here, and
      // both throw.
      return _GetInstanceAttributeImpl(component, attributeTitle) ?? throw new InvalidOperationException(
        $"NXObject of type \"{component.GetType()}\" with Tag \"{component.Tag}\" does not have " +
        $"an attribute with title \"{attributeTitle}\".");
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function sets a string instance attribute on the given component.
    /// @Inputs: Component component, string attributeTitle, string attributeValue
    /// @Output: NONE
    /// </summary>
    public static void _SetInstanceAttribute(this Component component, string attributeTitle, 
      string attributeValue)
    {
      // The index -1 and the deferred update are passed straight to NX; the attribute is not
      // committed until an update runs.
      component.SetInstanceUserAttribute(attributeTitle, -1, attributeValue, NXOpen.Update.Option.Later);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function deletes the string instance attribute with the given title.
    /// @Inputs: Component component, string attributeTitle
    /// @Output: NONE
    /// </summary>
    public static void _DeleteInstanceAttribute(this Component component, string attributeTitle)
    {
      // The existence check uses the case-insensitive title match, while the delete call is given
      // the title exactly as passed in.
      if (!component._HasInstanceAttribute(attributeTitle)) throw new InvalidOperationException(
        "Cannot delete an attribute with title \"" + attributeTitle + "\" when t does not exist.");

      component.DeleteInstanceUserAttribute(NXObject.AttributeType.String, attributeTitle, true,
        NXOpen.Update.Option.Later);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the unsuppressed, loaded children of the given component.
    /// @Inputs: Component component
    /// @Output: Component[]
    /// </summary>
    public static Component[] _Children(this Component component)
    {
      // This filter is the same as _Descendants with both include flags false, but limited to one
      // level.
      return component.GetChildren()
        .Where(comp => !comp.IsSuppressed)
        .Where(comp => comp._Loaded())
        .ToArray();
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the linked bodies in the owning part of the given
    ///           component that were linked from it at its current position.
    /// @Inputs: Component component
    /// @Output: IEnumerable<ExtractFace>
    /// </summary>
    public static IEnumerable<ExtractFace> _FindLinkedBodies(this Component component)
    {
      // A suppressed or unloaded component has no usable members or origin to compare against, so
      // the search is refused.
      if (component._Suppressed()) throw new Exception();
      if (!component._Loaded()) throw new Exception();

      var owningPart = component._OwningPart();
      foreach (ExtractFace linkedBody in owningPart._LinkedBodies())
      {
        var linkedBodyOrigin = linkedBody._Origin();
        // Linked bodies are matched to the component by its source part leaf name and by origin,
        // not by any stored reference. Two instances of the same part at the same origin would
        // both match.
        if (linkedBody._SourcePartLeaf() != component.DisplayName) continue;
        // Positions are compared with EqualityPos rather than exact equality, so small floating
        // differences still count as the same place.
        if (!new EqualityPos().Equals(linkedBodyOrigin, component._Origin())) continue;
        yield return linkedBody;
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the single solid body member of the given component OR NULL.
    /// @Inputs: Component component
    /// @Output: Body OR NULL
    /// </summary>
    public static Body _SolidBodyOrNull(this Component component)
    {
      return component._Members().OfType<Body>().SingleOrDefault(body => body.IsSolidBody);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function sets the reference set of the given component.
    /// @Inputs: Component component, string referenceSetTitle
    /// @Output: NONE
    /// </summary>
    public static void _ReferenceSet(this Component component, string referenceSetTitle)
    {
      if (!(component.Prototype is Part prototypePart)) throw new ArgumentException(
        "The given component \"" + component.DisplayName + "\" is not loaded.");

      switch (referenceSetTitle)
      {
        case "Entire Part":
        case "Empty":
          break;

        default:
          if (prototypePart._FindReferenceSetOrNull(referenceSetTitle) == null)
            throw new InvalidOperationException("Cannot set component \"" + component.DisplayName +
                                                "\" to the reference set \"" + referenceSetTitle + "\".");
          break;
      }

      component.DirectOwner.ReplaceReferenceSet(component, referenceSetTitle);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns true if the given component is loaded.
    /// @Inputs: Component component
    /// @Output: bool
    /// </summary>
    public static bool _Loaded(this Component component)
    {
      if (component == null) throw new ArgumentNullException(nameof(component));

      return component.Prototype is Part;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the solid bodies that are members of the given component.
    /// @Inputs: Component component
    /// @Output: IEnumerable<Body>
    /// </summary>
    public static IEnumerable<Body> _MemberSolidBodies(this Component component) =>
      component._Members().OfType<Body>().Where(body => body.IsSolidBody);

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the member objects of the given component.
    /// @Inputs: Component component
    /// @Output: IEnumerable<NXObject>
    /// </summary>
    public static IEnumerable<NXObject> _Members(this Component component)
    {
      return Snap.NX.Component.Wrap(component.Tag).Members
        .Select(nxobject => (NXObject) nxobject.NXOpenTaggedObject);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will wave-out a component's body geometry.
    ///           The component's solid body geometry will be deleted.
    ///           Note that the component will still remain.
    /// </summary>
    public static void _WaveOut(this Component component)
    {
      // Find the linked body.
      var linkedBodies = component._FindLinkedBodies().ToArray();
      // Deletion goes ahead only when exactly one linked body matches; with none or with several,
      // a message is written and nothing is changed.
      switch (linkedBodies.Length)
      {
        case 0:
          InfoWindow.WriteLine($"Component ({component.DisplayName}/{component.Tag}) could not be waved out. " +
                               $"No apparent linked body attached to it.");
          return;

        case 1:
          break;

        default:
          InfoWindow.WriteLine($"Component ({component.DisplayName}/{component.Tag}) could not be waved out. " +
                               $"More than one apparent linked body attached to it.");
          return;
      }

      // Delete the linked body.
      try
      {
        Snap.NX.NXObject.Delete(linkedBodies[0]);
      }
      catch (Exception e)
      {
        // A failed delete is reported and swallowed, so callers get no exception.
        e._PrintException($"Occured trying to wave out component ({component.DisplayName}/{component.Tag})");
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will change the refset of the given fastener
    /// @Inputs: NXOpen.Assemblies.Component fastenerComponent,
    ///          string referenceSetTitle
    /// @Output: NONE
    /// </summary>
    public static void _ChangeFastenerRefSet(this Component fastenerComponent, 
      string referenceSetTitle)
    {
      if (fastenerComponent._Suppressed()) throw new Exception();
      if (!fastenerComponent._Loaded()) throw new Exception();
      // The mark is taken before the attribute is written, so the rollback on the ambiguous case
      // below also undoes that attribute change.
      var undoMark = Snap.Globals.SetUndoMark(Snap.Globals.MarkVisibility.Visible, "Change Refset");
      {
        // Set the 'subtract' operation on the fastener.
        fastenerComponent._SetInstanceAttribute("subtract", referenceSetTitle);

        // Find the any existing linked body if there is one.
        var linkedBodies = fastenerComponent._FindLinkedBodies().ToArray();

        switch (linkedBodies.Length)
        {
          case 0:
            return;

          case 1:
            break;

          default:
            // With more than one match, the attribute change is rolled back and no body is
            // deleted.
            Snap.Globals.UndoToMark(undoMark, "Change Refset");
            InfoWindow.WriteLine(
              $"Fastener ({fastenerComponent.DisplayName}/{fastenerComponent.Tag}) has more than one " +
              $"linked body attached to to it in this part. We cannot run change refset.");
            return;
        }

        // Delete the linked body.
        Snap.NX.NXObject.Delete(linkedBodies[0]);
        // The old linked body is deleted first so the fresh wave-in does not leave two linked
        // bodies at the same origin.
        fastenerComponent._WaveInFastener();
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will wave in a fastener if it has an attribute called "subtract"
    ///           on it. Where <attribute value> is <refset> <linkedBodtTag> can be looked up in the
    ///           linkedBodyCollection where it is matching based on the body's matching title.
    ///           The <attributeValue> on the instance attribute "subtract" has a significance for 
    ///           how to wave in the fastener.
    ///           HANDLING - Means that we are creating a dwl that passes through the part.
    ///           TOOLING  - Means that we are creating a shcs that creates a hole depending where
    ///                      it is placed in the part.
    ///           Otherwise is treated as a standard boss hole generator.
    ///
    ///           Note that this routines supports the ability to be run many times on
    ///           the fastener if it has more than one one solid body on the desired layer
    ///           specified by the reference set, in which case it will create that many
    ///           linked bodies on the WAVE_CUTTING layer.
    ///           
    /// @Inputs: Component: fastenerComponent
    /// @Output: NONE
    /// </summary>
    public static ExtractFace _WaveInFastener(this Component fastenerComponent)
    {
      // Both checks run before anything is changed in the part.
      if (fastenerComponent._Suppressed()) throw new Exception();
      if (!fastenerComponent._Loaded()) throw new Exception();

      // Find the Solid Body on Layer 1
      var owningPart = fastenerComponent._OwningPart();
      var layer1SolidBody = owningPart._SolidBodyLayer1OrNull();
      // The cut needs a target, so the method throws before touching the fastener when the owning
      // part has no layer-1 solid body.
      if (layer1SolidBody == null) throw new Exception();
    
      // Insert the attribute if it doesn't already exist.
      if (!fastenerComponent._HasInstanceAttribute("subtract"))
        fastenerComponent._SetInstanceAttribute("subtract", "CBORE");

      // A fastener that had no attribute now reads back "CBORE", which falls through to the
      // default branch below.
      var subtractOption = fastenerComponent._GetInstanceAttribute("subtract");

      // Determine the correct refset to use for the tool body.
      string toolBodyRefset, originalDisplayedRefset;
      // The attribute value decides three things: the layer the component is put on, the reference
      // set used to build the tool body, and the reference set shown afterwards.
      switch (subtractOption)
      {
        case "HANDLING":
          // The "HANDLING" value is only accepted on an SHCS, and "TOOLING" only on a DWL; any
          // other pairing throws after the attribute has already been read.
          if (!fastenerComponent._IsShcs()) throw new InvalidOperationException(
            $"Fastener {fastenerComponent.DisplayName} is not a \"SHCS\" but is labeled as " +
            $"a \"HANDLING\" hole.");
          // SHCS uses the "Short Tap" option.
          Snap.NX.Component.Wrap(fastenerComponent.Tag).Layer = 98;
          toolBodyRefset = "SHORT-TAP";
          originalDisplayedRefset = "Empty";
          break;

        case "TOOLING":
          if (!fastenerComponent._IsDwl()) throw new InvalidOperationException(
            $"Fastener {fastenerComponent.DisplayName} is not a \"DWL\" but is labeled as " +
            $"a \"TOOLING\" hole.");
          Snap.NX.Component.Wrap(fastenerComponent.Tag).Layer = 97;
          toolBodyRefset = "REAM_SHORT";
          originalDisplayedRefset = "Empty";
          break;

        default:
          Snap.NX.Component.Wrap(fastenerComponent.Tag).Layer = 99;
          // For any other value the attribute value itself is used as the reference set title, so
          // _ReferenceSet throws when the prototype has no set of that name.
          toolBodyRefset = subtractOption;
          originalDisplayedRefset = "BODY";
          break;
      }

      // Set the component's tool body refset on WAVE_CUTTING.
      fastenerComponent._ReferenceSet(toolBodyRefset);

      // Find the solid bodies of this component.
      var members = fastenerComponent._MemberSolidBodies().ToArray();
      // The member bodies depend on the reference set chosen above, so this check must come after
      // the switch.
      if (members.Length == 0) throw new InvalidOperationException(
        "Fastener doesn't have any solid bodies on reference set " + 
        fastenerComponent.ReferenceSet + ".");

      // Create a linked body of this fastener.
      var linkedBody = fastenerComponent._CreateLinkedBody();
      // Set these bodies to WAVE_CUTTING Layer (99).
      linkedBody.GetBodies().ToList()
        .ForEach(body => Snap.NX.Body.Wrap(body.Tag).Layer = 99);

      // Use original refset when subtracting the bodies
      fastenerComponent._ReferenceSet(originalDisplayedRefset);

      // Subtract these bodies from the Layer 1 on the part.
      Snap.Create.Subtract(layer1SolidBody, linkedBody.GetBodies()
        .Select(body => Snap.NX.Body.Wrap(body.Tag)).ToArray());

      // return the linked fastener.
      return linkedBody;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the loaded prototype part of the given component OR NULL.
    /// @Inputs: Component component
    /// @Output: Part OR NULL
    /// </summary>
    public static Part _PrototypeOrNull(this Component component)
    {
      return component.Prototype as Part;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the loaded prototype part of the given component.
    ///           OR crash if the component is not loaded.
    /// @Inputs: Component component
    /// @Output: Part
    /// </summary>
    public static Part _Prototype(this Component component)
    {
      return component._PrototypeOrNull() ?? throw new Exception();
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the instance tag of the given component.
    /// @Inputs: Component component
    /// @Output: Tag
    /// </summary>
    public static Tag _InstanceTag(this Component component)
    {
      return NXOpen.UF.UFSession.GetUFSession().Assem.AskInstOfPartOcc(component.Tag);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will move a component around in graphics window it is 
    ///           to be used when making other components during inspection. It is called
    ///           with the intention to orient the body correctly during makeing.
    /// </summary>
    public static Response _MoveComponentWithMouse(this Component component)
    {
      // UG access is locked while the interactive pick runs, and the finally block below always
      // unlocks it, even when the pick throws.
      NXOpen.UF.UFSession.GetUFSession().Ui.LockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
      try
      {
        // The component is pinned in a GCHandle only to pass it through the native client-data
        // pointer. The callback reads the captured local instead of this pointer.
        var h = GCHandle.Alloc(component);
        var raw = (IntPtr) h;
        NXOpen.UF.UFSession.GetUFSession().Ui.SpecifyScreenPosition("Move Object", MouseMotionCallback, raw, 
          new double[3], out _, out var response);
        // The handle is freed only on the normal path, so an exception from SpecifyScreenPosition
        // leaves it allocated.
        h.Free();
        // The raw UF response code is cast straight to Response, so it only maps by name for the
        // values the enum defines.
        return (Response)response;
      }
      finally
      {
        NXOpen.UF.UFSession.GetUFSession().Ui.UnlockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
      }
      
      // This runs on every mouse motion and builds a fresh positioning network each time, so no
      // state is carried from one call to the next.
      void MouseMotionCallback(double[] positionArray, ref UFUi.MotionCbData mtnCbData,  IntPtr clientData)
      {
        var theSession = Session.GetSession();
        var workPart = theSession.Parts.Work;

        var componentPositioner1 = workPart.ComponentAssembly.Positioner;
        // The network is cleared before the move begins so that a network left over from an
        // earlier callback is not reused.
        componentPositioner1.ClearNetwork();
        componentPositioner1.BeginMoveComponent();
        var componentNetwork1 = (ComponentNetwork) componentPositioner1.EstablishNetwork();
        componentNetwork1.SetMovingGroup(new NXObject[] { component });
        componentNetwork1.BeginDrag();
        // The drag is the difference between the cursor and the current origin, so each call moves
        // the component from where it is now, e.g. cursor (10,5,0) with origin (4,5,0) moves it by
        // (6,0,0).
        componentNetwork1.DragByTranslation((Vector3d) ((Position) positionArray - component._Origin()));
        componentNetwork1.EndDrag();
        componentNetwork1.ResetDisplay();
        componentNetwork1.ApplyToModel();
        componentNetwork1.Solve();

        // The network, its object and the non-persistent constraints are removed on every call so
        // they do not pile up in the work part.
        componentPositioner1.ClearNetwork();
        Snap.NX.NXObject.Wrap(componentNetwork1.Tag).Delete();
        componentPositioner1.DeleteNonPersistentConstraints();

        componentPositioner1.EndMoveComponent();
      }
    }
    /// <summary>
    /// The values match the UF response codes returned by the screen-position pick that are cast to
    /// this enum.
    /// </summary>
    public enum Response
    {
      Back = 4,
      Cancel = 3,
      Picked = 1,
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns a IEnumerable<string> containing all possible reference sets for
    ///           a component.
    /// @Inputs: Nonw
    /// </summary>
    public static IEnumerable<string> _ReferenceSetTitles(this Component component)
    {
      // Early exits
      if (component._Suppressed()) yield break;
      // An unloaded component returns nothing, not even the two built-in titles.
      if (!component._Loaded()) yield break;

      // "Entire Part" and "Empty" always come first; they are the same two titles that
      // _ReferenceSet accepts without a lookup.
      yield return "Entire Part";
      yield return "Empty";

      // Yield all other reference sets.
      var prototype = component._Prototype();
      foreach (var refset in prototype.GetAllReferenceSets())
        yield return refset.Name;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will add a component and bring up the move object window. The newly created component
    ///           will be deleted if the move command is not completed with a pick.
    /// @Inputs: Part partToAdd.
    /// @Outputs: NXOpen.Assemblies.Component. Or NULL if the add component was cancelled.
    /// </summary>
    public static Component _AddComponentToWorkPartAndMove(Part partToAdd)
    {
      // The new component is placed at the absolute origin with the WCS orientation on layer 99,
      // using the part's leaf as its name. The mouse move then places it.
      var component = Globals._WorkPart.ComponentAssembly.AddComponent(partToAdd, "BODY_EDGE",
        partToAdd.Leaf, Snap.Position.Origin, Snap.Globals.WcsOrientation,
        99, out _);
      var response = component._MoveComponentWithMouse();

      if (response == Response.Picked) return component;
      // Delete the part.
      Snap.NX.NXObject.Delete(component);
      return null;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns a unique part that is completely encapsulated within
    ///           the data-set of the owning part of the given component.
    /// @Inputs: string filePath - The file path of the new part
    /// @Outputs: NXOpen.Part - The newly created part 
    /// </summary>
    public static Part _MakeUnique(this Component component, string filePath, string name)
    {
      // The name is set on the original component only after the make-unique step succeeds.
      var makeUniquePart = component._MakeUnique(filePath);
      component.SetName(name);
      return makeUniquePart;
    }
    public static BasePart.Units _FastenerUnitType(this Component fastener)
    {
      if (!fastener._IsFastener()) throw new ArgumentException(
        $"The given component is not a fastener \"{fastener.DisplayName}\".", 
        nameof(fastener));

      // Any fastener whose name contains "mm" in any case is treated as millimetres; every other
      // fastener is treated as inches.
      return fastener.DisplayName.ToLower().Contains("mm") ? BasePart.Units.Millimeters : BasePart.Units.Inches;
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns a unique part that is completely encapsulated within
    ///           the data-set of the owning part of the given component.
    /// @Inputs: string filePath - The file path of the new part
    /// @Outputs: NXOpen.Part - The newly created part 
    /// </summary>
    public static Part _MakeUnique(this Component component, string filePath)
    {
      // Throw if file already exists.
      if (File.Exists(filePath))
        throw new ArgumentException(
          $"The file path for the make unique operation already exists. \"{filePath}\".", 
          nameof(filePath));
      // These checks run before the display and work part are changed, so a rejected call leaves
      // global state alone.
      if (component.Parent == null)
        throw new InvalidOperationException("You cannot \"Make Unique\" a root component.");
      if (component._Suppressed())
        throw new InvalidOperationException("You cannot \"make Unique\" a suppressed component.");
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot \"Make Unique\" an unloaded component.");

      // Mutate global state
      Globals._DisplayPart = (Part) component.OwningPart;
      Globals._WorkPart = Globals._DisplayPart;
      // Create the MakeUnique builder.
      var builder = component.OwningPart.AssemblyManager.CreateMakeUniquePartBuilder();
      // The Destroyer disposes the builder even when Commit throws.
      using (new Destroyer(builder))
      {
        // Add the selected component to the builder.
        builder.SelectedComponents.Add(component);
        // Set the make unique file path name.
        prototypePart.SetMakeUniqueName(filePath);
        // Commit the operation.
        builder.Commit();
        // Ensure the part is loaded.
        return Globals.FindOrLoadPart(filePath);
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns coordinate system 0 for the given component's prototype part
    ///           as an occurrence of this component.
    /// @Inputs: secondcomponent
    /// @Output: NXOpen.CoordinateSystem
    /// </summary>
    public static CoordinateSystem _DatumCsys0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the 0th datum coordinate system from an " +
                                            $"unloaded component: \"{component.DisplayName}\".");

      var csys0 = prototypePart._DatumCsys0();
      // The prototype-level object is mapped to this occurrence, so the returned geometry is in
      // the assembly that holds the component.
      return (CoordinateSystem) component.FindOccurrence(csys0);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the x-y plane the 0th datum coordinate system of the given 
    ///           component's prototype part as an occurrence of this component.
    /// @Inputs: Component component
    /// @Output: NXOpen.DatumPlane
    /// </summary>
    public static DatumPlane _DatumPlaneXY0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the XY plane of the 0th datum coordinate system" +
                                            $" from an unloaded component: \"{component.DisplayName}\".");

      var csys0 = prototypePart._DatumCsysFeature0();
      // The plane is looked up on the prototype's datum CSYS feature and then mapped to this
      // occurrence.
      return (DatumPlane) component.FindOccurrence(csys0._DatumPlaneXY());
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the x-z plane the 0th datum coordinate system of the given 
    ///           component's prototype part as an occurrence of this component.
    /// @Inputs: Component component
    /// @Output: NXOpen.DatumPlane
    /// </summary>
    public static DatumPlane _DatumPlaneXZ0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the XZ plane of the 0th datum coordinate system" +
                                            $" from an unloaded component: \"{component.DisplayName}\".");

      var csys0 = prototypePart._DatumCsysFeature0();
      return (DatumPlane) component.FindOccurrence(csys0._DatumPlaneXZ());
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the y-z plane the 0th datum coordinate system of the given 
    ///           component's prototype part as an occurrence of this component.
    /// @Inputs: Component component
    /// @Output: NXOpen.DatumPlane
    /// </summary>
    public static DatumPlane _DatumPlaneYZ0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the YZ plane of the 0th datum coordinate system" +
                                                 $" from an unloaded component: \"{component.DisplayName}\".");

      var csys0 = prototypePart._DatumCsysFeature0();
      return (DatumPlane) component.FindOccurrence(csys0._DatumPlaneYZ());
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the x-axis of the 0th datum coordinate system of the given 
    ///           component's prototype part as an occurrence of this component.
    /// @Inputs: Component component
    /// @Output: NXOpen.DatumAxis
    /// </summary>
    public static DatumAxis _DatumAxisX0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the X-axis unloaded component: " +
                                            $"\"{component.DisplayName}\".");

      var csys0 = prototypePart._DatumCsysFeature0();
      return (DatumAxis) component.FindOccurrence(csys0._DatumAxisX());
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the y-axis of the 0th datum coordinate system of the given 
    ///           component's prototype part as an occurrence of this component.
    /// @Inputs: Component component
    /// @Output: NXOpen.DatumAxis
    /// </summary>
    public static DatumAxis _DatumAxisY0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the Y-axis unloaded component: " +
                                            $"\"{component.DisplayName}\".");

      var datumCsys = prototypePart._DatumCsysFeature0();
      return (DatumAxis) component.FindOccurrence(datumCsys._DatumAxisY());
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the z-axis of the 0th datum coordinate system of the given 
    ///           component's prototype part as an occurrence of this component.
    /// @Inputs: Component component
    /// @Output: NXOpen.DatumAxis
    /// </summary>
    public static DatumAxis _DatumAxisZ0(this Component component)
    {
      if (!(component.Prototype is Part prototypePart))
        throw new InvalidOperationException("You cannot get the Z-axis unloaded component: " +
                                            $"\"{component.DisplayName}\".");

      var datumCsys = prototypePart._DatumCsysFeature0();
      return (DatumAxis) component.FindOccurrence(datumCsys._DatumAxisZ());
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will replace the given component with another part defined at path.
    /// @Inputs: path
    /// @Output: NXObject[]
    /// </summary>
    public static NXObject[] _ReplacePart(this Component replaceComponent, string path, 
      bool replaceAllOccurrences)
    {
      // Throw if path doesn't exist.
      if (!File.Exists(path)) throw new FileNotFoundException(path, nameof(path));

      // Mutate global state
      Globals._DisplayPart = (Part) replaceComponent.OwningPart;
      // As in _MakeUnique, the display and work part are changed and stay changed.
      Globals._WorkPart = Globals._DisplayPart;

      // Part name for the build.
      var componentNameLeaf = path.Substring(path.LastIndexOf("\\", StringComparison.Ordinal) + 1);
      componentNameLeaf = componentNameLeaf.Replace(".prt", "");

      // Create the builder.
      var builder = replaceComponent.OwningPart.AssemblyManager.CreateReplaceComponentBuilder();
      // Choose the part replacement from the file.
      builder.ComponentNameType = ReplaceComponentBuilder.ComponentNameOption.FromFile;
      // Add component to be replaced.
      builder.ComponentsToReplace.Add(replaceComponent);
      builder.ComponentName = componentNameLeaf;
      builder.ReplacementPart = path;
      builder.ReplaceAllOccurrences = replaceAllOccurrences;
      // Each replaced component keeps the reference set it already had.
      builder.SetComponentReferenceSetType(ReplaceComponentBuilder.ComponentReferenceSet.Maintain, null);

      // The load status must be registered before Commit so that it collects what happens while
      // the replacement part loads.
      var loadStatus = builder.RegisterReplacePartLoadStatus(); // Register LoadStatus object.
      try
      {
        // Commmit the operation.
        builder.Commit();

        // The committed objects are read before the builder is destroyed, because after that they
        // can no longer be retrieved.
        return builder.GetCommittedObjects(); // Get the resulting replacement part.
      }
      finally
      {
        loadStatus.Dispose(); // Dispose status object.
        builder.Destroy();
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the constraints on a given component in its part.
    /// @Inputs: component
    /// @Outputs: NXOpen.Positioning.Constraint
    /// </summary>
    public static IEnumerable<Constraint> _AskConstraints(this Component component)
    {
      // One constraint is produced for each displayed constraint in the owning part that
      // references this component.
      foreach (var constraint in
               component._AskDisplayedConstraints())
        yield return constraint.GetConstraint();
    }
    public static IEnumerable<DisplayedConstraint> _AskDisplayedConstraints(this Component component)
    {
      // Early exits
      if (!(component.Prototype is Part)) yield break;

      var owningPart = (Part) component.OwningPart;
      foreach (DisplayedConstraint constraint in owningPart.DisplayedConstraints)
      {
        foreach (var reference in constraint.GetConstraint().GetReferences())
        {
          // References whose movable object is not a component, such as geometry, are skipped. The
          // tag comparison handles distinct wrappers of the same occurrence.
          if (!(reference.GetMovableObject() is Component constrainedComponent)) continue;
          if (constrainedComponent.Tag != component.Tag) continue;

          yield return constraint;
          // The break stops a constraint from being yielded twice when several of its references
          // point to this component.
          break;
        }
      }
    }
    public static void _DeleteDisplayedConstraints(this Component component)
    {
      // Early exits
      if (!(component.Prototype is Part)) return;

      // The list is taken before deletion so the enumeration over the part's constraints is not
      // changed while it is being read.
      var constraints = component._AskDisplayedConstraints().ToList();
      if (constraints.Count == 0) return;

      constraints._Delete();
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function returns the disposing response for utilizing the 
    ///           refset reset object.
    /// @Inputs: Component component
    /// @Output NXOpen.Component: The reference set reset object.
    /// </summary>
    public static ReferenceSetReset _Using_ReferenceSetReset(this Component component)
    {
      // The reset object is created before any change, so disposing it should return the component
      // to the reference set it had at this moment.
      return new ReferenceSetReset(new[] {component});
    }
    public static ReferenceSetReset _Using_ReferenceSetReset(this Component component, string referenceSet)   
    {
      try
      {
        // The reset object captures the current reference set first, and only after that does the
        // finally block switch to the new one. Disposing it later undoes the switch.
        return component._Using_ReferenceSetReset();
      }
      finally
      {
        component._ReferenceSet(referenceSet);
      }
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function will create a linked body for the component.
    /// @Inputs: Component component
    /// @Outputs: NXOpen.Features.ExtractFace linkedBody
    /// </summary>
    public static ExtractFace _CreateLinkedBody(this Component component)
    {
      // Early Exits
      if (component.IsSuppressed) throw new ArgumentException(
        $"Component \"{component.DisplayName}\" was suppressed.", nameof(component));
      // Each of these checks throws before a builder is created, so a rejected call leaves nothing
      // to clean up.
      if (!(component.Prototype is Part)) throw new ArgumentException(
        $"Component \"{component.DisplayName}\" was not loaded.", nameof(component));
      if (component.Parent == null) throw new ArgumentException(
        $"Component \"{component.DisplayName}\" was a root component.", nameof(component));
      var bodies = component._MemberSolidBodies().ToArray();
      if (bodies.Length == 0) throw new ArgumentOutOfRangeException(nameof(component), 
        $"Component \"{component.DisplayName}\" does not have any solid bodies");

      // Create the linked body.
      var linkBodyBuilder = component._OwningPart().Features.CreateExtractFaceBuilder(null);
      using (linkBodyBuilder._Using_Destroyer())
      {
        // The link is associative to the other part's bodies, so the copy follows later changes to
        // the fastener.
        linkBodyBuilder.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;
        linkBodyBuilder.Type = ExtractFaceBuilder.ExtractType.Body;
        linkBodyBuilder.Associative = true;
        // The rule comes from the work part's factory while the builder belongs to the owning
        // part; the two are expected to be the same part.
        var rule = Globals._WorkPart.ScRuleFactory.CreateRuleBodyDumb(bodies);
        linkBodyBuilder.ExtractBodyCollector.ReplaceRules(new SelectionIntentRule[] {rule}, false);
        return (ExtractFace) linkBodyBuilder.Commit();
      }
    }

    /// <summary>
    /// Main function to ExtensionsComponent class.
    /// @Purpose: This function closes the given component.
    /// </summary>
    public static void _Close(this Component component,
      BasePart.CloseWholeTree closeWholeTree = BasePart.CloseWholeTree.True,
      ComponentAssembly.CloseModified closeModified = ComponentAssembly.CloseModified.CloseModified)
    {
      var closeStatus = component.DirectOwner.CloseComponents(new [] {component},
        closeWholeTree, closeModified);
      // The empty using block only disposes the close status.
      using (closeStatus){}
    }

    /// <summary>
    /// Main function to ExtensionsComponent class.
    /// What:
    /// This function gets the mirrored position of the given component.
    /// How:
    /// We take the component's assembly level ABSOLUTE origin and mirror it
    /// across the given plane. We return this projected position as 
    /// the mirrored location.
    /// </summary>
    public static Position _MirrorOrigin(this Component component, Geom.Surface.Plane plane)
    {
      // The origin is in the coordinates of the owning part, so the plane has to be expressed in
      // those same coordinates.
      var originAtAssemblyLevel = component._Origin();
      return originAtAssemblyLevel._Mirror(plane);
    }

    /// <summary>
    /// Main function to ExtensionsComponent class.
    /// What:
    /// This function mirros the given components orientation about the attached plane.
    /// How:
    /// We take the component's assembly level orientation and mirror it across the
    /// given plane. We return the newly projected orientation.
    /// </summary>
    public static Orientation _MirrorOrientation(this Component component, Geom.Surface.Plane plane)
    {
      var orientationAtAssemblyLevel = component._Orientation();
      return orientationAtAssemblyLevel._Mirror(plane);
    }

    /// <summary>
    /// Main function to ExtensionsComponent class.
    /// Projects the given component across because the given
    /// mirror plane.
    /// </summary>
    public static void _Mirror(this Component component, Geom.Surface.Plane plane,
      out Position origin, out Orientation orientation)
    {
      // Origin and orientation are mirrored on their own; nothing is written back to the
      // component.
      origin = component._MirrorOrigin(plane);
      orientation = component._MirrorOrientation(plane);
    }

    /// <summary>
    /// Main function to Extensions_Component class.
    /// @Purpose: This function positions the work csys to the given component.
    /// </summary>
    public static void _SetWcsToComponent(this Component component) =>
      Globals._DisplayPart.WCS.SetOriginAndMatrix(component._Origin(), component._Orientation());
  }
}
