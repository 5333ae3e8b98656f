using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Validator
{
    class ConsolidateResult
    {

        /// <summary>
        /// Writes one CSV row per dataset folder found two levels below inputFolder:
        /// inputFolder\&lt;roll number&gt;\&lt;dataset&gt;\. A dataset is skipped only when one of
        /// its three files is missing.
        /// </summary>
        public static void StudentResults(string inputFolder, string OutputFolder)
        {
            inputFolder = Path.GetFullPath(inputFolder);
            var RollNo = Directory.GetDirectories(inputFolder);
            // The header starts result.csv afresh on each run; the rows below are appended.
            File.WriteAllText(Path.Combine(OutputFolder, "result.csv"), "RollNumber,DSNumber,MainFieldCoverage,SubfieldCoverage,ExtraScan,MainFieldCount,SubfieldCount\n");
            foreach (var rol in RollNo)
            {
                string rolNo = Path.GetFileName(rol);
                // Directory.GetDirectories returns full paths, and Path.Combine returns its second
                // argument when that argument is rooted, so path equals rol.
                string path = Path.Combine(inputFolder, rol);
                var dropNo = Directory.GetDirectories(path);
                foreach (var drop in dropNo)
                {
                    // The catch keeps one failing dataset from stopping the rest. Its row is then
                    // left out of result.csv.
                    try
                    {
                        string path2 = Path.Combine(path, drop);
                        string rolwithDS = GetFileName(drop); //RollNo_DSomething
                        string carepath =  Path.Combine(path2, "careareas.csv");
                       
                        
                        string mainpath =  Path.Combine(path2, "mainfields.csv");
                       
                        string subpath =  Path.Combine(path2, "subfields.csv");
                       
                        if (!File.Exists(carepath) || !File.Exists(mainpath) || !File.Exists(subpath))
                        {
                            Console.WriteLine(rolNo + ",DataSet" + drop+ " is not complete");
                            continue;
                        }
                        double[] strr = Result.StudentResult(carepath, mainpath, subpath);
                        
                        Console.WriteLine("RollNuber:" + rolNo + ",DataSet:" + rolwithDS + ", Result:" + string.Join(",", strr.Select(p => p.ToString()).ToArray()));
                        // Column order follows the array from Result.StudentResult: main-field
                        // coverage, sub-field coverage, extra scan, main-field count, sub-field
                        // count.
                        File.AppendAllText(Path.Combine(OutputFolder, "result.csv"), rolNo + "," + rolwithDS + "," + string.Join(",", strr.Select(p => p.ToString(CultureInfo.InvariantCulture)).ToArray()) + "\n");
                    }
                    catch (Exception es)
                    {
                        Console.WriteLine(es);
                    }
                }
            }
        }
        static string GetFileName(string str)//Accepts path and return file name
        {
            string[] arr = str.Split('\\', '/');
            return arr[arr.Length - 1];
        }
    }
}
