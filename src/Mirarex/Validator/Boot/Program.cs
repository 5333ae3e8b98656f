/*
 * Launches the validator: after the framework check, pending files under Update are copied into
 * App, and then the target executable is started with the remaining arguments, each wrapped in
 * quotes. A leading -ov: argument replaces the default App path with its own path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Mirarex.Validator.Boot
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (!FrameworkVersionCheck.Check40Installed()) return;
            CopyFilesFromUpdate();
            
            List<string> arguments = ToList(args);
            string filePath = Environment.CurrentDirectory + "\\" + "App\\Mirarex.Validator.exe";
            // For example, -ov:..\Other\V.exe a b resolves the path against the current directory,
            // drops that argument and passes "a" "b" .
            if (arguments.Count > 0 && arguments[0].StartsWith("-ov:", StringComparison.OrdinalIgnoreCase))
            {
                filePath = Path.GetFullPath(arguments[0].Substring(4));
                arguments.RemoveAt(0);
            }

            var allArguments = string.Empty;
            foreach (var arg in arguments)
            {
                allArguments += "\"" + arg + "\" ";
            }

            // The current directory moves to the executable's folder, so the started process
            // inherits that folder.
            Environment.CurrentDirectory = Path.GetDirectoryName(filePath);
            Process.Start(filePath, allArguments);
        }

        /// <summary>
        /// Copies every file under Update\ into App\ at the same relative path, then removes
        /// Update\ so the update is applied once.
        /// </summary>
        public static void CopyFilesFromUpdate()
        {
            string updatePath = Environment.CurrentDirectory + "\\" + "Update";
            string appPath = Environment.CurrentDirectory + "\\" + "App";
            if (!Directory.Exists(updatePath)) return;
            foreach (string file in Directory.GetFiles(updatePath, "*", SearchOption.AllDirectories))
            {
                // Cutting off the Update prefix keeps the leading separator, so Update\x\y.dll
                // maps to App\x\y.dll.
                string target = appPath + file.Substring(updatePath.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            Directory.Delete(updatePath, true);
        }

        private static List<T> ToList<T>(T[] array)
        {
            return new List<T>(array);
        }
    }
}
