using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The view model of a handle that the user drags along a graph axis, such as a cursor handle; its position is
    /// kept in a double attribute of the instrument.
    /// </summary>
    public sealed class HandleViewModel : GraphPositionViewModel
    {
        private readonly IDoubleAttribute _backingModelAttribute;
        private readonly IDoubleViewModelAttribute _backingAttribute;
        private readonly Func<double, double> _backingValueToPosition;
        private readonly Func<double, double> _positionToBackingValue;
        private string _text;
        private string _fill;
        private bool _isEnabled;
        private bool _positionChanging;

        /// <summary>
        /// Creates the handle over <paramref name="backingAttribute"/>, with the conversions between the attribute's
        /// value and the handle's position.
        /// </summary>
        public HandleViewModel(
            IInstrumentViewModel instrumentViewModel,
            IDoubleAttribute backingAttribute,
            Func<double> getDefaultPosition,
            Func<double, double> backingValueToPosition,
            Func<double, double> positionToBackingValue)
            : base(getDefaultPosition)
        {
            _backingValueToPosition = backingValueToPosition;
            _positionToBackingValue = positionToBackingValue;
            _backingModelAttribute = backingAttribute;
            _backingAttribute = backingAttribute.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);

            foreach (IViewModelAttributeActionList attributeActionList in _backingAttribute.CreateViewModelAttributeActionLists())
            {
                instrumentViewModel.AddAttributeActionList(attributeActionList);
            }

            IViewModelAttributeActionList positionActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            positionActionList.Add(backingAttribute, UpdatePositionFromBackingValue);
            instrumentViewModel.AddAttributeActionList(positionActionList);

            UpdatePositionFromBackingValue();
        }

        /// <summary>
        /// Gets or sets the text shown on the handle.
        /// </summary>
        public string Text
        {
            get => _text;
            set => SetBoundProperty(ref _text, value);
        }

        /// <summary>
        /// Gets or sets the colour the handle is filled with.
        /// </summary>
        public string Fill
        {
            get => _fill;
            set => SetBoundProperty(ref _fill, value);
        }

        /// <summary>
        /// Gets or sets whether the user can drag the handle.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetBoundProperty(ref _isEnabled, value);
        }

        /// <inheritdoc/>
        protected override void OnPositionChangeStarted()
        {
            _positionChanging = true;
        }

        /// <inheritdoc/>
        protected override void OnPositionChanged()
        {
            _backingAttribute.CurrentValue = _positionToBackingValue(Position);
        }

        /// <inheritdoc/>
        protected override void OnPositionChangeCompleted()
        {
            _positionChanging = false;
            UpdatePositionFromBackingValue();
        }

        private void UpdatePositionFromBackingValue()
        {
            // A drag keeps the handle within the attribute's range.
            PositionRange = new NationalInstruments.Controls.Range<double>(
                _backingValueToPosition(_backingModelAttribute.Minimum), _backingValueToPosition(_backingModelAttribute.Maximum));

            // While the user drags, the handle stays under the mouse; it takes the attribute's value when the drag ends.
            if (!_positionChanging)
            {
                Position = _backingValueToPosition(_backingAttribute.CurrentValue.Value);
            }
        }
    }
}
