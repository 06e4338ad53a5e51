using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

/// <summary>
/// Logic for display space related stuff, type for context
/// </summary>
public class DisplaySpaceDataContainer : DataContainer { }
