using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;
using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A pinout attribute. This is the pinout attribute that the VI author uses to attach pinmaps to the attribute tree.
    /// </summary>
    public sealed class PinoutAttribute : Attribute<IHelpSource>, IPinoutAttribute
    {
        #region Constructors

        /// <summary>
        /// Contructor used to make a copy of a pinoutAttribute
        /// </summary>
        /// <param name="that">The attribute to copy.</param>
        public PinoutAttribute(PinoutAttribute that)
            : base(that)
        {
            // The copy runs the same null check as a new attribute on the copied value.
            Initialize(that.CurrentValueInternal);
        }

        /// <summary>
        /// Constructs a attribute of type <see cref="PinoutAttribute"/>
        /// </summary>
        /// <param name="accessBehavior">The attribute's access behavior</param>
        /// <param name="updateBehavior">The attribute's update behavior</param>
        /// <param name="value">The attribute's initial value</param>
        public PinoutAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource value) :
             base(accessBehavior, updateBehavior, null, value)
        {
            Initialize(value);
        }

        #endregion

        /// <summary>
        /// Returns the value of the attribute as a JSON
        /// </summary>
        protected override JToken CurrentValueAsJson
        {
            get
            {
                // Serializes the current value; reading it back always produces a HelpSource,
                // whatever concrete type was stored.
                return JToken.FromObject(CurrentValue);
            }
            set
            {
                CurrentValue = value.ToObject<HelpSource>();
            }
        }

        /// <summary>
        /// When overridden, creates a pinout view model attribute.
        /// </summary>
        /// <param name="attributeUpdateStrategy">A <see cref="IAttributeUpdateStrategy" />  object that provides the update strategy for the attribute. This update strategy should be assigned to the view-model attribute and then updated.  Note that each view (panel front, panel back, beacon) will have its own view-model attribute and update strategy instance.</param>
        /// <param name="parent">The parent of the view model attribute.</param>
        /// <param name="name">The attribute name.</param>
        /// <returns>A pinout view model attribute.</returns>
        public IPinoutViewModelAttribute CreatePinoutViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)
        {
            return new PinoutViewModelAttribute(attributeUpdateStrategy, this, parent, name);
        }

        /// <summary>
        /// Not supported for pinout attributes.
        /// </summary>
        public IPinoutViewModelAttribute CreateReadOnlyPinoutViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// When overridden, creates a view model attribute.
        /// </summary>
        /// <param name="modelAttributeStrategy">A <see cref="IAttributeUpdateStrategy" /> object that provides the update strategy for the attribute.  This update strategy should be assigned to the view-model attribute and then updated.  Note that each view (panel front, panel back, beacon) will have its own view-model attribute and update strategy instance.</param>
        /// <param name="parent">The group to add to.</param>
        /// <returns>A view-model attribute that can be slotted into a Shell viewmodel.</returns>
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy modelAttributeStrategy, IGroupViewModelAttribute parent)
        {
            // The view model attribute uses the attribute's Label as its name.
            return new PinoutViewModelAttribute(modelAttributeStrategy, this, parent, Label);
        }

        /// <summary>
        /// Not supported for pinout attributes.
        /// </summary>
        public override string CollectConfiguration()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Compares an IHelpSource with the local value of the attribute.
        /// </summary>
        /// <returns>True if the values are equal, false otherwise</returns>
        /// <param name="otherValue">Value to compare.</param>
        public bool EqualsValue(IHelpSource otherValue)
        {
            // Same reference means equal; otherwise equality is decided by the system model
            // content reference alone.
            if (CurrentValueInternal == otherValue)
            {
                return true;
            }
            // For attributes in memory, comparing the system models is less genuine 
            // than it is with file-based attributes. The current filename on the 
            // wrapper could change but the clone inside of the attribute would 
            // still say its the file that you did a deep copy from
            return ReferenceEquals(this.CurrentValueInternal.SystemModelContent, otherValue.SystemModelContent);
        }

        /// <summary>
        /// Deep copies an instance of <see cref="IHelpSource"/> from another attribute
        /// </summary>
        /// <param name="otherValue">Pinmap to copy value from</param>
        public void DeepCopyValue(IHelpSource otherValue)
        {
            // Clone isn't necessary here for a shallow copy. But it is needed when Deep copying in the next statement
            // so we made an exception for this time.
            var attributeValue = otherValue.Clone();
            // The clone keeps later changes on the other value from reaching this attribute.
            ChangeBackingStore(attributeValue);
        }

        #region Private methods

        private void Initialize(IHelpSource value)
        {
            // A null value throws ArgumentNullException, so a constructed attribute never holds
            // null.
            VerifyValue(value);
        }

        /// <summary>
        /// Creates a copy of the current attribute
        /// </summary>
        public IPinoutAttribute Duplicate()
        {
            return new PinoutAttribute(this);
        }

        /// <summary>
        /// Used internally to make deep copies of pinout attributes
        /// </summary>
        /// <param name="other">The source attribute to duplicate</param>
        protected override void DeepCopyAttribute(Attribute<IHelpSource> other)
        {
            PinoutAttribute source = (PinoutAttribute)other;
            // The value is shared with the source rather than cloned here.
            ForceCurrentValue(source.CurrentValueInternal);
        }

        /// <summary>
        /// Ensures that <paramref name="value"/> is a legal pinout value.
        /// </summary>
        /// <param name="value">The value to verify.</param>
        protected override void VerifyValue(IHelpSource value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(Resources.Strings.NullNotSupported);
            }
        }

        protected override void ReformatFromValue(IHelpSource value)
        {
            // Though on paper it seems like we need to do something here, the code path isn't hit at all for the pinmap.
            // The only place reformat is hit is when a attribute is updated from its wire. 
            // The wires are ignored for PinoutAttributes, so you will never need to reformat the pinmap from its wire.
        }


        #endregion
    }
}
