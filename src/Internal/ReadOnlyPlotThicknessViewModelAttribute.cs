/*
 * Presents a PlotThicknessViewModelAttribute as a read-only entry whose one specific property, the
 * int CurrentValue, is read from the wrapped attribute; assigning it throws. Only CurrentValue is
 * added to the change list beyond the base class's entries.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Wraps <see cref="PlotThicknessViewModelAttribute"/> to provide the <see cref="IReadOnlyViewModelAttribute"/> properties.
    /// </summary>
    internal sealed class ReadOnlyPlotThicknessViewModelAttribute : ReadOnlyViewModelAttribute<int>, IPlotThicknessViewModelAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyPlotThicknessViewModelAttribute(PlotThicknessViewModelAttribute plotThicknessViewModelAttribute)
            : base(plotThicknessViewModelAttribute)
        {
        }

        #region IPlotThicknessViewModelAttribute Properties

        public int CurrentValue
        {
            get { return PlotThicknessViewModelAttribute.CurrentValue; }
            set { throw new NotImplementedException(); }
        }

        #endregion

        private IPlotThicknessViewModelAttribute PlotThicknessViewModelAttribute
        {
            // Cast on each read from the base class's wrapped attribute rather than stored
            // separately.
            get { return (IPlotThicknessViewModelAttribute) ViewModelAttribute; }
        }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeNotificationList)
        {
            // Registered so the displayed thickness refreshes when the wrapped attribute changes.
            viewModelAttributeNotificationList.Add(
                this,
                () => CurrentValue);
        }
    }
}
