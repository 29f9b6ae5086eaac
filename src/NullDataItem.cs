/*
 * Provides a data item that passes an empty string to the base class, ignores every visitor in
 * Accept, and still reports through HasData that it holds data.
 */
using NationalInstruments.InstrumentFramework.DataCapture;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A placeholder data item that ignores visitors.
    /// </summary>
    public sealed class NullDataItem : BaseDataItem
    {
        public NullDataItem()
            : base(string.Empty)
        {
        }

        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
        }

        public override bool HasData()
        {
            return true;
        }
    }
}
