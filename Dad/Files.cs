using System.IO;
using System.Linq;

namespace Dad
{
    public static class Files
    {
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
