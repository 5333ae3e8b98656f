using System.Collections.Generic;
using System.IO;
using System.Linq;
using Validator;
using Xunit;

namespace Mirarex.Validator.Tests
{
    public class ConsolidateResultTests
    {
        private static void WriteDataset(string folder, string careAreas, string mainFields, string subFields)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "careareas.csv"), careAreas);
            if (mainFields != null) File.WriteAllText(Path.Combine(folder, "mainfields.csv"), mainFields);
            if (subFields != null) File.WriteAllText(Path.Combine(folder, "subfields.csv"), subFields);
        }

        [Fact]
        public void Each_run_writes_one_header_and_a_row_for_each_complete_dataset()
        {
            string root = MonoProcess.NewFolder();
            string input = Path.Combine(root, "input"), output = Path.Combine(root, "output");
            Directory.CreateDirectory(output);
            string twoFields = "0,0,50,0,50\n1,50,100,50,100\n";
            WriteDataset(Path.Combine(input, "R1", "DS1"), "0,10.5,60,10,60\n", twoFields, twoFields + "2,0,25,50,75\n");
            WriteDataset(Path.Combine(input, "R2", "DS2"), "0,0,30,0,30\n", twoFields, twoFields);
            WriteDataset(Path.Combine(input, "R2", "DS3"), "0,0,50,0,50\n", twoFields, null);
            string exe = Path.Combine(MonoProcess.BuildFolder, "Mirarex.Validator.exe");

            string printed = MonoProcess.Run(root, $"\"{exe}\" input output");
            // The second run reads and writes the same figures under a comma-decimal locale.
            MonoProcess.Run(root, $"\"{exe}\" input output", new Dictionary<string, string> { { "LANG", "de_DE.UTF-8" } });

            Assert.Contains("Result has been generated", printed);
            Assert.Contains("DS3 is not complete", printed);
            string[] lines = File.ReadAllLines(Path.Combine(output, "result.csv"));
            Assert.Equal("RollNumber,DSNumber,MainFieldCoverage,SubfieldCoverage,ExtraScan,MainFieldCount,SubfieldCount", lines[0]);
            Assert.Equal(new[] { "R1,DS1,68,74,125,2,3", "R2,DS2,100,100,455.555555555556,2,2" }, lines.Skip(1).OrderBy(l => l));
            Assert.True(File.Exists(Path.Combine(root, "Result.png")));
        }

        [Fact]
        public void Missing_arguments_print_the_exception()
        {
            string exe = Path.Combine(MonoProcess.BuildFolder, "Mirarex.Validator.exe");
            Assert.Contains("Exception occured System.IndexOutOfRangeException", MonoProcess.Run(MonoProcess.NewFolder(), $"\"{exe}\""));
        }

        [Fact]
        public void Rectangles_overlap_touch_or_stand_apart()
        {
            var square = new ShapeModel(0, 0, 10, 10);

            var overlapping = new ShapeModel(5, 5, 15, 15);
            Assert.True(square.IsOverlap(overlapping));
            Assert.Equal(25, square.GetArea(overlapping));
            Assert.Equal("5,5,10,10", square.GetIntersectedBoundry(overlapping).ToString());

            var touching = new ShapeModel(10, 0, 20, 10);
            Assert.True(square.IsOverlap(touching));
            Assert.Equal(0, square.GetArea(touching));
            Assert.Equal("10,0,10,10", square.GetIntersectedBoundry(touching).ToString());

            var apart = new ShapeModel(11, 0, 20, 10);
            Assert.False(square.IsOverlap(apart));
            Assert.Equal(0, square.GetArea(apart));
            Assert.Null(square.GetIntersectedBoundry(apart));
        }
    }
}
