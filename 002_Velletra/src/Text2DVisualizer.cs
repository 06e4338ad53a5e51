/*
 * Shows a journal object's live 2D text ops as TextMeshPro objects on one shared canvas. Setup
 * chains three stages: the journal's active text ops keyed by object path, a list of those ops
 * sorted by time, and a list of TextEntryObject2D items mapped from it. The add, change and remove
 * events of that last list build, lay out and retire the text objects. Built objects and render
 * state are kept in lookups owned by a sibling Annotation2dVisualizer, so that component must be
 * on the same GameObject.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;

public class Text2DVisualizer : MonoBehaviour, ILiveJournalObjectVisualizer
{
	/// <summary>
	/// Pipeline stages: the watcher's active ops, the time-sorted op list, and the mapper that
	/// turns each op into a TextEntryObject2D.
	/// </summary>
	NotifyDictionary<PropertyId, OpInfo<OpText2dLive>> anno2dSrc;
	NotifyDictionaryListMapper<PropertyId, OpInfo<OpText2dLive>, OpInfo<OpText2dLive>> dictMapper;
	NotifyList<OpInfo<OpText2dLive>> annotation2ds;
	NotifyListMapper<OpInfo<OpText2dLive>, TextEntryObject2D> text2dListMapper;

	public ISetting<string> ViewingLanguage = new WrappedSetting<string>(Singletons.NotifyController().TranslationLanguage);

	IReadonlyNotifyList<TextEntryObject2D> textEntryObjects => text2dListMapper.Result;

	/// <summary>
	/// Both lookups belong to the sibling Annotation2dVisualizer and are fetched with GetComponent
	/// on every access.
	/// </summary>
	protected Dictionary<PropertyId, GameObject> builtAnnotationsLookup => GetComponent<Annotation2dVisualizer>().builtAnnotationsLookup;

	protected Dictionary<PropertyId, Pair<BoardStateLive, LiveTime>> renderableAnnotationsLookup => GetComponent<Annotation2dVisualizer>().renderableAnnotationsLookup;

	/// <summary>
	/// Static, so every Text2DVisualizer parents its text to the same canvas; the first Setup
	/// creates it and Shutdown leaves it in place.
	/// </summary>
	private static Canvas text2dCanvasParent;

	/// <summary>
	/// Blend factor toward white for the text colour: 0 keeps the op's colour, 1 gives white, 0.5
	/// lands halfway.
	/// </summary>
	private float textLightening = 0; // Really just a tweakable param

	/// <summary>
	/// Creates an inactive holder under the shared canvas and records it by object id, replacing
	/// any earlier entry for that id.
	/// </summary>
	protected GameObject AddOpObject(string prefix, PropertyId objectId)
	{
		GameObject textOb = new GameObject(string.Format("{0}: {1}", prefix, objectId));

		textOb.transform.SetParent(text2dCanvasParent.transform, false);

		textOb.layer = Layers.TextureRenderLayer;

		builtAnnotationsLookup[objectId] = textOb;

		textOb.SetActive(false);

		return textOb;
	}

	public void Setup(LiveJournalObject journalOb)
	{
		if (text2dCanvasParent == null) SetupCanvas();

		// Keyed by ObjectContextPath, so there is at most one active op per object at a time.
		anno2dSrc = journalOb.GetMultiEntryWatcher((OpText2dLive op) => op?.ObjectContextPath).ActiveOps;

		annotation2ds = new NotifyList<OpInfo<OpText2dLive>>();

		// Copies each dictionary value unchanged into annotation2ds, ordered by op Time rather
		// than by key.
		dictMapper = new NotifyDictionaryListMapper<PropertyId, OpInfo<OpText2dLive>, OpInfo<OpText2dLive>>(anno2dSrc,
		                                                                                                  annotation2ds,
		                                                                                                  (k, v) => v,
		                                                                                                  (a, b) => a.Time.CompareTo(b.Time)
		);

		text2dListMapper = new NotifyListMapper<OpInfo<OpText2dLive>, TextEntryObject2D>(annotation2ds);

		// The first callback builds an entry per op; the second gets a reused entry with its new
		// source op and, when the op differs, refreshes it, bumps the render time and lays it out
		// again.
		text2dListMapper.BeginMapping(n => new TextEntryObject2D(n, journalOb.Journal, ViewingLanguage, UpdateText2d),
		                              (index, source, destination) =>
		                              {
			                              if (!Equals(source.Op, destination.CreationOp.Op)) // Technically may not ever actually happen, since the op created a new item - and also since Op equality overrides don't exist, this will almost always be not equal
			                              {
				                              // Simply update as required
				                              destination.CreationOp = source;
				                              destination.Text.Value = source.Op.Text;
				                              destination.ResolveTextData();

				                              var pid = source.Op.ObjectContextPath;
				                              // Pair is a class, so setting B changes the stored
				                              // render time in place; the id must already be in
				                              // the lookup.
				                              renderableAnnotationsLookup[pid].B = source.Time;

				                              UpdateText2d(destination);
			                              }
		                              });

		textEntryObjects.ItemAddedEvent += TextEntryObjectsOnItemAddedEvent;
		textEntryObjects.ItemChangingEvent += TextEntryObjectsOnItemChangingEvent;
		textEntryObjects.ItemRemovingEvent += TextEntryObjectsOnItemRemovingEvent;

		// Entries created before these subscriptions raised no ItemAdded event, so they are
		// replayed by hand; the handler ignores the index.
		foreach (TextEntryObject2D textEntryObject in textEntryObjects) TextEntryObjectsOnItemAddedEvent(textEntryObjects, textEntryObject, 0);

		var billboardSurface = GetComponent<AnnotationSurfaceController>();

		billboardSurface.BoardRatio.ChangedEvent += BoardAspectRatioChanged;

		if (annotation2ds.Count > 0) Singletons.RenderingController().EnqueueBoard(billboardSurface);
	}

	private void SetupCanvas()
	{
		text2dCanvasParent = new GameObject("Text 2d Canvas Parent").AddComponent<Canvas>();
		text2dCanvasParent.gameObject.layer = Layers.TextureRenderLayer;
	}

	private void TextEntryObjectsOnItemRemovingEvent(IReadonlyNotifyList<TextEntryObject2D> list,
	                                                 TextEntryObject2D          item,
	                                                 int                        index)
	{
		var id = item.CreationOp.Op.ObjectContextPath;

		// Only the render entry is dropped; the holder stays in builtAnnotationsLookup, so a later
		// add for the same id skips SetupText2d and reuses it.
		renderableAnnotationsLookup.Remove(id);

		item.Shutdown();

		Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
	}

	private void TextEntryObjectsOnItemChangingEvent(IReadonlyNotifyList<TextEntryObject2D> list,
	                                                 TextEntryObject2D          replacement,
	                                                 TextEntryObject2D          prev,
	                                                 int                        index)
	{
		var id = replacement.CreationOp.Op.ObjectContextPath;

		// Refreshes only the timestamp of the existing pair; the board state recorded at add time
		// is kept.
		renderableAnnotationsLookup[id].B = replacement.CreationOp.Time;

		UpdateText2d(replacement);
	}

	private void TextEntryObjectsOnItemAddedEvent(IReadonlyNotifyList<TextEntryObject2D> list,
	                                              TextEntryObject2D          item,
	                                              int                        index)
	{
		var objId = item.CreationOp.Op.ObjectContextPath;

		renderableAnnotationsLookup[objId] = new Pair<BoardStateLive, LiveTime>(item.CreationOp.Op.BoardState, item.CreationOp.Time);

		// The TMP holder is built only the first time an id is seen.
		if (!builtAnnotationsLookup.ContainsKey(objId)) SetupText2d(item);

		UpdateText2d(item);
	}

	private void BoardAspectRatioChanged(float newvalue, float oldvalue)
	{
		// Passes each entry as both replacement and previous so every text is laid out again
		// against the new ratio.
		foreach (TextEntryObject2D anno in textEntryObjects) TextEntryObjectsOnItemChangingEvent(textEntryObjects, anno, anno, 0);
	}

	private void SetupText2d(TextEntryObject2D item)
	{
		var          objId = item.CreationOp.Op.ObjectContextPath;
		OperationIdLive opId  = item.CreationOp.GetOpId();

		GameObject textOb = AddOpObject("AnnoText: ", objId); // These are static, so no need to know prior name
		
		TMP_Text text = Instantiate(Singletons.WellKnownAssets().TextPrefab).GetComponent<TMP_Text>();
			
		text.richText = true;
		text.alignment = TextAlignmentOptions.Left;
		text.enableWordWrapping = true;
			
		text.transform.SetParent(textOb.transform, false);
		text.gameObject.SetLayerRecursive(textOb.layer);
		
		var session = new SessionObject(objId, opId, textOb, true);
		Singletons.SessionObjectTracker().SetSessionObject(session);

		UpdateText2d(item);
	}

	private void UpdateText2d(TextEntryObject2D item)
	{
		OpText2dLive text2dOp = item.CreationOp.Op;
		OperationIdLive opId  = item.CreationOp.GetOpId();

		var objId = text2dOp.ObjectContextPath;

		// Entries without a built holder are skipped; SetupText2d calls back here once it exists.
		if (!builtAnnotationsLookup.TryGetValue(objId, out GameObject textOb)) return;

		// Registered again on every update so the tracker holds the op id of the entry's current
		// op.
		var session = new SessionObject(objId, opId, textOb, true);
		Singletons.SessionObjectTracker().SetSessionObject(session);

		AnnotationSurfaceController billboardSurface = GetComponent<AnnotationSurfaceController>();

		textOb.name = "AnnoText: " + text2dOp.Text;

		TMP_Text text = textOb.GetComponentInChildren<TMP_Text>(true);
		// Op size is divided by 350, so size 700 gives font size 2.
		text.fontSize                    = text2dOp.Size / 350f;
		text.text                        = HelperFunctions.CleanupStupidTMPTextInfiniteLoopText(item.Text.Value);
		text.fontStyle                   = HelperFunctions.ToTMProFontStyle(item.TextFontStyle.Value);

		Color4F lightenedColor = Interp.Lerp(text2dOp.Color.ToColor4F(), Color4F.White, textLightening);
	
		text.color = lightenedColor.ToColor();

		// Set the width and height to be approximately what the design said based upon the same display size as on the desktop
		TMP_TextInfo textInfo = text.GetTextInfo(text.text);
		// Width runs from Point.X to the board ratio, and height is Point.Y minus the inverse
		// ratio; with ratio 2 and Point (0.5, 1) that gives 1.5 by 0.5.
		text.rectTransform.sizeDelta = new Vector2(billboardSurface.BoardRatio.Value - text2dOp.Point.X,
		                                           text2dOp.Point.Y - 1f / billboardSurface.BoardRatio.Value);

		// Position everything
		var halfHeight = textInfo.textComponent.textBounds.size.y / 2;
		// X is Point.X plus half the width and Y drops by half the measured text height; in the
		// example above x = 0.5 + 0.75 = 1.25.
		text.rectTransform.anchoredPosition = new Vector3(text2dOp.Point.X + text.rectTransform.sizeDelta.x / 2,
		                                                  text2dOp.Point.Y - halfHeight);

		Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
	}

	public void Shutdown()
	{
		if (textEntryObjects != null)
		{
			textEntryObjects.ItemAddedEvent -= TextEntryObjectsOnItemAddedEvent;
			textEntryObjects.ItemChangingEvent -= TextEntryObjectsOnItemChangingEvent;
			textEntryObjects.ItemRemovingEvent -= TextEntryObjectsOnItemRemovingEvent;
		}

		GetComponent<AnnotationSurfaceController>().BoardRatio.ChangedEvent -= BoardAspectRatioChanged;

		foreach (var ea in textEntryObjects) ea.Shutdown();

		text2dListMapper.Dispose();
		dictMapper.Dispose();
	}
	
}
