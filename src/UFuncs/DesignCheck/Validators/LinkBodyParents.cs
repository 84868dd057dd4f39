/*
 * Redirects the NX listing window to a temporary text file and writes one record per LINKED_BODY
 * feature in each descendant part: a <name> line with the feature name, a <name> line with the
 * owning part's leaf name, then the feature's copied-member details. It then restores the window
 * and reads the file back, searching each record for its "Link Status" line and resolving the
 * feature again from its owning part. Each unsuppressed linked body whose status is not "Up to
 * Date" yields a failure; with no failures, a single passing result is yielded. Because Validate
 * is an iterator, none of this runs until the results are enumerated.
 */
using TalvaZa.Extensions;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.UFuncs.DesignCheck.UI;
using NXOpen;
using NXOpen.Features;
using NXOpen.Information;
using static NXOpen.ListingWindow;
using Snap;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    [DisplayPartOnly]
    public class LinkBodyParents : IValidator
    {
        private const string textConst = @"H:\LinkedBodyParents.txt";
        private const string startConst = @"<name>";
        private const string endConst = @"</name>";
        private const string linkStatusConst = @"Link Status";
        private const string upToDateConst = @"Up to Date";

        public IEnumerable<DesignCheckResult> Validate(Part part)
        {
            // Matches only a whole line made of a <name> tag pair and captures the text between
            // the tags.
            Regex regex = new Regex(@"^<name>(?<Name>.*)</name>$", RegexOptions.IgnoreCase);

            bool response;
            Globals.TheUFSession.Ui.IsListingWindowOpen(out response);

            if (!response)
                Globals.TheUFSession.Ui.OpenListingWindow();

            // Until the device is switched back below, listing output goes to the file, so the
            // InfoWindow lines and the feature details written next become the text parsed later.
            Globals.TheSession.ListingWindow.SelectDevice(DeviceType.File, textConst);

            foreach (Part item in part._DescendantParts())
            {
                foreach (Feature feature in item.Features.GetFeatures())
                {
                    if (feature.FeatureType != "LINKED_BODY")
                        continue;

                    // These two lines must come first and in this order, because the parser takes
                    // the feature name from one line and the part name from the very next line.
                    InfoWindow.WriteLine(startConst + feature.GetFeatureName() + endConst);
                    InfoWindow.WriteLine(startConst + feature._OwningPart().Leaf + endConst);

                    Globals.TheSession.Information.DisplayFeatureDetails(feature, DisplayFeatureType.CopiedMember);

                    InfoWindow.WriteLine("\n");
                }
            }

            Globals.TheSession.ListingWindow.SelectDevice(DeviceType.Window, null);
            Globals.TheSession.ListingWindow.CloseWindow();

            StreamReader sr = File.OpenText(textConst);

            List<Tuple<Part, ExtractFace, string>> tuples = new List<Tuple<Part, ExtractFace, string>>();

            try
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();

                    // Detail lines are skipped until the next record's first <name> line.
                    if (!line.StartsWith(startConst))
                        continue;

                    string featureName = regex.Match(line).Groups["Name"].Value;
                    string partName = regex.Match(sr.ReadLine()).Groups["Name"].Value;

                    int counter = 0;
                    string linkStatus;

                    while (true)
                    {
                        line = sr.ReadLine();
                        counter++;

                        // If we don't find the line in 20 lines something is wrong with this method.
                        if (counter > 20)
                            throw new TimeoutException();

                        if (!line.StartsWith(linkStatusConst))
                            continue;

                        // For example, "Link Status   Up to Date" becomes "Up to Date" once the
                        // label is removed and the spaces are trimmed.
                        linkStatus = line.Replace(linkStatusConst, "").Trim();
                        break;
                    }

                    if (linkStatus == null)
                        throw new InvalidOperationException("Could not find link status.");

                    Part owningPart = Globals.TheSession._FindOrLoadPart(partName);
                    // The displayed feature name is converted into the lookup form, for example
                    // "Linked Body(3)" becomes "LINKED_BODY(3)".
                    ExtractFace linkedBody = (ExtractFace)owningPart.Features.FindObject(featureName.ToUpper().Replace(" ", "_"));

                    tuples.Add(Tuple.Create(owningPart, linkedBody, linkStatus));
                }

                // Stays true only if no tuple yields a failing result.
                bool allLinkedBodiesPassed = true;

                foreach (Tuple<Part, ExtractFace, string> tuple in tuples)
                {
                    // Suppressed linked bodies are ignored entirely: they neither fail nor block
                    // the passing result.
                    if (tuple.Item2.Suppressed)
                        continue;

                    if (tuple.Item3 == upToDateConst)
                        continue;

                    ExtractFaceNode node = new ExtractFaceNode(tuple.Item2);
                    node.Add(tuple.Item3);

                    allLinkedBodiesPassed = false;
                    yield return new DesignCheckResult(false, tuple.Item1, this, node);
                }

                // The passing result is reported against the checked part, while failures are
                // reported against each linked body's owning part.
                if (allLinkedBodiesPassed)
                    yield return new DesignCheckResult(true, part, this);
            }
            finally
            {
                // Runs when enumeration ends, when the enumerator is disposed early, or when
                // parsing throws, so the temporary file is removed in each of those cases.
                sr.Close();
                File.Delete(textConst);
            }
        }
    }
}
