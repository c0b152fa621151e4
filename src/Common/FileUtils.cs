/*
 * Reports whether a given directory exists, or whether the directory named by the configuration
 * key "path" exists.
 */
using System.IO;

namespace CsConvert.Common
{
    class FileUtils
    {
        public static bool CheckIsDirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static bool CheckIsOutputDirExists()
        {
            return Directory.Exists(Environment.ConfigManager.GetInstance().GetValue("path"));
        }
    }
}
