/*
 * Holds the client's session state as settings: connection and login phase, which login methods
 * are allowed, and the results of the version check.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm;

public class SessionStateData
{
    public enum State
    {
        Connecting,
        LoggedOut,
        LoggingIn,
        LoggedIn,
        InRoom,
        Invalid,
    }
    public ISetting<State> SessionState = new Setting<State>(State.Connecting);
    /// <summary>
    /// Read from SessionState on each access rather than stored, so it always matches the current
    /// state.
    /// </summary>
    public bool InRoom => SessionState.Value == State.InRoom;
    public ISetting<bool> Connected = new Setting<bool>(false);
    public ISetting<bool> EmailLoginAllowed = new Setting<bool>(false);
    /// <summary>
    /// A plain field, not a setting, so it stays null until assigned.
    /// </summary>
    public string ForcedForcedUpdateVersion;
    public ISetting<bool> OktaLoginAllowed = new Setting<bool>(false);
    public NotifyList<string> AllowedLoginMethods = new NotifyList<string>();
    public ISetting<bool> VersionNumberFetched = new Setting<bool>(false);
    public ISetting<bool> InvalidVersionNumber = new Setting<bool>(false);
    /// <summary>
    /// Empty until the version has been fetched.
    /// </summary>
    public ISetting<string> MinimumVersionNumber = new Setting<string>("");
    public ISetting<string> LinkToCurrVersion = new Setting<string>("");
}
