using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the channel specification for simple arithmetic math functions.
    /// </summary>
    public class BinaryArithmeticMathChannelSpecification : ChannelSpecification
    {
        /// <summary>
        /// A binary arithmetic math function.
        /// </summary>
        public const string BinaryArithmeticMathFunction = "Binary Arithmetic Math";
        private const string EmptySource = "";

        /// <summary>
        /// Initializes a new instance of <see cref="BinaryArithmeticMathChannelSpecification"/>.
        /// </summary>
        /// <param name="sourceA">A string representing the first source.</param>
        /// <param name="sourceB">A string representing the second.</param>
        /// <param name="operation">The math operation to be used.</param>
        public BinaryArithmeticMathChannelSpecification(string sourceA, string sourceB, MathOperation operation)
        {
            // This is set to the empty string because the specification names its inputs through
            // SourceA and SourceB, not through Source.
            Source = EmptySource; // Source is the destination of the function
            // Function holds the fixed identifier shared by all binary arithmetic specifications,
            // so consumers can recognise this kind by that string.
            Function = BinaryArithmeticMathFunction;
            // Source strings and the operation are stored exactly as given, with no validation of
            // empty or null values.
            SourceA = sourceA;
            SourceB = sourceB;
            Operation = operation;
        }

        /// <summary>
        /// The first source for arithmetic functions.
        /// </summary>
        public string SourceA { get; }

        /// <summary>
        /// The second source for arithmetic functions.
        /// </summary>
        public string SourceB { get; }

        /// <summary>
        /// The math operation to use to compose together the sources.
        /// </summary>
        public MathOperation Operation { get; }
    }
}
