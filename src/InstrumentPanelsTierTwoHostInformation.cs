using System.Collections.Generic;
using System.Windows;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    using Shell;
    using NationalInstruments.Shell;

    /// <summary>
    /// Provides the ability to programmatically open <see cref="IInstrumentPanels.TierTwoHost"/>.
    /// </summary>
    public sealed class InstrumentPanelsTierTwoHostInformation
    {
        /// <summary>
        /// Read once, when the type is first used; the resource must exist and hold a boxed double,
        /// or the type initializer throws.
        /// </summary>
        private static readonly double _defaultWidth = (double)InstrumentPanelsResources.Instance["TierTwoHostDefaultWidth"];

        /// <summary>
        /// Fallback height used only when no height was given and the list is always shown.
        /// </summary>
        private const double DefaultHeight = 483;

        private double _height;
        private double _width;

        /// <summary>
        /// A callback for when the host has closed. <see cref="InstrumentPanelsTierTwoHost.Closed"/>.
        /// </summary>
        public delegate void OnHostClosedDelegate();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listItems">The list items to display when the host is opened.</param>
        /// <param name="alwaysShowList">Indicates whether the list should be always displayed with the opened tier two.</param>
        /// <param name="windowMode">The window mode.</param>
        /// <param name="title">The title of the host.</param>
        /// <param name="titleBarControlsFactory">A factory to create visual content to render in the title bar.</param>
        /// <param name="height">The height of the host when <paramref name="alwaysShowList"/> is true.</param>
        /// <param name="width">The width of the host when <paramref name="alwaysShowList"/> is true.</param>
        /// <param name="onHostClosedDelegate">A callback for when the host has closed.</param>
        public InstrumentPanelsTierTwoHostInformation(IEnumerable<IInstrumentPanelsTierTwoListItem> listItems, bool alwaysShowList,
            InstrumentPanelsTierTwoMode windowMode = InstrumentPanelsTierTwoMode.Window, string title = "",
            VisualFactory titleBarControlsFactory = null, double height = -2, double width = -2, OnHostClosedDelegate onHostClosedDelegate = null)
        {
            // Height and Width keep the raw value, including the -2 marker, and resolve it in
            // their getters.
            Title = title;
            TitleBarControlsFactory = titleBarControlsFactory;
            WindowMode = windowMode;
            Height = height;
            Width = width;
            ListItems = listItems;
            AlwaysShowList = alwaysShowList;
            OnHostClosed = onHostClosedDelegate;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listItems">The list items to display when the host is opened.</param>
        /// <param name="windowMode">The window mode.</param>
        /// <param name="title">The title of the host.</param>
        /// <param name="titleBarControlsFactory">A factory to create visual content to render in the title bar.</param>
        /// <param name="height">The height of the host.</param>
        /// <param name="width">The width of the host.</param>
        /// <param name="onHostClosedDelegate">A callback for when the host has closed.</param>
        public InstrumentPanelsTierTwoHostInformation(IEnumerable<IInstrumentPanelsTierTwoListItem> listItems,
            InstrumentPanelsTierTwoMode windowMode = InstrumentPanelsTierTwoMode.Window, string title = "",
            VisualFactory titleBarControlsFactory = null, double height = -2, double width = -2, OnHostClosedDelegate onHostClosedDelegate = null)
            : this(listItems, windowMode == InstrumentPanelsTierTwoMode.Window, windowMode, title, titleBarControlsFactory, height, width, onHostClosedDelegate)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listItems">The list items to display when the host is opened.</param>
        /// <param name="titleBarControls">The title bar end user controls.</param>
        /// <param name="windowMode">The window mode.</param>
        /// <param name="title">The title of the host.</param>
        /// <param name="height">The height of the host.</param>
        /// <param name="width">The width of the host.</param>
        [System.Obsolete("Use an overload that takes a VisualFactory instead.")]
        public InstrumentPanelsTierTwoHostInformation(IEnumerable<IInstrumentPanelsTierTwoListItem> listItems, FrameworkElement titleBarControls,
            InstrumentPanelsTierTwoMode windowMode = InstrumentPanelsTierTwoMode.Window, string title = "", double height = -2, double width = -2)
            : this(listItems, windowMode == InstrumentPanelsTierTwoMode.Window, windowMode, title, new Controls.CustomVisualFactory(() => titleBarControls), height, width)
        {
        }

        /// <summary>
        /// Gets the title of the host.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Gets the title bar end user controls.
        /// </summary>
        [System.Obsolete("Use TitleBarControlsFactory instead.")]
        public FrameworkElement TitleBarControls => TitleBarControlsFactory?.Create().AsFrameworkElement;

        /// <summary>
        /// Gets the factory to create the content to display in the host title bar.
        /// </summary>
        public VisualFactory TitleBarControlsFactory { get; }

        /// <summary>
        /// Gets the window mode.
        /// </summary>
        public InstrumentPanelsTierTwoMode WindowMode { get; }
        /// <summary>
        /// Gets the list items to display when the host is opened.
        /// </summary>
        public IEnumerable<IInstrumentPanelsTierTwoListItem> ListItems { get; }

        /// <summary>
        /// Gets the height of the host when <see cref="AlwaysShowList"/> is true.
        /// </summary>
        public double Height
        {
            get
            {
                if (_height == -2)
                {
                    // -2 means no height was given: an always-shown list gets the default 483,
                    // otherwise NaN leaves sizing to layout.
                    return AlwaysShowList ? DefaultHeight : double.NaN;
                }

                // Any explicit value, including a negative one other than -2, is returned
                // unchanged.
                return _height;
            }

            private set { _height = value; }
        }

        /// <summary>
        /// Gets the width of the host when <see cref="AlwaysShowList"/> is true.
        /// </summary>
        public double Width
        {
            get
            {
                if (_width == -2)
                {
                    // Same -2 rule as Height, but the default width comes from the panel
                    // resources.
                    return AlwaysShowList ? _defaultWidth : double.NaN;
                }

                return _width;
            }
            private set { _width = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the list should be always displayed with the opened tier two.
        /// </summary>
        public bool AlwaysShowList { get; }

        /// <summary>
        /// Gets a callback for when the host has closed.
        /// </summary>
        public OnHostClosedDelegate OnHostClosed { get; }
    }
}
