// Stand-in for NationalInstruments.SystemDiagram.Design.ActiveDocumentChangedEventArgs of the host's UI shell.
using System;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// Tells that the host's active document changed.
    /// </summary>
    public class ActiveDocumentChangedEventArgs : EventArgs
    {
    }
}
