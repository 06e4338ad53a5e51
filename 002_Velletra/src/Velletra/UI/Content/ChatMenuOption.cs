/*
 * Wraps a message and a clear-notifications callback as a list element, and hands both to the
 * ChatMenuEntry component once its GameObject is built. Equality and the hash code depend only on
 * Message, so two options for the same message compare equal whatever their callbacks.
 */
using System;
using Velletra.Comm;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ChatMenuOption : IVelletraElement
    {
        public MessageEntryObject Message;
        public Action ClearNewNotifications;

        public ChatMenuOption(MessageEntryObject message, Action clearNewNotifications)
        {
            Message = message;
            ClearNewNotifications = clearNewNotifications;
            
        }

        public void ElementBuilt(GameObject element)
        {
            element.GetComponent<ChatMenuEntry>().Setup(Message, ClearNewNotifications);
        }

        protected bool Equals(ChatMenuOption other)
        {
            return Equals(Message, other.Message);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check stops a subclass instance from comparing equal to a base
            // instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ChatMenuOption)obj);
        }

        public override int GetHashCode()
        {
            return (Message != null ? Message.GetHashCode() : 0);
        }
    }
}
