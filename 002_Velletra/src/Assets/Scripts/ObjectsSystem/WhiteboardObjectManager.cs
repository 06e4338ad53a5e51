/*
 * Sets up a whiteboard board object. Setup records the whiteboard content type, builds the board
 * only when none exists yet, and tags the object type as whiteboard at the content-assigned
 * priority.
 */
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.StringProp;
using System.Threading.Tasks;
using UnityEngine;
using ObjectTypeIdentifier = Velletra.EngineConnector.ObjectTypeIdentifier;

namespace Assets.Scripts.ObjectsSystem
{
    public class WhiteboardObjectManager : CommonBoardObjectManager
    {
        public ContentTypeWhiteboard ContentType { get; private set; }

        public WhiteboardObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
            : base(oid, opid, ultraParent, propertyContainer)
        {
        }

        public async Task Setup(ContentTypeWhiteboard w, IProcessFeedback pf)
        {
            ContentType = w;

            // Repeated Setup calls reuse the existing board and only refresh the content type and
            // the tag.
            if (BoardRoot == null)
                //Setup object board
                await DoCommonBoardSetup(BoardCreator.BoardType.Whiteboard, ObjectTypeIdentifier.MenuType.whiteboard, pf);

            ObjectPropertiesContainer.GetStringProperty("objecttype")
                .UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new StringGeneratorConst("whiteboard"));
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
