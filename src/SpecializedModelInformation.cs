namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// What a driver factory tells about the panel specialized for a device model. A new instance stands for
    /// no specialized panel.
    /// </summary>
    public class SpecializedModelInformation
    {
    }
}
