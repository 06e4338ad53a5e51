/*
 * Vertical layout group that lays itself out again when its children's sizes change. Each frame,
 * Update compares the rects of children that don't ignore layout with the last snapshot and forces
 * an immediate rebuild on any difference. Start and dimension changes force a canvas update and
 * reapply the size fitter and vertical layout. Setting UseExpensiveCanvasRebuilding turns both
 * paths off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VelletraVerticalLayoutGroup : VerticalLayoutGroup
{
	public bool UseExpensiveCanvasRebuilding;
	
	private ContentSizeFitter fitter;
	private Canvas canvas;
	private LayoutGroup lg;

	List<Rect> childRects = new List<Rect>();

	private void Awake()
	{
		lg = GetComponent<VerticalLayoutGroup>();
		fitter = GetComponent<ContentSizeFitter>(); //Don't bother caching if it doesn't exist
	}

	private void Start()
	{
		DoRebuild();
	}

	private void OnRectTransformDimensionsChange()
	{
		if (!isActiveAndEnabled)
			return;

		DoRebuild();
	}

	private void Update()
	{
		if (UseExpensiveCanvasRebuilding)
			return;

		List<Rect> rects = new List<Rect>();
		// Children whose LayoutElement has ignoreLayout set are left out of the snapshot.
		for (int i = 0; i < transform.childCount; i++)
		{
			var ignoreLayout = transform.GetChild(i).GetComponent<LayoutElement>()?.ignoreLayout ?? false;
			if (!ignoreLayout)
				rects.Add(transform.GetChild(i).GetComponent<RectTransform>().rect);
		}

		var doRebuild = false;

		// A changed child count alone triggers a rebuild; otherwise rects are compared in order,
		// so one child growing from 40 to 60 high rebuilds once and the next frame matches again.
		if (childRects.Count != rects.Count)
		{
			doRebuild = true;
		}
		else
		{
			for (int i = 0; i < rects.Count; i++)
			{
				if (childRects[i] != rects[i])
				{
					doRebuild = true;
					break;
				}
			}
		}

		//This is way less expensive than rebuilding the canvas every frame since child stuff changed.
		if (doRebuild)
		{
			childRects = rects;
			LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
		}
	}

	private void DoRebuild()
	{
		if (UseExpensiveCanvasRebuilding)
			return;
		
		Canvas.ForceUpdateCanvases();
		// The fitter resizes this rect before the group places its children.
		if (fitter)
			fitter.SetLayoutVertical();
		
		if (lg)
			lg.SetLayoutVertical();
	}
}
