/*
 * Board box: 2 wide, 1.5 tall from y 0, 0.2 deep, centred in x and z.
 */
using Velletra.Base.Math;

public static class SplatConstants
{
    public static AxisAlignedBoundingBox BoardSizeBoundingBox { get; } =
        new AxisAlignedBoundingBox(
            new Float3(-1f, 0, -0.1f),
            new Float3(1f, 1.5f, 0.1f));

}
