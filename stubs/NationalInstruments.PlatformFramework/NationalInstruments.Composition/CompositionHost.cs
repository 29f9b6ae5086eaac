// Stand-in for the maker's composition host: an ICompositionHost on a System.ComponentModel.Composition container.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Threading;

namespace NationalInstruments.Composition
{
    /// <summary>
    /// Composes the parts of a catalog as the host does, and exports itself as <see cref="ICompositionHost"/>
    /// so that parts can import the host.
    /// </summary>
    public sealed class CompositionHost : ICompositionHost, IDisposable
    {
        private readonly CompositionContainer _container;
        private readonly Thread _thread = Thread.CurrentThread;

        /// <summary>
        /// Creates a host over the parts of the catalog; the creating thread is the host's thread.
        /// </summary>
        public CompositionHost(ComposablePartCatalog catalog)
        {
            _container = new CompositionContainer(catalog, CompositionOptions.DisableSilentRejection | CompositionOptions.IsThreadSafe);
            _container.ComposeExportedValue<ICompositionHost>(this);
        }

        /// <summary>
        /// The container the parts are composed in.
        /// </summary>
        public CompositionContainer Container => _container;

        /// <inheritdoc />
        public bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public bool CheckAccess() => Thread.CurrentThread == _thread;

        /// <inheritdoc />
        public T GetSharedExportedValue<T>() => _container.GetExportedValue<T>();

        /// <inheritdoc />
        public T GetSharedExportedValueOrDefault<T>() => _container.GetExportedValueOrDefault<T>();

        /// <inheritdoc />
        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                _container.Dispose();
            }
        }
    }
}
