namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Reports warnings of a driver or session to the user.
    /// </summary>
    public interface IWarningLogger
    {
        /// <summary>
        /// Reports a warning.
        /// </summary>
        /// <param name="code">The warning code.</param>
        /// <param name="message">The warning message.</param>
        void Warn(int code, string message);
    }
}
