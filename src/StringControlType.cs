namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The control that shows a string view-model attribute.
    /// </summary>
    public enum StringControlType
    {
        None,
        TextBox,
        ColorBox
    }
}
