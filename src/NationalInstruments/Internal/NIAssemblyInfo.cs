namespace NationalInstruments.Internal
{
    /// <summary>
    /// Version values shared by the assemblies.
    /// </summary>
    internal class NIAssemblyInfo
    {
        public const string Version = "24.0.0.0";

        public const string ReadableFileVersion = "24.0.0f353";

        public const string FileVersion = "24.0.0.49505";
        public const string ProductVersion = "2024 Q1";
        public const int FileBuildYear = 2024;
    }
}
