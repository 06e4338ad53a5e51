/*
 * Keeps a registry of annotation boards and uses two coroutines to choose each board's resolution
 * (full, low or none) and render the queued ones into their render textures with one shared
 * camera. BoardsUpdateLoop rescores visibility every 0.1 s. It demotes high-res boards whose score
 * falls below 1, then scans a few boards round-robin to promote, swap or low-res them, queueing
 * every change in boardsToRender. BoardsRenderLoop takes one queued entry per fixed update,
 * toggles its annotations, notifies level-of-detail receivers, records a cost value and renders
 * it. WatchBoard, UnwatchBoard and EnqueueBoard register, drop or re-queue boards from outside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using RenderModeEnum = Velletra.Comm.Comm.LocalTypes.CurrentRenderedModeEnum;


public class BoardRenderingController : MonoBehaviour {
    /// <summary>
    /// Read from the user's graphic settings on every access, so a changed setting applies on the
    /// next update pass.
    /// </summary>
    private int MAX_HIGHRESBOARDS => ((UserSettings.Instance.GraphicSettingSelection.Value.GetHighResBoardsCount()));

    /// <summary>
    /// Per-board state shared by both loops: dirty is set on watch, enqueue or a ratio or state
    /// change and cleared after a render; targetMode is what the update loop decided;
    /// visibilityScore is the last computed score.
    /// </summary>
    public class BoardWatchingEntry {
        public bool                      dirty;
        public float                     visibilityScore;
        public CurrentRenderedModeEnum   targetMode;
        public AnnotationSurfaceController surfaceController;
        
        /// <summary>
        /// Published after each render as an estimated render-texture size plus the summed cost of
        /// the board's lines.
        /// </summary>
        public ISetting<int> CurrentBoardPointValue = new Setting<int>(0);
        public PropertyId    objectId;
    }

    public   GameObject renderingCameraPrefab;
    private  Camera     renderCam;

    /// <summary>
    /// Render queue, consumed from the front. Demotions are inserted at index 0 so they render
    /// before promotions. Entries removed by UnwatchBoard can remain here, so the render loop
    /// checks AllBoards membership.
    /// </summary>
    private readonly List<BoardWatchingEntry> boardsToRender = new List<BoardWatchingEntry>();
    public  NotifyList<BoardWatchingEntry>    AllBoards = new NotifyList<BoardWatchingEntry>();
    /// <summary>
    /// Boards currently targeted at FullRes; new ones are added only while below MAX_HIGHRESBOARDS,
    /// and a swap keeps the count unchanged.
    /// </summary>
    private readonly List<BoardWatchingEntry> highResBoards = new List<BoardWatchingEntry>();
    
    /// <summary>
    /// Round-robin cursor into AllBoards that persists across passes; it is reduced modulo the
    /// count each pass because the list can shrink.
    /// </summary>
    int allBoardProcessingIndex;

    
    void Start()
    {
        // The camera is created once and reused for every board; it is active only around each
        // explicit render.
        renderCam = Instantiate(renderingCameraPrefab).GetComponent<Camera>();
        renderCam.transform.GetComponent<UniversalAdditionalCameraData>().SetRenderer(3); //This renderer renders the drawing surface and a bit more - from the middle out , drawing surface always on top and doesn't XRay to much through stuff

        boardsUpdateLoop = StartCoroutine(BoardsUpdateLoop());
        boardsRenderLoop = StartCoroutine(BoardsRenderLoop());
    }

    Coroutine boardsUpdateLoop;
    Coroutine boardsRenderLoop;

    IEnumerator BoardsRenderLoop() {
        while (true) {
            // While disabled, the loop polls once per second instead of doing work.
            if(!isActiveAndEnabled) {
                yield return new WaitForSeconds(1);
                continue;
            }

            // Only one board is rendered per fixed update, which spreads the rendering cost over
            // time.
            if(boardsToRender.Count > 0)
            {
                var toDo = boardsToRender[0];
                boardsToRender.RemoveAt(0);

                // Skips entries no longer watched, and entries targeted at None unless the surface
                // renders as a screen-space overlay; skipped entries keep their dirty flag.
                if (AllBoards.Contains(toDo) && (toDo.targetMode != CurrentRenderedModeEnum.None || toDo.surfaceController.RenderMode.Value == RenderModeEnum.ScreenSpaceOverlay)) {
                    // Annotations are switched on only for this capture and switched off again
                    // right after the render.
                    toDo.surfaceController.TurnOffAllAnnotations();
                    toDo.surfaceController.TurnOnAllAnnotations();
                    
                    // Searches from the surface's parent, so sibling components of the surface
                    // also receive the new detail mode.
                    foreach(var x in toDo.surfaceController.gameObject.transform.parent.GetComponentsInChildren<IBoardLevelOfDetailReceiver>())
                    {
                        x.NotifyBoardDetailModeChanged(toDo.targetMode);
                    }

                    var msaaSamples = 1;
                    if (toDo.surfaceController.RenderTexture != null)
                    {
                        msaaSamples = toDo.surfaceController.RenderTexture.antiAliasing;
                    }
                        
                    var lowerLayer = toDo.surfaceController.GetComponentsInChildren<Line2DVisualizer>();
                    var lowerLayerPointCount = 0f;
                    foreach(var line in lowerLayer) {
                        line.ComputeAndUpdateCost();
                        lowerLayerPointCount += line.CurrentCost.Value;
                    }

                    // Cost is width*height*4*MSAA samples in integer division by 1024*1024, plus
                    // the truncated line cost; a 2048x1024 texture with 2 samples gives 16, plus
                    // the line points.
                    toDo.CurrentBoardPointValue.Value = 
                        (toDo.surfaceController.RenderTexture == null) ?
                        (int)lowerLayerPointCount :
                        toDo.surfaceController.RenderTexture.width * toDo.surfaceController.RenderTexture.height * 4 * msaaSamples / (1024*1024) + (int)lowerLayerPointCount;
                    renderCam.gameObject.SetActive(true);
                    renderCam.targetTexture = toDo.surfaceController.RenderTexture;
                    // Centres the camera at (ratio/2, 0.5, 0); a 16/9 board puts it at x ≈ 0.889.
                    renderCam.transform.position = new Vector3(0.5f * toDo.surfaceController.BoardRatio.Value, 0.5f, 0f);
                    renderCam.Render();
                    renderCam.gameObject.SetActive(false);
                    // Clearing the target afterwards stops the camera from keeping a reference to
                    // this board's texture while it is idle.
                    renderCam.targetTexture = null;
                    toDo.surfaceController.TurnOffAllAnnotations();
                    toDo.dirty = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }


    IEnumerator BoardsUpdateLoop() {
        while (true) {
            if(!isActiveAndEnabled) {
                yield return new WaitForSeconds(1);
                continue;
            }
            // Becomes the lowest score among high-res boards that stay high-res; a candidate must
            // beat it by more than 5 to take a slot.
            var minimumHighResScore = 100f;
            // Boards examined per pass: 8 boards give (int)sqrt(5) = 2, and 30 boards give 4.
            var computedAmountToLookAt  = (int)(Mathf.Sqrt(1 + AllBoards.Count / 2f));
            
            // Iterates over a copy because demoted boards are removed from highResBoards inside
            // the loop.
            foreach(var toUpdate in highResBoards.ToList()) {
                toUpdate.visibilityScore = CalculateBoardVisibility(toUpdate);
                if(toUpdate.visibilityScore < 1) {
                    toUpdate.targetMode = CurrentRenderedModeEnum.None;
                    if(!boardsToRender.Contains(toUpdate))
                        boardsToRender.Insert(0, toUpdate);
                    highResBoards.Remove(toUpdate);
                } else
                    minimumHighResScore = Mathf.Min(toUpdate.visibilityScore, minimumHighResScore);
            }

            // Skipping the empty case also avoids a modulo by zero below.
            if (!AllBoards.Any())
            {
                yield return new WaitForSeconds(.1f);
                continue;
            }
            
            allBoardProcessingIndex %= AllBoards.Count;
            for(var i = 0; i < computedAmountToLookAt; i++) {
                var toUpdate = AllBoards[allBoardProcessingIndex];
                // High-res boards were already rescored above.
                if(!highResBoards.Contains(toUpdate)) 
                {
                    
                    var newScore = CalculateBoardVisibility(toUpdate);
                    toUpdate.visibilityScore = newScore;
                    // Only the target mode changes here; nothing is queued for this board.
                    if(newScore < 1) {
                        toUpdate.targetMode = CurrentRenderedModeEnum.None;
                    } else {
                        // At most one promotion happens per pass. The break skips the cursor
                        // advance, but on the next pass the promoted board is in highResBoards and
                        // is skipped.
                        if(highResBoards.Count < MAX_HIGHRESBOARDS) {

                            toUpdate.targetMode = CurrentRenderedModeEnum.FullRes;
                            highResBoards.Add(toUpdate);
                            if(!boardsToRender.Contains(toUpdate))
                                boardsToRender.Add(toUpdate);
                            break;
                        } else if(newScore > minimumHighResScore + 5) {
                            var toBeRemoved = highResBoards.FindBest(hb => -hb.visibilityScore);
                            toBeRemoved.targetMode = CurrentRenderedModeEnum.LowRes;
                            boardsToRender.Remove(toBeRemoved);
                            boardsToRender.Insert(0, toBeRemoved);
                            highResBoards.Remove(toBeRemoved);
                            toUpdate.targetMode = CurrentRenderedModeEnum.FullRes;
                            highResBoards.Add(toUpdate);
                            if(!boardsToRender.Contains(toUpdate))
                                boardsToRender.Add(toUpdate);
                            break;
                        } else if(newScore > 3 && toUpdate.targetMode == CurrentRenderedModeEnum.None) {
                            toUpdate.targetMode = CurrentRenderedModeEnum.LowRes;
                            if(!boardsToRender.Contains(toUpdate))
                                boardsToRender.Add(toUpdate);

                        }
                    }
                }
                // Skipped when a promotion breaks out of the loop.
                allBoardProcessingIndex = (allBoardProcessingIndex + 1) % AllBoards.Count;
            }

            yield return new WaitForSeconds(.1f);
        }
    }

    /// <summary>
    /// Returns 0 for inactive boards or boards without annotations; otherwise the better of the
    /// spectator's main camera and the first rig camera, where a missing camera counts as 0.
    /// </summary>
    float CalculateBoardVisibility(BoardWatchingEntry e) {
        if(!e.surfaceController.gameObject.activeInHierarchy) return 0f;
        if(e.surfaceController.GetAnnotationCount() <= 0) return 0f;

        var currentCam = Singletons.DeviceInitManager().Device.Spectator?.mainCamera;
        var visForCurrentCam = CalculateBoardVisibilityFromCamera(e, currentCam);

        var enduserCam = Singletons.DeviceInitManager().Device.CameraRigAccessor.GetAllCameras().FirstOrDefault();
        var visForEndUserCam = CalculateBoardVisibilityFromCamera(e, enduserCam);

        return Mathf.Max(visForCurrentCam, visForEndUserCam);
    }

    /// <summary>
    /// Score = 100 * lossyScale magnitude * dotFac / distance, clamped to 0..500. A unit-scale
    /// board (magnitude ≈ 1.73) seen head-on from 2 m scores about 87; the same board behind the
    /// camera scores about 8.7, because dotFac falls to sqrt(0.01) = 0.1.
    /// </summary>
    float CalculateBoardVisibilityFromCamera(BoardWatchingEntry e, Camera c)
    {
        if (c == null) return 0f;
        
        var pos = e.surfaceController.transform.position;
        // The dot product with this normal is positive when the camera is on the side the
        // surface's up axis points to.
        var boardBackingNormal = -e.surfaceController.transform.up;

        var camPos = c.transform.position;
        var camForward = c.transform.forward;
        var boardScale = e.surfaceController.transform.lossyScale.magnitude;
        var diff = (camPos - pos);
        var diffMag = diff.magnitude;
        // A floor of 1 on distance keeps scores from growing without limit near the board.
        if(diffMag < 1) diffMag = 1f;
        var dotFac = 0f;
        // Two-sided boards take the absolute value, so being viewed from either side counts.
        if (Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<BoardSizeController>(e.surfaceController.gameObject)?.TwoSidedBoard ?? false) {
            dotFac = Mathf.Sqrt(0.01f + Mathf.Abs(Vector3.Dot(boardBackingNormal, -(diff.normalized))) * Mathf.Max(0, Vector3.Dot(-(diff.normalized), camForward)));
        }
        else {
            dotFac = Mathf.Sqrt(0.01f + Mathf.Max(0, Vector3.Dot(boardBackingNormal, -(diff.normalized))) * Mathf.Max(0, Vector3.Dot(-(diff.normalized), camForward)));
        }

        return Mathf.Clamp(100 * boardScale * dotFac / (diffMag), 0, 500);
    }

    /// <summary>
    /// Each call adds a new entry, so watching a board twice yields two entries. The handlers below
    /// are not removed by UnwatchBoard; later changes can still queue the entry, and the render
    /// loop then ignores it.
    /// </summary>
    public void WatchBoard(AnnotationSurfaceController board) {
        var newEntry = new BoardWatchingEntry() {dirty = true, surfaceController = board, targetMode = CurrentRenderedModeEnum.None, visibilityScore = 0, objectId =  Singletons.SessionObjectTracker().FindIdWithGameObject(board.gameObject)};
        board.BoardRatio.ChangedEvent += (n, o) => {newEntry.dirty = true; if(!boardsToRender.Contains(newEntry))boardsToRender.Add(newEntry);};
        board.CurrentBoardState.ChangedEvent += (n,o) => {newEntry.dirty = true; if(!boardsToRender.Contains(newEntry))boardsToRender.Add(newEntry);};
        AllBoards.Add(newEntry);
    }
    /// <summary>
    /// Removes only the first matching entry; queued copies are filtered out by the render loop.
    /// </summary>
    public void UnwatchBoard(AnnotationSurfaceController board) {
        var toRemove = AllBoards.FirstOrDefault(b => b.surfaceController == board);
        if(toRemove != null) {
            AllBoards.Remove(toRemove);
            highResBoards.Remove(toRemove);
        }

    }
    /// <summary>
    /// Ignored for inactive or unwatched boards; re-queues the board without changing its target
    /// mode.
    /// </summary>
    public void EnqueueBoard(AnnotationSurfaceController board) {
        if(!board.gameObject.activeInHierarchy) return;
        var existing = AllBoards.FirstOrDefault(b => b.surfaceController == board);
        
        if(existing != null) {
            existing.dirty = true;
            if(!boardsToRender.Contains(existing))
                boardsToRender.Add(existing);
        }
    }
}
