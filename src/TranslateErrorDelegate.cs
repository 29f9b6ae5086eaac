using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Turns an exception into the error information shown to the user.
    /// </summary>
    public delegate IErrorInformation TranslateErrorDelegate(Exception error, string title, IInstrumentInformation instrumentInformation);
}
