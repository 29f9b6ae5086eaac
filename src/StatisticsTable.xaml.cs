/*
 * Declares a WPF table control, derived from TableWithOptions, that exposes a bindable sequence of
 * StatisticsViewModel items, a header string and ten bool flags, all as dependency properties. The
 * static constructor registers all twelve properties once for the type and stores them in the
 * static readonly fields declared at the end of the class. Each CLR property is a thin wrapper
 * over GetValue or SetValue on its field. The instance constructor gives the items source its own
 * list before the markup loads. GetPopup hands the base class the popup declared in the markup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;

#nullable enable

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interaction logic for StatisticsTable.xaml
    /// </summary>
    public partial class StatisticsTable : TableWithOptions
    {
        /// <summary>
        /// Runs once, before the type is first used. The twelve static readonly fields are assigned
        /// only here, so a new property must be registered in this constructor as well. Registering
        /// the same name twice for StatisticsTable throws, and nameof keeps each registered name
        /// equal to its CLR wrapper's name.
        /// </summary>
        static StatisticsTable()
        {
            // The default list in the metadata is one object shared by every StatisticsTable that
            // has no local value. The instance constructor replaces it per instance.
            StatisticsItemsSourceProperty = DependencyProperty.Register(
                nameof(StatisticsItemsSource),
                typeof(IEnumerable<StatisticsViewModel>),
                typeof(StatisticsTable),
                new PropertyMetadata(new List<StatisticsViewModel>()));
            // An empty string is the default, so the header reads as "" rather than null until a
            // value is set.
            ValueSourceColumnHeaderProperty = DependencyProperty.Register(
                nameof(ValueSourceColumnHeader),
                typeof(string),
                typeof(StatisticsTable),
                new PropertyMetadata(string.Empty));
            // The two Include flags have different defaults: the value source column is on (true),
            // while the value source range column below is off (false).
            IncludeValueSourceColumnProperty = DependencyProperty.Register(
                nameof(IncludeValueSourceColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            IncludeValueSourceRangeColumnProperty = DependencyProperty.Register(
                nameof(IncludeValueSourceRangeColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(false));
            // This flag and every Show flag after it register with a default of true, so all those
            // columns start on unless a caller sets one to false.
            ShowChannelColumnProperty = DependencyProperty.Register(
                nameof(ShowChannelColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowValueSourceRangeColumnProperty = DependencyProperty.Register(
                nameof(ShowValueSourceRangeColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowMeanColumnProperty = DependencyProperty.Register(
                nameof(ShowMeanColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowMinimumColumnProperty = DependencyProperty.Register(
                nameof(ShowMinimumColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowMaximumColumnProperty = DependencyProperty.Register(
                nameof(ShowMaximumColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowRangeColumnProperty = DependencyProperty.Register(
                nameof(ShowRangeColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowStandardDeviationColumnProperty = DependencyProperty.Register(
                nameof(ShowStandardDeviationColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
            ShowCountColumnProperty = DependencyProperty.Register(
                nameof(ShowCountColumn),
                typeof(bool),
                typeof(StatisticsTable),
                new PropertyMetadata(true));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsTable"/> class.
        /// </summary>
        public StatisticsTable()
        {
            // Sets a fresh list as this instance's local value, so items added to it cannot appear
            // in other tables that rely on the shared metadata default. It runs before
            // InitializeComponent, so the value already exists when the markup is loaded.
            SetValue(StatisticsItemsSourceProperty, new List<StatisticsViewModel>());
            // Loads the markup and assigns its named elements, including the popup that GetPopup
            // returns. Until this call that element is null.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the statistics items source.
        /// </summary>
        /// <value>The statistics items source.</value>
        public IEnumerable<StatisticsViewModel> StatisticsItemsSource
        {
            // GetValue returns object, so the cast is needed. XAML and bindings read and write the
            // property through GetValue and SetValue directly, not through this wrapper, so logic
            // added here would be skipped for them.
            get { return (IEnumerable<StatisticsViewModel>)GetValue(StatisticsItemsSourceProperty); }
            set { SetValue(StatisticsItemsSourceProperty, value); }
        }

        /// <summary>
        /// Wrapper for ValueSourceColumnHeaderProperty, whose registration sets an empty-string
        /// default.
        /// </summary>
        public string ValueSourceColumnHeader
        {
            get { return (string)GetValue(ValueSourceColumnHeaderProperty); }
            set { SetValue(ValueSourceColumnHeaderProperty, value); }
        }

        public bool IncludeValueSourceColumn
        {
            // The cast unboxes the stored value. WPF only accepts a bool for this property because
            // it was registered with typeof(bool).
            get { return (bool)GetValue(IncludeValueSourceColumnProperty); }
            set { SetValue(IncludeValueSourceColumnProperty, value); }
        }

        public bool IncludeValueSourceRangeColumn
        {
            get { return (bool)GetValue(IncludeValueSourceRangeColumnProperty); }
            set { SetValue(IncludeValueSourceRangeColumnProperty, value); }
        }

        public bool ShowChannelColumn
        {
            get { return (bool)GetValue(ShowChannelColumnProperty); }
            set { SetValue(ShowChannelColumnProperty, value); }
        }

        public bool ShowValueSourceRangeColumn
        {
            get { return (bool)GetValue(ShowValueSourceRangeColumnProperty); }
            set { SetValue(ShowValueSourceRangeColumnProperty, value); }
        }

        public bool ShowMeanColumn
        {
            get { return (bool)GetValue(ShowMeanColumnProperty); }
            set { SetValue(ShowMeanColumnProperty, value); }
        }

        public bool ShowMinimumColumn
        {
            get { return (bool)GetValue(ShowMinimumColumnProperty); }
            set { SetValue(ShowMinimumColumnProperty, value); }
        }

        public bool ShowMaximumColumn
        {
            get { return (bool)GetValue(ShowMaximumColumnProperty); }
            set { SetValue(ShowMaximumColumnProperty, value); }
        }

        public bool ShowRangeColumn
        {
            get { return (bool)GetValue(ShowRangeColumnProperty); }
            set { SetValue(ShowRangeColumnProperty, value); }
        }

        public bool ShowStandardDeviationColumn
        {
            get { return (bool)GetValue(ShowStandardDeviationColumnProperty); }
            set { SetValue(ShowStandardDeviationColumnProperty, value); }
        }

        public bool ShowCountColumn
        {
            get { return (bool)GetValue(ShowCountColumnProperty); }
            set { SetValue(ShowCountColumnProperty, value); }
        }

        /// <summary>
        /// These static readonly fields are assigned in the static constructor rather than inline,
        /// so that constructor is the only place each field receives its DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty StatisticsItemsSourceProperty;
        public static readonly DependencyProperty ValueSourceColumnHeaderProperty;
        public static readonly DependencyProperty IncludeValueSourceColumnProperty;
        public static readonly DependencyProperty IncludeValueSourceRangeColumnProperty;
        public static readonly DependencyProperty ShowChannelColumnProperty;
        public static readonly DependencyProperty ShowValueSourceRangeColumnProperty;
        public static readonly DependencyProperty ShowMeanColumnProperty;
        public static readonly DependencyProperty ShowMinimumColumnProperty;
        public static readonly DependencyProperty ShowMaximumColumnProperty;
        public static readonly DependencyProperty ShowRangeColumnProperty;
        public static readonly DependencyProperty ShowStandardDeviationColumnProperty;
        public static readonly DependencyProperty ShowCountColumnProperty;

        /// <inheritdoc/>
        protected override Popup GetPopup()
        {
            // Through this override the base class gets the popup for the table options. It
            // returns the element named TableOptionsPopup, which InitializeComponent assigns.
            return TableOptionsPopup;
        }
    }
}
