// Stand-in for NationalInstruments.SourceModel.FileOpenMode of the maker's source model assembly.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// How a file is opened.
    /// </summary>
    public enum FileOpenMode
    {
        /// <summary>Creates the file, replacing any file at the path.</summary>
        CreateOrReplace
    }
}
