using System;
using System.Collections.Generic;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

/// <summary>
/// A recording of the local user's presence: the appearance it was made with and every presence
/// update in order, each with the time it was taken. CoPresenceSender records it and
/// CoPresenceDebugDisplayer plays it back.
/// </summary>
public class CoPresenceRecord
{
    /// <summary>One recorded presence update.</summary>
    public class Entry
    {
        public DateTime timeStamp;
        public CoPresence data;
    }

    public UserProfileInfo AppearanceInfo;
    public List<Entry> Entries = new List<Entry>();

    /// <summary>Adds the presence as the latest entry, stamped with the current time.</summary>
    public void AppendEntry(CoPresenceLive coPresence)
    {
        Entries.Add(new Entry { timeStamp = DateTime.UtcNow, data = coPresence.ToPb() });
    }
}
