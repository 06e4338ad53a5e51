using System;
using Velletra.Base.Math;
using Velletra.EngineConnector.CameraSystem;
using Xunit;

namespace Velletra.Tests.Holo
{
    /// <summary>The camera data manager runs strategies until they end; the basic moves keep what they should.</summary>
    public class CameraDataManagerTests
    {
        static void Near(Float3 a, Float3 b) => Assert.True(Float3.Distance(a, b) < 1e-4f, $"{a} != {b}");

        [Fact]
        public void OneShotMovesEndAndKeepTheirPivot()
        {
            var m = new CameraDataManager();
            var focus = m.Current.FocusPoint;
            var orbit = new RotateAroundFocusCameraMovement { AzimuthRadians = 0.5f, InclineRadians = 0.1f };
            m.AddStrategy(orbit);
            m.UpdateCamera(1f / 60f);

            Assert.False(m.StrategyIsRunning(orbit));
            Near(focus, m.Current.FocusPoint);

            var eye = m.Current.EyePosition;
            m.AddStrategy(new RotateAroundEyeCameraMovement { AzimuthRadians = -1f });
            m.AddStrategy(new DollyByDistanceCameraMovement { DeltaDistance = -100f });
            m.UpdateCamera(1f / 60f);
            Assert.Equal(CameraData.MinDistance, m.Current.Distance);
            Assert.Equal(0.5f - 1f, m.Current.AzimuthRadians, 4);
            Assert.True(Float3.Distance(eye, m.Current.EyePosition) < m.Current.Distance + 3f);
        }

        [Fact]
        public void SmoothedMoveReachesItsTargetAfterItsTime()
        {
            var m = new CameraDataManager();
            var move = new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement
            {
                TargetEye = new Float3(0, 2, -5),
                TargetFocus = new Float3(1, 1, 0),
                TotalTime = 0.5f
            };
            m.AddStrategy(move);
            for (int i = 0; i < 20 && m.StrategyIsRunning(move); i++)
                m.UpdateCamera(0.05f);

            Assert.False(m.StrategyIsRunning(move));
            Near(new Float3(0, 2, -5), m.Current.EyePosition);
            Near(new Float3(1, 1, 0), m.Current.FocusPoint);
            Assert.Equal(m.Current.AzimuthRadians, m.GetCameraDataFromNFramesAgo(0).Camera.AzimuthRadians);
        }
    }
}
