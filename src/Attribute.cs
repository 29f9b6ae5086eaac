using System;
using System.Collections;
using System.Diagnostics;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base of the typed attributes: holds the value, its access that follows the access modifiers, availability,
    /// dirty state and update behavior, and exchanges the value with the configuration.
    /// </summary>
    /// <typeparam name="TValueType">The type of the value.</typeparam>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class Attribute<TValueType> : IAttribute, IAttributeInternal
    {
        private readonly AttributeAccessBehavior _accessBehavior;
        private AttributeAccessModifier _accessModifiers;
        private bool _markedReadOnly;
        private int _verifyDisabledCount;
        private int _modifyingUpdateBehaviorEnabledCount;

        /// <summary>
        /// Creates a copy of <paramref name="that"/>, sharing its value until the subclass copies it.
        /// </summary>
        protected Attribute(Attribute<TValueType> that)
        {
            _accessBehavior = that._accessBehavior;
            _accessModifiers = that._accessModifiers;
            _markedReadOnly = that._markedReadOnly;
            UpdateBehavior = that.UpdateBehavior;
            HelpSource = that.HelpSource;
            Label = that.Label;
            Available = that.Available;
            Changed = that.Changed;
            CurrentValueInternal = that.CurrentValueInternal;
        }

        /// <summary>
        /// Creates an available attribute holding <paramref name="value"/>. The value is checked by the subclass, once
        /// its own state is set.
        /// </summary>
        protected Attribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, TValueType value)
        {
            _accessBehavior = accessBehavior;
            UpdateBehavior = updateBehavior;
            HelpSource = helpSource;
            Label = string.Empty;
            Available = true;
            CurrentValueInternal = value;
        }

        /// <summary>
        /// Gets the access: read-only once marked so, otherwise what the access behavior gives for the current modifiers.
        /// </summary>
        public AttributeAccess Access => _markedReadOnly ? AttributeAccess.ReadOnly : _accessBehavior.GetAccessMode(_accessModifiers);

        /// <summary>
        /// Gets whether the attribute is available.
        /// </summary>
        public bool Available { get; private set; }

        /// <summary>
        /// Gets or sets the visible name.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets the help source of the attribute.
        /// </summary>
        public IHelpSource HelpSource { get; }

        /// <summary>
        /// Gets how the instrument applies a change of this attribute.
        /// </summary>
        public UpdateBehavior UpdateBehavior { get; private set; }

        /// <summary>
        /// Gets whether the attribute changed since it was last marked clean.
        /// </summary>
        public bool Changed { get; private set; }

        /// <summary>
        /// Gets or sets the value. A coercible attribute gives its coerced value. Setting checks the access and
        /// availability (unless verification is off) and the value, and marks the attribute dirty when it changes.
        /// </summary>
        public TValueType CurrentValue
        {
            get => this is ICoercibleAttribute<TValueType> coercibleAttribute ? coercibleAttribute.CoercedValue : CurrentValueInternal;
            set
            {
                VerifyAccess();
                SetValue(value);
            }
        }

        /// <summary>
        /// Gets the value as it was set, before any coercion.
        /// </summary>
        public TValueType DesiredValue => CurrentValueInternal;

        /// <summary>
        /// Gets or sets the stored value itself, without checks.
        /// </summary>
        protected TValueType CurrentValueInternal { get; private set; }

        /// <summary>
        /// Gets or sets the value as it is written to and read from the configuration.
        /// </summary>
        protected virtual JToken CurrentValueAsJson
        {
            get => JToken.FromObject(CurrentValue);
            set => CurrentValue = value.ToObject<TValueType>();
        }

        /// <summary>
        /// Gets the type of the value, or of its elements.
        /// </summary>
        protected virtual Type GetUnderlyingValueType => typeof(TValueType);

        /// <summary>
        /// Gets the text the debugger shows.
        /// </summary>
        protected virtual string DebuggerDisplay => string.IsNullOrWhiteSpace(HelpSource?.Identifier)
            ? $"{CurrentValue}"
            : $"{HelpSource.Identifier} = {CurrentValue}";

        /// <inheritdoc />
        public void MarkClean() => Changed = false;

        /// <inheritdoc />
        public void MarkDirty() => Changed = true;

        /// <inheritdoc />
        public void MarkAvailable() => SetAvailable(true);

        /// <inheritdoc />
        public void MarkNotAvailable() => SetAvailable(false);

        /// <inheritdoc />
        public void MarkReadOnly() => SetMarkedReadOnly(true);

        /// <inheritdoc />
        public void UpdateReadWriteAccess() => SetMarkedReadOnly(false);

        /// <inheritdoc />
        public void ModifyUpdateBehavior(UpdateBehavior updateBehavior)
        {
            if (_modifyingUpdateBehaviorEnabledCount <= 0)
            {
                throw new AttributeUpdateBehaviorException(updateBehavior, updateBehavior.ToString());
            }

            UpdateBehavior = updateBehavior;
        }

        /// <inheritdoc />
        public void AddAccessModifier(AttributeAccessModifier modifier) => SetAccessModifiers(_accessModifiers | modifier);

        /// <inheritdoc />
        public void RemoveAccessModifier(AttributeAccessModifier modifier) => SetAccessModifiers(_accessModifiers & ~modifier);

        /// <inheritdoc />
        public void ExchangeValue(IConfigurationLexicon lexicon, JContainer container, string key, bool export)
        {
            var owner = (JObject)container;
            if (export)
            {
                owner[key] = CurrentValueAsJson;
            }
            else if (owner.IsPropertyPresent(key))
            {
                CurrentValueAsJson = owner[key];
            }
        }

        /// <summary>
        /// Creates the view-model attribute that shows this attribute.
        /// </summary>
        public virtual IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates the action that sets <paramref name="value"/>, with the update behavior of the attribute.
        /// </summary>
        public virtual IUpdateAction CreateUpdateAction(object value, Action completion)
        {
            return new UpdateAction(() => CurrentValue = (TValueType)value, completion, UpdateBehavior);
        }

        /// <summary>
        /// Creates the action that sets the value the attribute holds now back again.
        /// </summary>
        public virtual IUpdateAction CreateRestoreValueUpdateAction(Action completion)
        {
            TValueType value = CurrentValueInternal;
            return new UpdateAction(() => CurrentValue = value, completion, UpdateBehavior);
        }

        /// <summary>
        /// Gets the value as configuration text.
        /// </summary>
        public virtual string CollectConfiguration()
        {
            return CurrentValue?.ToString() ?? string.Empty;
        }

        /// <inheritdoc />
        public void EnableVerify() => _verifyDisabledCount--;

        /// <inheritdoc />
        public void DisableVerify() => _verifyDisabledCount++;

        /// <inheritdoc />
        public void EnableModifyingUpdateBehavior() => _modifyingUpdateBehaviorEnabledCount++;

        /// <inheritdoc />
        public void DisableModifyingUpdateBehavior() => _modifyingUpdateBehaviorEnabledCount--;

        /// <inheritdoc />
        public void UpdateFromAttribute(IAttribute attribute)
        {
            var that = (Attribute<TValueType>)attribute;
            bool changed = Changed;
            DeepCopyAttribute(that);
            Available = that.Available;
            _markedReadOnly = that._markedReadOnly;
            // Taking the other memento's value is a synchronization, not an edit of this attribute.
            Changed = changed;
        }

        /// <summary>
        /// Gets whether the value equals <paramref name="otherValue"/>; arrays are compared element by element.
        /// </summary>
        public virtual bool EqualsValue(TValueType otherValue)
        {
            return CurrentValueInternal is IStructuralEquatable structuralValue
                ? structuralValue.Equals(otherValue, StructuralComparisons.StructuralEqualityComparer)
                : Equals(CurrentValueInternal, otherValue);
        }

        /// <summary>
        /// Sets the value without checking the access; the value itself is still checked.
        /// </summary>
        public void ForceCurrentValue(TValueType value)
        {
            SetValue(value);
        }

        /// <summary>
        /// Replaces the stored value without checks, such as with a copy or a resized array, and marks the attribute
        /// dirty.
        /// </summary>
        protected void ChangeBackingStore(TValueType value)
        {
            CurrentValueInternal = value;
            MarkDirty();
        }

        /// <summary>
        /// Throws when <paramref name="value"/> is not a valid value of the attribute.
        /// </summary>
        protected abstract void VerifyValue(TValueType value);

        /// <summary>
        /// Updates what depends on the value, such as the units of the formatter.
        /// </summary>
        protected abstract void ReformatFromValue(TValueType value);

        /// <summary>
        /// Copies the value and settings of <paramref name="other"/> into this attribute.
        /// </summary>
        protected abstract void DeepCopyAttribute(Attribute<TValueType> other);

        private void SetValue(TValueType value)
        {
            var coercibleAttribute = this as ICoercibleAttribute<TValueType>;
            if (coercibleAttribute == null)
            {
                VerifyValue(value);
            }

            bool valueChanged = !Equals(CurrentValueInternal, value);
            CurrentValueInternal = value;
            if (coercibleAttribute != null)
            {
                coercibleAttribute.UpdateCoercedValue();
            }
            else
            {
                ReformatFromValue(value);
            }

            if (valueChanged)
            {
                MarkDirty();
            }
        }

        private void VerifyAccess()
        {
            if (_verifyDisabledCount > 0)
            {
                return;
            }

            if (!Available)
            {
                throw new AttributeUnavailableException(true, Strings.AttributeUnavailable);
            }

            if (Access == AttributeAccess.ReadOnly)
            {
                throw new AttributeAccessException(AttributeAccess.ReadOnly, Strings.AttributeReadonly);
            }
        }

        private void SetAvailable(bool available)
        {
            if (Available != available)
            {
                Available = available;
                MarkDirty();
            }
        }

        private void SetMarkedReadOnly(bool markedReadOnly)
        {
            AttributeAccess oldAccess = Access;
            _markedReadOnly = markedReadOnly;
            if (oldAccess != Access)
            {
                MarkDirty();
            }
        }

        private void SetAccessModifiers(AttributeAccessModifier accessModifiers)
        {
            AttributeAccess oldAccess = Access;
            _accessModifiers = accessModifiers;
            if (oldAccess != Access)
            {
                MarkDirty();
            }
        }
    }
}
