using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Provides viewmodel support for an averaging control.
  /// </summary>
  /// <typeparam name="TAveragingMode">The averaging mode attribute type.</typeparam>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All of the types uses by this view model are necessary.")]
  public sealed class AveragingControlViewModel<TAveragingMode>
    : BaseViewModel, IAveragingControlViewModel
  {
    private const char PaddingCharacter = '0';

    private readonly IInstrumentViewModel _instrumentViewModel;
    private readonly IEnumAttribute<TAveragingMode> _averagingMode;
    private readonly IEnumAttribute<int> _numberOfAverages;
    private readonly IIntegerAttribute _numberOfAveragedWaveforms;
    private readonly IBooleanAttribute _resetNumberOfAveragedWaveforms;
    private readonly IList<IViewModelAttributeActionList> _attributeActionLists = new List<IViewModelAttributeActionList>();

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="instrumentViewModel">The instrument view-model.</param>
    /// <param name="averagingMode">Determines what <see cref="NumberOfAveragedWaveforms"/> counts. The possibilities are waveforms, spectra, etc.</param>
    /// <param name="numberOfAverages">The number of averages.</param>
    /// <param name="numberOfAveragedWaveforms">The number of averaged waveforms.</param>
    /// <param name="numberOfAveragedWaveformsLabel">The datasheet-specific label for <paramref name="numberOfAveragedWaveforms"/>.</param>
    /// <param name="resetNumberOfAveragedWaveforms">Resets averaging.</param>
    public AveragingControlViewModel(
      IInstrumentViewModel instrumentViewModel,
      IEnumAttribute<TAveragingMode> averagingMode,
      IEnumAttribute<int> numberOfAverages,
      IIntegerAttribute numberOfAveragedWaveforms,
      string numberOfAveragedWaveformsLabel,
      IBooleanAttribute resetNumberOfAveragedWaveforms)
    {
      _instrumentViewModel = instrumentViewModel;
      _averagingMode = averagingMode;
      _numberOfAverages = numberOfAverages;
      _numberOfAveragedWaveforms = numberOfAveragedWaveforms;
      NumberOfAveragedWaveformsLabel = numberOfAveragedWaveformsLabel;
      _resetNumberOfAveragedWaveforms = resetNumberOfAveragedWaveforms;

      // The reset command is enabled only while the reset attribute is read-write.
      ResetNumberOfAveragesCommand = new RelayCommand(ResetNumberOfAveragesCommandHandler, CanExecuteResetNumberOfAveragesCommand);
      // The displayed count is read-only; it is changed only through the reset command.
      NumberOfAveragedWaveformsViewModelAttribute = ((IIntegerViewModelAttributeFactory)_numberOfAveragedWaveforms).CreateReadOnlyIntegerViewModelAttribute(instrumentViewModel.Instrument);

      this.RegisterAttributeActionLists();
    }

    /// <summary>
    /// Gets the reset number of averages command.
    /// </summary>
    public ICommand ResetNumberOfAveragesCommand { get; }

    /// <summary>
    /// Gets the number of averaged waveforms view-model attribute.
    /// </summary>
    public IIntegerViewModelAttribute NumberOfAveragedWaveformsViewModelAttribute { get; }

    /// <summary>
    /// Gets the number of averaged waveforms padded with zeros so that it's the same length as
    /// the number of averages, but so that the digits right-align.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Not that complex.")]
    public string NumberOfAveragedWaveformsPaddingZeroes
    {
      get
      {
        // Padding starts at the full width of the number-of-averages text. For example, "100"
        // gives 3 digits, and the averaged-waveform digits are subtracted from that.
        var paddingDigits = _numberOfAverages.CurrentValueAsString.Length;
        var numberOfAveregedWaveformsCurrentValue = _numberOfAveragedWaveforms.CurrentValue;
        if (numberOfAveregedWaveformsCurrentValue > 0)
        {
          // This is the decimal digit count of a positive value: 1 + floor(log10(n)). For example,
          // 7 gives 1, 42 gives 2 and 100 gives 3. It only runs for values above zero, because
          // Log10 of zero is negative infinity.
          var numberOfAverageWaveformsDigits =
            Math.Floor(1 + Math.Log10(numberOfAveregedWaveformsCurrentValue));
          // The padding is clamped at zero so that a count wider than the number of averages
          // yields no padding rather than a negative width. For example, 3 - 4 becomes 0.
          paddingDigits =
            (int)Math.Max(paddingDigits - numberOfAverageWaveformsDigits, 0);
        }
        else
        {
          // If _numberOfAveragedWaveforms is zero, the value is displayed as "0",
          // which takes up one digit.
          paddingDigits -= 1;
        }
        // PadLeft throws ArgumentOutOfRangeException on a negative width. The zero branch can
        // reach -1 when the number-of-averages text is empty.
        return string.Empty.PadLeft(paddingDigits, PaddingCharacter);
      }
    }

    /// <summary>
    /// Gets the number of averages datasheet-specific label.
    /// </summary>
    public string NumberOfAveragedWaveformsLabel { get; }

    /// <inheritdoc />
    [SuppressMessage("Microsoft.Performance", "CC0091:UseStaticMethod", Justification = "To allow external consumers to call this method on each rather than repeating on each instance of the averaging control, the method rather than is an instance method.")]
    public void UnregisterAttributeActionLists()
    {
      foreach (var list in _attributeActionLists)
      {
        _instrumentViewModel.RemoveAttributeActionList(list);
      }
    }

    private void RegisterAttributeActionLists()
    {
      // The attribute's own throttled action lists are collected first, so both they and the
      // padding list are added to the instrument in one pass below.
      _attributeActionLists.AddRange(this.NumberOfAveragedWaveformsViewModelAttribute.CreateThrottledViewModelAttributeActionLists());

      // All of the following view-model attributes need to be updated when the averaging mode or the number of averaged waveforms changes.
      var onAveragingModeOrNumberOfAveragedWaveformsChanged = AttributeActionListFactory.CreateViewModelAttributeActionList(this.ThrottledNotifyPropertyChanged);
      // The padding string depends on both the averaging mode and the averaged count, so a change
      // to either one raises a throttled notification for the same property.
      onAveragingModeOrNumberOfAveragedWaveformsChanged.Add<string>(_averagingMode, () => this.NumberOfAveragedWaveformsPaddingZeroes);
      onAveragingModeOrNumberOfAveragedWaveformsChanged.Add<string>(_numberOfAveragedWaveforms, () => this.NumberOfAveragedWaveformsPaddingZeroes);
      _attributeActionLists.Add(onAveragingModeOrNumberOfAveragedWaveformsChanged);

      // Every list added here is removed again in UnregisterAttributeActionLists from the same
      // collection. Adding a list anywhere else would leave it registered.
      foreach (var list in _attributeActionLists)
      {
        _instrumentViewModel.AddAttributeActionList(list);
      }
    }

    private void ResetNumberOfAveragesCommandHandler(object obj)
    {
      // The reset goes to hardware as an update action that writes true to the reset attribute,
      // rather than setting the count directly.
      var action = _resetNumberOfAveragedWaveforms.CreateUpdateAction(true, null);
      _instrumentViewModel.Instrument.UpdateHardwareWithAction(action);
    }

    private bool CanExecuteResetNumberOfAveragesCommand(object obj)
    {
      // Any access other than ReadWrite disables the reset command.
      return _resetNumberOfAveragedWaveforms.Access == AttributeAccess.ReadWrite;
    }
  }
}
