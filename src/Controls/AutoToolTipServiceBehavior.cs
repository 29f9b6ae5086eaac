using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Shows a text block's text as its tooltip when the text does not fit and is cut.
    /// </summary>
    public class AutoToolTipServiceBehavior : Behavior<TextBlock>
    {
        /// <inheritdoc />
        protected override void OnAttached()
        {
            AssociatedObject.ToolTip = string.Empty;
            AssociatedObject.ToolTipOpening += OnToolTipOpening;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            AssociatedObject.ToolTipOpening -= OnToolTipOpening;
        }

        private void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var textBlock = AssociatedObject;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var isTextCut = textBlock.DesiredSize.Width > textBlock.ActualWidth;
            textBlock.InvalidateMeasure();
            // An empty tooltip is never shown: the text goes into it only when it is cut.
            textBlock.ToolTip = isTextCut ? textBlock.Text : string.Empty;
            e.Handled = !isTextCut;
        }
    }
}
