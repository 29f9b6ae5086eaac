using NationalInstruments.Restricted;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents information for an instrument's UI.
    /// </summary>
    /// <typeparam name="TFunction">The supported function for this instance .</typeparam>
    public abstract class UIInformation<TFunction> : KeyedEnumValueInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIInformation{TFunction}"/> class.
        /// </summary>
        /// <param name="function">The supported function.</param>
        /// <param name="group">The group that the supported function belongs to.</param>
        /// <param name="icon">The image displayed for this supported function.</param>
        /// <param name="localizedFunctionLabel">The localized string associated with the supported function. This is intended to be used as a label for the function.</param>
        /// <param name="localizedFunctionName">The localized string associated with the supported function.</param>
        /// <param name="isDefault">Denotes if this is the default selection for its attribute.</param>
        protected UIInformation(TFunction function, int group, ImageSource icon, string localizedFunctionLabel, string localizedFunctionName, bool isDefault = false)
        {
            Function = function;
            Group = group;
            Icon = icon;
            LocalizedFunctionLabel = localizedFunctionLabel;
            LocalizedFunctionName = localizedFunctionName;
            Default = isDefault;
        }

        /// <summary>
        /// Gets the function this instance is describing.
        /// </summary>
        public TFunction Function { get; private set; }

        /// <inheritdoc/>
        public override int Group { get; set; }

        /// <inheritdoc/>
        public override ImageSource Icon { get; set; }

        /// <summary>
        /// Gets the string associated with the supported function.
        /// </summary>
        public string LocalizedFunctionName { get; private set; }

        /// <summary>
        /// Gets the label associated with the supported function.
        /// </summary>
        public string LocalizedFunctionLabel { get; private set; }

        /// <inheritdoc/>
        public override string ValueAsString
        {
            get => LocalizedFunctionName;
            // ValueAsString always comes from LocalizedFunctionName, so setting it always throws.
            set => throw new System.NotSupportedException($"{nameof(UIInformation<TFunction>)}.{nameof(ValueAsString)} should not be set.");
        }

        /// <inheritdoc/>
        public override bool Enabled { get; set; }

        /// <inheritdoc/>
        public override bool Default { get; set; }

        /// <inheritdoc/>
        public override bool Hidden { get; set; }

        /// <summary>
        /// Gets the string representation of <see cref="Function"/>.
        /// </summary>
        public sealed override string Key { get => Function.ToString(); set => base.Key = value; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Function.ToString();
        }
    }
}
