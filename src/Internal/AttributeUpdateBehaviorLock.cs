/*
 * Allows changes to a memento's attribute update behavior within a using block: the constructor
 * enables them and Dispose disables them again.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AttributeUpdateBehaviorLock : IDisposable
    {
        private readonly IMemento _memento;

        public AttributeUpdateBehaviorLock(IMemento memento)
        {
            _memento = memento;
            InstrumentMementoUtility.EnableModifyingAttributeUpdateBehavior(_memento);
        }

        public void Dispose()
        {
            InstrumentMementoUtility.DisableModifyingAttributeUpdateBehavior(_memento);
        }
    }
}
