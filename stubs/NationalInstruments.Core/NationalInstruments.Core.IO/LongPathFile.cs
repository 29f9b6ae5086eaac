// Stand-in for NationalInstruments.Core.IO.LongPathFile of the maker's core assembly, on System.IO.
using System.IO;

namespace NationalInstruments.Core.IO
{
    /// <summary>
    /// File operations that accept long paths.
    /// </summary>
    public static class LongPathFile
    {
        /// <summary>Creates or overwrites a text file.</summary>
        public static StreamWriter CreateText(string path) => File.CreateText(path);

        /// <summary>Whether the file exists.</summary>
        public static bool Exists(string path) => File.Exists(path);

        /// <summary>The size of the file in bytes.</summary>
        public static long GetFileSize(string path) => new FileInfo(path).Length;

        /// <summary>Opens the file.</summary>
        public static FileStream Open(string path, FileMode mode) => File.Open(path, mode);

        /// <summary>Opens the file with the given access.</summary>
        public static FileStream Open(string path, FileMode mode, FileAccess access) => File.Open(path, mode, access);

        /// <summary>Opens the file with the given access and sharing.</summary>
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) => File.Open(path, mode, access, share);

        /// <summary>Reads the whole file.</summary>
        public static byte[] ReadAllBytes(string path) => File.ReadAllBytes(path);
    }
}
