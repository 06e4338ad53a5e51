namespace Velletra.Comm.Prop
{
    /// <summary>
    /// Assignment ids and priorities. A property shows the value of its highest-priority assignment;
    /// the default given when the property is defined always has the lowest priority.
    /// </summary>
    public static class WellKnownAssignmentIds
    {
        /// <summary>The value a property was defined with (never stored in the journal).</summary>
        public const string Default = "default";
        public const int DefaultPriority = int.MinValue;

        /// <summary>A value the content itself sets up when it loads (for instance a playback generator).</summary>
        public const string ContentAssigned = "content";
        public const int ContentAssignedPriority = -100;

        /// <summary>A value a user gave when creating the object (name, initial transform...).</summary>
        public const string UserInitialized = "userinit";
        public const int UserInitializedPriority = -50;

        /// <summary>A value a user set in the property editor.</summary>
        public const string User = "user";
        public const int UserPriority = 0;

        /// <summary>The prefix of assignments that only exist on this client.</summary>
        public const string LocalPrefix = "local:";

        /// <summary>
        /// True when an assignment belongs to the object's shared state and must travel with a copy or
        /// an export: everything except the definition default and client-local assignments.
        /// </summary>
        public static bool IsExportable(string assignmentId)
        {
            return !string.IsNullOrEmpty(assignmentId) && assignmentId != Default && !assignmentId.StartsWith(LocalPrefix);
        }
    }
}
