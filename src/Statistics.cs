using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class is used to create an instance of Statistics.
    /// </summary>
    public sealed class Statistics
    {
        /// <summary>
        /// NaN means no data yet; the update loop skips NaN inputs, so an unset value never feeds
        /// into the sums.
        /// </summary>
        private const double DefaultStatisticsValue = double.NaN;

        private readonly object _statisticsLock = new object();

        /// <summary>
        /// This constructor is used to create an instance of Statistics.
        /// </summary>
        /// <param name="units">Units of the statistics.</param>
        /// <param name="formattingMode">The formatting of the statistics.</param>
        /// <param name="numberOfDigits">Number of digits in the formatting.</param>
        /// <param name="enabled">Indicates if statistics are enabled.</param>
        public Statistics(IUnits units, DoubleFormattingMode formattingMode, int numberOfDigits, bool enabled)
        {
            Enabled = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Enabled"),
                enabled);

            Value = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Value"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                DefaultStatisticsValue,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(units.Duplicate(), formattingMode, numberOfDigits, -1, true));

            // Count has no units whatever units are given; it runs from 0 to long.MaxValue.
            Count = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Count"),
                UnitsFactory.CreateIntegerUnits(Units.None),
                minimum: 0,
                maximum: long.MaxValue,
                value: 0);

            Mean = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Mean"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                DefaultStatisticsValue,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(units.Duplicate(), formattingMode, numberOfDigits, -1, true));

            Maximum = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Maximum"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                DefaultStatisticsValue,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(units.Duplicate(), formattingMode, numberOfDigits, -1, true));

            Minimum = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Minimum"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                DefaultStatisticsValue,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(units.Duplicate(), formattingMode, numberOfDigits, -1, true));

            Range = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.Range"),
                double.NegativeInfinity,
                double.PositiveInfinity,
                DefaultStatisticsValue,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(units.Duplicate(), formattingMode, numberOfDigits, -1, true));

            // Standard deviation is never negative, so its lower limit is 0 rather than negative
            // infinity.
            StandardDeviation = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Statistics.StandardDeviation"),
                0,
                double.PositiveInfinity,
                DefaultStatisticsValue,
                NumericValueFormatterFactory.CreateDoubleValueFormatter(units.Duplicate(), formattingMode, numberOfDigits, -1, true));

            // Sum and SumSquares are internal accumulators and have no help source. They start as
            // NaN until the first accepted value sets them to zero.
            Sum = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                null,
                units: units.Duplicate(),
                minimum: double.NegativeInfinity,
                maximum: double.PositiveInfinity,
                value: double.NaN);

            SumSquares = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                null,
                units: units.Duplicate(),
                minimum: 0,
                maximum: double.PositiveInfinity,
                value: double.NaN);
        }

        /// <summary>
        /// This constructor is used to create an instance of Statistics.
        /// </summary>
        /// <param name="units">Units of the statistics.</param>
        /// <param name="formattingMode">The formatting of the statistics.</param>
        /// <param name="numberOfDigits">Number of digits in the formatting.</param>
        public Statistics(IUnits units, DoubleFormattingMode formattingMode, int numberOfDigits)
            : this(units, formattingMode, numberOfDigits, true)
        {
        }

        /// <summary>
        /// Every attribute is duplicated so the copy and the original can be updated separately;
        /// the lock object is new as well.
        /// </summary>
        private Statistics(Statistics clone)
        {
            Enabled = clone.Enabled.Duplicate();
            Value = clone.Value.Duplicate();
            Count = clone.Count.Duplicate();
            Mean = clone.Mean.Duplicate();
            Maximum = clone.Maximum.Duplicate();
            Minimum = clone.Minimum.Duplicate();
            Range = clone.Range.Duplicate();
            StandardDeviation = clone.StandardDeviation.Duplicate();
            Sum = clone.Sum.Duplicate();
            SumSquares = clone.SumSquares.Duplicate();
        }

        /// <summary>
        /// Gets statistics enabled attribute.
        /// </summary>
        public IBooleanAttribute Enabled { get; private set; }

        /// <summary>
        /// Gets value attribute of the measurement.
        /// </summary>
        public IDoubleAttribute Value { get; private set; }

        /// <summary>
        /// Gets count attribute of the result.
        /// </summary>
        public IIntegerAttribute Count { get; private set; }

        /// <summary>
        /// Gets mean attribute of the result.
        /// </summary>
        public IDoubleAttribute Mean { get; private set; }

        /// <summary>
        /// Gets statistics minimum attribute.
        /// </summary>
        public IDoubleAttribute Minimum { get; private set; }

        /// <summary>
        /// Gets statistics maximum attribute.
        /// </summary>
        public IDoubleAttribute Maximum { get; private set; }

        /// <summary>
        /// Gets statistics range attribute.
        /// </summary>
        public IDoubleAttribute Range { get; private set; }

        /// <summary>
        /// Gets statistics standard deviation attribute.
        /// </summary>
        public IDoubleAttribute StandardDeviation { get; private set; }

        /// <summary>
        /// Gets sum attribute of the measurements.
        /// </summary>
        private IDoubleAttribute Sum { get; set; }

        /// <summary>
        /// Gets sum of squares attribute of the measurements.
        /// </summary>
        private IDoubleAttribute SumSquares { get; set; }

        /// <summary>
        /// This method is used to update statistics with a single value.
        /// </summary>
        /// <param name="newValue">The new value being fed into the existing Statistics object.</param>
        public void UpdateWithValue(double newValue)
        {
            lock (_statisticsLock)
            {
                UpdateWithValuesNoLock(new[] { newValue });
            }
        }

        /// <summary>
        /// This method is used to update statistics with an array of values.
        /// </summary>
        /// <param name="newValues">The new values being fed into the existing Statistics object.</param>
        public void UpdateWithValues(double[] newValues)
        {
            lock (_statisticsLock)
            {
                UpdateWithValuesNoLock(newValues);
            }
        }

        /// <summary>
        /// Callers must hold _statisticsLock. ResetStatistics takes the same lock again, which
        /// works because Monitor locks are reentrant.
        /// </summary>
        private void UpdateWithValuesNoLock(double[] newValues)
        {
            // Reset the statistics if statistics have been disabled
            if (!Enabled.CurrentValue)
            {
                ResetStatistics();
            }

            // Read after the possible reset. When disabled, the counts stay at zero and only Value
            // follows the newest input.
            var enabled = Enabled.CurrentValue;
            double value = Value.CurrentValue;
            long count = Count.CurrentValue;
            double min = Minimum.CurrentValue;
            double max = Maximum.CurrentValue;
            double sum = Sum.CurrentValue;
            double sumSquares = SumSquares.CurrentValue;

            foreach (var newValue in newValues)
            {
                // Infinite inputs turn into NaN, so they update Value but never reach the sums.
                if (double.IsInfinity(newValue))
                {
                    // never show infinity as a value - doubles can return negative
                    // range in their saturation state, which should be considered
                    // equivalent to the values range
                    value = double.NaN;
                }
                else
                {
                    value = newValue;
                }

                // ignore NaN values in statistics
                if (!double.IsNaN(value))
                {
                    // update only if enabled - reset if disabled
                    if (enabled)
                    {
                        // reset if this is the first value
                        if (count == 0)
                        {
                            min = value;
                            max = value;
                            sum = 0;
                            sumSquares = 0;
                        }
                        else
                        {
                            if (value < min)
                            {
                                min = value;
                            }

                            if (value > max)
                            {
                                max = value;
                            }
                        }

                        sum += value;
                        sumSquares += value * value;
                        count++;
                    }
                }
            }

            // Value is the last input, including NaN; an empty array sets Value to whatever Value
            // already held.
            Value.CurrentValue = value;
            Count.CurrentValue = count;
            Minimum.CurrentValue = min;
            Maximum.CurrentValue = max;
            Sum.CurrentValue = sum;
            SumSquares.CurrentValue = sumSquares;
            // Calculated from the values just stored. With count zero, min and max are NaN, so
            // Range is NaN too.
            Range.CurrentValue = Maximum.CurrentValue - Minimum.CurrentValue;
            // Mean must be set before the standard deviation because CalculateStandardDeviation
            // reads Mean.CurrentValue.
            Mean.CurrentValue = CalculateMean();
            StandardDeviation.CurrentValue = CalculateStandardDeviation();
        }

        /// <summary>
        /// This method is used to reset statistics.
        /// </summary>
        public void ResetStatistics()
        {
            lock (_statisticsLock)
            {
                Count.CurrentValue = 0;
                ResetValueForAttribute(Mean);

                ResetValueForAttribute(Maximum);

                ResetValueForAttribute(Minimum);

                ResetValueForAttribute(Range);

                ResetValueForAttribute(StandardDeviation);

                ResetValueForAttribute(Sum);

                ResetValueForAttribute(SumSquares);

                ResetValueForAttribute(Value);
            }
        }
           
        /// <summary>
        /// Resets the statistics, and sets the units
        /// </summary>
        /// <param name="units">New units for the results attributes</param>
        public void ResetAndUpdateUnits(IUnits units)
        {
            lock (_statisticsLock)
            {
                // Count always gets unitless integer units, whatever units are passed in.
                UpdateUnitForAttribute(Count, UnitsFactory.CreateIntegerUnits(Units.None));

                UpdateUnitForAttribute(Mean, units);

                UpdateUnitForAttribute(Maximum, units);

                UpdateUnitForAttribute(Minimum, units);

                UpdateUnitForAttribute(Range, units);

                UpdateUnitForAttribute(StandardDeviation, units);

                UpdateUnitForAttribute(Sum, units);

                UpdateUnitForAttribute(SumSquares, units);

                UpdateUnitForAttribute(Value, units);
            }
        }

        /// <summary>
        /// Toggles availability of Value statistics.
        /// </summary>
        /// <param name="available">Specifies if statistics should be available or not.</param>
        public void ToggleStatisticsAvailability(bool available)
        {
            // Only Value is switched; the other statistics attributes keep their availability.
            if (available)
            {
                Value.MarkAvailable();
            }
            else
            {
                Value.MarkNotAvailable();
            }
        }

        /// <summary>
        /// This method is used to collect all the remote Statistics attributes for synchronization.
        /// </summary>
        /// <returns>Collection of synchronized statistics attributes.</returns>
        public IEnumerable<IAttribute> CollectSynchronizedStatisticsAttributes()
        {
            // Sum and SumSquares are private but still included, so the running sums stay in step
            // across instances.
            return new List<IAttribute> { Enabled, Value, Count, Mean, Minimum, Maximum, Range, StandardDeviation, Sum, SumSquares };
        }

        /// <summary>
        /// Duplicate the Statistics object with all the attributes.
        /// </summary>
        /// <returns>Duplicate of the current statistics object.</returns>
        public Statistics Duplicate()
        {
            return new Statistics(this);
        }

        private double CalculateMean()
        {
            // With count zero this is a double division, giving NaN for a NaN sum or 0/0, not an
            // exception.
            return Sum.CurrentValue / Count.CurrentValue;
        }

        private double CalculateStandardDeviation()
        {
            // at most SES will use these stats on VM, meaning the lower order bits are going to be used.
            // do not implement compensated summation like Kahan algo. 
            // The straight double formula is also a bit more stable here
            // https://math.stackexchange.com/a/3329033
            double sumSquaresLessAvgTimesSum = SumSquares.CurrentValue - Sum.CurrentValue * Mean.CurrentValue;
            // A single sample, or rounding that pushes the difference to zero or below, gives 0
            // instead of NaN from Sqrt. A NaN difference does not meet the condition and is
            // returned as NaN.
            if (sumSquaresLessAvgTimesSum <= 0 || Count.CurrentValue <= 1)
            {
                return 0;
            }
            else
            {
                // this formula will blow up in a couple million years due to a negative count value. ignore if possible
                return Math.Sqrt(sumSquaresLessAvgTimesSum / (Count.CurrentValue - 1));
            }
        }

        private void ResetValueForAttribute(IDoubleAttribute attribute)
        {
            attribute.CurrentValue = DefaultStatisticsValue;
        }

        private void UpdateUnitForAttribute(IDoubleAttribute attribute, IUnits units)
        {
            // Keeps each attribute's own limits and only swaps the units, duplicating them so the
            // attributes never share one units instance.
            attribute.UpdateRangeAndValue(DefaultStatisticsValue, attribute.Minimum, attribute.Maximum, units.Duplicate());
        }

        private void UpdateUnitForAttribute(IIntegerAttribute attribute, IUnits units)
        {
            attribute.UpdateRangeAndValue(0, attribute.Minimum, attribute.Maximum, units.Duplicate());
        }
    }
}
