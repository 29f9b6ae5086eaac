namespace NationalInstruments.InstrumentFramework
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Static utility methods used for configuring trigger related settings.
    /// </summary>
    public static class TriggerConfigurationUtilities
    {
        /// <summary>
        /// Used to update an attribute containing a single trigger source (i.e.Dev1/PFI0) when
        /// the physical device changes its name and the trigger source now has a different device
        /// name.
        /// </summary>
        /// <remarks>
        /// This method does not update attributes holding more than one trigger source
        /// separated by '/'.
        /// </remarks>
        /// <param name="triggerSourceAttribute">Trigger attribute.</param>
        /// <param name="oldDeviceName">Old device name for the attribute.</param>
        /// <param name="newDeviceName">New device name for the attribute.</param>
        /// <returns>boolean, whether the supported trigger source settings were updated or not.</returns>
        public static bool TryUpdateTriggerSourceAttributeForRenamedDevice(
            IEnumAttribute<string> triggerSourceAttribute,
            string oldDeviceName,
            string newDeviceName)
        {
            bool triggerSourceRenamed = false;
            if (oldDeviceName != newDeviceName)
            {
                var prevActiveState = triggerSourceAttribute.Available;
                // The attribute is made available for the update, presumably so that the update
                // below can change its value and supported values; its previous availability is
                // restored afterwards.
                triggerSourceAttribute.MarkAvailable();

                // Update the current value
                var prevTriggerSource = triggerSourceAttribute.CurrentValue;
                var newTriggerSource = UpdateTriggerSourceForNewName(prevTriggerSource, oldDeviceName, newDeviceName);
                // The supported values are rebuilt when the current value or any supported value
                // changes, and only in that case does the method report true.
                if (prevTriggerSource != newTriggerSource ||
                    SupportedSourcesNeedRename(triggerSourceAttribute, oldDeviceName, newDeviceName))
                {
                    var prevSrcValues = triggerSourceAttribute.SupportedEnumValueInformationPairs;
                    IDictionary<string, IEnumValueInformation> newSrcValues = new Dictionary<string, IEnumValueInformation>();

                    foreach (var pair in prevSrcValues)
                    {
                        var newKeyName = UpdateTriggerSourceForNewName(pair.Key, oldDeviceName, newDeviceName);
                        var newVal = new EnumValueInformation(
                            UpdateTriggerSourceForNewName(
                                pair.Value.ValueAsString,
                                oldDeviceName,
                                newDeviceName));
                        var newPair = new KeyValuePair<string, IEnumValueInformation>(newKeyName, newVal);
                        // Renamed keys that come out the same cause Dictionary.Add to throw.
                        newSrcValues.Add(newPair);
                    }

                    triggerSourceAttribute.UpdateSupportedEnumValueInformationPairsAndValue(newSrcValues, newTriggerSource);
                    triggerSourceRenamed = true;
                }

                // Availability is restored only when it was off before, so an attribute that was
                // available stays available.
                if (!prevActiveState)
                {
                    triggerSourceAttribute.MarkNotAvailable();
                }
            }

            return triggerSourceRenamed;
        }

        private static bool SupportedSourcesNeedRename(
            IEnumAttribute<string> triggerSourceAttribute,
            string oldDeviceName,
            string newDeviceName)
        {
            foreach (var pair in triggerSourceAttribute.SupportedEnumValueInformationPairs)
            {
                if (UpdateTriggerSourceForNewName(pair.Key, oldDeviceName, newDeviceName) != pair.Key ||
                    UpdateTriggerSourceForNewName(pair.Value.ValueAsString, oldDeviceName, newDeviceName) != pair.Value.ValueAsString)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Updates a trigger source from an old device name to a new device name.
        /// </summary>
        /// <param name="source">Trigger source.</param>
        /// <param name="oldDeviceName">Old device name.</param>
        /// <param name="newDeviceName">New device name.</param>
        /// <returns>Updated trigger source.</returns>
        public static string UpdateTriggerSourceForNewName(string source, string oldDeviceName, string newDeviceName)
        {
            if (oldDeviceName != newDeviceName)
            {
                // Only segments that exactly match the old name are replaced. Example: with Dev1
                // renamed to Dev2, "Dev1/PFI0" becomes "Dev2/PFI0", while "Dev10/PFI0" is left
                // unchanged.
                if (source.Contains('/'))
                {
                    var split = source.Split('/');
                    for (int i = 0; i < split.Length; i++)
                    {
                        if (split[i] == oldDeviceName)
                        {
                            split[i] = newDeviceName;
                        }
                    }

                    return string.Join('/'.ToString(), split);
                }
                else if (source == oldDeviceName)
                {
                    return newDeviceName;
                }
            }

            return source;
        }
    }
}
