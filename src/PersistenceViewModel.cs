using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using NationalInstruments.Controls.Shell;
using NationalInstruments.InstrumentFramework.Controls;
using static NationalInstruments.InstrumentFramework.Resources.Strings;
using static NationalInstruments.Core.CommandExtensions;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// View model that manages the persistence of graph traces.
    /// </summary>
    public sealed class PersistenceViewModel : BaseViewModel
    { 
        public PersistenceViewModel(ICommand clearPersistenceCommand)
        {
            ClearPersistenceCommand = clearPersistenceCommand;
        }

        /// <summary>
        /// Gets the ClearPersistence command.
        /// </summary>
        public ICommand ClearPersistenceCommand { get; }

        /// <summary>
        /// Gets or sets the ClearPersistence action.
        /// </summary>
        public System.Action ClearPersistenceAction { get; set; }

        /// <summary>
        /// Create a ClearPersistence button.
        /// </summary>
        public FrameworkElement CreateClearPersistenceButton()
        {
            var clearPersistenceButton = new ShellButton
            {
                DataContext = this,
                Style = (Style)InstrumentPanelsResources.Instance["TierTwoWideNoTopMarginButtonStyle"],
                Content = PersistenceClear
            };

            // The command is bound by path on this view model, set as the button's DataContext
            // above.
            clearPersistenceButton.SetBinding(ButtonBase.CommandProperty, "ClearPersistenceCommand");
            clearPersistenceButton.SetHelpSourceId("GraphDisplaySettings.ClearPersistence");
            return clearPersistenceButton;

        }

        /// <summary>
        /// Updates the persistence items.
        /// </summary>
        /// <param name="persistenceItemViewModels">PersistenceItemViewModels.</param>
        /// <param name="persistenceMode">PersistenceMode.</param>
        /// <param name="isPaused">Whether display is paused or not.</param>
        public void UpdatePersistence(IEnumerable<IPersistenceItemViewModel> persistenceItemViewModels, PersistenceMode persistenceMode, bool isPaused)
        {
            // While paused, the traces already persisted are kept and only the item view models
            // are updated.
            if (!isPaused)
            {
                ClearPersistence();
            }
            // Asks WPF to requery commands so the clear button's enabled state follows the new
            // mode.
            InvalidateRequerySuggested();

            foreach (var persistenceItemViewModel in persistenceItemViewModels)
            {
                persistenceItemViewModel.UpdatePersistence(persistenceMode, isPaused);
            }
        }

        /// <summary>
        /// Clears the persistence.
        /// </summary>
        public void ClearPersistence()
        {
            ClearPersistenceAction?.Invoke();
        }
    }
}
