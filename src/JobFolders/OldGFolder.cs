/*
 * Extends GFolder with a number and steps the debugger over its members, rebuilding JobFolder as
 * Drive\number (Customer-CustomerNumber), for example "G:\5678 (Acme-1234)" when Drive is "G:".
 */
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace TalvaZa.JobFolders
{
    [DebuggerStepThrough]
    public class OldGFolder : GFolder
    {
        public OldGFolder(string welvanixNumber, string customer, string customerNumber, string drive) : base(drive, customer,
            customerNumber)
        {
            WelvanixNumber = welvanixNumber;
        }

        public string WelvanixNumber { get; }


        public override string JobFolder => Drive + @"\" + WelvanixNumber + " (" + Customer + "-" + CustomerNumber + @")";
    }
}
