/*
 * Sets up a stream board object. Setup records the content type and builds the board through the
 * shared base setup, but only when no BoardRoot exists yet. It then sets the "objecttype" property
 * to "streamboard" at the content-assigned priority.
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
    public class StreamboardObjectManager : CommonBoardObjectManager
    {
        public StreamboardObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) : base(oid, opid, ultraParent, propertyContainer)
        {

        }

        public ContentTypeStreamboard ContentType { get; private set; }

        public async Task Setup(ContentTypeStreamboard s, Velletra.Base.ProcessSys.IProcessFeedback pf)
        {
            ContentType = s;

            // A second Setup skips the board build; it only replaces ContentType and sets the
            // object type again.
            if (BoardRoot == null)
            {
                await DoCommonBoardSetup(BoardCreator.BoardType.StreamBoard, Velletra.EngineConnector.ObjectTypeIdentifier.MenuType.streamBoard, pf);
            }

            ObjectPropertiesContainer.GetStringProperty("objecttype").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new Velletra.Comm.Prop.StringProp.StringGeneratorConst("streamboard"));

        }

        /// <summary>
        /// Adds nothing to the base shutdown.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
        }
    }
}
