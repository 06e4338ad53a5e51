using Velletra.EngineConnector;

/// <summary>
/// The product name and version the client reports, the same as AppInfo's.
/// </summary>
public static class EditorVisibleConstants
{
    public const string PRODUCT_IDENTIFIER = AppInfo.displayName;
    public const string VERSION = AppInfo.buildVersion;
}
