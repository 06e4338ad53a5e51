/*
 * A board piece is one link in a side's chain between two corners, and it reads its size from the
 * prefab bounds cached in PrefabBoundAccessor, using the active sub-piece's entry when there is
 * one. FitToSiblings stretches and centres a piece in the gap between its neighbours,
 * FitBackground scales a backing to a given size, and InitializeUI builds a world-space canvas and
 * hands it to UiBuildInformation. BoardStatusSurface separately builds a small canvas with a
 * centred text overlay.
 */
using System;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardPiece : MonoBehaviour
{
    /// <summary>
    /// Key into PrefabBoundAccessor.Bounds; the Bounds property fails if no entry exists for it.
    /// </summary>
    public string                                                                             Id;
    public Func<Board, bool, BoardPiece, Transform, GameObject> UiBuildInformation;
    public bool FitPieceToSiblings;

    public float Percentage;

    public BoardPiece PrevSibling;
    public BoardPiece NextSibling;
    public Board Owner;

    /// <summary>
    /// Uses UnityEngine.Object's implicit bool conversion: true when this object also has a
    /// BoardSubPiece.
    /// </summary>
    public bool IsSubComponent => GetComponent<BoardSubPiece>();

    public Setting<BoardSubPiece> ActiveSubPiece = new Setting<BoardSubPiece>(null);
    public ISetting<bool> IsHovered = new Setting<bool>(false);

    /// <summary>
    /// Returns the prefab's bounds measured once at instantiation, not live renderer bounds, so it
    /// ignores this object's current scale.
    /// </summary>
    public Bounds Bounds
    {
        get
        {
            var comps = GetComponentsInChildren<BoardSubPiece>(true);

            if (ActiveSubPiece.Value != null && comps != null  && PrefabBoundAccessor.Bounds.ContainsKey($"{Id}_{ActiveSubPiece.Value.Type}"))
            {
                return PrefabBoundAccessor.Bounds[$"{Id}_{ActiveSubPiece.Value.Type}"];
            }
            else
            {

                return PrefabBoundAccessor.Bounds[Id];
            }
        }
    }


    public void FitToSiblings()
    {
        if (IsSubComponent)
            return;


        if (PrevSibling == null || NextSibling == null)
            return;

        if (!FitPieceToSiblings)
            return;


        // Example: prev at x=0 and next at x=1, both 0.2 wide, leave a gap of 1 - 0.1 - 0.1 = 0.8
        // between their facing edges.
        var expectedLength = NextSibling.gameObject.transform.localPosition.x - PrevSibling.gameObject.transform.localPosition.x;
        
        expectedLength -= NextSibling.Bounds.size.x/2;
        expectedLength -= PrevSibling.Bounds.size.x/2;


        var fitterSize = Singletons.WellKnownBoardAssets()
                                   .FitterCube.GetHierarchyBounds()
                                   .size.x;


        // The piece is scaled as a multiple of the FitterCube width, so a 0.1-wide cube and a 0.8
        // gap give scale 8. Abs keeps the scale positive if next lies left of prev.
        transform.localScale = new Vector3(Mathf.Abs(expectedLength / fitterSize),
                                           transform.localScale.y,
                                           transform.localScale.z);

        var nextX = NextSibling.gameObject.transform.localPosition.x;
        var prevX = PrevSibling.gameObject.transform.localPosition.x;

        var nextBounds = NextSibling.Bounds;
        var prevBounds = PrevSibling.Bounds;


        var leftFitterX = prevX + (prevBounds.size.x / 2);
        var rightFitterX = nextX - (nextBounds.size.x / 2);
        // X is the gap's midpoint (edges at 0.1 and 0.9 give 0.5); Y moves the piece down by half
        // its height times its y scale.
        transform.localPosition = new Vector3(leftFitterX + (rightFitterX - leftFitterX) / 2,
                                              0 - Bounds.size.y / 2 * transform.localScale.y,
                                              0);
    }

    public Bounds FitterBounds => Singletons.WellKnownBoardAssets().FitterCube.GetHierarchyBounds();
    public void FitBackground(Vector2 size)
    {
        transform.localScale = new Vector3(size.x, size.y, transform.localScale.z);

        var myBound = Bounds;
        var fitterBounds = FitterBounds;

        var z = myBound.size.z;
        var realZ = fitterBounds.size.z;
        // If both bounds are centred on their origins, this puts the piece's back face flush with
        // the fitter cube's back face: depth 0.02 against a 0.1 cube gives z = -0.05 + 0.01 =
        // -0.04.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, (-realZ / 2) + (z / 2));
    }

    public void InitializeUI()
    {
        if(UiBuildInformation == null)
            return;

        var canvas = VelletraCanvasHelper.CreateWorldSpaceCanvas("BoardPiece Canvas",
            VelletraCanvasHelper.MenuLevel.Base,
            transform,
            0.0018f);

        canvas.transform.localPosition = Vector3.zero;

        // The canvas is sized from the BottomHandle asset's bounds times 100, and z is dropped
        // when converting to the 2D sizeDelta.
        var bonds = Singletons.WellKnownBoardAssets().BottomHandle.GetHierarchyBounds().size*100;

        canvas.transform.GetComponent<RectTransform>().sizeDelta = bonds;
        
        canvas.transform.localPosition += new Vector3(0, 0, 0.001f);
        
        UiBuildInformation?.Invoke(Owner, true, this, canvas.transform);
    }
}



public class BoardStatusSurface
{
	public TextMeshProUGUI OverlayText;
	public RectTransform Root;

	public BoardStatusSurface()
	{

		var root = new GameObject("Status Canvas");

		// Adding a Canvas turns the object's Transform into a RectTransform, which is why
		// GetComponent below finds one.
		root.AddComponent<Canvas>();
		root.AddComponent<CanvasScaler>();


		Root = root.GetComponent<RectTransform>();

		// 305 x 80 canvas units at scale 0.01 make a 3.05 x 0.8 surface while the root has no
		// parent.
		Root.sizeDelta = new Vector2(305, 80);

		Root.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		
		Root.localPosition = new Vector3(0, 0, 0.002f);

		var txt = new GameObject("Status Text");
		txt.transform.SetParent(Root.transform, false);

		txt.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

		var textRect = txt.AddComponent<RectTransform>();
		textRect.anchorMin = Vector2.zero;

		textRect.anchorMax = Vector2.one;
		textRect.offsetMin = Vector2.zero;
		textRect.offsetMax = Vector2.zero;
		// Rotated 180 degrees about Y so the text faces the opposite way to the canvas.
		textRect.eulerAngles = new Vector3(0, 180, 0);

		OverlayText = txt.AddComponent<TextMeshProUGUI>();
		OverlayText.fontSize                   = 25;
		OverlayText.alignment                  = TextAlignmentOptions.Center;
		OverlayText.font                       = Singletons.WellKnownAssets().MainFontTMPro;
		OverlayText.enableWordWrapping         = true;


		root.SetLayerRecursive(Layers.SessionObjects);
	}
}
