/*
 * Turns off verification on an attribute source for the span of a using block: the constructor
 * disables it and Dispose enables it again.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AttributeSourceVerifyLock : IDisposable
    {
        private readonly IAttributeSource _attributeSource;

        public AttributeSourceVerifyLock(IAttributeSource attributeSource)
        {
            _attributeSource = attributeSource;
            InstrumentMementoUtility.DisableVerify(_attributeSource);
        }

        public void Dispose()
        {
            InstrumentMementoUtility.EnableVerify(_attributeSource);
        }
    }
}
