/*
 * Draws the twelve edges of a box the size of CuttingPlaneSize, centred on this object's local
 * origin. Setup spawns one edge-piece prefab per edge as a child. Each piece is stretched along
 * its local x axis to the edge's length and rotated onto the right axis. The pieces are 0.001
 * thick on the other two axes.
 */
using UnityEngine;

public class CuttingPlaneVisualizer : MonoBehaviour
{
    public void Setup(CuttingPlaneComponent cuttingPlane)
    {
        Vector3 size = cuttingPlane.CuttingPlaneSize;

        // These four edges run along x, unrotated, at y = ±size.y/2 and z = ±size.z/2. For
        // example, size (2, 1, 4) gives pieces of length 2 at (0, ±0.5, ±2).
        BuildEdgePiece(
            new Vector3(0f, size.y / 2, -size.z / 2),
            new Vector3(0f, 0f, 0f),
            size.x);
        BuildEdgePiece(
            new Vector3(0f, -size.y / 2, -size.z / 2),
            new Vector3(0f, 0f, 0f),
            size.x);

        BuildEdgePiece(
            new Vector3(0f, size.y / 2, size.z / 2),
            new Vector3(0f, 0f, 0f),
            size.x);
        BuildEdgePiece(
            new Vector3(0f, -size.y / 2, size.z / 2),
            new Vector3(0f, 0f, 0f),
            size.x);

        // A 90° turn about z lays the piece's x axis along y, so these four edges span the height.
        BuildEdgePiece(
            new Vector3(size.x / 2, 0f, size.z / 2),
            new Vector3(0f, 0f, 90f),
            size.y);
        BuildEdgePiece(
            new Vector3(size.x / 2, 0f, -size.z / 2),
            new Vector3(0f, 0f, 90f),
            size.y);

        BuildEdgePiece(
            new Vector3(-size.x / 2, 0f, size.z / 2),
            new Vector3(0f, 0f, 90f),
            size.y);
        BuildEdgePiece(
            new Vector3(-size.x / 2, 0f, -size.z / 2),
            new Vector3(0f, 0f, 90f),
            size.y);

        // A 90° turn about y lays the piece's x axis along z, so these four edges span the depth.
        BuildEdgePiece(
            new Vector3(size.x / 2, size.y / 2, 0),
            new Vector3(0f, 90f, 0f),
            size.z);
        BuildEdgePiece(
            new Vector3(size.x / 2, -size.y / 2, 0),
            new Vector3(0f, 90f, 0f),
            size.z);

        BuildEdgePiece(
            new Vector3(-size.x / 2, size.y / 2, 0),
            new Vector3(0f, 90f, 0f),
            size.z);
        BuildEdgePiece(
            new Vector3(-size.x / 2, -size.y / 2, 0),
            new Vector3(0f, 90f, 0f),
            size.z);
    }

    private void BuildEdgePiece(Vector3 pos, Vector3 rot, float length)
    {
        Transform edgePiece = Instantiate(Singletons.WellKnownAssets().CuttingPlaneEdgePiece, transform).transform;
        edgePiece.transform.localPosition = pos;
        edgePiece.transform.localEulerAngles = rot;
        // Only x carries the edge length; y and z are fixed at 0.001.
        edgePiece.transform.localScale = new Vector3(
            length,
            0.001f,
            0.001f);
    }
}
