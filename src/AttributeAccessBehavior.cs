namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Specifies the way the attribute is accessed.
	/// </summary>
	public sealed class AttributeAccessBehavior
	{
		/// <summary>
		/// Maps the session's current modifier flags to one access level; each shared instance
		/// below holds one fixed mapping.
		/// </summary>
		private delegate AttributeAccess GetAccessModeDelegate(AttributeAccessModifier accessModifierFlags);

		/// <summary>
		/// Set once in the private constructor, so the nine static instances are the only behaviors
		/// that can exist.
		/// </summary>
		private readonly GetAccessModeDelegate _getAccessMode;

		/// <summary>
		/// Private so callers can only pick one of the static behaviors; a new rule needs a new
		/// static field here.
		/// </summary>
		private AttributeAccessBehavior(GetAccessModeDelegate getAccessMode)
		{
			_getAccessMode = getAccessMode;
		}

		/// <summary>
		/// Attributes with this behavior are always read only.
		/// </summary>
		public static AttributeAccessBehavior AlwaysReadOnly => _alwaysReadOnlyBehavior;

		/// <summary>
		/// Attributes with this behavior are always read and write.
		/// </summary>
		public static AttributeAccessBehavior AlwaysReadWrite => _alwaysReadWriteBehavior;

		/// <summary>
		/// Attributes with this behavior are always write only.
		/// </summary>
		public static AttributeAccessBehavior AlwaysWriteOnly => _alwaysWriteOnlyBehavior;

		/// <summary>
		/// Attributes with this behavior are read only in controller mode and read and write in monitor mode.
		/// </summary>
		public static AttributeAccessBehavior ControllerModeReadOnly => _controllerModeReadOnlyBehavior;

		/// <summary>
		/// Attributes with this behavior are read only in monitor mode and read and write in controller mode.
		/// </summary>
		public static AttributeAccessBehavior MonitorModeReadOnly => _monitorModeReadOnlyBehavior;

		/// <summary>
		/// Attributes with this behavior are read and write in standalone mode and read only in all other modes.
		/// </summary>
		public static AttributeAccessBehavior StandaloneModeReadWrite => _standaloneModeReadWriteBehavior;

		/// <summary>
		/// Attributes with this behavior are read only in monitor mode, and when the session is inactive  or in controller mode with InactiveInControllerMode modifier else read and write
		/// </summary>
		public static AttributeAccessBehavior MonitorModeOrInactiveInControllerModeReadOnly => _monitorModeOrInactiveInControllerModeReadOnlyBehavior;

		/// <summary>
		/// Attributes with this behavior are read only when the session is inactive, and read and write when the sessions is active.
		/// </summary>
		public static AttributeAccessBehavior InactiveSessionReadOnly => _inactiveSessionReadOnlyBehavior;

		/// <summary>
		/// Attributes with this behavior are read only when the session is inactive or in controller mode with InactiveInControllerMode modifier else read and write
		/// </summary>
		public static AttributeAccessBehavior InactiveInControllerModeReadOnly => _inactiveInControllerModeReadOnlyBehavior;

		/// <summary>
		/// Evaluated on every call, so the access follows the flags passed in at that moment rather
		/// than being cached per attribute.
		/// </summary>
		internal AttributeAccess GetAccessMode(AttributeAccessModifier accessModifierFlags) => _getAccessMode(accessModifierFlags);

		/// <summary>
		/// HasFlag on a single-bit flag is true whenever that bit is set, whatever other modifier
		/// bits come with it.
		/// </summary>
		private static bool HasMonitorModeFlag(AttributeAccessModifier flags) => flags.HasFlag(AttributeAccessModifier.MonitorMode);

		private static bool HasStandaloneModeFlag(AttributeAccessModifier flags) => flags.HasFlag(AttributeAccessModifier.StandaloneMode);

		private static bool HasInactiveInControllerModeFlag(AttributeAccessModifier flags) => flags.HasFlag(AttributeAccessModifier.InactiveInControllerMode);

		private static bool HasInactiveSessionFlag(AttributeAccessModifier flags) => flags.HasFlag(AttributeAccessModifier.InactiveSession);

		/// <summary>
		/// Ignores the flags entirely, so no session mode can make this attribute writable.
		/// </summary>
		private static readonly AttributeAccessBehavior _alwaysReadOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => AttributeAccess.ReadOnly);

		private static readonly AttributeAccessBehavior _alwaysReadWriteBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => AttributeAccess.ReadWrite);

		private static readonly AttributeAccessBehavior _alwaysWriteOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => AttributeAccess.WriteOnly);

		/// <summary>
		/// Only the MonitorMode bit matters; standalone, inactive and controller combinations
		/// without that bit all give ReadWrite.
		/// </summary>
		private static readonly AttributeAccessBehavior _monitorModeReadOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => HasMonitorModeFlag(accessModifiers) ? AttributeAccess.ReadOnly : AttributeAccess.ReadWrite);

		/// <summary>
		/// Exact inverse of the monitor rule: any flag set without MonitorMode, including
		/// StandaloneMode alone or no flags at all, gives ReadOnly.
		/// </summary>
		private static readonly AttributeAccessBehavior _controllerModeReadOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => HasMonitorModeFlag(accessModifiers) ? AttributeAccess.ReadWrite : AttributeAccess.ReadOnly);

		/// <summary>
		/// With no flags set this yields ReadOnly; only an explicit StandaloneMode bit opens the
		/// attribute for writing.
		/// </summary>
		private static readonly AttributeAccessBehavior _standaloneModeReadWriteBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => HasStandaloneModeFlag(accessModifiers) ? AttributeAccess.ReadWrite : AttributeAccess.ReadOnly);

		/// <summary>
		/// The || binds before ?:, so the test is (InactiveInControllerMode or MonitorMode). For
		/// example, MonitorMode alone gives ReadOnly, and no flags gives ReadWrite.
		/// </summary>
		private static readonly AttributeAccessBehavior _monitorModeOrInactiveInControllerModeReadOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => HasInactiveInControllerModeFlag(accessModifiers) ||
				HasMonitorModeFlag(accessModifiers) ? AttributeAccess.ReadOnly : AttributeAccess.ReadWrite);

		/// <summary>
		/// Reads only the InactiveSession bit; InactiveInControllerMode does not count here, so an
		/// inactive controller session without InactiveSession stays ReadWrite.
		/// </summary>
		private static readonly AttributeAccessBehavior _inactiveSessionReadOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => HasInactiveSessionFlag(accessModifiers) ? AttributeAccess.ReadOnly : AttributeAccess.ReadWrite);

		/// <summary>
		/// Reads only the InactiveInControllerMode bit; a plain InactiveSession flag leaves this
		/// attribute ReadWrite.
		/// </summary>
		private static readonly AttributeAccessBehavior _inactiveInControllerModeReadOnlyBehavior = new AttributeAccessBehavior(
			(AttributeAccessModifier accessModifiers) => HasInactiveInControllerModeFlag(accessModifiers) ? AttributeAccess.ReadOnly : AttributeAccess.ReadWrite);
	}
}
