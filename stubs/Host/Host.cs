// Stand-in for the host CAD system's part that runs a ufunc: it loads TalvaZa.dll, calls
// Program.Main(args), then Program.GetUnloadOption(); when the answer is AtTermination and a form
// is open, it runs the Windows Forms message loop until the forms are closed; then
// Program.UnloadLibrary(). Nothing more.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NXOpen;

public static class Host
{
    public static void Main(string[] args)
    {
        Assembly library = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalvaZa.dll"));
        Type program = library.GetType("Program", true);
        program.GetMethod("Main").Invoke(null, new object[] { args });
        var unloadOption = (Session.LibraryUnloadOption)(int)program.GetMethod("GetUnloadOption").Invoke(null, null);
        if (unloadOption == Session.LibraryUnloadOption.AtTermination)
            while (Application.OpenForms.Count > 0)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        program.GetMethod("UnloadLibrary").Invoke(null, null);
    }
}
