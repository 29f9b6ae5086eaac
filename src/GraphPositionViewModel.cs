using System;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The view model of an item that the user drags along a graph axis, such as a cursor handle.
    /// </summary>
    public abstract class GraphPositionViewModel : BaseViewModel
    {
        private readonly Func<double> _getDefaultPosition;
        private double _position;
        private NationalInstruments.Controls.Primitives.IRange _positionRange;

        /// <summary>
        /// Creates the view model; <paramref name="getDefaultPosition"/> gives the position a reset returns to.
        /// </summary>
        protected GraphPositionViewModel(Func<double> getDefaultPosition)
        {
            _getDefaultPosition = getDefaultPosition;
            PositionChangeStartedCommand = new RelayCommand(_ => OnPositionChangeStarted());
            PositionChangedCommand = new RelayCommand(_ => OnPositionChanged());
            PositionChangeCompletedCommand = new RelayCommand(_ => OnPositionChangeCompleted());
        }

        /// <summary>
        /// Gets or sets the position in axis units.
        /// </summary>
        public double Position
        {
            get => _position;
            set => SetBoundProperty(ref _position, value);
        }

        /// <summary>
        /// Gets or sets the range the position is kept within.
        /// </summary>
        public NationalInstruments.Controls.Primitives.IRange PositionRange
        {
            get => _positionRange;
            set => SetBoundProperty(ref _positionRange, value);
        }

        /// <summary>
        /// Gets the command run when a drag starts.
        /// </summary>
        public ICommand PositionChangeStartedCommand { get; }

        /// <summary>
        /// Gets the command run after each move of the position.
        /// </summary>
        public ICommand PositionChangedCommand { get; }

        /// <summary>
        /// Gets the command run when a drag ends.
        /// </summary>
        public ICommand PositionChangeCompletedCommand { get; }

        /// <summary>
        /// Moves the item back to its default position, as one whole drag.
        /// </summary>
        public void ResetToDefaultPosition()
        {
            PositionChangeStartedCommand.Execute(null);
            Position = _getDefaultPosition();
            PositionChangedCommand.Execute(null);
            PositionChangeCompletedCommand.Execute(null);
        }

        /// <summary>
        /// Called when a drag starts.
        /// </summary>
        protected abstract void OnPositionChangeStarted();

        /// <summary>
        /// Called after each move of <see cref="Position"/>.
        /// </summary>
        protected abstract void OnPositionChanged();

        /// <summary>
        /// Called when a drag ends.
        /// </summary>
        protected abstract void OnPositionChangeCompleted();
    }
}
