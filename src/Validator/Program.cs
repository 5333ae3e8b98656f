/*
 * Entry point: runs the consolidation on the input and output folders given as the first two
 * arguments, and prints any exception, including the one raised when arguments are missing.
 */
using System;

namespace Validator
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                ConsolidateResult.StudentResults(args[0], args[1]);
                Console.WriteLine("Result has been generated");
            }
            catch (Exception es)
            {
                Console.WriteLine($"Exception occured {es}");
            }
        }
    }
}
