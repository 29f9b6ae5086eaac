namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Checks that an object is owned by one owner only.
    /// </summary>
    internal interface IVerifyHelper
    {
        void VerifyNotShared(object owner);
    }
}
