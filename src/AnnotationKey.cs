namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a common set of annotations used by the platform.
    /// </summary>
    public enum AnnotationKey
    {
        /// <summary>
        /// Identifies that an instrument attribute or resource does not have any annotations.
        /// </summary>
        None = 0,

        /// <summary>
        /// Used as annotation key to identify attributes or resources as metadata (e.g. device configuration, calibration, etc.).
        /// </summary>
        Header,

        /// <summary>
        /// Used as annotation key to identify attributes or resources as meta data configuration (e.g. for device configuration).
        /// </summary>
        Configuration,

        /// <summary>
        /// Used as annotation key to identify attributes or resources as description (e.g. for channels).
        /// </summary>
        Description,

        /// <summary>
        /// Used as annotation key to identify attributes or resources as device identifiers (e.g. device name or resources).
        /// </summary>
        InstrumentIdentifier,

        /// <summary>
        /// Used as annotation key for attributes or resources that are associated with a group name. The intention if to have these attributes treated as metadata but logged with each row.
        /// The group name is the value of the attribute or resource. This is used on the acquired data channels to indicate that any attribute or resource with this annotation should be logged with each row.
        ///
        /// This is jointly used with <see cref="GroupIdentifierForMetadataHeader" />.
        /// </summary>
        GroupIdentifierForData,

        /// <summary>
        /// Used as annotation key for attributes or resources that are associated with a group name. The intention if to have these attributes treated as metadata on the ACQUIRED DATA CHANNEL.
        /// The group name is the value of the attribute or resource. This is used on other attributes or resources to indicate they should be logged as per the rules of <see cref="GroupIdentifierForData" />
        /// </summary>
        GroupIdentifierForMetadataHeader
    }
}
