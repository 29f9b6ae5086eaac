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
            // The singleton, or a result without an error message, is valid. A new result holding
            // an empty string is still reported as not valid.
            return validationResult == ValidationResult.Success || validationResult.ErrorMessage == null;
        }
    }
}
