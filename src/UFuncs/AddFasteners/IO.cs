using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace TalvaZa.UFuncs.AddFasteners
{
    /// <summary>
    /// Reads delimited sections from text files.
    /// </summary>
    public static class IO
    {
        public const string FastenersTxt = @"U:\nxFiles\UfuncFiles\Fasteners.txt";
        public const string UcfTxt = @"U:\NX110\Company\CompanyControlFile.UCF";
        /// <summary>
        /// Gives a general step for inputing into a file to return any value needed.
        /// </summary>
        /// <param name="path"> Gives the path to an input file. </param>
        /// <param name="start"> The starting trigger. </param>
        /// <param name="end"> The end trigger of the delimiters. </param>
        /// <returns> Returns a string[] based on the data given. </returns>
        public static string[] Input(string path, string start, string end)
        {
            StreamReader sr = new StreamReader(path);
            List<string> returnStrings = new List<string>();
            bool loopBool = true;

            // Lines are skipped until one equals start exactly, then lines are collected until
            // end. Only the first matching section is read, and neither delimiter is returned.
            do
            {
                string buffer = sr.ReadLine();
                // A bare ":END:" line met anywhere during the read throws, whether before or
                // inside the section.
                CheckDelimeter(path, start, buffer);
                if (buffer != start) continue;
                do
                {
                    buffer = sr.ReadLine();
                    CheckDelimeter(path, start, buffer);
                    // Empty lines inside a section are kept as empty strings.
                    if (buffer != end) returnStrings.Add(buffer);
                    else loopBool = false;
                    
                } while (buffer != end );
            } while (loopBool);
            return returnStrings.ToArray();
        }

        /// <summary>
        /// Checks the end delimiter of the file. Throws exception if invalid.
        /// </summary>
        /// <param name="path"> The path of the file to check the end delimiter. </param>
        /// <param name="delimeter"> The start delimiter. </param>
        /// <param name="currentLine"> The line being examined for invalidity. </param>
        private static void CheckDelimeter(string path, string delimeter, string currentLine)
        {
            // Only a line reading exactly ":END:" is rejected, so every section end must carry its
            // own name.
            if (currentLine == ":END:") throw new Exception("Bad delimeter.");
        }
        

    }
}
