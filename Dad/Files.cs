using System.IO;
using System.Linq;

namespace Dad
{
    public static class Files
    {
        /// <summary>
        /// The path with Windows backslashes turned into this system's separator, so a path written
        /// for Windows finds its file on either system. Null stays null.
        /// </summary>
        public static string SystemPath(string _path)
        {
            return _path?.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Every file under the folder and its subfolders that fits the pattern, with the folder
        /// written as given in front. Separators of either system are accepted.
        /// </summary>
        public static string[] GetFileHierarchy(string _directory, string _pattern)
        {
            string directory = _directory.Replace('\\', Path.DirectorySeparatorChar);
            if (!Directory.Exists(directory))
                return new string[0];
            return Directory.GetFiles(directory, _pattern, SearchOption.AllDirectories).OrderBy(_f => _f).ToArray();
        }
    }
}
