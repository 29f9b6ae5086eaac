namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface to to merge the LabVIEW scripts into one.
    /// <para>
    /// Introduced in version 15.0
    /// </para>
    /// </summary>
    public interface IMergeScript
    {
        /// <summary>
        /// Merge commands from a script with preceding scripts.
        /// </summary>
        /// <param name="taskName">The name of this plugin.</param>
        /// <param name="configuration">The configuration needs to merge.</param>
        /// <param name="logger">CeipLogger for logging the pattern data.</param>
        /// <returns>The string of the merge script.</returns>
        string CreateMergeScriptString(
            string taskName,
            string configuration,
            ICeipLogger logger);
    }
}
