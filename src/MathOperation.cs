namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The arithmetic a math channel applies to its two sources, first source first.
    /// </summary>
    public enum MathOperation
    {
        Addition,
        Subtraction,
        Multiplication,
        Division,
        AdditionOverTwo,
        SubtractionOverTwo
    }
}
