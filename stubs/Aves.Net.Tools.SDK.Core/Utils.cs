// Stand-in for the maker's SDK Aves.Net.Tools.SDK.Core, which can't be had: written from Trasferisci's
// calls, with only the members that it calls.
using System;

using System.IO;



namespace Aves.Net.Tools.SDK.Core
{
    public static class AvesUtils
    {
        public static class App
        {
            /// <summary>
            /// The terminal format version of an application version: its major number, then "." and
            /// the minor number when includeMinor is true.
            /// </summary>
            public static string GetAvesTerminalFormatVersion(Version version, bool includeMinor)
            {
                if (includeMinor == true)
                {
                    return string.Format("{0}.{1}", version.Major, version.Minor);
                }
                return version.Major.ToString();
            }
        }
    }



    public static class PathsUtils
    {
        /// <summary>
        /// Joins the two paths with one backslash, the Windows separator.
        /// </summary>
        public static string CombineWinPath(string path1, string path2)
        {
            return path1.TrimEnd('\\') + "\\" + path2.TrimStart('\\');
        }
    }



    public static class DirectoriesUtils
    {
        /// <summary>
        /// Creates the folder where it is missing; true when it exists afterwards. Never throws.
        /// </summary>
        public static bool TryToCreate(string dirPath)
        {
            try
            {
                if (Directory.Exists(dirPath) == false)
                {
                    Directory.CreateDirectory(dirPath);
                }
                return Directory.Exists(dirPath);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
