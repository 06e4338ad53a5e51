using Velletra.Base.Math;
using Velletra.Base.Settings;

/// <summary>
/// Placement options of a splatted object: its estimated bounds, scale to fit, placing on the
/// floor, height offset and frame.
/// </summary>
public interface ISplatObjectProcessData
{
    IReadonlySetting<bool> EnableScaleToFit { get; }
    IReadonlySetting<AxisAlignedBoundingBox> EstimatedBounds { get; }
    IReadonlySetting<bool> EnablePlaceOnFloor { get; }
    IReadonlySetting<float> HeightOffset { get; }
    IReadonlySetting<bool> HideFrame { get; }

    void HideFrameByDefault();
    void SetEstimatedBounds(AxisAlignedBoundingBox t);
    void SetEnablePlaceOnFloor(bool t);
    void SetHeightOffset(float height);
    void SetEnableScaleToFit(bool t);
}
