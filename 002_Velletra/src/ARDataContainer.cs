using Velletra.Base.Settings;

/// <summary>
/// AR floor calibration state: whether the floor is being picked by hand or found automatically,
/// and the layers hit while picking it by hand.
/// </summary>
public class ARDataContainer : DataContainerData
{
    public enum FloorCalibrationState
    {
        NotCalibrating,
        ManuallyCalibrating,
        AutomaticallyCalibrating,
    }

    public readonly ISetting<FloorCalibrationState> FloorPickingState = new Setting<FloorCalibrationState>(FloorCalibrationState.NotCalibrating);

    /// <summary>
    /// Raycast mask used while picking the floor by hand: only the calibration tools are hit.
    /// </summary>
    public int ArCalibrationMasks => 1 << Layers.ArCalibrationTools;
}
