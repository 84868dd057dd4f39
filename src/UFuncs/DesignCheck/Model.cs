using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NXOpen;
using NXOpen.Assemblies;
using TalvaZa.UFuncs.DesignCheck;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.Utilities;

namespace TalvaZa
{
    /// <summary>
    /// What DesignCheck runs on: its control file, the assembly it started in, and the check of
    /// one part by one validator.
    /// </summary>
    public static class Model
    {
        /// <summary>
        /// The design-check control file.
        /// </summary>
        public static Ucf Ucf { get; } = new Ucf(@"U:\nxFiles\UfuncFiles\DesignCheckControlFile.ucf");

        /// <summary>
        /// The display part when the check began; parts are placed in its assembly.
        /// </summary>
        public static Part OriginalDisplayPart { get; set; }

        /// <summary>
        /// The part being checked, ahead of the progress the validators show.
        /// </summary>
        public static string Prompt { get; private set; } = "";

        /// <summary>
        /// The components from the top of the assembly down to the component's parent, and the
        /// component itself when asked.
        /// </summary>
        public static IEnumerable<Component> AskAssemblyPath(Component component, bool includeComponent)
        {
            var path = new List<Component>();
            for (var parent = component.Parent; parent != null; parent = parent.Parent)
                path.Insert(0, parent);
            if (includeComponent) path.Add(component);
            return path;
        }

        /// <summary>
        /// Each PreCheck attribute the part fails gives Ignore, and then nothing else is checked;
        /// each DesignCheck attribute gives Pass or Fail with its message; an <see cref="IValidator"/>
        /// then gives its own results (edited, for an <see cref="IEditResult"/>). A DisplayPartOnly
        /// validator ignores all but the display part. The part is displayed (made the work part for
        /// SetWorkPart) while it is checked, and the display is put back afterwards.
        /// </summary>
        public static IEnumerable<DesignCheckResult> Check(IBaseValidator validator, Part part)
        {
            var type = validator.GetType();
            if (type.IsDefined(typeof(DisplayPartOnlyAttribute), true) && part != (OriginalDisplayPart ?? Globals._DisplayPart))
            {
                yield return new DesignCheckResult(Result.Ignore, part, validator, new[] { "Only the display part is checked." });
                yield break;
            }

            Prompt = part.Leaf + ":";
            using (new DisplayReset())
            {
                if (type.IsDefined(typeof(SetWorkPart), true))
                    Globals._WorkPart = part;
                else
                    Globals._DisplayPart = part;

                var attributes = type.GetCustomAttributes<BaseAttribute>(true).ToArray();
                var failedPreChecks = attributes.Where(attribute => attribute.CheckType == CheckType.PreCheck && !attribute.Check(part)).ToArray();
                foreach (var attribute in failedPreChecks)
                    yield return new DesignCheckResult(Result.Ignore, part, validator, new[] { attribute.ErrorMessage });
                if (failedPreChecks.Length != 0) yield break;

                foreach (var attribute in attributes.Where(attribute => attribute.CheckType == CheckType.DesignCheck))
                    yield return attribute.Check(part)
                        ? new DesignCheckResult(Result.Pass, part, validator)
                        : new DesignCheckResult(Result.Fail, part, validator, new[] { attribute.ErrorMessage });

                if (!(validator is IValidator partValidator)) yield break;
                foreach (var result in partValidator.Validate(part))
                    yield return validator is IEditResult editor ? editor.Edit(result) : result;
            }
        }
    }
}
