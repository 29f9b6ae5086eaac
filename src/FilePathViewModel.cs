using System.Collections.Generic;
using System.Windows.Input;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the Interaction logic between FilePathAttribute and FilePathView.
    /// </summary>
    public class FilePathViewModel : BaseViewModel
    {
        private readonly IInstrumentViewModel _instrumentViewModel;
        private readonly IFilePathAttribute _filePath;
        private readonly IReadOnlyDictionary<string, string> _supportedFileExtensions;
        private readonly WaveformFileType _defaultWaveformFileTypeExtension;
        private readonly IList<IViewModelAttributeActionList> _attributeActionLists = new List<IViewModelAttributeActionList>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FilePathViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument view model instance.</param>
        /// <param name="fileToLoadFullPath">An instance of <see cref="IFilePathAttribute"/> that will be acted upon.</param>
        /// <param name="supportedFileExtensions">The supported file extensions.</param>
        /// <param name="defaultWaveformFileTypeExtension">The default waveform file type extension.</param>
        public FilePathViewModel(IInstrumentViewModel instrumentViewModel, IFilePathAttribute fileToLoadFullPath,IReadOnlyDictionary<string, string> supportedFileExtensions, WaveformFileType defaultWaveformFileTypeExtension)
        {
            _instrumentViewModel = instrumentViewModel;
            _filePath = fileToLoadFullPath;
            // The instrument must implement IAttributeUpdateStrategy, or this cast throws.
            FilePathViewModelAttribute = fileToLoadFullPath.CreateStringViewModelAttribute((IAttributeUpdateStrategy)instrumentViewModel.Instrument);
            ControlLabel = NationalInstruments.InstrumentFramework.Resources.Strings.FileName;
            LoadFileCommand = new RelayCommand(LoadFileCommandHandler);
            _supportedFileExtensions = supportedFileExtensions;
            _defaultWaveformFileTypeExtension = defaultWaveformFileTypeExtension;
            // Registration has to come after FilePathViewModelAttribute is assigned, because it
            // builds action lists from that attribute. Call UnregisterAttributeActionLists when
            // the view model is finished with.
            RegisterAttributeActionLists();
        }

        /// <summary>
        /// Gets the command that represents an action routed to an <see cref="FilePathAttribute"/> instance.
        /// </summary>
        public ICommand LoadFileCommand { get; }

        /// <summary>
        /// Gets the string view model attribute from the file path attribute.
        /// </summary>
        public IStringViewModelAttribute FilePathViewModelAttribute { get; }

        /// <summary>
        /// Gets or sets the control label.
        /// </summary>
        public string ControlLabel { get; init; }

        /// <summary>
        /// Gets the file path valid status.
        /// </summary>
        public bool IsPathValid => _filePath.IsPathValid;

        /// <summary>
        /// Gets the file content valid status.
        /// </summary>
        public bool IsContentValid => _filePath.IsContentValid;

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string FileName => _filePath.FileName;

        /// <summary>
        /// Gets value indicating if the file selection is supported in the current context.
        /// </summary>
        public bool SupportsFileSelection => _filePath.Access == AttributeAccess.ReadWrite && (NationalInstruments.InstrumentFramework.Converters.MonitorMode)_instrumentViewModel.Instrument.Memento.MonitorMode.CurrentValue == NationalInstruments.InstrumentFramework.Converters.MonitorMode.Offline;

        /// <summary>
        /// Unregisters for the attribute action lists.
        /// </summary>
        public void UnregisterAttributeActionLists()
        {
            foreach (var attributeActionList in _attributeActionLists)
            {
                _instrumentViewModel.RemoveAttributeActionList(attributeActionList);
            }
        }

        private void LoadFileCommandHandler(object obj)
        {
            _filePath.LoadFile(FilePathViewModelAttribute, _supportedFileExtensions, _defaultWaveformFileTypeExtension);
        }

        private void RegisterAttributeActionLists()
        {
            _attributeActionLists.AddRange(FilePathViewModelAttribute.CreateViewModelAttributeActionLists());

            var filePathInformationViewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            // Any change to the path attribute raises PropertyChanged for each of these
            // properties, including SupportsFileSelection.
            filePathInformationViewModelAttributeActionList.AddMany(_filePath, new[] { @"IsPathValid", @"IsContentValid", @"FileName", @"SupportsFileSelection" });

            // A change of monitor mode changes SupportsFileSelection, so the view is notified of
            // that too.
            filePathInformationViewModelAttributeActionList.AddMany(_instrumentViewModel.Instrument.Memento.MonitorMode, new[] { @"SupportsFileSelection" });

            _attributeActionLists.Add(filePathInformationViewModelAttributeActionList);

            foreach (var attributeActionList in _attributeActionLists)
            {
                _instrumentViewModel.AddAttributeActionList(attributeActionList);
            }
        }
    }
}
