/*
 * Walks a two-level folder tree. Each subfolder of the input folder is treated as a roll number,
 * and each folder inside it as a dataset holding three CSV files. For each complete dataset it
 * calls Result.StudentResult and appends one row to result.csv in the output folder, holding the
 * roll, the dataset folder name and the five returned values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Validator
{
    class ConsolidateResult
    {

        public static void StudentResults(string inputFolder, string OutputFolder)
        {
            // Only the input path is made absolute; the output folder is used as given, so a
            // relative one resolves against the current directory.
            inputFolder = Path.GetFullPath(inputFolder);
            var rollFolders = Directory.GetDirectories(inputFolder);
            // The header starts result.csv afresh on each run; the rows below are appended.
            File.WriteAllText(Path.Combine(OutputFolder, "result.csv"), "RollNumber,DSNumber,MainFieldCoverage,SubfieldCoverage,ExtraScan,MainFieldCount,SubfieldCount\n");
            foreach (var rollFolder in rollFolders)
            {
                string rolNo = Path.GetFileName(rollFolder);
                var datasetFolders = Directory.GetDirectories(rollFolder);
                foreach (var datasetFolder in datasetFolders)
                {
                    // Errors are caught per dataset, so a dataset that throws is printed and gets
                    // no row while the loop moves on to the next one.
                    try
                    {
                        string rolwithDS = GetFileName(datasetFolder); //RollNo_DSomething
                        string carepath =  Path.Combine(datasetFolder, "careareas.csv");
                       
                        
                        string mainpath =  Path.Combine(datasetFolder, "mainfields.csv");
                       
                        string subpath =  Path.Combine(datasetFolder, "subfields.csv");
                       
                        // A dataset lacking any of the three files is reported and skipped, so it
                        // never reaches StudentResult or result.csv.
                        if (!File.Exists(carepath) || !File.Exists(mainpath) || !File.Exists(subpath))
                        {
                            Console.WriteLine(rolNo + ",DataSet" + datasetFolder + " is not complete");
                            continue;
                        }
                        double[] result = Result.StudentResult(carepath, mainpath, subpath);
                        
                        Console.WriteLine("RollNuber:" + rolNo + ",DataSet:" + rolwithDS + ", Result:" + string.Join(",", result.Select(p => p.ToString()).ToArray()));
                        // The file row uses invariant culture so decimals always use a point and
                        // never clash with the comma delimiter; the console line above uses the
                        // current culture instead.
                        File.AppendAllText(Path.Combine(OutputFolder, "result.csv"), rolNo + "," + rolwithDS + "," + string.Join(",", result.Select(p => p.ToString(CultureInfo.InvariantCulture)).ToArray()) + "\n");
                    }
                    catch (Exception es)
                    {
                        Console.WriteLine(es);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the text after the last '\' or '/', e.g. "in/R1/R1_D2" gives "R1_D2".
        /// </summary>
        static string GetFileName(string str)//Accepts path and return file name
        {
            string[] arr = str.Split('\\', '/');
            return arr[arr.Length - 1];
        }
    }
}
