using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base of the view-model attributes that show one model attribute: they take its access, availability and
    /// help, and send the user's edits to it through the attribute update strategy, pending until applied.
    /// </summary>
    /// <typeparam name="TValueType">The type of the value the view shows.</typeparam>
    public abstract class ViewModelAttribute<TValueType> : BaseViewModelAttribute
    {
        private readonly IAttributeUpdateStrategy _attributeUpdateStrategy;

        /// <summary>
        /// Creates the view-model attribute of <paramref name="modelAttribute"/>.
        /// </summary>
        protected ViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IAttribute modelAttribute, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions)
            : base(name, parent)
        {
            _attributeUpdateStrategy = attributeUpdateStrategy;
            ModelAttribute = modelAttribute;
            ViewModelAttributeOptions = viewModelAttributeOptions;
            ParticipatesInMultiselect = true;
            ColumnWeight = 1.0;
        }

        /// <summary>
        /// Gets the model attribute shown.
        /// </summary>
        protected virtual IAttribute ModelAttribute { get; }

        /// <inheritdoc />
        public override AttributeAccess Access => ModelAttribute.Access;

        /// <inheritdoc />
        public override bool Available => ModelAttribute.Available;

        /// <inheritdoc />
        public override IHelpSource HelpSource => ModelAttribute.HelpSource;

        /// <inheritdoc />
        public override string DisplayString => CurrentValueAsObject?.ToString() ?? string.Empty;

        /// <inheritdoc />
        public override bool Pending { get; protected set; }

        /// <inheritdoc />
        public override bool ParticipatesInMultiselect { get; set; }

        /// <inheritdoc />
        public override bool LiveUpdate { get; set; }

        /// <inheritdoc />
        public override double ColumnWeight { get; set; }

        /// <inheritdoc />
        public override ViewModelAttributeOptions ViewModelAttributeOptions { get; }

        /// <summary>
        /// Gets the value sent to the model attribute and not applied yet.
        /// </summary>
        protected TValueType PendingValue { get; private set; }

        /// <inheritdoc />
        public override IEnumerable<IAttribute> GetModelAttributes()
        {
            return new[] { ModelAttribute };
        }

        /// <inheritdoc />
        public override IEnumerable<IViewModelAttributeActionList> CreateViewModelAttributeActionLists()
        {
            return new[] { CreateActionList(AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged)) };
        }

        /// <inheritdoc />
        public override IEnumerable<IViewModelAttributeActionList> CreateThrottledViewModelAttributeActionLists()
        {
            return new[] { CreateActionList(AttributeActionListFactory.CreateViewModelAttributeActionList(ThrottledNotifyPropertyChanged)) };
        }

        /// <summary>
        /// Registers the properties of the subclass that change with the model attribute.
        /// </summary>
        protected abstract void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList);

        /// <summary>
        /// Sends <paramref name="value"/> to the model attribute through the update action that
        /// <paramref name="updateActionFactory"/> creates; the value stays pending until the action completes.
        /// </summary>
        protected void UpdateAttribute(IUpdateActionFactory updateActionFactory, TValueType value)
        {
            PendingValue = value;
            Pending = true;
            NotifyPropertyChanged(nameof(Pending));
            IUpdateAction updateAction = updateActionFactory.CreateUpdateAction(value, ClearPending);
            try
            {
                _attributeUpdateStrategy.UpdateAttribute(updateAction, ModelAttribute);
            }
            catch (Exception)
            {
                ClearPending();
                throw;
            }
        }

        private IViewModelAttributeActionList CreateActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            viewModelAttributeActionList.AddMany(this, nameof(Available), nameof(Access), nameof(HelpSource), nameof(CurrentValueAsObject), nameof(DisplayString));
            CreateViewModelAttributeActionList(viewModelAttributeActionList);
            return viewModelAttributeActionList;
        }

        private void ClearPending()
        {
            Pending = false;
            PendingValue = default;
            NotifyPropertyChanged(nameof(Pending));
        }
    }
}
