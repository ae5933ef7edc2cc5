/*
 * Builds two per-user folder paths on first access and caches them. One is local application data
 * plus company and product names, and the other is the personal documents folder plus the product
 * name. Each folder is created when it is missing.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Solvelix
{
    public static class SettingsManager
    {
        private static string settingsDirectory = null;
        private static string documentsDirectory = null;

        public static string SettingsDirectory
        {
            get
            {
                if (settingsDirectory == null)
                {
                    settingsDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    // The parts are joined with a literal backslash, so the path follows Windows
                    // conventions.
                    settingsDirectory = settingsDirectory + "\\" + Application.CompanyName + "\\" + Application.ProductName;
                }
                // The existence check runs on every access, not only the first, so a folder
                // deleted while the program runs is created again.
                if (!Directory.Exists(settingsDirectory))
                {
                    Directory.CreateDirectory(settingsDirectory);
                }
                return settingsDirectory;
            }
        }

        public static string DocumentsDirectory
        {
            get
            {
                if (documentsDirectory == null)
                {
                    documentsDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    documentsDirectory = documentsDirectory + "\\" + Application.ProductName;
                }
                if (!Directory.Exists(documentsDirectory))
                {
                    Directory.CreateDirectory(documentsDirectory);
                }
                return documentsDirectory;
            }
        }
    }
}
