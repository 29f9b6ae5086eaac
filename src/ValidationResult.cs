namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The result object for a validated value passed to <see cref="IReferenceAttribute{TValue}.TryVerifyStringValue(string, object)"/>.
    /// </summary>
    public sealed class ValidationResult
    {
        /// <summary>
        /// Constructs an instance of <see cref="ValidationResult"/>.
        /// </summary>
        /// <param name="errorMessage">The error message to display if the value is invalid, or <see langword="null"/>
        /// if the value is valid.</param>
        public ValidationResult(string errorMessage)
        {
            // Null stands for a valid result, as does the Success instance; any other text,
            // even empty, stands for a failed one, as IsValid shows.
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the error message to display if the value is invalid, or <see langword="null"/> if the value is valid.
        /// </summary>
        /// <value>The error message to display if the value is invalid, or <see langword="null"/> if the value is valid.</value>
        public string ErrorMessage { get; }

        /// <summary>
        /// Gets a singleton instance of <see cref="ValidationResult"/> indicating the value is valid.
        /// </summary>
        /// <value>A singleton instance of <see cref="ValidationResult"/> indicating the value is valid.</value>
        public static readonly ValidationResult Success = new ValidationResult(string.Empty);
    }
}
