/*
 * Runs DrawDieAssembly().Execute each time the DrawDieCreator UFunc fires, printing any exception
 * instead of letting it escape.
 */
using System;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using NXOpen;
using Snap;
using Snap.NX;
using Geom = Snap.Geom;

namespace TalvaZa.UFuncs.DrawDieCreator
{
    [UFunc("DrawDieCreator")]
    [RevisionEntry("1.00","2018","07","26")]
    [Revision("1.00.1","Revision Log Created for NX 11")]
    [RevisionEntry("10","2021","02","17")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFunc
    {
        public Program() : base()
        {
            ExecuteUFunc += (sender, args) =>
            {
                try
                {
                    // A new DrawDieAssembly is built for every run, so no instance is shared
                    // between runs.
                    new DrawDieAssembly().Execute();
                }
                catch (Exception exc)
                {
                    exc._PrintException();
                }
            };
        }

        [Singleton]
        public static Program StaticInstance { get; } = new Program();
    }
}
