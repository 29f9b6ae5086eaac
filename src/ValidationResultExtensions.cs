namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class containing extension methods for <see cref="ValidationResult"/>
    /// </summary>
    public static class ValidationResultExtensions
    {
        /// <summary>
        /// Gets whether the instance of <see cref="ValidationResult"/> is valid or not
        /// </summary>
        /// <param name="validationResult">The instance of <see cref="ValidationResult"/> to check</param>
        /// <returns>Whether the instance was valid or not</returns>
        public static bool IsValid(this ValidationResult validationResult)
        {
            // This is a reference comparison with the singleton. A new ValidationResult(null) or
            // one holding an empty string is still reported as not valid.
            return validationResult == ValidationResult.Success;
        }
    }
}
