// Stand-in for the host CAD system's API (namespace NXOpen.Positioning): assembly constraints,
// recorded with their references and shown as displayed constraints of the part. There is no
// solver: solving moves nothing. Written only from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;
using Snap;

namespace NXOpen.Positioning
{
    [Serializable]
    public class ComponentPositioner : NXObject
    {
        private readonly BasePart _part;

        internal ComponentPositioner(BasePart part)
        {
            _part = part;
            Owner = part;
        }

        public Arrangement PrimaryArrangement { get; set; }

        public void ClearNetwork() { }

        public void BeginAssemblyConstraints() { }

        public void EndAssemblyConstraints() { }

        public void SolvePostponedConstraints() { }

        public void BeginMoveComponent() { }

        public void EndMoveComponent() { }

        public Network EstablishNetwork() => _part.Add(new ComponentNetwork());

        public Constraint CreateConstraint() => CreateConstraint(false);

        public Constraint CreateConstraint(bool persistent) => _part.Add(new ComponentConstraint { Persistent = persistent });

        /// <summary>Deletes the constraints made without asking to keep them, with their displayed constraints.</summary>
        public void DeleteNonPersistentConstraints()
        {
            foreach (ComponentConstraint constraint in _part.OfType<ComponentConstraint>().Where(c => !c.Persistent).ToArray())
            {
                _part.Remove(constraint.Displayed);
                _part.Remove(constraint);
            }
        }
    }

    [Serializable]
    public class Network : NXObject
    {
        private readonly List<NXObject> _moving = new List<NXObject>();
        private Vector _drag;

        public bool MoveObjectsState { get; set; }

        public Component DisplayComponent { get; set; }

        public int Solve() => 0;

        /// <summary>
        /// The constraint is dropped and zero is returned, unlike NX, where a constraint added to a
        /// network takes part in that network's solve.
        /// </summary>
        public int AddConstraint(Constraint constraint) => 0;

        /// <summary>The network holds no constraints of its own.</summary>
        public void RemoveAllConstraints() { }

        public void SetMovingGroup(NXObject[] objects) => _moving.AddRange(objects);

        public void BeginDrag() => _drag = new Vector();

        public void DragByTranslation(Vector3d translation) => _drag = translation;

        public void EndDrag() { }

        public void ResetDisplay() { }

        /// <summary>The dragged components of the owning part take the translation.</summary>
        public void ApplyToModel()
        {
            foreach (Component component in _moving.OfType<Component>()) component.Translate(_drag);
        }
    }

    [Serializable]
    public class ComponentNetwork : Network
    {
        public enum ArrangementsMode { Existing, Current }

        public ArrangementsMode NetworkArrangementsMode { get; set; }
    }

    [Serializable]
    public class ConstraintReference : NXObject
    {
        private readonly NXObject _movableObject;

        internal ConstraintReference(NXObject movableObject, NXObject geometry)
        {
            _movableObject = movableObject;
            Geometry = geometry;
        }

        internal NXObject Geometry { get; }

        public Point3d HelpPoint { get; set; }

        internal bool FixHint { get; private set; }

        public void SetFixHint(bool fixHint) => FixHint = fixHint;

        public NXObject GetMovableObject() => _movableObject;
    }

    [Serializable]
    public class Constraint : NXObject
    {
        public enum Alignment { InferAlign, CoAlign, ContraAlign }

        public enum Type { Touch, Fix, Distance, Parallel, Perpendicular, Concentric, Angle }

        private readonly List<ConstraintReference> _references = new List<ConstraintReference>();

        internal bool Persistent { get; set; }

        internal DisplayedConstraint Displayed { get; private set; }

        public Alignment ConstraintAlignment { get; set; }

        public Type ConstraintType { get; set; }

        public Expression Expression { get; } = new Expression();

        public void SetExpression(string expression) => Expression.RightHandSide = expression;

        /// <summary>The movable object is a component, or the part's assembly for geometry of the part itself.</summary>
        public ConstraintReference CreateConstraintReference(object movableObject, NXObject geometry, bool usesGeometryAxis, bool isIndirect, bool usePortRotate)
        {
            // The three flags are ignored in this stub, whereas NX uses them to decide how the
            // reference takes its geometry; only the movable object and the geometry are kept.
            var reference = new ConstraintReference(movableObject as NXObject, geometry);
            _references.Add(reference);
            return reference;
        }

        public ConstraintReference[] GetReferences() => _references.ToArray();

        public DisplayedConstraint GetDisplayedConstraint() => Displayed ?? (Displayed = OwningPart.Add(new DisplayedConstraint(this)));
    }

    [Serializable]
    public class ComponentConstraint : Constraint { }

    [Serializable]
    public class DisplayedConstraint : DisplayableObject
    {
        private readonly Constraint _constraint;

        internal DisplayedConstraint(Constraint constraint) => _constraint = constraint;

        public Constraint GetConstraint() => _constraint;
    }
}
