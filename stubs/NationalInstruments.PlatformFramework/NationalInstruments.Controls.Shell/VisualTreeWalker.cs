// Stand-in for NationalInstruments.Controls.Shell.VisualTreeWalker of the maker's shell controls: walks the WPF visual tree.
using System;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// Walks up the visual tree of the host's visuals.
    /// </summary>
    public static class VisualTreeWalker
    {
        /// <summary>
        /// Finds the nearest ancestor of the visual of the given type, or null when an ancestor meets the stop
        /// condition first or the tree ends.
        /// </summary>
        public static T FindAncestorOfType<T>(this PlatformVisual visual, Func<PlatformVisual, bool> stopCondition)
            where T : DependencyObject
        {
            DependencyObject current = visual.AsFrameworkElement;
            while (current != null)
            {
                current = VisualTreeHelper.GetParent(current);
                if (current is T ancestor)
                {
                    return ancestor;
                }

                if (current is FrameworkElement element && stopCondition(new PlatformVisual(element)))
                {
                    return null;
                }
            }

            return null;
        }
    }
}
