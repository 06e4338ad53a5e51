/*
 * Component that attaches a menu type, an access level and an access entity type to an object as
 * observable settings with defaults. It also exposes an event raised only when
 * AlertObjectDestroyed is called.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using UnityEngine;

namespace Velletra.EngineConnector
{
    public class ObjectTypeIdentifier : MonoBehaviour
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting one shifts the
        /// numbers of all later members wherever they are stored as integers.
        /// </summary>
        public enum MenuType
        {
            defaultMenu,
            whiteboard,
            pdf,
            video,
            image,
            childPart,
            rootPart,
            uploading,
            objectTag,
            streamBoard,
            user,
            userBoard,
            downloading,
            line3d,
            paintRack2d,
            arTracker,
            localArPlane,
            text3d,
            textboard,
            measurement,
            thumbnail
        };


        public ISetting<MenuType> ObjectType    = new Setting<MenuType>(MenuType.defaultMenu);
        public ISetting<ObjectMemberAccess> AccessLevel  = new Setting<ObjectMemberAccess>(ObjectMemberAccess.Full);
        public ISetting<ObjectMemberEntityType> AccessAs   = new Setting<ObjectMemberEntityType>(ObjectMemberEntityType.User);

        /// <summary>
        /// Not raised by Unity's own destruction; listeners fire only when AlertObjectDestroyed is
        /// called.
        /// </summary>
        public event Action ObjectDestroyed;

        public void AlertObjectDestroyed()
        {
            ObjectDestroyed?.Invoke();
        }
    }
}
