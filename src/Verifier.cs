using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Checks the arguments of a call and throws the matching argument exception when one is not valid.
    /// </summary>
    public static class Verifier
    {
        /// <summary>
        /// Throws ArgumentNullException when the argument is null.
        /// </summary>
        public static void VerifyArgumentIsNotNull(object argument, string argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when the string is null, and ArgumentException when it is empty.
        /// </summary>
        public static void VerifyArgumentIsNotNullOrEmpty(string argument, string argumentName)
        {
            VerifyArgumentIsNotNull(argument, argumentName);
            if (argument.Length == 0)
            {
                throw new ArgumentException("The argument must not be empty.", argumentName);
            }
        }

        /// <summary>
        /// Throws ArgumentException with the message when the condition about the argument does not hold.
        /// </summary>
        public static void VerifyArgument<T>(T argument, bool condition, string argumentName, string message)
        {
            if (!condition)
            {
                throw new ArgumentException(message + " (" + argument + ")", argumentName);
            }
        }
    }
}
