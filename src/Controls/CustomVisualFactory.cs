using System;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Makes visuals with the function it is given.
    /// </summary>
    public sealed class CustomVisualFactory : VisualFactory
    {
        private readonly Func<FrameworkElement> _createVisual;

        /// <summary>
        /// Makes each visual with the function.
        /// </summary>
        public CustomVisualFactory(Func<FrameworkElement> createVisual)
        {
            _createVisual = createVisual;
        }

        /// <inheritdoc />
        public override PlatformVisual Create() => new PlatformVisual(_createVisual());
    }
}
