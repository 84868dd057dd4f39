/*
 * Checks a part's interpart expressions: each one passes only if the part it references starts
 * with the job folder's customer number followed by a hyphen. The folder is built once in the
 * constructor from the current work part, not from the part being validated. If that build throws,
 * AskNXObjects yields nothing, so no expressions are checked.
 */
using System;
using System.Collections.Generic;
using TalvaZa.JobFolders;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using NXOpen;
using NXOpen.Assemblies;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    [Regex("INTERPART_EXPRESSIONS_GFOLDER_REGEX_MATCH", CheckType.PreCheck)]
    public class InterpartExpressions : _SingleNXObjectValidator<Expression>
    {
        private IGFolder Folder { get; }
        private readonly bool _hasGfolder = true;
        public InterpartExpressions()
        {
            // Any exception from folder creation is swallowed, which leaves Folder unset and
            // clears the flag.
            try
            {
                Folder = GFolder.Create(Globals._WorkPart);
            }
            catch
            {
                _hasGfolder = false;
            }

        }

        public override IEnumerable<Expression> AskNXObjects(Part part)
        {
            // Without a folder there is no customer number to compare against, so nothing is
            // offered for validation.
            if (!_hasGfolder)
            {
                yield break;
            }
            foreach (Expression expression in part.Expressions)
            {
                if (!expression.IsInterpartExpression)
                {
                    continue;
                }

                yield return expression;
            }
        }
        public override Tuple<Result, System.Collections.Generic.IEnumerable<string>> ValidateNXObject(Expression expression)
        {
            string part;
            string expressionName;
            expression.GetInterpartExpressionNames(out part, out expressionName);
            // With customer number 1234, a referenced part "1234-010" passes, while "12345-010"
            // fails because the hyphen must follow the number directly.
            if (part.StartsWith(Folder.CustomerNumber + "-"))
                return new Tuple<Result, System.Collections.Generic.IEnumerable<string>>(Result.Pass, new[] { "Expression was valid." });

            // The failure names both the expression and the part it was defined in, so the user
            // can find the source.
            return new Tuple<Result, System.Collections.Generic.IEnumerable<string>>(Result.Fail, new[]
            {
                "Expression was Invalid.",
                "Expression \"" + expression.Name + "\" was defined in Part \"" + part + "\"."
            });
        }
    }
}
