/*
 * Chooses the view strategy for the spectator's camera manager from a camera type. Screenless
 * devices get a fixed Perspective type. Otherwise the type is translated from the desktop movement
 * state, and a change handler plus an immediate first call push the matching strategy.
 * ReestablishCurrentCurrentType re-applies the current type on demand.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;

public class CameraBehaviorData
{
    public readonly IReadonlySetting<CameraType> CurrentCameraType;
    public Setting<ETouchCameraMode> TouchCameraMode = new Setting<ETouchCameraMode>(ETouchCameraMode.Environment);

    public CameraBehaviorData()
    {
        if (!DeviceInfo.Info.HasScreen)
        {
            // No handler is subscribed in this branch, so Perspective is applied only through
            // ReestablishCurrentCurrentType.
            CurrentCameraType = new Setting<CameraType>(CameraType.Perspective);
        }
        else
        {
            // Flat, fly and first-person walking all map to Perspective, and each ortho state maps
            // to its own ortho type. High walking maps to the RPG view, over-shoulder walking to
            // the shooter view, and unlisted states fall back to Perspective.
            CurrentCameraType = UserSettings.Instance.DesktopMovementState.Translating(dms => dms switch {
                DesktopMoveState.FlatMovement => CameraType.Perspective, 
                DesktopMoveState.Fly => CameraType.Perspective,
                DesktopMoveState.OrthoLeftToRight => CameraType.OrthoLeftToRight,
                DesktopMoveState.OrthoFrontToBack => CameraType.OrthoFrontToBack,
                DesktopMoveState.OrthoTopDown => CameraType.OrthoTopDown,
                DesktopMoveState.GroundWalkFPS => CameraType.Perspective,
                DesktopMoveState.GroundWalkHigh => CameraType.ThirdPersonRPG,
                DesktopMoveState.GroundWalkOverShoulder => CameraType.ThirdPersonShooter,
                _ => CameraType.Perspective,
            });

            CurrentCameraType.ChangedEvent += CurrentCameraTypeOnChangedEvent;
            // Applies the current type once, right after subscribing; the handler ignores the
            // old-value argument.
            CurrentCameraTypeOnChangedEvent(CurrentCameraType.Value, CameraType.ThirdPersonShooter);
        }
    }

    /// <summary>
    /// Skips the handler's None check, so it adds a strategy even while the current camera reports
    /// None.
    /// </summary>
    public void ReestablishCurrentCurrentType()
    {
        DoEstablishCurrentCameraType(CurrentCameraType.Value);
    }

    private void CurrentCameraTypeOnChangedEvent(CameraType newValue, CameraType oldValue)
    {
        // Changes that arrive while the active camera reports None are dropped here and are not
        // applied later by this handler.
        if (Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.CamType == CameraType.None)
            return;

        DoEstablishCurrentCameraType(newValue);
    }

    /// <summary>
    /// Adds a new strategy object on every call; None and types without a case add nothing.
    /// </summary>
    private void DoEstablishCurrentCameraType(CameraType newValue)
    {
        switch (newValue)
        {
            case CameraType.Perspective:
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(new PerspectiveCameraViewStrategy());
                break;
            case CameraType.ThirdPersonRPG:
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(new ThirdPersonRPGCameraViewStrategy
                {
                    InclineRadians = CameraData.ThirdPersonRPG.InclineRadians,
                    Offset = CameraData.ThirdPersonRPG.Offset,
                });
                break;
            case CameraType.ThirdPersonShooter:
                // The sideways offset scales with the configured depth: X is
                // AspectResolvedShoulderOffset times the negated Offset.Z, so a factor of 0.5 with
                // Offset.Z of -2 gives X = 1. Y and Z come straight from CameraData.
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(new ThirdPersonShooterCameraViewStrategy
                {
                    Offset = new Velletra.Base.Math.Float3(Singletons.DeviceInitManager().Device.Spectator.AspectResolvedShoulderOffset.Value * -CameraData.ThirdPersonShooter.Offset.Z,
                                                          CameraData.ThirdPersonShooter.Offset.Y,
                                                          CameraData.ThirdPersonShooter.Offset.Z),
                    InclineRadians = CameraData.ThirdPersonShooter.InclineRadians
                });
                break;
            case CameraType.OrthoTopDown:
                // Top-down uses a 90 degree incline with a 180 degree azimuth; the two side views
                // below set only the azimuth, -90 for left-to-right and 180 for front-to-back.
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(new OrthographicCameraViewStrategy
                {
                    InclineRadians = Velletra.Base.Math.Angle.DegreesToRadians(90),
                    AzimuthRadians = Velletra.Base.Math.Angle.DegreesToRadians(180),
                });
                break;
            case CameraType.OrthoLeftToRight:
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(new OrthographicCameraViewStrategy
                {
                    AzimuthRadians = Velletra.Base.Math.Angle.DegreesToRadians(-90),
                });
                break;
            case CameraType.OrthoFrontToBack:
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(new OrthographicCameraViewStrategy
                {
                    AzimuthRadians = Velletra.Base.Math.Angle.DegreesToRadians(180),
                });
                break;
        }
    }
}
