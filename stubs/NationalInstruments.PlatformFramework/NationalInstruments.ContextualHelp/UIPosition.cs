// Stand-in for NationalInstruments.ContextualHelp.UIPosition of the host's context help.
namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// A position on the screen, such as the mouse's.
    /// </summary>
    public readonly struct UIPosition
    {
    }
}
