using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps a double attribute that is obtained on demand from a delegate.
    /// </summary>
    internal sealed class DynamicDoubleViewModelAttribute : DoubleViewModelAttribute
    {
        /// <summary>
        /// The delegate is kept rather than a single result, so every read of ModelAttribute asks
        /// it for the current attribute.
        /// </summary>
        private readonly System.Func<IAttribute> doubleAttribute;

        /// <summary>
        /// Constructor used to create instance of <see cref="NationalInstruments.InstrumentFramework.Internal.DynamicDoubleViewModelAttribute"/>.
        /// </summary>
        /// <param name="instrument">The associated instrument.</param>
        /// <param name="dynamicDoubleAttribute">Associated double attribute you want to wrap.</param>
        /// <param name="parent">Parent of this view model.</param>
        /// <param name="name">Name of this view model.</param>
        /// <param name="liveUpdate">Indicates if we should update the value every time the user types.</param>
        /// <param name="participatesInMultiselect">
        /// Indicates if we should apply the user's changes to all the attribute controls.
        /// </param>
        /// <param name="interactionMode">Specifies when the user's changes are applied to the underlying property.</param>
        public DynamicDoubleViewModelAttribute(IInstrument instrument, System.Func<IDoubleAttribute> dynamicDoubleAttribute, IGroupViewModelAttribute parent, string name, NumericTextBoxInteractionModes interactionMode, bool liveUpdate, bool participatesInMultiselect) : base(instrument, dynamicDoubleAttribute.Invoke(), parent, name, interactionMode, ViewModelAttributeOptions.None)
        {
            // The base was given one result of the delegate during construction; later reads go
            // through this field instead.
            doubleAttribute = dynamicDoubleAttribute;
            LiveUpdate = liveUpdate;
            ParticipatesInMultiselect = participatesInMultiselect;
        }

        /// <summary>
        /// Overriden to cast ModelAttribute as an <see cref="NationalInstruments.InstrumentFramework.IDoubleAttribute"/>.
        /// </summary>
        protected sealed override NationalInstruments.InstrumentFramework.IAttribute ModelAttribute
        {
            // The delegate runs on every access, so the attribute it returns can change after
            // construction, and a delegate that throws or returns null affects each read.
            get { return doubleAttribute.Invoke(); }
        }
    }
}
