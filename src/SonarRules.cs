namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Identifiers of the Sonar rules that the code suppresses.
    /// </summary>
    internal static class SonarRules
    {
        /// <summary>
        /// The rule against a parent class that is not abstract, or abstract without abstract members.
        /// </summary>
        public const string DefineEmptyNonAbstractParentClass = "S1699";
    }
}
