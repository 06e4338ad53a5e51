/*
 * VR insert dropdown that spawns whiteboards, stream boards and users boards, and flags which
 * board kind the controllers' current modes target. For each board kind, Start derives one flag
 * per controller from that controller's mode and ORs the left and right flags, so a flag is set
 * when either hand's mode matches. Each spawn handler wraps a content type in
 * BoardsWithNoContentSplattable and passes it to FileSelection.SpawnButtonObject with the clicked
 * menu's context.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.HoloScript;

namespace Velletra.UI.Content
{
    public class VrInsertDropdownBindings : MenuBindingsAttachment
    {
        ModeController modeController;

        void Start()
        {
            var lsc = Singletons.LeftControllerContext()?.Get<ModeController>();
            var rhc = Singletons.RightControllerContext()?.Get<ModeController>();

            // A missing controller or mode falls back to a fresh standalone setting, so OrSetting
            // always gets two operands.
            var leftWhiteboard = lsc?.Mode?.Translating(IsWhiteboard) ?? new Setting<bool>();
            var rightWhiteboard = rhc?.Mode?.Translating(IsWhiteboard) ?? new Setting<bool>();
            
            bools["InWhiteboardMode"] = leftWhiteboard.OrSetting(rightWhiteboard);
            
            var leftStreamBoard = lsc?.Mode?.Translating(IsStreamBoard) ?? new Setting<bool>();
            var rightStreamBoard = rhc?.Mode?.Translating(IsStreamBoard) ?? new Setting<bool>();
            
            bools["InStreamBoardMode"] = leftStreamBoard.OrSetting(rightStreamBoard);
            
            var leftUsersBoard = lsc?.Mode?.Translating(IsUsersBoard) ?? new Setting<bool>();
            var rightUsersBoard = rhc?.Mode?.Translating(IsUsersBoard) ?? new Setting<bool>();
            
            bools["InUsersBoardMode"] = leftUsersBoard.OrSetting(rightUsersBoard);
        }
        
        /// <summary>
        /// A mode matches only when it is a SplatterMode whose target is a no-content board holding
        /// that content type; any other mode, or null, gives false.
        /// </summary>
        static bool IsStreamBoard(IMode m) => (m as SplatterMode)?.SplatTarget is BoardsWithNoContentSplattable bwncs && bwncs.Content is ContentTypeStreamboard;
        static bool IsUsersBoard(IMode m) => (m as SplatterMode)?.SplatTarget is BoardsWithNoContentSplattable bwncs && bwncs.Content is ContentTypeUsersboard;
        static bool IsWhiteboard(IMode m) => (m as SplatterMode)?.SplatTarget is BoardsWithNoContentSplattable bwncs && bwncs.Content is ContentTypeWhiteboard;

        public void Whiteboard(VelletraPointerEvent pointerEvent)
        {
            IContextAccessor context = pointerEvent.Context;
            var boardSize = new BoardSizeDataLive();

            // On the device type checked here the size scalar is set to 0.5; on other devices the
            // board keeps BoardSizeDataLive's default.
            if(Singletons.DeviceInitManager().CurrentDevice.IsMagicLeap())
                boardSize.SizeScalar = 0.5f;
                
            ContentTypeWhiteboard contentType = new ContentTypeWhiteboard()
            {
                SizeData = boardSize
            };
            FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(contentType), context);
        }
        public void Streamboard(VelletraPointerEvent pointerEvent)
        {
            IContextAccessor context = pointerEvent.Context;

            var localUserAlreadyScreenSharing = Singletons.SessionController().LocalCommUser.Value.PresentationStreamActive.Value;

            // When the local user is already presenting, the new stream board is bound to that
            // user's connection id and user id; otherwise both are empty strings. A null anywhere
            // along the chain gives null.
            var presenterConnId = localUserAlreadyScreenSharing ? 
                Singletons.SessionController()?.UsersController?.LocalUser?.Value?.User?.ConnectionId : "";

            var presenterId = localUserAlreadyScreenSharing ? 
                Singletons.SessionController()?.UsersController?.LocalUser?.Value?.User?.Id : "";
            
            FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(new ContentTypeStreamboard(presenterConnId,presenterId)), context);
        }
        public void Usersboard(VelletraPointerEvent pointerEvent)
        {
            IContextAccessor context = pointerEvent.Context;
            FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(new ContentTypeUsersboard()), context);
        }
    }
}
