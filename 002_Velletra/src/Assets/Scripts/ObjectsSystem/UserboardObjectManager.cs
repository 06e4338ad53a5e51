/*
 * Sets up a users board object. Setup keeps the content type and awaits the common board build,
 * but only when BoardRoot is still null. It then writes "userboard" into the "objecttype" property
 * at the content-assigned priority. Both the feedback parameter and teardown fall back to the
 * defaults and the base class.
 */
using System.Threading.Tasks;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.ObjectsSystem
{
    public class UserboardObjectManager : CommonBoardObjectManager
    {
        public UserboardObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) : base(oid, opid, ultraParent, propertyContainer)
        {
        }

        public ContentTypeUsersboard ContentType { get; private set; }

        public async Task Setup(ContentTypeUsersboard sm, Velletra.Base.ProcessSys.IProcessFeedback pf = null)
        {
            ContentType = sm;

            // Later calls reuse the existing board and only refresh ContentType and the object
            // type.
            if (BoardRoot == null)
            {
                await DoCommonBoardSetup(BoardCreator.BoardType.UsersBoard, Velletra.EngineConnector.ObjectTypeIdentifier.MenuType.userBoard, pf);
            }

            ObjectPropertiesContainer.GetStringProperty("objecttype").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new Velletra.Comm.Prop.StringProp.StringGeneratorConst("userboard"));
        }

        /// <summary>
        /// No extra cleanup beyond the base shutdown.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
        }
    }
}
