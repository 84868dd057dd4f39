using System;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

namespace TalvaZa.UFuncs.AddFasteners
{
    /// <summary>
    /// Selection helpers. Each call shows a dialog and waits for the user.
    /// </summary>
    public static class Selection
    {
        /// <summary>
        ///     Component Mask.
        /// </summary>
        public static UFUi.Mask ComponentMask => new UFUi.Mask {object_type = UFConstants.UF_component_type, object_subtype = 0, solid_type = 0};

        /// <summary>
        ///     Simple component selection.
        /// </summary>
        /// <returns></returns>
        public static Snap.NX.Component Component()
        {
            // Only the component filter is set and AllowMultiple is off, so at most one component
            // comes back.
            Snap.UI.Selection.Dialog _dialog = Snap.UI.Selection.SelectObject( "Select Components to Wavelink");
            _dialog.Title = "Select Components to Wavelink";
            _dialog.Scope = Snap.UI.Selection.Dialog.SelectionScope.WorkPartAndOccurrence;
            _dialog.SetFilter( Snap.NX.ObjectTypes.Type.Component );
            _dialog.KeepHighlighted = false;
            _dialog.IncludeFeatures = false;
            _dialog.AllowMultiple = false;
            Snap.UI.Selection.Result result = _dialog.Show();
            // Cancelling or selecting nothing throws MemberAccessException instead of returning
            // null, so callers must catch it.
            if (result.Objects == null || result.Objects.Length == 0)
            {
                throw new MemberAccessException("Nothing selected");
            }
            // The as-cast yields null if the selected object is not a Snap component.
            return result.Object as Snap.NX.Component;
        }



        /// <summary>
        ///     Custom selection. Allows the user to pass in their own rules.
        /// </summary>
        /// <typeparam name="T"> <see cref="DisplayableObject" /> </typeparam>
        /// <param name="predicate"> A rule to filter objects by </param>
        /// <param name="scope"> <see cref="Scope" /> </param>
        /// <param name="keepHighlighted"> Keeps selected highlighted </param>
        /// <param name="prompt"> Your prompt string </param>
        /// <param name="masks">
        ///     <see cref="UFUi.Mask" />
        /// </param>
        /// <returns></returns>
        public static T TypeSingle<T>(Predicate<T> predicate = null, Scope scope = Scope.UseDefault,
                                      bool keepHighlighted = false, string prompt = "Select",
                                      params UFUi.Mask[] masks) where T : DisplayableObject
        {
            // At least one mask is required, since the masks decide which object types can be
            // picked.
            if (!masks.Any()) throw new ArgumentOutOfRangeException(nameof(masks), "Collection doesn't contain any elements.");

            var selection = new SpecialSelection<T>(predicate, scope, keepHighlighted, prompt, masks);
            var selected  = selection.SelectSingle();
            return selected;
        }

        /// <summary>
        ///     Custom multi selection. Allows the user to pass in their own rules.
        /// </summary>
        /// <typeparam name="T"> <see cref="DisplayableObject" /> </typeparam>
        /// <param name="predicate"> A rule to filter objects by </param>
        /// <param name="scope"> <see cref="Scope" /> </param>
        /// <param name="keepHighlighted"> Keeps selected highlighted </param>
        /// <param name="prompt"> Your prompt string </param>
        /// <param name="masks">
        ///     <see cref="UFUi.Mask" />
        /// </param>
        public static System.Collections.Generic.List<T> TypeMulti<T>(Predicate<T> predicate = null,
                                                                      Scope scope = Scope.UseDefault,
                                                                      bool keepHighlighted = false,
                                                                      string prompt = "Select",
                                                                      params UFUi.Mask[] masks)
                where T : DisplayableObject
        {
            // Unlike TypeSingle, this passes masks on without checking that any were given.
            var selection = new SpecialSelection<T>(predicate, scope, keepHighlighted, prompt, masks);
            var selected  = selection.SelectMultiple();
            return selected;
        }

        /// <summary>
        ///     Wrapper for #TypeMulti to return multiple components found within the part.
        /// </summary>
        /// <param name="predicate"> The Special requirement </param>
        /// <param name="scope"> The Type found may affect whether or not it's selectable </param>
        /// <param name="keepHighlighted"> Keep the part highlighted after? </param>
        /// <param name="prompt"> Dialog Prompt </param>
        public static System.Collections.Generic.List<Component> ComponentMultiNXOpen(Predicate<Component> predicate = null,
                                                                             Scope scope = Scope.UseDefault,
                                                                             bool keepHighlighted = false,
                                                                             string prompt = "Select")
                => TypeMulti(predicate, scope, keepHighlighted, prompt, ComponentMask);
    }
}
