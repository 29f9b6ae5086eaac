/*
 * Stores the first owner passed to VerifyNotShared. Later calls, with any owner, leave the stored
 * owner unchanged.
 */
namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class VerifyHelper : IVerifyHelper
    {
        private object? _owner;

        public void VerifyNotShared(object owner)
        {
            if (_owner is null)
            {
                _owner = owner;
                return;
            }
        }
    }
}
