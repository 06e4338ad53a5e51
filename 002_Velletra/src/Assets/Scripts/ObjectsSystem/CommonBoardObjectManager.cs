/*
 * Shared base for board-type objects. DoCommonBoardSetup fetches a board from BoardCreator once
 * and rescales it. It adds a UI builder to each piece that carries build information, parents the
 * board under UltraParent, and records the menu type before the common post-creation step.
 * Shutdown destroys the board and marks the object destroyed, after which Activate and Deactivate
 * do nothing.
 */
using System.Threading.Tasks;
using Velletra.Base;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.EngineConnector;
using Velletra.LiveRoomSystem;
using Velletra.RtcCommon;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
    public abstract class CommonBoardObjectManager : AObjectTypeManager
    {
        public GameObject BoardRoot { get; private set; }

        protected CommonBoardObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) : 
            base(oid, opid, ultraParent, propertyContainer)
        {
        }

        protected async Task DoCommonBoardSetup(BoardCreator.BoardType bt, ObjectTypeIdentifier.MenuType menuType, IProcessFeedback pf)
        {
            if (BoardRoot == null)
            {
                BoardRoot = BoardCreator.Instance.GetBoard(bt);

                // With no board for the type, setup logs an error and returns without parenting or
                // initialization, leaving status untouched.
                if (BoardRoot == null)
                {
                    DebugOutput.Error("Board prefab not found.");
                    return;
                }
            }
  
            var boardSizeController = BoardRoot.GetComponent<BoardSizeController>();
            if (boardSizeController != null)
            {
                boardSizeController.UpdateBoardScale();
            }

            // Passing true includes inactive pieces, so hidden parts of the board also get their
            // builder.
            foreach (var piece in BoardRoot.GetComponentsInChildren<BoardPiece>(true))
            {
                if (piece.UiBuildInformation != null)
                {
                    piece.gameObject.AddComponent<BoardUiBuilder>();
                }
            }

           
            // Passing false keeps the board's local position, rotation and scale, now relative to
            // UltraParent.
            BoardRoot.transform.SetParent(UltraParent.transform, false);

            var id = BoardRoot.GetComponentInChildren<ObjectTypeIdentifier>(true);
            ObjectTypeIdentifier.ObjectType.Value = menuType;
            ObjectTypeIdentifier.AccessAs.Value = ObjectMemberEntityType.Environment;
            ObjectTypeIdentifier.AccessLevel.Value = ObjectMemberAccess.RW;
            // Only the identifier component found on the board is destroyed; the type values were
            // already set through ObjectTypeIdentifier above.
            GameObject.Destroy(id);

            await DoPostCreationCommonInitialization(BoardRoot, pf);
        }

        public override void Shutdown()
        {
            CommonShutdown(BoardRoot);

            GameObject.Destroy(BoardRoot);
            // Clearing the reference lets a later DoCommonBoardSetup fetch a fresh board instead
            // of reusing the destroyed one.
            BoardRoot = null;

            status.Value = ObjectLoadStatusEnum.Destroyed;
        }

        public override void Activate()
        {
            if (!BoardRoot.NullOrDestroyed())
            {
                BoardRoot.SetActive(true);
            }
        }

        public override void Deactivate()
        {
            if (!BoardRoot.NullOrDestroyed())
            {
                BoardRoot.SetActive(false);
            }
        }
    }
}
