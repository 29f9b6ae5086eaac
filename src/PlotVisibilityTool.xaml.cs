using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework;

/// <summary>
/// Interaction logic for <see cref="PlotVisibilityTool"/>.xaml
/// </summary>
public partial class PlotVisibilityTool
{
    /// <summary>
    /// The Dependency Property for <see cref="PlotVisibilityItemsSource"/>.
    /// </summary>
    public static readonly DependencyProperty PlotVisibilityItemsSourceProperty = DependencyProperty.Register(nameof(PlotVisibilityItemsSource),
        typeof(IEnumerable<IPlotVisibilityItemViewModel>),
        typeof(PlotVisibilityTool));

    /// <summary>
    /// The Dependency Property for <see cref="FooterText"/>.
    /// </summary>
    public static readonly DependencyProperty FooterTextProperty = DependencyProperty.Register(nameof(FooterText),
        typeof(string),
        typeof(PlotVisibilityTool));

    /// <summary>
    /// The Dependency Property for <see cref="ShowFooter"/>.
    /// </summary>
    public static readonly DependencyProperty ShowFooterProperty = DependencyProperty.Register(nameof(ShowFooter),
        typeof(bool),
        typeof(PlotVisibilityTool),
        new PropertyMetadata(false));

    /// <summary>
    /// The Dependency Property for <see cref="HelpIdentifier"/>.
    /// </summary>
    public static readonly DependencyProperty HelpIdentifierProperty = DependencyProperty.Register(nameof(HelpIdentifier),
        typeof(string),
        typeof(PlotVisibilityTool));

    /// <summary>
    /// Read-only dependency property; only this control can set it, through the key.
    /// </summary>
    private static readonly DependencyPropertyKey _noEnabledChannelsKey = DependencyProperty.RegisterReadOnly(nameof(NoEnabledChannels),
        typeof(bool),
        typeof(PlotVisibilityTool),
        new PropertyMetadata());

    private static readonly DependencyProperty _noEnabledChannelsProperty = _noEnabledChannelsKey.DependencyProperty;

    /// <summary>
    /// Constructs the PlotVisibilityTool.
    /// </summary>
    public PlotVisibilityTool()
    {
        // Starts with an empty list, so the getter is not null until a binding replaces it; the
        // popup code still checks for null.
        SetValue(PlotVisibilityItemsSourceProperty, new List<IPlotVisibilityItemViewModel>());
        InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the collection of <see cref="IPlotVisibilityItemViewModel"/>s to populate
    /// the Plot Visibility Tool popup with.
    /// </summary>
    public IEnumerable<IPlotVisibilityItemViewModel> PlotVisibilityItemsSource
    {
        get => (IEnumerable<IPlotVisibilityItemViewModel>) GetValue(PlotVisibilityItemsSourceProperty);
        set => SetValue(PlotVisibilityItemsSourceProperty, value);
    }

    /// <summary>
    /// Gets or sets the text shown in the popup footer, if enabled
    /// </summary>
    public string FooterText
    {
        get => (string) GetValue(FooterTextProperty);
        set => SetValue(FooterTextProperty, value);
    }

    /// <summary>
    /// Determines whether or not the popup footer is visible.
    /// </summary>
    public bool ShowFooter
    {
        get => (bool) GetValue(ShowFooterProperty);
        set => SetValue(ShowFooterProperty, value);
    }

    /// <summary>
    /// Gets or sets the help identifier to use if F1/F2 is pressed while the Plot Visibility Tool is focused.
    /// </summary>
    public string HelpIdentifier
    {
        get => (string) GetValue(HelpIdentifierProperty);
        set => SetValue(HelpIdentifierProperty, value);
    }

    /// <summary>
    /// Gets a read-only property that represents whether or not none of the plots in the
    /// the collection specified by <see cref="PlotVisibilityItemsSource"/>, are set to visible.
    /// </summary>
    public bool NoEnabledChannels => (bool) GetValue(_noEnabledChannelsProperty);

    /// <summary>
    /// Gets a <see cref="ICommand"/> that will be executed when the Plot Visibility Tool
    /// attempts to open the popup display.
    /// </summary>
    public ICommand OpenPopupCommand => new RelayCommand(o =>
    {
        Popup.IsOpen = true;
    });

    /// <summary>
    /// This method is a helper to get the <see cref="Visibility"/> from a plot control's
    /// IsVisible dependency property value.
    /// </summary>
    /// <param name="value">The IsVisible property of a plot control.</param>
    /// <returns>The corresponding <see cref="Visibility"/> value.</returns>
    public static Visibility VisibilityForBooleanValue(bool? value) => value == true ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// Event that is fired when the Plot Visibility tool is closed.
    /// </summary>
    public event EventHandler OnPopupClosed;

    private void PopupClosed(object sender, EventArgs e)
    {
        OnPopupClosed?.Invoke(this, EventArgs.Empty);
        // Unhooks the Escape handler from the main window so it stops receiving keys after the
        // popup closes.
        Application.Current.MainWindow.PreviewKeyDown -= OnPreviewKeyDown;
    }

    private void PopupOpened(object sender, EventArgs e)
    {
        // Escape is caught on the main window, so it closes the popup wherever focus is.
        Application.Current.MainWindow.PreviewKeyDown += OnPreviewKeyDown;

        // A null or empty source counts as no visible plots, so NoEnabledChannels becomes true.
        var anyVisible = PlotVisibilityItemsSource?.Any(o => o.IsPlotItemVisible) == true;
        SetValue(_noEnabledChannelsKey, !anyVisible);

        ((System.Windows.Data.CollectionViewSource) Resources["GroupsViewSource"]).View.Refresh();
    }

    private void CollectionViewSourceFilter(object sender, System.Windows.Data.FilterEventArgs e)
    {
        var viewModel = (IPlotVisibilityItemViewModel) e.Item;
        // Only visible plots appear in the grouped list.
        e.Accepted = viewModel.IsPlotItemVisible;
    }

    private void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Popup.IsOpen = false;
        }
    }
}
