/*
 * Turns a parsed holo into Unity objects under the parent. LoadHoloStreamAsync parses the stream,
 * checks for cancellation and then hands the holo to the base builder's BuildAsync. The builder
 * calls back into AddBehaviourAsync for each behaviour component and into OnMeshBuilt for each
 * mesh. Each behaviour type maps to a single factory call, so the engine-specific components are
 * made by the factory. Only animation clips are partly built here.
 */
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.Base.ProcessSys;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// Loads a .holo stream into GameObjects under a parent; behaviour components are handed to
    /// the app's <see cref="IHoloComponentFactory"/>, which adds the engine components for them.
    /// </summary>
    public class HoloToUnity : HoloSceneBuilder
    {
        /// <summary>
        /// Set once in the constructor and used by every builder callback, so all components of one
        /// load go through the same factory.
        /// </summary>
        readonly IHoloComponentFactory factory;

        public HoloToUnity(GameObject parent, IHoloComponentFactory factory) : base(parent)
        {
            this.factory = factory;
        }

        /// <summary>Parses the stream on the calling thread, then builds on the main thread.</summary>
        public async Task<GameObject> LoadHoloStreamAsync(Stream stream, long len, IUnityScheduler sched, IProcessFeedback pf = null)
        {
            var holo = HoloIO.LoadHolo(stream, len);
            // Runs after parsing and before BuildAsync, so a cancel requested during the parse
            // throws before any building starts; with no feedback object there is no check.
            pf?.CancelToken.ThrowIfCancellationRequested();
            return await BuildAsync(holo, sched, pf);
        }

        protected override async Task<Object> AddBehaviourAsync(GameObject owner, IHoloStreamComponent component, IUnityScheduler sched)
        {
            switch (component)
            {
                case GrabbableBehaviourHoloComponent c:
                    return factory.AddGrabbable(owner, c.Data);
                case SolidSurfaceHoloComponent c:
                    return factory.AddSolidSurface(owner, c.Data);
                case HideInArHoloComponent c:
                    return factory.AddVisibilityOverrideDisableAR(owner, c.Data);
                case EyeHoloComponent c:
                    return factory.AddEye(owner, c.Data);
                case ScriptHoloComponent c:
                    return factory.AddHoloScriptBehavior(owner, c.Data);
                case FocusLocusHoloComponent c:
                    return factory.AddFocusLocus(owner, c.Data);
                case UserStreamSurfaceHoloComponent c:
                    return factory.AddStreamSurface(owner, c.Data);
                case SwitchTransformHoloComponent c:
                    return factory.AddSwitchTransformHandler(owner, c.Data);
                case AudioAssetHoloStreamComponent c:
                    // Audio is the only awaited case, and it gets the whole component plus the
                    // scheduler instead of only its Data.
                    return await factory.AddAudioData(owner, c, sched);
                case CameraHoloStreamComponent c:
                    return factory.AddCamera(owner, c);
                case TextObjectHoloStreamComponent c:
                    return factory.AddTextComponent(owner, c.Text, c.FontSize, c.Color, c.Alignment, c.HorizontalOverflow, c.VerticalOverflow,
                        c.TextAreaWidth, c.TextAreaHeight, c.ComponentId);
                case AnimationClipHoloComponent c:
                    // A clip without a name is named by its id, e.g. component id 7 gives "Clip7".
                    // Loop selects WrapMode.Loop, otherwise the clip plays once.
                    var clip = new AnimationClip { name = c.Name ?? "Clip" + c.ComponentId, wrapMode = c.Loop ? WrapMode.Loop : WrapMode.Once };
                    // Reuses an Animation already on the owner, so several clips on one object are
                    // collected in one Animation component under their names.
                    var animation = owner.GetComponent<Animation>() ?? owner.AddComponent<Animation>();
                    animation.AddClip(clip, clip.name);
                    factory.AddAnimationClip(owner, clip, c);
                    return clip;
                default:
                    // Component types not listed here add nothing and yield null.
                    return null;
            }
        }

        protected override void OnMeshBuilt(MeshFilter meshFilter)
        {
            // Every mesh the builder finishes is passed to the factory to get its collider.
            factory.ConstructColliderFor(meshFilter);
        }
    }
}
