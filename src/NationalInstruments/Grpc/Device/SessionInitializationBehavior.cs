namespace NationalInstruments.Grpc.Device
{
    using Google.Protobuf.Reflection;

    /// <summary>The ni.grpc.device.v1.SessionInitializationBehavior enumeration.</summary>
    public enum SessionInitializationBehavior
    {
        
        /// <summary>Session initialization behavior is unspecified</summary>
        /// <remarks>Never pass UNSPECIFIED to g RPCs. It is only used as a default value.</remarks>
        [OriginalName("SESSION_INITIALIZATION_BEHAVIOR_UNSPECIFIED")]
        Unspecified = 0,

        /// <summary>Session initializes its own new sessions to the server</summary>
        [OriginalName("SESSION_INITIALIZATION_BEHAVIOR_INITIALIZE_NEW")]
        InitializeNew = 1,

        /// <summary>Session attaches to existing sessions to the server</summary>
        [OriginalName("SESSION_INITIALIZATION_BEHAVIOR_ATTACH_TO_EXISTING")]
        AttachToExisting = 2,
    }

}
