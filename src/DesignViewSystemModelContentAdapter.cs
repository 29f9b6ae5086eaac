using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class creates an adapter between views in the design mode and a model. It does so by 
	/// wrapping models in the system with an adapter that can be easily queried to provide device information,
	/// and observing the system model for events such as hardware changes, renames, etc. It acts as a
	/// conduit for this information to the view.
	/// </summary>
	public class DesignViewSystemModelContentAdapter : NationalInstruments.SourceModel.IModelObserver, IDeviceInformationProducer
	{
		/// <summary>
		/// The envoy is read on every query rather than cached, so tree and hardware lookups always
		/// reflect its current state.
		/// </summary>
		private readonly IEnvoy envoy;
		private readonly INameValidator nameValidator;
		private readonly Element systemDiagramDefinition;
		/// <summary>
		/// Keys of this map are the registered hardware set; DesignHardwareOnTarget is derived from
		/// them, so registering and unregistering must keep both maps in step.
		/// </summary>
		private readonly IDictionary<ISystemModelContent, bool> designHardwareMatchedStatus = new Dictionary<ISystemModelContent, bool>();
		/// <summary>
		/// Holds the last presence sent to the consumer, so a match change can report the old
		/// presence as removed before reporting the new one as added.
		/// </summary>
		private readonly IDictionary<ISystemModelContent, DevicePresence> designHardwarePresenceStatus = new Dictionary<ISystemModelContent, DevicePresence>();
		/// <summary>
		/// Only hardware whose alias passed validation and is unique among this list is ever
		/// reported to the consumer.
		/// </summary>
		private readonly IList<ISystemModelContent> validatedDesignHardwareOnTarget = new List<ISystemModelContent>();
		private readonly ISystemModelContentOperations systemModelContentOperations = new SystemModelContentOperations();

		/// <summary>
		/// Initializes a new instance of the <see cref="DesignViewSystemModelContentAdapter"/> class.
		/// </summary>
		/// <param name="envoy">A NationalInstruments.SourceModel.Envoys.Envoy envoy object.</param>
		/// <param name="nameValidator">A INameValidator object used to validate the name of a hardware.</param>
		/// <param name="systemModelContentOperations">A ISystemModelContentOperations object used to wrap system model content classes.</param>
		public DesignViewSystemModelContentAdapter(IEnvoy envoy, INameValidator nameValidator, ISystemModelContentOperations systemModelContentOperations = null)
		{
			this.envoy = envoy;
			this.nameValidator = nameValidator;
			// A null operations argument falls back to the default wrapper, so callers that only
			// pass envoy and validator still get working operations.
			this.systemModelContentOperations = systemModelContentOperations ?? new SystemModelContentOperations();

			// Find Root Node from Envoy
			RegisterAsTreeModelObserver(this.envoy.DesignHardwareRootTree);

			// Find Target of Root node Envoy.
			// CR 442690 We need to make a List from the hardware content and only loop to register observers over the List instance. There is a measurable regression if we don't do this in CEP.
			var allDesignHardwareOnTarget = this.envoy.DesignHardwareOnTarget.ToList();

			// Find Hardware on Target
			RegisterDesignHardwareOnTarget(allDesignHardwareOnTarget);

			// Validate Device Names And Provide Device Information to Consumer
			var validDesignHardwareOnTarget = this.SelectHardwareWithValidAlias(allDesignHardwareOnTarget);
			// No consumer is notified here; hardware validated during construction is only
			// reported through DeviceCreationInformations.
			this.validatedDesignHardwareOnTarget.AddRange(validDesignHardwareOnTarget);

			// Handle Match State change
			systemDiagramDefinition = this.envoy.ProjectSystemDiagramDefinition;
			// The diagram definition is observed so that "HardwareMatchesChanged" can refresh
			// matched and presence state for all registered hardware.
			systemDiagramDefinition.AddObserver(this);
		}

		/// <summary>
		/// Gets or sets the consumer of the device information.
		/// </summary>
		public IDeviceInformationConsumer Consumer
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the creation information of all validated design hardware.
		/// </summary>
		public IList<IDeviceCreationInformation> DeviceCreationInformations
		{
			get
			{
				// Presence is recomputed now rather than taken from the cached map, so it can
				// differ from what was last sent to the consumer.
				var devicePresence = this.validatedDesignHardwareOnTarget.Select(content => this.systemModelContentOperations.GetDevicePresence(content, DeviceConnectionMode.Design));
				return DeviceInformationProducerUtilities.GetDeviceCreationInformations(
					this.validatedDesignHardwareOnTarget,
					DeviceConnectionMode.Design,
					devicePresence).ToList();
			}
		}

		/// <summary>
		/// Gets all registered design hardware on the target.
		/// </summary>
		private IList<ISystemModelContent> DesignHardwareOnTarget
		{
			get
			{
				// Returns a copy, so callers may enumerate it while the maps are being changed.
				return this.designHardwareMatchedStatus.Keys.ToList();
			}
		}

		/// <summary>
		/// This event is raised when there are models added/removed from the tree.
		/// We update the observers accordingly and also the set of design hardware.
		/// </summary>
		/// <param name="owner">The owning model element.</param>
		/// <param name="newComponent">The component that was added.</param>
		/// <param name="insertedAtIndex">The inserted index.</param>
		/// <param name="transactionItem">The transactionItem if available.</param>
		public void ComponentAdded(
			NationalInstruments.SourceModel.Element owner,
			NationalInstruments.SourceModel.Element newComponent,
			int insertedAtIndex,
			NationalInstruments.SourceModel.TransactionItem transactionItem)
		{
			var allDesignHardwareOnTarget = this.envoy.DesignHardwareOnTarget.ToList();
			// Any tree addition triggers a full rescan; only hardware not yet registered is
			// treated as new, so repeated events do not double register.
			var newlyAddedHardware = allDesignHardwareOnTarget.Except(DesignHardwareOnTarget).ToList();
			if (newlyAddedHardware.Any())
			{
				RegisterDesignHardwareOnTarget(newlyAddedHardware);
				var validNewlyAddedHardware = this.SelectHardwareWithValidAlias(newlyAddedHardware);
				this.AddValidatedHardware(validNewlyAddedHardware);
			}
		}

		/// <summary>
		/// This event is raised when as model element is removed from the tree.
		/// We update the observers accordingly and also the set of design hardware.
		/// </summary>
		/// <param name="owner">The owning model element.</param>
		/// <param name="oldComponent">The component that was removed</param>
		/// <param name="transactionItem">The transactionItem if available.</param>
		public void ComponentRemoved(
			NationalInstruments.SourceModel.Element owner,
			NationalInstruments.SourceModel.Element oldComponent,
			NationalInstruments.SourceModel.TransactionItem transactionItem)
		{
			var allDesignHardwareOnTarget = envoy.DesignHardwareOnTarget.ToList();
			// Hardware still registered here but no longer reported by the envoy is taken as
			// removed.
			var allUnregisteredDesignHardwareOnTarget = DesignHardwareOnTarget.Except(allDesignHardwareOnTarget).ToList();
			if (allUnregisteredDesignHardwareOnTarget.Any())
			{
				UnregisterDesignHardwareOnTarget(allUnregisteredDesignHardwareOnTarget);

				var allAddedHardwareWhichWasValidBeforeRemoval = allUnregisteredDesignHardwareOnTarget
						.Intersect(this.validatedDesignHardwareOnTarget).ToList();
				// Only hardware that had been reported as valid gets a removal notice; invalid
				// hardware was never announced.
				this.RemoveValidatedHardware(allAddedHardwareWhichWasValidBeforeRemoval);

				// After removing a hardware, it's possible that the validation state of another hardware changed.
				// So updating the validation state and propagate the changes if any.
				var existingDesignHardware = DesignHardwareOnTarget.Except(validatedDesignHardwareOnTarget).ToList();
				var validNewlyAddedHardware = this.SelectHardwareWithValidAlias(existingDesignHardware);
				if (validNewlyAddedHardware.Any())
				{
					this.AddValidatedHardware(validNewlyAddedHardware);
				}
			}
		}

		/// <summary>
		/// Detaches the observer from the observable <see cref="NationalInstruments.SourceModel.Element"/>.
		/// </summary>
		/// <param name="modelElement">The model element being detached.</param>
		/// <returns>True if the observer should indeed be detached,false otherwise. </returns>
		public bool ModelDetached(NationalInstruments.SourceModel.Element modelElement)
		{
			// Always agrees to detach; no state is cleaned up here.
			return true;
		}

		/// <summary>
		/// This callback is invoked when one of the observed model elements has changed.
		/// </summary>
		/// <param name="modelElement">The model element that has changed.</param>
		/// <param name="propertyName">The property name.</param>
		/// <param name="transactionItem">The transaction item.</param>
		public void ModelPropertyChanged(NationalInstruments.SourceModel.Element modelElement, string propertyName, NationalInstruments.SourceModel.TransactionItem transactionItem)
		{
			// Diagram events are handled first and always return, so they never reach the alias
			// cast below.
			if (ReferenceEquals(modelElement, this.systemDiagramDefinition))
			{
				if (propertyName == "HardwareMatchesChanged")
				{
					// Iterates a copy of the registered keys, so the update may write to the
					// status maps without invalidating the enumeration.
					this.DesignHardwareOnTarget.ForEach(this.UpdateHardwareMatchedAndPresenceStatus);
				}
				return;
			}

			// Only alias changes matter past this point; other property changes on hardware are
			// ignored.
			if (propertyName != NationalInstruments.SystemManagement.DiscoverySymbols.HardwareAlias.Name)
			{
				return;
			}

			// The casts assume only registered hardware and the tree send alias changes with a
			// dynamic property transaction item; any other type throws InvalidCastException.
			var hardwareContent = (ISystemModelContent)modelElement;
			var dynamicPropertyTransactionItem = (DynamicPropertyTransactionItem)transactionItem;
			var newAlias = (string)dynamicPropertyTransactionItem.SymbolValueUpdate.NewValue;
			var oldAlias = (string)dynamicPropertyTransactionItem.SymbolValueUpdate.OldValue;


			var currentAlias = this.systemModelContentOperations.GetUserAlias(hardwareContent);
			// A null new alias throws NullReferenceException here rather than the mismatch
			// exception.
			if (!newAlias.Equals(currentAlias))
			{
				throw new InstrumentFrameworkException(
					"The new alias provided in the transaction item should match the current name of the hardware content. " +
					$"Expected Name: {newAlias} Actual Name: {hardwareContent.AliasName}");
			}

			this.ProcessHardwareRenameBasedOnAliasValidity(hardwareContent, oldAlias, newAlias);
		}

		/// <summary>
		/// Stops observing the design hardware tree and the validated hardware content.
		/// </summary>
		public void FinalizeDeviceInformationProducer()
		{
			UnregisterAsTreeModelObserver(this.envoy.DesignHardwareRootTree);
			this.systemDiagramDefinition.RemoveObserver(this);
			// All registered hardware has its observer removed, and its entries are dropped from
			// the status maps.
			UnregisterDesignHardwareOnTarget(this.DesignHardwareOnTarget);
		}

		/// <summary>
		/// Observes the tree for addition/removal of elements.
		/// </summary>
		/// <param name="tree">The tree to be observed</param>
		private void RegisterAsTreeModelObserver(ITree tree)
		{
			((Element)tree).AddObserver(this);
		}

		/// <summary>
		/// Puts hardware in the system model into a map of matched status. We use this to ascertain the correct device presence.
		/// In this method we consider all the hardware content, thus we name it with a suffix 'AllDesignHardwareOnTarget'.
		/// </summary>
		/// <param name="hardwareContent">The hardware content can be devices or chassis. </param>
		private void RegisterDesignHardwareOnTarget(IEnumerable<ISystemModelContent> hardwareContent)
		{
			foreach (var deviceOrChassis in hardwareContent)
			{
				// The indexer overwrites, so registering the same content twice only refreshes its
				// state without a duplicate key error.
				this.designHardwareMatchedStatus[deviceOrChassis] = this.systemModelContentOperations.IsMatchedToLive(deviceOrChassis);
				this.designHardwarePresenceStatus[deviceOrChassis] =
					this.systemModelContentOperations.GetDevicePresence(deviceOrChassis, DeviceConnectionMode.Design);
				((Element)deviceOrChassis).AddObserver(this);
			}
		}

		/// <summary>
		/// Takes the hardware out of the map and unregisters observing states changes on it.
		/// </summary>
		/// <param name="hardwareContent">The hardware content can be devices or chassis.</param>
		private void UnregisterDesignHardwareOnTarget(IEnumerable<ISystemModelContent> hardwareContent)
		{
			foreach (var deviceOrChassis in hardwareContent)
			{
				this.designHardwareMatchedStatus.Remove(deviceOrChassis);
				this.designHardwarePresenceStatus.Remove(deviceOrChassis);
				((Element)deviceOrChassis).RemoveObserver(this);
			}
		}

		/// <summary>
		/// Means to explicitly tell the envoy to stop observing all relevant content on the tree.
		/// </summary>
		/// <param name="tree">The tree to be un-observed</param>
		private void UnregisterAsTreeModelObserver(ITree tree)
		{
			((Element)tree).RemoveObserver(this);
		}

		/// <summary>
		/// Adds the provided valid hardware to the set of validated hardware content, provides
		/// corresponding device creation information to the consumer.
		/// </summary>
		/// <param name="validatedHardwareAdded">The validated hardware to add.</param>
		private void AddValidatedHardware(IEnumerable<ISystemModelContent> validatedHardwareAdded)
		{
			// Added before notifying, so the list is already current if the consumer queries back
			// during OnDevicesAdded.
			this.validatedDesignHardwareOnTarget.AddRange(validatedHardwareAdded);

			// Notification is skipped on an empty set or with no consumer, but the validated list
			// is still updated.
			if ((this.Consumer != null) && validatedHardwareAdded.Any())
			{
				var devicePresence = validatedHardwareAdded.Select(content => this.systemModelContentOperations.GetDevicePresence(content, DeviceConnectionMode.Design));
				var deviceCreationInfo = DeviceInformationProducerUtilities.GetDeviceCreationInformations(
					validatedHardwareAdded,
					DeviceConnectionMode.Design,
					devicePresence).ToList();
				this.Consumer.OnDevicesAdded(deviceCreationInfo);
			}
		}

		/// <summary>
		/// Removes the provided hardware from the set of validated hardware content and provides
		/// corresponding device removal information to the consumer.
		/// </summary>
		/// <param name="validatedHardwareRemoved">The validated hardware to remove.</param>
		private void RemoveValidatedHardware(IList<ISystemModelContent> validatedHardwareRemoved)
		{
			// Presence is recomputed after removal, which can differ from the presence that was
			// reported when the device was added.
			validatedHardwareRemoved.ForEach(content => this.validatedDesignHardwareOnTarget.Remove(content));

			if ((this.Consumer != null) && validatedHardwareRemoved.Any())
			{
				var devicePresence = validatedHardwareRemoved.Select(content => this.systemModelContentOperations.GetDevicePresence(content, DeviceConnectionMode.Design));
				var deviceCreationInfo = DeviceInformationProducerUtilities.GetDeviceCreationInformations(
					validatedHardwareRemoved,
					DeviceConnectionMode.Design,
					devicePresence).ToList();
				this.Consumer.OnDevicesRemoved(deviceCreationInfo);
			}
		}

		/// <summary>
		/// This callback is invoked when the system diagram
		/// definition's model state has changed.
		/// We first check if the status of the hardware changed, based on which, we provide the newly match
		/// information to the consumer.
		/// </summary>
		/// <param name="hardwareContent">The hardware content to get information from.</param>
		private void UpdateHardwareMatchedAndPresenceStatus(ISystemModelContent hardwareContent)
		{
			// Both maps must already hold this content; unregistered hardware throws
			// KeyNotFoundException.
			var oldMatchedStateInSystemModel = this.designHardwareMatchedStatus[hardwareContent];
			var oldDevicePresence = this.designHardwarePresenceStatus[hardwareContent];

			var matchedStateInSystemModel = this.systemModelContentOperations.IsMatchedToLive(hardwareContent);
			var devicePresenceInSystemModel = this.systemModelContentOperations.GetDevicePresence(hardwareContent, DeviceConnectionMode.Design);

			this.designHardwareMatchedStatus[hardwareContent] = matchedStateInSystemModel;
			this.designHardwarePresenceStatus[hardwareContent] = devicePresenceInSystemModel;

			// Cached state is updated even with no consumer, so a consumer set later compares
			// against current values.
			if (this.Consumer == null)
			{
				return;
			}

			// A change is sent as remove then add, so the consumer can replace the old entry with
			// one carrying the new presence.
			if (oldMatchedStateInSystemModel != matchedStateInSystemModel || oldDevicePresence != devicePresenceInSystemModel)
			{
				IDeviceCreationInformation oldDeviceCreationInfo;
				if (hardwareContent.TryGetDeviceCreationInformation(DeviceConnectionMode.Design, oldDevicePresence, out oldDeviceCreationInfo))
				{
					this.Consumer.OnDevicesRemoved(new[] { oldDeviceCreationInfo });
				}

				IDeviceCreationInformation newDeviceCreationInfo;
				if (hardwareContent.TryGetDeviceCreationInformation(DeviceConnectionMode.Design, devicePresenceInSystemModel, out newDeviceCreationInfo))
				{
					this.Consumer.OnDevicesAdded(new[] { newDeviceCreationInfo });
				}
			}
		}

		/// <summary>
		/// This is used to update validation state and raise events for the hardwares that are currently valid after renaming.
		/// </summary>
		/// <param name="hardwareContent">The hardware that's been renamed.</param>
		/// <param name="oldAlias">The previous alias of the hardware.</param>
		private void UpdateRenamedValidatedHardware(ISystemModelContent hardwareContent, string oldAlias)
		{
			// Validation of an existing validated hardware has changed, lets provide information to the consumers
			if (this.Consumer != null)
			{
				var hardwareRenamedInformation = new[] { new HardwareRenamedInformation(hardwareContent, oldAlias) };
				// Uses cached presence, consistent with what was last reported for this device.
				var devicePresence = new[] { this.designHardwarePresenceStatus[hardwareContent] };
				var renameInformation = DeviceInformationProducerUtilities.GetDeviceRenameInformations(
						hardwareRenamedInformation,
						DeviceConnectionMode.Design,
						devicePresence).ToList();
				this.Consumer.OnDevicesRenamed(renameInformation);
			}
		}

		/// <summary>
		/// This function processes the hardware rename notification and determines if it requires addition/removal from valid set
		/// before/after the rename and performs those operations accordingly.
		/// </summary>
		/// <param name="renamedHardware">The model element that has been renamed.</param>
		/// <param name="oldAlias">The old alias of the hardware.</param>
		/// <param name="newAlias">The new alias of the hardware.</param>
		private void ProcessHardwareRenameBasedOnAliasValidity(ISystemModelContent renamedHardware, string oldAlias, string newAlias)
		{
			// The renamed device is validated again together with all currently invalid devices,
			// since its old alias may now free a name for one of them.
			var hardwareAlreadyValid = this.validatedDesignHardwareOnTarget.Contains(renamedHardware);
			// Append puts the renamed device last, so in an alias clash an earlier invalid device
			// gets the name first and the renamed one is rejected.
			var otherHardware = this.DesignHardwareOnTarget.Except(this.validatedDesignHardwareOnTarget).Append(renamedHardware).ToList();
			var hardwareWhichMayBeValid = this.SelectHardwareWithValidAlias(otherHardware);
			var isValidAfterRename = hardwareWhichMayBeValid.Contains(renamedHardware);

			// Currently valid that'll remain valid even after rename
			if (hardwareAlreadyValid && isValidAfterRename)
			{
				this.UpdateRenamedValidatedHardware(renamedHardware, oldAlias);
				// Taken out of the add set, since a valid device staying valid is reported as a
				// rename, not as a new device.
				hardwareWhichMayBeValid.Remove(renamedHardware);
			}
			// Valid before and invalid after rename
			else if (hardwareAlreadyValid)
			{
				// Its old alias is now free; any invalid device that shares it is picked up
				// through hardwareWhichMayBeValid below.
				this.RemoveValidatedHardware(new[] { renamedHardware });
			}

			// Valid after rename
			if (hardwareWhichMayBeValid.Any())
			{
				this.AddValidatedHardware(hardwareWhichMayBeValid);
			}
		}

		/// <summary>
		/// This function removes any content whose alias is not valid from the given list and
		/// returns a list of content whose alias is valid.
		/// </summary>
		/// <param name="hardwareToValidate">The hardware to check alias validity for</param>
		/// <returns>The list of hardware with valid alias</returns>
		private IList<ISystemModelContent> SelectHardwareWithValidAlias(IList<ISystemModelContent> hardwareToValidate)
		{
			var hardwareWithValidAlias = new List<ISystemModelContent>();
			// Aliases of validated hardware outside the checked set are the names that are already
			// taken; devices being checked do not block themselves.
			var existingAliases = this.validatedDesignHardwareOnTarget.Except(hardwareToValidate)
				.Select(content => this.systemModelContentOperations.GetUserAlias(content)).ToHashSet();

			foreach (var deviceOrChassis in hardwareToValidate)
			{
				var deviceOrChassisUserAlias = this.systemModelContentOperations.GetUserAlias(deviceOrChassis);
				if (this.nameValidator.ValidateName(deviceOrChassisUserAlias, NameValidationType.Device) == NameValidationResult.Success)
				{
					// HashSet.Add returns false for a taken alias, so the first device in list
					// order keeps a duplicate name and later ones are rejected.
					if (existingAliases.Add(deviceOrChassisUserAlias))
					{
						hardwareWithValidAlias.Add(deviceOrChassis);
					}
				}
			}

			return hardwareWithValidAlias;
		}
	}
}
