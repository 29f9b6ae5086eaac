/*
 * Stores a GrpcDeviceServerIdentifier as an attribute value. Reformat and verify do nothing, so
 * any value, including invalid ones, is accepted.
 */
using System;

namespace NationalInstruments.InstrumentFramework
{
    public class GrpcDeviceServerIdentifierAttribute
        : Attribute<GrpcDeviceServerIdentifier>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerIdentifierAttribute"/> class.
        /// </summary>
        public GrpcDeviceServerIdentifierAttribute(GrpcDeviceServerIdentifier value)
            : base(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume, null, value)
        {
        }

        protected override void DeepCopyAttribute(Attribute<GrpcDeviceServerIdentifier> other)
        {
            GrpcDeviceServerIdentifierAttribute otherId = (GrpcDeviceServerIdentifierAttribute) other;
            // The shared Default instance is kept as is, because the copy constructor logs an
            // error and returns a separate object when given Default.
            var copyValue = otherId.CurrentValueInternal == GrpcDeviceServerIdentifier.Default ? GrpcDeviceServerIdentifier.Default : new GrpcDeviceServerIdentifier(otherId.CurrentValueInternal);
            ForceCurrentValue(copyValue);
        }

        protected override void ReformatFromValue(GrpcDeviceServerIdentifier value)
        {
            // no op
        }

        protected override void VerifyValue(GrpcDeviceServerIdentifier value)
        {
            // no op
        }
    }
}
