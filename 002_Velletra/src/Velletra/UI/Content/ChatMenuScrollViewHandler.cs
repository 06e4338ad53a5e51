/*
 * Declares a binding attachment with no members of its own; it adds nothing to
 * MenuBindingsAttachment.
 */
using Velletra.Base;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using UnityEngine;
using Velletra.Comm.Comm.NotifyApi;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ChatMenuScrollViewHandler : MenuBindingsAttachment
    {
    }
}
