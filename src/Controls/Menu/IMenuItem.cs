namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// An item of a menu.
    /// </summary>
    public interface IMenuItem
    {
    }
}
