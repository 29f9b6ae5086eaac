/*
 * Provides an abstract software channel that combines two input values with one selectable
 * arithmetic operation. The main constructor builds the ActiveFunction, Operation, MathIndex and
 * display color attributes and then names the channel's alias from the math index. The clone
 * constructor obtains each of these through Duplicate. Synchronization and configuration exchange
 * handle the three shared attributes first and then call abstract hooks, so derived classes add
 * their own attributes. Derived classes call Calculate, which reads Operation's current value on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>The base class for MathChannel that implement the IMathChannel interface</summary>
    public abstract class MathChannel : SoftwareChannel
    {
        /// <summary>
        /// Dictionary of math operation to localized strings. Used for two purposes: first to show the user the localized string instead of the no-space version,
        /// and second to ensure that the UI items from the ComboBox are sorted correctly since we don't have access to underlying Items (as they are just a list of strings with the values).
        /// </summary>
        protected static readonly IDictionary<MathOperation, string> StringRepresentationForMathOperation = new Dictionary<MathOperation, string>
        {
            {MathOperation.Addition, Resources.Strings.Addition},
            {MathOperation.Subtraction, Resources.Strings.Subtraction},
            {MathOperation.Multiplication, Resources.Strings.Multiplication},
            {MathOperation.Division, Resources.Strings.Division},
            {MathOperation.AdditionOverTwo, Resources.Strings.AdditionOverTwo},
            {MathOperation.SubtractionOverTwo, Resources.Strings.SubtractionOverTwo},
        };

        /// <summary>
        /// Backing attribute for DisplayColor. It is seeded from PlotColor at construction and its
        /// current value is rewritten on every DisplayColor read.
        /// </summary>
        private IStringAttribute _displayColor;

        protected MathChannel(SoftwareChannelConstructorParameters parameters, long mathIndex, MathOperation operation)
            : base(parameters)
        {
            // The enum has a single value in this base, so the attribute can hold only that string
            // until a derived class assigns a new one through the protected setter.
            ActiveFunction = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MathChannel.ActiveFunction"),
                new Dictionary<string, string> { { "Binary Arithmetic Math", "Binary Arithmetic Math" } },
                "Binary Arithmetic Math"); // ActiveFunction is overwritten in the derived classes

            // The allowed values are the keys of StringRepresentationForMathOperation, each shown
            // with its localized string, and the starting value is the constructor's operation
            // argument.
            Operation = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.InactiveSessionReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(this, "MathChannel.Operation"),
                StringRepresentationForMathOperation,
                operation);

            // The index is limited to 1 through int.MaxValue and is read-only in every mode. The
            // long constructor argument becomes its starting value.
            MathIndex = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.AlwaysReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MathChannel.MathIndex"),
                UnitsFactory.CreateMetricUnits(Units.None),
                1,
                int.MaxValue,
                mathIndex);

            // Reads PlotColor.CurrentValue here, so PlotColor must already be set by the base
            // constructor.
            _displayColor = AttributeFactory.CreateStringAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("MathChannel.DisplayColor"),
                PlotColor.CurrentValue);

            // Must run after MathIndex is created because it reads its value. For an index of 3,
            // the alias becomes the localized Math label, a space and "3".
            Alias.CurrentValue = Resources.Strings.Math + " " + MathIndex.CurrentValue;
        }

        /// <summary>
        /// Each attribute is taken from Duplicate on the source's attribute rather than by
        /// assigning the same reference.
        /// </summary>
        protected MathChannel(MathChannel clone, IChannelCollection channelCollection)
            : base(clone, channelCollection)
        {
            ActiveFunction = clone.ActiveFunction.Duplicate();
            Operation = clone.Operation.Duplicate();
            MathIndex = clone.MathIndex.Duplicate();
            _displayColor = clone._displayColor.Duplicate();
        }

        /// <inheritdoc cref="IMathChannel.ActiveFunction"/>
        public override IEnumAttribute<string> ActiveFunction { get; protected set; }

        /// <inheritdoc cref="IMathChannel.Operation"/>
        public IEnumAttribute<MathOperation> Operation { get; }

        /// <inheritdoc cref="IMathChannel.MathIndex"/>
        public IIntegerAttribute MathIndex { get; }

        /// <inheritdoc cref="IMathChannel.DisplayColor"/>
        public IStringAttribute DisplayColor
        {
            get
            {
                // Reading the getter changes state: an enabled channel gets PlotColor's current
                // value, and a disabled one gets the fixed string "#00FFFFFF".
                _displayColor.CurrentValue = Enabled.CurrentValue ? PlotColor.CurrentValue : "#00FFFFFF";
                return _displayColor;
            }

            private set => _displayColor = value;
        }

        protected override bool AllowAutomaticSourceSwitchWhenSourceUnsupported => false;

        protected override IEnumerable<IAttribute> CollectSynchronizedSoftwareChannelAttributes()
        {
            // DisplayColor is not synchronized. The three base attributes come first, followed by
            // whatever the derived class returns.
            var attributes = new List<IAttribute>
            {
                ActiveFunction, Operation, MathIndex,
            };

            attributes.AddRange(CollectSynchronizedMathChannelAttributes());

            return attributes;
        }

        protected override void ExchangeSoftwareChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast throws InvalidCastException unless the lexicon is a
            // BaseConfigurationLexicon, which supplies the keys for the three shared attributes.
            var baseConfigurationLexicon = (BaseConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.ActiveFunction, ActiveFunction, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.Operation, Operation, export);
            lexicon.ExchangeConfiguration(container, baseConfigurationLexicon.MathIndex, MathIndex, export);

            // Runs after the base attributes, with the same export flag, so derived data is
            // exchanged last in both directions.
            ExchangeMathChannelConfiguration(lexicon, container, export);
        }

        protected override void OnDiscoveredChannelsChanged()
        {
            // MathChannel are not multi-channel aware, there is nothing to do.
        }

        /// <summary>
        /// The attributes returned here are appended after ActiveFunction, Operation and MathIndex
        /// in the synchronized list.
        /// </summary>
        protected abstract IEnumerable<IAttribute> CollectSynchronizedMathChannelAttributes();

        protected abstract void ExchangeMathChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

        protected double Calculate(double val1, double val2)
        {
            // Division follows double arithmetic, so a val2 of 0 gives infinity or NaN instead of
            // throwing. With val1 6 and val2 2, SubtractionOverTwo gives (6 - 2) / 2 = 2. Any
            // value outside the listed cases falls back to addition.
            switch (Operation.CurrentValue)
            {
                case MathOperation.Addition:
                    return val1 + val2;
                case MathOperation.Subtraction:
                    return val1 - val2;
                case MathOperation.Multiplication:
                    return val1 * val2;
                case MathOperation.Division:
                    return val1 / val2;
                case MathOperation.AdditionOverTwo:
                    return (val1 + val2) / 2;
                case MathOperation.SubtractionOverTwo:
                    return (val1 - val2) / 2;
                default:
                    return val1 + val2;
            }
        }
    }
}
