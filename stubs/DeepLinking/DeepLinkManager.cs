// Stand-in for ImaginationOverflow Universal Deep Linking: no URL scheme is registered with the
// operating system here. The link the program was started with (a command-line argument holding
// "://") is activated for each handler that subscribes, as the plug-in hands on the launch link;
// a link the operating system hands the running program comes in through Activate.
using System;
using System.Linq;

namespace ImaginationOverflow.UniversalDeepLinking
{
    public class LinkActivation
    {
        public LinkActivation(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }

    public delegate void LinkActivationHandler(LinkActivation s);

    public class DeepLinkManager
    {
        private static DeepLinkManager instance;

        public static DeepLinkManager Instance => instance ?? (instance = new DeepLinkManager());

        private readonly string launchLink = Environment.GetCommandLineArgs().Skip(1).FirstOrDefault(a => a.Contains("://"));

        private LinkActivationHandler linkActivated;

        public event LinkActivationHandler LinkActivated
        {
            add
            {
                linkActivated += value;
                if (launchLink != null)
                {
                    value(new LinkActivation(launchLink));
                }
            }
            remove
            {
                linkActivated -= value;
            }
        }

        /// <summary>The operating system hands the running program a link (one opened elsewhere while it runs).</summary>
        public void Activate(string uri)
        {
            linkActivated?.Invoke(new LinkActivation(uri));
        }
    }
}
