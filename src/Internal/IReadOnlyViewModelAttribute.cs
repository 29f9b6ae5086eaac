namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A view-model attribute that shows its attribute without letting the user change it.
    /// </summary>
    public interface IReadOnlyViewModelAttribute : IViewModelAttribute
    {
    }
}
