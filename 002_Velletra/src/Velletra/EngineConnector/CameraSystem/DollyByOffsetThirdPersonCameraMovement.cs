/*
 * Scales the third-person offset by Multiplier, keeps its length within the limits and ends after
 * one step.
 */
namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Scales the third-person offset (moving the camera nearer or farther behind the avatar), once.</summary>
    public class DollyByOffsetThirdPersonCameraMovement : ACameraMovementStrategy
    {
        public float Multiplier = 1f;
        public float MinOffsetLength = 0.3f;
        public float MaxOffsetLength = 20f;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var o = targetData.Offset * Multiplier;
            float len = o.Magnitude();
            // A near-zero offset is left as it is, which avoids dividing by zero; length 10 with
            // Multiplier 3 becomes 30, is clamped to 20 and so is scaled by 20/30.
            if (len > 1e-6f)
                o = o * (System.Math.Clamp(len, MinOffsetLength, MaxOffsetLength) / len);
            targetData.Offset = o;
            return MovementStrategyState.RequestEnd;
        }
    }
}
