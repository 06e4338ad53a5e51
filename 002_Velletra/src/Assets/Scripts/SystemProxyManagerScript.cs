using System;
using Velletra.SystemProxy;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Owns the connection to the local system proxy (voice, video, screen capture and file picking
    /// go through it). Made on first use; it connects once, to the port given on the command line
    /// (or the environment, or the default), and <see cref="SystemProxyClient"/> stays null when no
    /// proxy answers.
    /// </summary>
    public class SystemProxyManagerScript : MonoBehaviour
    {
        /// <summary>How long the first connection attempt may take.</summary>
        public static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(2);

        private static SystemProxyManagerScript instance;

        public static SystemProxyManagerScript Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("System Proxy Manager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<SystemProxyManagerScript>();
                    instance.Connect();
                }
                return instance;
            }
        }

        /// <summary>The connected client, or null when no system proxy answered.</summary>
        public SystemProxyClientCommon SystemProxyClient { get; private set; }

        private bool connectTried;

        private void Awake()
        {
            Connect();
        }

        private void Connect()
        {
            if (connectTried)
                return;
            connectTried = true;
            var port = SystemProxyClientCommon.PortFromArguments(Environment.GetCommandLineArgs());
            SystemProxyClient = SystemProxyClientCommon.TryConnect(port, ConnectTimeout);
            if (SystemProxyClient == null)
                Debug.Log($"No system proxy answered on port {port}; voice, video and capture are off.");
        }

        private void OnDestroy()
        {
            SystemProxyClient?.Dispose();
            SystemProxyClient = null;
            if (instance == this)
                instance = null;
        }
    }
}
