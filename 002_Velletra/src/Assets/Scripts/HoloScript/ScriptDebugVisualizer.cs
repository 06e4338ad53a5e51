/*
 * Lets scripts draw debug spheres, planes, rays and textures in the scene. It converts the script
 * math types Float3 and Color4F to Unity vectors and colors, then hands them to the
 * HelperFunctions debug drawers. The id, delete and size arguments are forwarded unchanged.
 */
using System;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.HoloScript.Environment;
using UnityEngine;
using Ray = UnityEngine.Ray;

namespace Assets.Scripts.HoloScript
{
  public class ScriptDebugVisualizer : IDebugVisualizer
  {
    // Read at each call: the room's properties root exists only once its RoomSystem is built.
    private Func<PropertySetManager> propertiesRoot;

    public ScriptDebugVisualizer(Func<PropertySetManager> root)
    {
      this.propertiesRoot = root;
    }

    public void DebugSphere(Float3 point, string id, Color4F color, bool delete = true, float size = 0.3f)
    {
      DebugOutput.Info("Debugsphere fro script.");
      HelperFunctions.DEBUGPutSphereAtPoint(point.ToVec3(), id, color.ToColor(), delete, size: size);
    }

    public void DebugPlane(Float3 point, Float3 normal, Color4F color, string id = null, bool delete = false, float size = 0.3f)
    {
      HelperFunctions.DEBUGDrawPlane(point.ToVec3(), normal.ToVec3(), color.ToColor(), id, delete, size: size);
    }

    public void DebugRay(Float3 fr, Float3 to, Color4F color, string id = null, bool delete = false, float size = 0.3f)
    {
      // The ray starts at fr and points along Float3.FromTo(fr, to). Unity's Ray normalizes its
      // direction, so the distance from fr to to is not carried by the ray.
      HelperFunctions.DEBUGDrawRay(new Ray(fr.ToVec3(), Float3.FromTo(fr, to).ToVec3()), color.ToColor(), id, delete, size: size);
    }

    public void DebugDrawTexture(PropertyId textureContext, Float3 position, string id = null, bool delete = false, float size = 0.3f)
    {
      // A miss at any step (container, texture context, current value or texture) yields a null
      // texture, which is still passed to the drawer.
      var tex = propertiesRoot().SearchForContainer(textureContext)?.FirstContextOfType<TextureAssetContext>()?.Peek()?.Value?.Texture;
      HelperFunctions.DEBUGDrawTexture(tex, position.ToVec3(), id, delete, size: size);
    }
  }
}
