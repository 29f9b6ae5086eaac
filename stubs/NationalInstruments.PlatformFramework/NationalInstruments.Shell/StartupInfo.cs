// Stand-in for NationalInstruments.Shell.StartupInfo of the host's shell.
namespace NationalInstruments.Shell
{
    /// <summary>
    /// How the host application was started.
    /// </summary>
    public static class StartupInfo
    {
        /// <summary>
        /// Gets or sets whether the host shows diagnostic detail, such as the long descriptions of errors.
        /// </summary>
        public static bool IncludeDiagnostics { get; set; }
    }
}
