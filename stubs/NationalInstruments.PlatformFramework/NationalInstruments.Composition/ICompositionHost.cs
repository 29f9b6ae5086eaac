// Stand-in for NationalInstruments.Composition.ICompositionHost of the maker's composition assembly.
namespace NationalInstruments.Composition
{
    /// <summary>
    /// The host's composition container: hands out the shared exported parts.
    /// </summary>
    public interface ICompositionHost
    {
        /// <summary>
        /// Whether the host has been disposed.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Whether the caller is on the host's thread.
        /// </summary>
        bool CheckAccess();

        /// <summary>
        /// Gets the shared exported value of type <typeparamref name="T"/>; throws if there is not exactly one.
        /// </summary>
        T GetSharedExportedValue<T>();

        /// <summary>
        /// Gets the shared exported value of type <typeparamref name="T"/>, or the default if there is none.
        /// </summary>
        T GetSharedExportedValueOrDefault<T>();
    }
}
