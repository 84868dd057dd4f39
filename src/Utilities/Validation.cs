using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Snap;

namespace TalvaZa.Utilities
{
  public static class Validation
  {
    /// <summary>
    /// Checks to make sure that the environment variable "SPLM_LICENSE_SERVER" matches the
    /// licenseServer stored in the U drive.
    /// </summary>
    public static bool CheckLicenseServer()
    {
      string server = Environment.GetEnvironmentVariable("SPLM_LICENSE_SERVER");
      // An unset variable never matches, because the lines read from the file are never null.
      string[] lines = Input(@"U:\nxFiles\Valid\Validate.txt", ":SPLM_LICENSE_SERVER:", ":END SPLM_LICENSE_SERVER:");
      if (lines.Any(s => s == server)) return true;
      InfoWindow.WriteLine("\nThis must be run at Northwind Fabrication\n");
      return false;
    }
    /// <summary>
    /// Checks to ensure the code is being run by an authorized user by checking this computer's MAC addresses.
    /// </summary>
    public static bool DisplayTypeAndAddress()
    {
      string[] validMacs = Input(@"U:\nxFiles\Valid\Validate.txt", ":MAC:", ":END MAC:");
      IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
      NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
      bool valid = nics.Any(adapter => validMacs
        .Any(str => adapter.GetPhysicalAddress().ToString() == str));
      if (!valid) InfoWindow.WriteLine("Your computer is not authorized to run this Application.");
      return valid;
    }
    /// <summary>
    /// Finds the portion of text in between the start and end strings in the file located at the path.
    /// </summary>
    /// <param name="path">The path of the files.</param>
    /// <param name="start">The start text.</param>
    /// <param name="end">The end text.</param>
    /// <returns>Returns the portion of text in between the start and end strings in the file located at the path.</returns>
    public static string[] Input(string path, string start, string end)
    {
      // Only the first start-to-end section is returned. With no start tag the result is empty,
      // and a missing end tag returns the lines read so far.
      using (StreamReader sr = new StreamReader(path))
      {
        List<string> returnString = new List<string>();
        bool endFound = true;
        do
        {
          string currentLine = sr.ReadLine();
          if (currentLine == null) break;
          // Throws if a line before the start tag is exactly ":END:".
          CheckDelimeter(path, start, currentLine);
          if (currentLine != start) continue;
          do
          {
            currentLine = sr.ReadLine();
            if (currentLine == null) { endFound = false; break; }
            CheckDelimeter(path, start, currentLine);
            if (currentLine != end) returnString.Add(currentLine);
            else endFound = false;
          } while (currentLine != end);
        } while (endFound);
        return returnString.ToArray();
      }
    }

    /// <summary>
    /// Checks to see if the :END: tag was encountered while in the middle of finding a delimeter. We can't use the tag as a
    /// delimeter.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="delimeter">Delimeter..</param>
    /// <param name="currentLine">Current line.</param>
    /// <exception cref="Exception">Hit End Delimeter </exception>
    private static void CheckDelimeter(string path, string delimeter, string currentLine)
    {
      if (currentLine == ":END:") throw new Exception("Hit End Delimeter," + path + "," + delimeter);
    }
  }
}
