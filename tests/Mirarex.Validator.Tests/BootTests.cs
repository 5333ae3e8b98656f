using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Mirarex.Validator.Tests
{
    public class BootTests
    {
        /// <summary>
        /// Lays out the launcher with App/Mirarex.Validator.exe, a waiting update and a complete
        /// dataset in an input folder whose path holds a space.
        /// </summary>
        private static string Layout(bool registerNet4, out string input)
        {
            string root = MonoProcess.NewFolder();
            File.Copy(Path.Combine(MonoProcess.BuildFolder, "Mirarex.Validator.Boot.exe"), Path.Combine(root, "Mirarex.Validator.Boot.exe"));
            Directory.CreateDirectory(Path.Combine(root, "App"));
            File.Copy(Path.Combine(MonoProcess.BuildFolder, "Mirarex.Validator.exe"), Path.Combine(root, "App", "Mirarex.Validator.exe"));
            File.WriteAllText(Path.Combine(root, "App", "notes.txt"), "old");
            Directory.CreateDirectory(Path.Combine(root, "Update", "docs"));
            File.WriteAllText(Path.Combine(root, "Update", "notes.txt"), "new");
            File.WriteAllText(Path.Combine(root, "Update", "docs", "added.txt"), "added");
            Directory.CreateDirectory(Path.Combine(root, "registry", "LocalMachine"));
            if (registerNet4)
                Directory.CreateDirectory(Path.Combine(root, "registry", "LocalMachine", "software", "microsoft", "net framework setup", "ndp", "v4", "client"));
            input = Path.Combine(root, "my input");
            string dataset = Path.Combine(input, "R1", "DS1");
            Directory.CreateDirectory(dataset);
            File.WriteAllText(Path.Combine(dataset, "careareas.csv"), "0,10,60,10,60\n");
            File.WriteAllText(Path.Combine(dataset, "mainfields.csv"), "0,0,50,0,50\n1,50,100,50,100\n");
            File.WriteAllText(Path.Combine(dataset, "subfields.csv"), "0,0,50,0,50\n1,50,100,50,100\n");
            return root;
        }

        private static string Launch(string root, string input, string first = "")
        {
            var environment = new Dictionary<string, string>
            {
                { "MONO_IOMAP", "all" },
                { "MONO_REGISTRY_PATH", Path.Combine(root, "registry") },
            };
            return MonoProcess.Run(root, $"Mirarex.Validator.Boot.exe {first} \"{input}\" \"{root}\"", environment);
        }

        [Fact]
        public void Applies_the_update_and_starts_the_app_or_the_override_with_its_arguments()
        {
            string root = Layout(true, out string input);

            string printed = Launch(root, input);

            Assert.Contains("Result has been generated", printed);
            Assert.Equal("R1,DS1,68,68,100,2,2", File.ReadAllLines(Path.Combine(root, "result.csv"))[1]);
            Assert.Equal("new", File.ReadAllText(Path.Combine(root, "App", "notes.txt")));
            Assert.Equal("added", File.ReadAllText(Path.Combine(root, "App", "docs", "added.txt")));
            Assert.False(Directory.Exists(Path.Combine(root, "Update")));

            File.Delete(Path.Combine(root, "result.csv"));
            Assert.Contains("Result has been generated", Launch(root, input, "-ov:App/Mirarex.Validator.exe"));
        }

        [Fact]
        public void Without_NET4_registered_the_app_is_not_started()
        {
            string root = Layout(false, out string input);

            Launch(root, input);

            Assert.False(File.Exists(Path.Combine(root, "result.csv")));
            Assert.True(Directory.Exists(Path.Combine(root, "Update")));
        }
    }
}
