// Stand-in for NationalInstruments.Core.IO.LongPathDirectory of the maker's core assembly, on System.IO.
using System.IO;

namespace NationalInstruments.Core.IO
{
    /// <summary>
    /// Directory operations that accept long paths.
    /// </summary>
    public static class LongPathDirectory
    {
        /// <summary>Creates the directory and its parents.</summary>
        public static void CreateDirectory(string path) => Directory.CreateDirectory(path);

        /// <summary>Whether the directory exists.</summary>
        public static bool Exists(string path) => Directory.Exists(path);
    }
}
