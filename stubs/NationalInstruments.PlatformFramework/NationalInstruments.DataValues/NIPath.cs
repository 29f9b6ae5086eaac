// Stand-in for NationalInstruments.DataValues.NIPath of the maker's data values assembly.
namespace NationalInstruments.DataValues
{
    /// <summary>
    /// A file system path.
    /// </summary>
    public sealed class NIPath
    {
        private readonly string _path;

        private NIPath(string path)
        {
            _path = path;
        }

        /// <summary>Makes a path from its form on the current platform.</summary>
        public static NIPath FromCurrentPlatformPath(string path) => new NIPath(path);

        /// <summary>The form of the path on the current platform.</summary>
        public string ToCurrentPlatformPath() => _path;

        /// <inheritdoc />
        public override string ToString() => _path;
    }
}
