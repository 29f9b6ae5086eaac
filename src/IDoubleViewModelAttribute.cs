using NationalInstruments.Controls;
using NationalInstruments.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A view model attribute used by the IDoubleAttribute of a double type
    /// </summary>
    public interface IDoubleViewModelAttribute : IViewModelAttribute, INotifyPropertyChanged, IViewModelAttributeActionListProvider
    {
        /// <summary>
        /// Gets or sets the value of the double view model attribute
        /// </summary>
        Nullable<double> CurrentValue { get; set; }

        /// <summary>
        /// Gets the raw units stored in the double view model attributes
        /// </summary>
        string RawUnit { get; }

        /// <summary>
        /// Gets the double view model attribute value in string form
        /// </summary>
        string FormattedValue { get; }

        /// <summary>
        /// Gets the double view model attribute value's units in string form
        /// </summary>
        string FormattedUnits { get; }

        /// <summary>
        /// Gets the double view mode attribute value in string form and the value's units in string form
        /// </summary>
        string FormattedValueWithUnits { get; }

        /// <summary>
        /// Gets the value formatter used in the double view model attribute
        /// </summary>
        INumericValueFormatter ValueFormatter { get; }

        /// <summary>
        /// Returns true if the double view model attribute has units or false if it doesn't
        /// </summary>
        bool HasUnits { get; }

        /// <summary>
        /// Gets the minimum value represented in the double view model attribute
        /// </summary>
        double Minimum { get; }

        /// <summary>
        /// Gets the maximum value represented in the double view model attribute
        /// </summary>
        double Maximum { get; }

        /// <summary>
        /// Gets the interval used in the double view model attribute
        /// </summary>
        double Interval { get; }

        /// <summary>
        /// The interaction modes available for the numeric text box UI element that represents this attribute
        /// </summary>
        NumericTextBoxInteractionModes InteractionModes { get; }

        /// <summary>
        /// Returns the supportedEntryPrefixes for the double view model view
        /// </summary>
        IEnumerable<InstrumentFramework.Converters.MetricPrefix> SupportedEntryPrefixes { get; }

        /// <summary>
        /// Get the rounded value based on the current value + given multiple * interval, throws if current value is null
        /// </summary>
        double? Increment(int multiple);
    }
}
