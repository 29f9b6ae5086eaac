namespace NationalInstruments.InstrumentFramework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.Internal;
    using NationalInstruments.InstrumentFramework.Resources;

    /// <summary>
    /// Provides static utility methods for data related to <see cref="IMemento"/>s.
    /// </summary>
    public static class InstrumentMementoUtility
    {
        /// <summary>
        /// Enables verification on the attributes in a <see cref="IMemento"/>.
        /// </summary>
        /// <param name="memento">The memento to enable verification on.</param>
        public static void EnableVerify(IMemento memento)
        {
            // Every synchronized attribute must implement IAttributeInternal; the cast throws
            // InvalidCastException otherwise.
            foreach (var attribute in memento.SynchronizedAttributes)
            {
                ((IAttributeInternal)attribute).EnableVerify();
            }
        }

        /// <summary>
        /// Disables verification on the attributes in a <see cref="IMemento"/>.
        /// </summary>
        /// <param name="memento">The memento to disable verification on.</param>
        public static void DisableVerify(IMemento memento)
        {
            foreach (var attribute in memento.SynchronizedAttributes)
            {
                ((IAttributeInternal)attribute).DisableVerify();
            }
        }

        /// <summary>
        /// Enables <see cref="IMemento"/> verification on the attributes in a <see cref="IAttributeSource"/>.
        /// </summary>
        /// <param name="attributeSource">The attribute source to enable verification on.</param>
        public static void EnableVerify(IAttributeSource attributeSource)
        {
            // Attributes are gathered through CollectSynchronizedAttributes on each call, so the
            // set reflects the source at the moment of the call.
            foreach (var attribute in attributeSource.CollectSynchronizedAttributes())
            {
                ((IAttributeInternal)attribute).EnableVerify();
            }
        }

        /// <summary>
        /// Disables <see cref="IMemento"/> verification on the attributes in a <see cref="IAttributeSource"/>.
        /// </summary>
        /// <param name="attributeSource">The attribute source to disable verification on.</param>
        public static void DisableVerify(IAttributeSource attributeSource)
        {
            foreach (var attribute in attributeSource.CollectSynchronizedAttributes())
            {
                ((IAttributeInternal)attribute).DisableVerify();
            }
        }

        /// <summary>
        /// Disables setting HardwareEventType.ModifyingAttribute whenever an attribute's verification is invoked on an instrument memento.
        /// </summary>
        /// <param name="memento">The memento to disable HardwareEventType.ModifyingAttribute on.</param>
        public static void DisableModifyingAttributeUpdateBehavior(IMemento memento)
        {
            // Disable and Enable of the modifying behavior are separate calls with no counting
            // here, so callers must pair them themselves.
            foreach (var attribute in memento.SynchronizedAttributes)
            {
                ((IAttributeInternal)attribute).DisableModifyingUpdateBehavior();
            }
        }

        /// <summary>
        /// Enables setting HardwareEventType.ModifyingAttribute whenever an attribute's verification is invoked on an instrument memento.
        /// </summary>
        /// <param name="memento">The memento to re-enable HardwareEventType.ModifyingAttribute on.</param>
        public static void EnableModifyingAttributeUpdateBehavior(IMemento memento)
        {
            foreach (var attribute in memento.SynchronizedAttributes)
            {
                ((IAttributeInternal)attribute).EnableModifyingUpdateBehavior();
            }
        }

        /// <summary>
        /// Returns a new array of driver attributes that match the specified synchronized model attributes
        /// based on their positions in their parent input/output mementos.
        /// </summary>
        /// <param name="modelMemento">The model memento to compare.</param>
        /// <param name="driverMemento">The driver memento to compare.</param>
        /// <param name="synchronizedModelAttributes">The model attributes to convert to driver attributes.</param>
        public static IEnumerable<IAttribute> GetDriverAttributes(IMemento modelMemento, IMemento driverMemento, IEnumerable<IAttribute> synchronizedModelAttributes)
        {
            // Matching is by position, so both mementos must list their synchronized attributes in
            // the same order and shape.
            return AttributeUtility.CreateMatchingAttributeList(
                     driverMemento.SynchronizedAttributes,
                     modelMemento.SynchronizedAttributes,
                     synchronizedModelAttributes);
        }

        /// <summary>
        /// Updates the value of the HIDE button based upon the current mode.
        /// </summary>
        /// <param name="driverMemento">The driver memento used to obtain the mode and incoming Hide value</param>
        public static void UpdateHideGraph(this IInstrumentMemento driverMemento)
        {
            // Writes the result through CurrentValue, so it goes through the attribute's normal
            // change path.
            driverMemento.DisplaySettings.HideGraph.CurrentValue = NextHideGraph(driverMemento);
        }

        /// <summary>
        /// Execute a action for each element of a collection, waiting to throw until all actions have finished.
        /// </summary>
        /// <typeparam name="TChannelType">The specific type of the IChannel.</typeparam>
        /// <param name="channels">Collection of channels to iterate.</param>
        /// <param name="action">Action to execute for each channel.</param>
        /// <exception cref="NationalInstruments.InstrumentFramework.InstrumentFrameworkException">
        /// One or more actions threw an exception. The specific exception throw will be of the
        /// first with a type of <see cref="InstrumentFrameworkException"/>.
        /// </exception>
        public static void ForeachWithDeferredThrow<TChannelType>(
            this IEnumerable<TChannelType> channels,
            Action<TChannelType> action)
        {
            // Only InstrumentFrameworkException is deferred; any other exception type escapes at
            // once and stops the loop.
            InstrumentFrameworkException exception = null;
            foreach (var channel in channels)
            {
                try
                {
                    action(channel);
                }
                catch (InstrumentFrameworkException ex)
                {
                    // Store the first exception for throwing later
                    if (exception == null)
                    {
                        // Later framework exceptions are dropped; only the first one is rethrown
                        // after every channel has been visited.
                        exception = ex;
                    }
                }
            }

            if (exception != null)
            {
                // Rethrowing with throw ex resets the stack trace to this line.
                throw exception;
            }
        }

        /// <summary>
        /// Checks to see if any channels in the instrument memento are missing, and throws if so.
        /// <param name="instrumentMemento">Instrument Memento that contains the channels to validate.</param>
        /// </summary>
        /// <exception cref="NationalInstruments.InstrumentFramework.InstrumentFrameworkException">
        /// Any of the channels in the input/output memento are missing.
        /// </exception>
        public static void ThrowIfAnyChannelsAreMissing(IInstrumentMemento instrumentMemento)
        {
            // Throw if any of the channels are missing, as this is an error condition
            foreach (var channel in instrumentMemento.Channels)
            {
                // Stops at the first missing channel, so the message names only that channel's
                // source.
                if (channel.DevicePresence == DevicePresence.Missing)
                {
                    throw new InstrumentFrameworkException(
                        string.Format(
                            Strings.ChannelNotFoundFormat,
                            channel.Source.CurrentValue));
                }
            }
        }

        /// <summary>
        /// Synchronize each element of a collection to the matching element in the other collection, based on ordering.
        /// </summary>
        /// <param name="fromAttributes">The attributes to synchronize from.</param>
        /// <param name="toAttributes">The attributes to synchronize to.</param>
        public static void SynchronizeAttributes(IEnumerable<IAttribute> fromAttributes, IEnumerable<IAttribute> toAttributes)
        {
            var fromAttributeList = fromAttributes.ToList();
            var toAttributeList = toAttributes.ToList();

            // The loop runs over the source count; if the target list is shorter, indexing throws
            // ArgumentOutOfRangeException, and extra target attributes are left untouched.
            for (int index = 0, count = fromAttributeList.Count; index < count; index++)
            {
                ((IAttributeInternal)toAttributeList[index]).UpdateFromAttribute(fromAttributeList[index]);
            }
        }

        /// <summary>
        /// Gets the subset of given attributes that are changed.
        /// </summary>
        /// <param name="attributes">Attributes to choose from.</param>
        /// <returns>Changed subsets of the given attributes.</returns>
        public static IReadOnlyCollection<IAttribute> GetChangedAttributes(IEnumerable<IAttribute> attributes)
        {
            return attributes.Where(attribute => ((IAttributeInternal)attribute).Changed).ToList();
        }

        /// <summary>
        /// Pairs model and driver attributes by index, so both mementos must expose their
        /// synchronized attributes in the same order; the driver list must be at least as long as
        /// the model list.
        /// </summary>
        internal static IReadOnlyCollection<IAttribute> SynchronizeInstrumentMemento(
            IMemento modelMemento,
            IMemento driverMemento,
            SynchronizationOperation operation,
            bool updateSynchronizedAttributes)
        {
            // Turn off memento updates when attributes are synchronized because attributes will update the mementos
            // when CurrentValue is changed.
            ((BaseInstrumentMemento)modelMemento).UpdateSynchronizedAttributes = updateSynchronizedAttributes;
            ((BaseInstrumentMemento)driverMemento).UpdateSynchronizedAttributes = updateSynchronizedAttributes;
            // A set so an attribute reported more than once is returned only once.
            var changedSynchronizedAttributes = new HashSet<IAttribute>();

            var modelAttributes = modelMemento.SynchronizedAttributes.ToList();
            var driverAttributes = driverMemento.SynchronizedAttributes.ToList();

            for (int index = 0, count = modelAttributes.Count; index < count; index++)
            {
                var modelAttribute = (IAttributeInternal)modelAttributes[index];
                var driverAttribute = (IAttributeInternal)driverAttributes[index];
                // A null result means the pair needed no change and is left out of the returned
                // set.
                var changedSynchronizedAttribute = AttributeUtility.SynchronizeAttribute(modelAttribute, driverAttribute, operation);
                if (changedSynchronizedAttribute != null)
                {
                    changedSynchronizedAttributes.Add(changedSynchronizedAttribute);
                }
            }

            // The update flags set above are not restored here; the caller owns putting them back.
            return changedSynchronizedAttributes;
        }

        private static bool NextHideGraph(IInstrumentMemento memento)
        {
            switch (memento.DisplaySettings.ShouldHideGraph.CurrentValue)
            {
                case HideGraphOptions.Auto:
                    // Auto hides the graph only when there are more channels than preferred; for
                    // example 5 channels with a preferred count of 4 hides it, while 4 shows it.
                    return memento.Channels.Count() > memento.PreferredNumberOfChannels;

                case HideGraphOptions.Hide:
                    return true;

                case HideGraphOptions.Show:
                    return false;

                default:
                    // A new HideGraphOptions value must get a case here or UpdateHideGraph will
                    // throw.
                    throw new NotImplementedException();
            }
        }
    }
}
