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
            CopyFilesFromUpdate();
            
            List<string> arguments = ToList(args);
            string filePath = Environment.CurrentDirectory + "\\" + "App\\Mirarex.Validator.exe";
            // The override must be the first argument; its text after "-ov:" is the program path
            // and is not forwarded.
            if (arguments.Count > 0 && arguments[0].StartsWith("-ov:", StringComparison.OrdinalIgnoreCase))
            {
                filePath = arguments[0].Substring(4);
                arguments.RemoveAt(0);
            }

            var allArguments = string.Empty;
            foreach (var arg in arguments)
            {
                // Arguments are joined with spaces and no quoting, so an argument containing
                // spaces arrives split.
                allArguments += arg + " ";
            }

            // The child starts in its own folder, so its relative paths resolve there.
            Environment.CurrentDirectory = Path.GetDirectoryName(filePath);
            Process.Start(filePath, allArguments);
        }

        public static void CopyFilesFromUpdate()
        {
        }

        private static List<T> ToList<T>(T[] array)
        {
            return new List<T>(array);
        }
    }
}
