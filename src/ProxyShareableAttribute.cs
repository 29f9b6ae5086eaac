using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Marks a type whose instances may be shared as they are with a proxy of the instrument, since they hold only
    /// values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class ProxyShareableAttribute : Attribute
    {
    }
}
