/*
 * Lets action-list entries be keyed by view-model attributes. Each view-model attribute is mapped
 * to its first model attribute, and the call is passed on to the base model-attribute list. The
 * Add methods silently do nothing for a null attribute or a null first model attribute. Remove
 * does the same mapping without those checks.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class ViewModelAttributeActionList : ModelAttributeActionList, IViewModelAttributeActionList, IModelAttributeActionList
    {
        public void Add(IViewModelAttribute attribute, Action action)
        {
            if (attribute is null)
                return;
            IAttribute first = ViewModelAttributeActionList.GetModelAttribute(attribute);
            if (first == null)
                return;
            base.Add(first, action);
        }

        public void Add<T>(IViewModelAttribute attribute, Expression<Func<T>> expression)
        {
            if (attribute is null)
                return;
            IAttribute first = ViewModelAttributeActionList.GetModelAttribute(attribute);
            if (first == null)
                return;
            base.Add<T>(first, expression);
        }

        public void AddMany(IViewModelAttribute attribute, params string[] propertyNames)
        {
            if (attribute is null)
                return;
            IAttribute first = ViewModelAttributeActionList.GetModelAttribute(attribute);
            if (first == null)
                return;
            base.AddMany(first, propertyNames);
        }

        public void Remove(IViewModelAttribute attribute)
        {
            IAttribute modelAttribute = ViewModelAttributeActionList.GetModelAttribute(attribute);
            base.Remove(modelAttribute);
        }

        private static IAttribute GetModelAttribute(IViewModelAttribute attribute)
        {
            // First throws InvalidOperationException when GetModelAttributes yields nothing, so
            // the callers' null checks only catch a null first element.
            return attribute.GetModelAttributes().First<IAttribute>();
        }
    }
}
