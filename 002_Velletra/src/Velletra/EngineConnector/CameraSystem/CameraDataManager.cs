using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Owns a camera's <see cref="CameraData"/>, runs its movement strategies each frame (in the
    /// order they were added; one that returns RequestEnd is dropped) and keeps a short history.
    /// </summary>
    public class CameraDataManager
    {
        public class CameraDataHistoryEntry
        {
            public double Time;
            public CameraData Camera;
        }

        const int HistoryLength = 32;

        protected readonly List<ICameraMovementStrategy> strategies = new List<ICameraMovementStrategy>();
        readonly LinkedList<CameraDataHistoryEntry> history = new LinkedList<CameraDataHistoryEntry>();

        public CameraData Current { get; protected set; } = CameraData.Default;

        public void AddStrategy(ICameraMovementStrategy strategy)
        {
            if (strategy != null && !strategies.Contains(strategy))
                strategies.Add(strategy);
        }

        public void RemoveStrategy(ICameraMovementStrategy strategy)
        {
            strategies.Remove(strategy);
        }

        public bool StrategyIsRunning(ICameraMovementStrategy strategy) => strategy != null && strategies.Contains(strategy);

        /// <summary>Runs every strategy once on <see cref="Current"/> and records the result.</summary>
        public void UpdateCamera(float timestep)
        {
            foreach (var s in strategies.ToArray())
            {
                MovementStrategyState state;
                try
                {
                    state = s.Execute(Current, timestep);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    state = MovementStrategyState.RequestEnd;
                }
                if (state == MovementStrategyState.RequestEnd)
                    strategies.Remove(s);
            }
            history.AddFirst(new CameraDataHistoryEntry { Time = UnityEngine.Time.timeAsDouble, Camera = Current.Clone() });
            while (history.Count > HistoryLength)
                history.RemoveLast();
        }

        /// <summary>The pose recorded <paramref name="frames"/> updates ago (the oldest kept when fewer).</summary>
        public CameraDataHistoryEntry GetCameraDataFromNFramesAgo(int frames)
        {
            if (history.Count == 0)
                return new CameraDataHistoryEntry { Time = UnityEngine.Time.timeAsDouble, Camera = Current.Clone() };
            var node = history.First;
            for (int i = 0; i < frames && node.Next != null; i++)
                node = node.Next;
            return node.Value;
        }

        /// <summary>
        /// Puts the camera at the pose: <paramref name="lookAt"/> on the focus point,
        /// <paramref name="eye"/> at the eye looking along the view, and the lens settings.
        /// </summary>
        public void ApplyToCamera(Camera camera, Transform lookAt, Transform eye)
        {
            var data = Current;
            if (lookAt != null && lookAt != eye)
                lookAt.position = data.FocusPoint.ToVec3();
            if (eye != null)
            {
                eye.position = data.EyePosition.ToVec3();
                eye.rotation = Quaternion.LookRotation(data.Forward.ToVec3(), data.Up.ToVec3());
            }
            if (camera != null)
            {
                camera.orthographic = data.IsOrthographic;
                camera.orthographicSize = data.OrthoHeight;
                camera.fieldOfView = Velletra.Base.Math.Angle.RadiansToDegrees(data.FovRadians);
            }
        }
    }
}
