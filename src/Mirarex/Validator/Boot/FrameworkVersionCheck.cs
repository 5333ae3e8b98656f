/*
 * Gates startup on the .NET Framework 4 Client registry key: when the key is absent, the user is
 * asked whether to open the download page, and the caller gets false either way.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;

namespace Mirarex.Validator.Boot
{
    internal static class FrameworkVersionCheck
    {
        private const string Download40Link = "http://www.microsoft.com/downloads/details.aspx?FamilyID=5765d7a8-7722-4888-a970-ac39b33fd8ab";

        /// <summary>
        /// Returns true only when the key exists; answering Yes opens the page but still returns
        /// false.
        /// </summary>
        public static bool Check40Installed()
        {
            if (!HasRequiredVersion())
            {
                if (MessageBox.Show("You must have .NET Framework 4.0 installed. Would you like to download it now?", "Invalid Version",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    OpenLink();
                }
                return false;
            }

            return true;
        }

        private static void OpenLink()
        {
            Process.Start(Download40Link);
        }

        private static bool HasRequiredVersion()
        {
            RegistryKey clientKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\NET Framework Setup\\NDP\\v4\\Client");
            // Only the key's existence matters, and no value under it is read.
            if (clientKey == null) return false;
            clientKey.Close();
            return true;
        }
    }
}
