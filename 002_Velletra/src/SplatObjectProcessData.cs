/*
 * Placement data for a splatted object, exposed as read-only settings while setter methods write
 * through casts back to Setting. Defaults are scale-to-fit and place-on-floor on, empty bounds,
 * zero height offset and frame shown.
 */
using Velletra.Base.Settings;
using Velletra.Base.Math;
using System;

public class SplatObjectProcessData : ISplatObjectProcessData, IDisposable
{
    ISetting<bool> localEnableScaleToFit =
        new Setting<bool>(true);

    public IReadonlySetting<bool> EnableScaleToFit { get; }

    public IReadonlySetting<AxisAlignedBoundingBox> EstimatedBounds { get; } =
        new Setting<AxisAlignedBoundingBox>(AxisAlignedBoundingBox.Empty);

    public IReadonlySetting<bool> EnablePlaceOnFloor { get; } =
        new Setting<bool>(true);

    public IReadonlySetting<float> HeightOffset { get; } =
        new Setting<float>(0);

    public IReadonlySetting<bool> HideFrame { get; } =
        new Setting<bool>(false);

    public SplatObjectProcessData()
    {
        // Scale-to-fit is kept in a separate writable field, so this assignment must run before
        // EnableScaleToFit is read or it stays null.
        EnableScaleToFit = localEnableScaleToFit;
    }

    public void HideFrameByDefault()
    {
        ((Setting<bool>)HideFrame).Value = true;
    }

    public void SetEstimatedBounds(AxisAlignedBoundingBox t) { ((Setting<AxisAlignedBoundingBox>)EstimatedBounds).Value = t; }
    public void SetEnablePlaceOnFloor(bool t) { ((Setting<bool>)EnablePlaceOnFloor).Value = t; }
    public void SetHeightOffset(float height) { ((Setting<float>)HeightOffset).Value = height; }
    public void SetEnableScaleToFit(bool t) { localEnableScaleToFit.Value = t; }

    public void Dispose()
    {
    }
}
