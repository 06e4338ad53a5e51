/*
 * Listens for deep links while this component is alive and turns each new link into a session
 * switch. A link equal to the last URL CommandLineArgHandler parsed is ignored; otherwise, on the
 * main thread, the URL is parsed into settings, the current session is awaited to exit, and
 * JoinDataHelpers acts on the join data that was parsed.
 */
using Velletra.Base.Core;
using UnityEngine;
using System;
using Velletra.EngineConnector;
using ImaginationOverflow.UniversalDeepLinking;

public class DeepLinkHandler : MonoBehaviour
{
    private void Start()
    {
        try
        {
            DeepLinkManager.Instance.LinkActivated += InstanceOnLinkActivated;
        }
        catch (Exception e)
        {
            DebugOutput.Log($"Failed to set up DeepLinkManager: '{e}'");
        }
    }

    private void InstanceOnLinkActivated(LinkActivation s)
    {
        // Skips a link identical to the last parsed URL, so the same link is not acted on twice.
        if (s.Uri == CommandLineArgHandler.LastParsedUrl) return;

        Singletons.Scheduler().ExecInMainThreadTask(async () =>
        {
            try
            {
                CommandLineArgHandler.ParseWorkspacesUrl(s.Uri);
                await Singletons.SessionSelectionController().ExitSession();
            
                Debug.Log($"DEEP LINK {s.Uri}");
                JoinDataHelpers.HandleJoinCommandLineData();
            }
            catch (Exception e)
            {
                DebugOutput.Log($"Failed to execute received deep-link '{s.Uri}': ({e})");
            }
        }, "InstanceOnLinkActivated");
    }

    private void OnDestroy()
    {
        try
        {
            DeepLinkManager.Instance.LinkActivated -= InstanceOnLinkActivated;
        }
        catch (Exception e)
        {
            DebugOutput.Log($"Failed to set up DeepLinkManager: '{e}'");
        }
    }
}
