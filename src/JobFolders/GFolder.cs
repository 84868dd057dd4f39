/*
 * Resolves a part file path into a job folder and derives the job's standard folder and part-file
 * paths from it. CreateOrNull tries the older customer-number layout first, which yields an
 * OldGFolder, and then the six-digit job layout, which yields a GFolder. Every derived path starts
 * from JobFolder and CustomerNumber. FindDirectory and FindPath probe the disk on each property
 * read, so results can change as folders appear. Create wraps CreateOrNull and throws instead of
 * returning null.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NXOpen;
using TalvaZa.Extensions;

namespace TalvaZa.JobFolders
{
  public class GFolder : IGFolder
  {
    /// <summary>
    /// For example, "G:\ATS\1234 (ABC-56)\x.prt" gives drive "G:\ATS", welvanixNumber "1234",
    /// customer "ABC" and customerNumber "56".
    /// </summary>
    public const string OldStructureRegex =
      @"^(?<drive>[A-Za-z]:\\(?:ATS|WELVANIX|DTS|ETS|HTS|RTS|TSG)?)\\(?<welvanixNumber>[0-9]+) \((?<customer>[A-Za-z0-9]+)-(?<customerNumber>[0-9]+)\)";

    /// <summary>
    /// For example, "G:\ATS\123456_tag\x.prt" gives drive "G:", customer "ATS", job "123456" and
    /// jobTag "_tag".
    /// </summary>
    public const string NewStructureRegex =
      @"^(?<drive>[A-Za-z]:)\\(?<customer>ATS|WELVANIX|DTS|ETS|HTS|RTS|TSG)\\(?<job>[0-9]{6})(?<jobTag>[ _-]{1}.+)?";

    public const string NewStructureWithTagRegex1 =
      @"^(?<drive>[A-Za-z]:)\\(?<customer>ATS|WELVANIX|DTS|ETS|HTS|RTS|TSG)\\(?<job>[0-9]{6})(?<jobTag>[ _-]{1}.+)?";

    public static IGFolder CreateOrNull(Part part)
    {
      return CreateOrNull(part.FullPath);
    }

    public static IGFolder CreateOrNull(string partPath)
    {
      // The old pattern is tried first, so a path that fits it never reaches the segment scan
      // below.
      Match m = Regex.Match(partPath, OldStructureRegex);
      if (m.Success) return new OldGFolder(m.Groups["welvanixNumber"].Value, m.Groups["customer"].Value, m.Groups["customerNumber"].Value, m.Groups["drive"].Value);

      Match mm = Regex.Match(partPath, NewStructureRegex);
      if (!mm.Success) return null;

      // Example: "G:\ATS\123456 abc\x.prt" splits into "G:", "ATS", "123456 abc" and "x.prt". The
      // match at i = 2 gives customer "ATS", drive "G:" and JobFolder "G:\ATS\123456 abc", which
      // keeps the tag.
      string[] s = partPath.Split('\\');
      for (int i = 0; i < s.Length; i++)
      {
        // Unlike NewStructureRegex, this is anchored at both ends and needs a separator before any
        // tag. A segment like "123456abc" is skipped, and null is returned if no segment passes.
        Match match = Regex.Match(s[i], @"^(?<jobNumber>\d{6})(?<jobTag>[-_ ].+)?$");
        if (!match.Success) continue;
        string jobNumber = match.Groups["jobNumber"].Value;
        string customerName = s[i - 1];
        string csCode = "";
        for (int j = 0; j < (i - 1); j++)
        {
          csCode = csCode + s[j] + "\\";
        }
        csCode = csCode.TrimEnd('\\');
        return new GFolder(csCode, customerName, jobNumber, s[0] + "\\" + s[1] + "\\" + s[2]);
      }

      return null;
    }

    /// <summary>
    /// The job number is stored as CustomerNumber, and JobFolder is taken as given, so a tagged
    /// folder name is kept.
    /// </summary>
    public GFolder(string drive, string customer, string job, string jobFolder)
    {
      Drive = drive;
      Customer = customer;
      CustomerNumber = job;
      JobFolder = jobFolder;
    }

    public static IGFolder Create(Part part)
    {
      return Create(part.FullPath);
    }

    public static IGFolder Create(string partPath)
    {
      // Turns a null result from CreateOrNull into an InvalidOperationException that quotes the
      // path.
      return CreateOrNull(partPath) ?? throw new InvalidOperationException(
               "Unable to create a GFolder from the given file path: \"" + partPath + "\"."
             );
    }

    /// <summary>
    /// Rebuilds JobFolder as drive\customer\job, so any tag on the real folder name is not
    /// included.
    /// </summary>
    public GFolder(string drive, string customer, string job)
    {
      Drive = drive;
      Customer = customer;
      CustomerNumber = job;
      JobFolder = Drive + "\\" + Customer + "\\" + CustomerNumber;
    }

    /// <summary>
    /// Same probe as FolderLayout, which Strip, Blank, Press and Layout use.
    /// </summary>
    public string LayoutFolder => FindDirectory(JobFolder + @"\Layout",
      JobFolder + @"\layout");

    public string GrippersFolder => Extension._GrippersFolder(this);

    public string GripperPath => GrippersFolder + "\\" + CustomerNumber + "-grippers.prt";

    public string MathDataFolder => Extension._MathdataFolder(this);

    public string OutgoingFolder => Extension._OutgoingFolder(this);

    public string StripControl => FolderLayout + "\\" + CustomerNumber + "-strip-control.prt";

    public string CustomerNumber { get; }

    public string Customer { get; }

    protected string Drive { get; }

    public string Master => FindPath(MathDataFolder + @"\Go\" + CustomerNumber + "-Master.prt",
                                       //NOTE: Check the "Go" folder first, because if it exists, there can be two
                                       //masters.
                                       MathDataFolder + "\\" + CustomerNumber + "-Master.prt");

    public string Simulation => SimulationFolder + "\\" + CustomerNumber + "-simulation.prt";

    public string FolderLayout => FindDirectory(JobFolder + @"\Layout",
      JobFolder + @"\layout");

    /// <summary>
    /// True when the strip file for operation "900" is missing from the layout folder.
    /// </summary>
    public bool IsProgDie => !File.Exists(Strip("900"));

    public string SimulationFolder => FindDirectory(JobFolder + @"\Simulation",
      JobFolder + @"\simulation");

    public string SurfacesFolder => FindDirectory(SimulationFolder + @"\Surfaces",
      SimulationFolder + @"\surfaces");

    /// <summary>
    /// Candidates are tried in order, and the first existing one wins. Unlike FindDirectory, it
    /// throws DirectoryNotFoundException when none exist.
    /// </summary>
    public string StockListFolder
    {
      get
      {
        if (Directory.Exists(JobFolder + @"\stockCheckKickoffLists"))
          return JobFolder + @"\stockCheckKickoffLists";
        if (Directory.Exists(JobFolder + @"\Design Information\NX Stocklist"))
          return JobFolder + @"\Design Information\NX Stocklist";
        if (Directory.Exists(JobFolder + @"\NX Stocklist"))
          return JobFolder + @"\NX Stocklist";
        throw new DirectoryNotFoundException("Could not find stock list folder.");
      }
    }



    /// <summary>
    /// Returns the first existing directory, or else the last candidate. With the capitalised form
    /// listed first, a missing folder resolves to the lowercase form.
    /// </summary>
    private static string FindDirectory(params string[] strings)
    {
      if (strings == null) throw new ArgumentNullException(nameof(strings));
      if (strings.Length == 0) throw new ArgumentException("Value cannot be an empty collection.", nameof(strings));
      foreach (string s in strings)
        if (Directory.Exists(s))
          return s;
      return strings[strings.Length - 1];
    }

    /// <summary>
    /// Same rule as FindDirectory, but it checks files. Master therefore falls back to the path
    /// outside the Go folder.
    /// </summary>
    private static string FindPath(params string[] strings)
    {
      if (strings == null) throw new ArgumentNullException(nameof(strings));
      if (strings.Length == 0) throw new ArgumentException("Value cannot be an empty collection.", nameof(strings));
      foreach (string s in strings)
        if (File.Exists(s))
          return s;
      return strings[strings.Length - 1];
    }

    public virtual string JobFolder { get; }
    public string DesignInformationFolder => Extension._DesignInformationFolder(this);
    public string ProcessSimDataDesign
    {
      get
      {
        // Throws if JobFolder does not exist. The name comparison ignores case, and null is
        // returned when neither folder name is found.
        string[] od = Directory.GetDirectories(JobFolder);
        foreach (string picFolder in od)
        {
          string folderName =
            Path.GetFileNameWithoutExtension(picFolder);
          string folderLower = folderName.ToLower();
          if (folderLower == "process and sim data for design") return picFolder;
          if (folderLower == "sim data for design") return picFolder;
        }
        return null;
      }
    }

    /// <summary>
    /// Example: CustomerNumber "123456" and operation "010" give
    /// "&lt;layout&gt;\123456-010-strip.prt".
    /// </summary>
    public string Strip(string operation) => FolderLayout + "\\" + CustomerNumber + "-" + operation + "-strip.prt";

    public string Blank(string operation) => FolderLayout + "\\" + CustomerNumber + "-" + operation + "-blank.prt";

    public string Press(string operation) =>
      FolderLayout + "\\" + CustomerNumber + "-Press-" + operation + "-Assembly.prt";

    public string Layout(string operation) =>
      FolderLayout + "\\" + CustomerNumber + "-" + operation + "-layout.prt";

    public string FolderOp(string operation) => JobFolder + "\\" + CustomerNumber + "-" + operation;

    public string DiesetControl(string operation) => Detail(operation, "dieset-control");
    /// <summary>
    /// Example: operation "010" and number "dieset-control" give
    /// "&lt;job&gt;\123456-010\123456-010-dieset-control.prt".
    /// </summary>
    public string Detail(string operation, string number) => FolderOp(operation) + "\\" + CustomerNumber + "-" +
                                                             operation + "-" + number + ".prt";

    /// <summary>
    /// The integer is converted by _PadInt with width 3 before the string overload is used.
    /// </summary>
    public string Detail(string operation, int number) =>
      Detail(operation, Extensions_int._PadInt(number, 3));
  }

}
