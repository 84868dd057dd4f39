/*
 * Entry point for the add-fasteners tool. The constructor ties ExecuteUFunc to Main. Main runs two
 * gates in order: the SPLM_LICENSE_SERVER environment variable must match an entry in
 * Validation.Servers, and a network adapter's MAC address must appear in a section of a validation
 * file. Only if both pass does it build and show the main form. Any exception is caught and only
 * its message is written to the info window. GetUnloadOption and WorkPartChangedRegister share
 * state, because a work-part-changed handler is removed on every call except the first.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using NXOpen;
using TalvaZa.Attributes;
using Snap;

namespace TalvaZa.UFuncs.AddFasteners
{
    [UFunc("AddFasteners")]
    [RevisionLog("AddFasteners")]
    [RevisionEntry("1.0", "2017", "06", "05")]
        [Revision("1.0.1", "Revision Log Created for NX 11.")]
        [Revision("1.0.2", "Resets the reference sets used by layout files in a strip.")]
    [RevisionEntry( "10.0", "2021", "15", "22" )]
        [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFunc
    {
        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        // Execute runs Main, its own checks and then its form, and the library stays loaded while
        // the form is open.
        public Program()
        {
            ExecuteUFunc += (sender, args) => Main();
            UnloadOption = Session.LibraryUnloadOption.AtTermination;
        }

        public static int WorkPartChangedRegister;
        static MainFormAddFasteners _mFormAddFasteners;

        // ReSharper disable once UnusedMember.Global
        public static void Main()
        {
            try
            {
                // When a check fails, its own message is followed by the check's name, and Main
                // returns before any form is created.
                if (!Program.Validation.CheckLicenseServer()) { InfoWindow.WriteLine(nameof(Program.Validation.CheckLicenseServer));       return; }
                if (!Program.Validation.DisplayTypeAndAddress()) { InfoWindow.WriteLine(nameof(Program.Validation.DisplayTypeAndAddress));   return; }

                Application.EnableVisualStyles();
                _mFormAddFasteners = new MainFormAddFasteners();
                // Show returns at once and does not wait as ShowDialog would, so Main ends while
                // the form stays open; the static field keeps the only reference to it.
                _mFormAddFasteners.Show();
            }
            catch (Exception ex)
            {
                InfoWindow.WriteLine(ex.Message);
            }
        }

        static bool _flag = true;
        // ReSharper disable once UnusedMember.Global
        public static int GetUnloadOption(string arg)
        {
            // The first call only clears _flag. Each later call removes the handler whose id is
            // stored in WorkPartChangedRegister, so that id must be valid by the second call.
            if (_flag) _flag = false;
            else Session.GetSession()
                        .Parts.RemoveWorkPartChangedHandler(WorkPartChangedRegister);
            return Convert.ToInt32(Session.LibraryUnloadOption.AtTermination);
        }
       
        public static class Validation
        {
            public static string[] Servers = {"28000@license-a.example", "28000@192.168.20.31", "28000@license-b.example", "28000@license-c.example"};

            public static bool CheckLicenseServer()
            {
                var server = Environment.GetEnvironmentVariable("SPLM_LICENSE_SERVER");

                // The comparison is exact and case-sensitive. An unset variable gives null and
                // matches no entry.
                if (Servers.Any(s => s == server))   return true;

                InfoWindow.WriteLine("\nThis must be run at Example Works Inc.\n");
                return false;
            }

            public static bool DisplayTypeAndAddress()
            {
                // Every line between the ":MAC:" and ":END MAC:" lines of the file is taken as one
                // allowed address.
                var validMacs = IO.Input(@"U:\nxFiles\Valid\Validation.txt", ":MAC:", ":END MAC:");

                var ip = IPGlobalProperties.GetIPGlobalProperties();
                var nics = NetworkInterface.GetAllNetworkInterfaces();
                // PhysicalAddress.ToString gives uppercase hex digits with no separators, so file
                // entries must use that form. The check passes when any adapter matches any entry.
                bool returnBool = nics.Any(adapter => validMacs.Any(str => adapter.GetPhysicalAddress().ToString() == str));
                if(!returnBool)InfoWindow.WriteLine("Your computer is not authorized to run this Application.");
                return returnBool;
            }
        }
    }
}
