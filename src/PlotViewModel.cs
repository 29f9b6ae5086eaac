using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;

namespace NationalInstruments.InstrumentFramework;

/// <summary>
/// View model for plot and plot visibility controls
/// </summary>
public sealed class PlotViewModel : BaseViewModel, Controls.IPlotViewModel
{
    private PlotRenderer _plotRenderer;
    private Visibility _visibility;
    /// <summary>
    /// -1 means the plot is not in the control yet, and tells a table-backed listbox to place it
    /// automatically.
    /// </summary>
    private int _zIndex = -1;

    /// <summary>
    /// Constructs the PlotViewModel.
    /// </summary>
    /// <param name="plotRenderer">The plot renderer.</param>
    /// <param name="visibility">The visibility.</param>
    /// <param name="verticalScale">The vertical scale.</param>
    /// <param name="horizontalScale">The horizontal scale.</param>
    public PlotViewModel(PlotRenderer plotRenderer, Visibility visibility, ICartesianAxis verticalScale = null, ICartesianAxis horizontalScale = null)
    {
        _plotRenderer = plotRenderer;
        Visibility = visibility;
        VerticalScale = verticalScale;
        HorizontalScale = horizontalScale;
    }

    /// <inheritdoc/>
    public PlotRenderer PlotRenderer
    {
        get => _plotRenderer;
        set
        {
            // Notifies on every assignment, even when the value is unchanged.
            _plotRenderer = value;
            NotifyPropertyChanged(nameof(PlotRenderer));
        }
    }

    /// <inheritdoc/>
    public Visibility Visibility
    {
        get => _visibility;
        set
        {
            _visibility = value;
            NotifyPropertyChanged(nameof(Visibility));
        }
    }

    /// <inheritdoc/>
    public ICartesianAxis VerticalScale { get; }

    /// <inheritdoc/>
    public ICartesianAxis HorizontalScale { get; }

    /// <inheritdoc />
    /// <remarks>
    /// Defaults to -1, meaning it is not represented in the control yet.
    /// -1 is also a special value within a table-backed listbox, and will tell the control
    /// to automatically add it to the control with a recommended value.
    /// </remarks>
    public int ZIndex
    {
        get => _zIndex;
        set
        {
            // Notifies only on a real change, so setting the same index raises no event.
            if (_zIndex != value)
            {
                _zIndex = value;
                NotifyPropertyChanged(nameof(ZIndex));
            }
        }
    }
}
