/*
 * Binds a chat message's context menu: Setup stores the message and publishes a live CanDelete
 * flag from the removal policy evaluated on the message's object context path. Copy puts the
 * message's modified text on the system clipboard, and Delete posts a removal operation naming the
 * message's creation op. Setup must run before Copy or Delete.
 */
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Contexts
{
    public class ContextMenuChatEntryBindings : MenuBindingsAttachment
    {
        private MessageEntryObject messageObj;
        public void Setup(MessageEntryObject message)
        {
            this.messageObj = message;
            // The cast requires the creation op to be an OpCreateNewThingLive; any other op type
            // throws InvalidCastException here.
            var path = ((OpCreateNewThingLive)message.CreationOp.Op).ObjectContextPath;
            var policyHandle = RoleAndPermissionHelpers.EvaluateObjectPolicy("object:removeChat", path);
            this.DisposeOnDestroy(policyHandle);

            this.bools["CanDelete"] = policyHandle.LiveValue;
        }

        public void Copy()
        {
            GUIUtility.systemCopyBuffer = messageObj.ModifiedText.Value;
        }

        public void Delete()
        {
            var objectIds = new List<string>() { messageObj.CreationOp.GetOpId().Id };
            var op = new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.ObjectIds)
            {
                OpsToRemove = objectIds
            };
            Singletons.SessionController().PostOperation(op, null);
        }
    }
}
