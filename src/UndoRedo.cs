using System.Linq;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides utility methods for manipulating undo/redo stacks.
    /// </summary>
    public static class UndoRedo
    {
        /// <summary>
        /// Gets the undo/redo service for the given instrument.
        /// </summary>
        /// <param name="instrument">Instrument.</param>
        /// <returns>Undo/redo service for the instrument or null if one is not found.</returns>
        public static IUndoRedo GetUndoRedoService(IInstrument instrument)
        {
            // Any missing link in the chain (instrument, definition, file or envoy) yields null,
            // but a definition that is not an Element throws InvalidCastException.
            return GetUndoRedoService(((Element)instrument?.Definition)?.File?.ReferencingEnvoy);
        }

        /// <summary>
        /// Gets the undo/redo service using the given envoy.
        /// </summary>
        /// <param name="envoy">Envoy to use when querying for the undo/redo service.</param>
        /// <returns>Undo/redo service for the instrument or null if one is not found.</returns>
        public static IUndoRedo GetUndoRedoService(Envoy envoy)
        {
            if (envoy is null)
            {
                return null;
            }

            // Only the first registered undo/redo service is used; with none, the result is null.
            return envoy.QueryService<IUndoRedo>().FirstOrDefault();
        }

        /// <summary>
        /// Clears undo/redo stacks for the given instrument using its referencing envoy.
        /// </summary>
        /// <param name="instrument">Instrument.</param>
        public static void ClearUndoRedoStacks(IInstrument instrument)
        {
            ClearUndoRedoStacks(((Element)instrument?.Definition)?.File?.ReferencingEnvoy);
        }

        /// <summary>
        /// Clears undo/redo stacks for the given instrument using the given envoy.
        /// </summary>
        /// <param name="envoy">Envoy to use when querying for the undo/redo and clear its associated stacks.</param>
        public static void ClearUndoRedoStacks(Envoy envoy)
        {
            // When no service is found, nothing happens and no error is raised.
            GetUndoRedoService(envoy)?.ClearStacks();
        }
    }
}
