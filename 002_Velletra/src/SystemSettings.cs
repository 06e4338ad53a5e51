using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Diagnostic switches, turned on by command-line arguments: -verbose (verbose logging and
/// developer gestures), -tasklog (export the task log), -proplog (log room property changes).
/// </summary>
public static class SystemSettings
{
    public static bool EnableVerboseLogging { get; set; } = HasArgument("-verbose");
    public static bool EnableTaskLogExport { get; set; } = HasArgument("-tasklog");
    public static bool EnablePropertyLogExport { get; set; } = HasArgument("-proplog");

    /// <summary>
    /// Where the data path can be changed (the DataPath entry of velletra.cfg); null when the
    /// configuration file does not exist.
    /// </summary>
    public static string GetDataPathKey()
    {
        var config = Path.Combine(Application.streamingAssetsPath ?? string.Empty, "velletra.cfg");
        return File.Exists(config) ? config + " [Workspaces] DataPath" : null;
    }

    private static bool HasArgument(string name) =>
        Environment.GetCommandLineArgs().Any(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase));
}
