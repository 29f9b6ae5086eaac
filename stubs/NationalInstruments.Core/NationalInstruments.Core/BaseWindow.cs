// Stand-in for NationalInstruments.Core.BaseWindow of the maker's core assembly: the host's dialog window.
using System.Windows;

namespace NationalInstruments.Core
{
    /// <summary>
    /// The base of the host's dialog windows.
    /// </summary>
    public abstract class BaseWindow : Window
    {
    }
}
