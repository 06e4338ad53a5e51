/*
 * Shows a journal object's live 3D text ops as tag objects under the boards centre, placed through
 * a TransformCopierScript tied to this object. As in the 2D path, active ops keyed by object path
 * are sorted by time and mapped to TextEntryObject3D items whose add, change and remove events
 * drive the tags. Tags are owned here: removal only hides one, a later add for the same path
 * re-attaches and shows it, and Shutdown destroys them all. Updates reach each tag's prefab as
 * child 0.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;

public class Text3DVisualizer : MonoBehaviour, ILiveJournalObjectVisualizer
{
	/// <summary>
	/// One tag per ObjectContextPath, kept after its entry is removed so it can be reused.
	/// </summary>
	readonly Dictionary<PropertyId, GameObject> built3dAnnos = new Dictionary<PropertyId, GameObject>();

	IReadonlySetting<string>                              viewingLanguage;
	NotifyDictionary<PropertyId, OpInfo<OpText3dLive>>    anno3dSegmentsSrc;
	NotifyDictionaryListMapper<PropertyId, OpInfo<OpText3dLive>, OpInfo<OpText3dLive>> dictMapper;
	NotifyList<OpInfo<OpText3dLive>>                      anno3dSegments;
	NotifyListMapper<OpInfo<OpText3dLive>, TextEntryObject3D> text3dListMapper;

	/// <summary>
	/// Null once Shutdown has released the list mapper.
	/// </summary>
	IReadonlyNotifyList<TextEntryObject3D> TextEntryObjects => text3dListMapper?.Result;

	public void Setup(LiveJournalObject journalOb)
	{
		anno3dSegmentsSrc = journalOb.GetMultiEntryWatcher((OpText3dLive op) => op.ObjectContextPath).ActiveOps;

		anno3dSegments = new NotifyList<OpInfo<OpText3dLive>>();

		dictMapper = new NotifyDictionaryListMapper<PropertyId, OpInfo<OpText3dLive>, OpInfo<OpText3dLive>>(anno3dSegmentsSrc,
		                                                                                                  anno3dSegments,
		                                                                                                  (k, v) => v,
		                                                                                                  (a, b) => a.Time.CompareTo(b.Time));

		// Take created items, and build out a collection for all the appropriate items
		text3dListMapper = new NotifyListMapper<OpInfo<OpText3dLive>, TextEntryObject3D>(anno3dSegments);

		// Assigned before BeginMapping, whose factory reads it when building each entry.
		viewingLanguage = Singletons.NotifyController().TranslationLanguage;

		// Unlike the 2D path, the update callback touches no render timestamp; it refreshes op,
		// text and resolved data, then redraws the tag.
		text3dListMapper.BeginMapping(n => new TextEntryObject3D(n, journalOb.Journal, viewingLanguage, UpdateText3dTag),
		                              (index, source, destination) =>
		                              {
			                              if (!Equals(source.Op, destination.CreationOp.Op)) // Technically may not ever actually happen, since the op created a new item - and also since Op equality overrides don't exist, this will almost always be not equal
			                              {
				                              // Simply update as required
				                              destination.CreationOp         = source;
				                              destination.Text.Value         = source.Op.Text;
				                              destination.ResolveTextData();

				                              UpdateText3dTag(destination);
			                              }
		                              });

		TextEntryObjects.ItemAddedEvent += TextEntryObjectsOnItemAddedEvent;
		TextEntryObjects.ItemChangingEvent += TextEntryObjectsOnItemChangingEvent;
		TextEntryObjects.ItemRemovingEvent += TextEntryObjectsOnItemRemovingEvent;

		// Replays entries that existed before subscribing, since they raised no ItemAdded event.
		foreach (TextEntryObject3D textEntryObject in TextEntryObjects) TextEntryObjectsOnItemAddedEvent(TextEntryObjects, textEntryObject, 0);
	}

	private void TextEntryObjectsOnItemRemovingEvent(IReadonlyNotifyList<TextEntryObject3D> list,
	                                                 TextEntryObject3D                      item,
	                                                 int                                     index)
	{
		// Hides rather than destroys, so the path stays in built3dAnnos; a tag must already exist
		// for it.
		built3dAnnos[item.CreationOp.Op.ObjectContextPath].SetActive(false);
	}

	private void TextEntryObjectsOnItemChangingEvent(IReadonlyNotifyList<TextEntryObject3D> list,
	                                                 TextEntryObject3D          replacement,
	                                                 TextEntryObject3D          prev,
	                                                 int                         index)
	{
		UpdateText3dTag(replacement);
	}

	private void TextEntryObjectsOnItemAddedEvent(IReadonlyNotifyList<TextEntryObject3D> list,
	                                              TextEntryObject3D                      item,
	                                              int                                     index)
	{
		var opTextId = item.CreationOp.Op.ObjectContextPath;

		// A tag left from an earlier entry is re-pointed at the new op's Point, shown again and
		// refreshed instead of being rebuilt.
		if (built3dAnnos.ContainsKey(opTextId))
		{
			// Hands the copier this GameObject, the nearest ImportTransformIdentifier ancestor's
			// GameObject or null, and the op Point, with the same flags BuildText3DTag uses.
			built3dAnnos[opTextId].GetComponent<TransformCopierScript>().SetupSources(gameObject,
			                                                                          true,
			                                                                          true,
			                                                                          false,
			                                                                          gameObject.GetComponentInAllParents<ImportTransformIdentifier>()?.gameObject,
			                                                                          item.CreationOp.Op.Point.ToVec3());
			built3dAnnos[opTextId].SetActive(true);
			UpdateText3dTag(item);
			return;
		}

		BuildText3DTag(item);
		UpdateText3dTag(item);
	}

	public void Shutdown()
	{
		if (TextEntryObjects != null)
		{
			TextEntryObjects.ItemAddedEvent -= TextEntryObjectsOnItemAddedEvent;
			TextEntryObjects.ItemChangingEvent -= TextEntryObjectsOnItemChangingEvent;
			TextEntryObjects.ItemRemovingEvent -= TextEntryObjectsOnItemRemovingEvent;
			foreach (TextEntryObject3D ea in TextEntryObjects) ea.Shutdown();
		}

		text3dListMapper?.Dispose();
		text3dListMapper = null;

		// Entries are shut down and the mapper released before the tags are destroyed and the
		// lookup cleared.
		foreach (var obj in built3dAnnos.Values) Destroy(obj);
		built3dAnnos.Clear();

		dictMapper.Dispose();
	}

	public void BuildText3DTag(TextEntryObject3D op)
	{
		// Marked as a text3d object type and parented under the boards centre instead of under
		// this object.
		GameObject tagObject = new GameObject();
		var        o         = tagObject.AddComponent<ObjectTypeIdentifier>();
		o.ObjectType.Value = ObjectTypeIdentifier.MenuType.text3d;

		tagObject.transform.SetParent(Singletons.BoardsCenter(), false);
		tagObject.AddComponent<TransformCopierScript>();
		tagObject.SetActive(false);
		
		var activeBoard = tagObject.GetComponent<TransformCopierScript>();
		activeBoard.SetupSources(gameObject,
		                         true,
		                         true,
		                         false,
		                         gameObject.GetComponentInAllParents<ImportTransformIdentifier>()?.gameObject,
		                         op.CreationOp.Op.Point.ToVec3());

		tagObject.SetActive(true);

		// The new tag has no other children, so the prefab becomes child 0, which UpdateText3dTag
		// relies on.
		GameObject menuPrefab = Instantiate(Singletons.WellKnownAssets().Text3dPrefab);
		menuPrefab.transform.SetParent(tagObject.transform, false);
		tagObject.name = "ObjectTextTag: " + op.Text.Value;

		// The same session object goes to the prefab's pointer interaction and to the tracker, so
		// both see this path and op id.
		var opInfo = new SessionObject(op.CreationOp.Op.ObjectContextPath, op.CreationOp.GetOpId(), tagObject, true);
		menuPrefab.GetComponent<ObjectTagPointerInteraction>().SetSessionObject(opInfo);
		Singletons.SessionObjectTracker().SetSessionObject(opInfo);

		// Recording the tag lets later UpdateText3dTag calls, including the one right after in the
		// add handler, find it.
		built3dAnnos[op.CreationOp.Op.ObjectContextPath] = tagObject;

		//Setup the text here
		menuPrefab.GetComponent<ObjectTagVisualizer>().SetupText(op.Text.Value, op.CreationOp.Op.Color.ToColor());
	}

	private void UpdateText3dTag(TextEntryObject3D op)
	{
		// Entries without a tag are ignored; the add handler builds it first.
		if (!built3dAnnos.ContainsKey(op.CreationOp.Op.ObjectContextPath)) return;

		var          opId = op.CreationOp.GetOpId();
		GameObject tagObject = built3dAnnos[op.CreationOp.Op.ObjectContextPath];

		var opInfo = new SessionObject(op.CreationOp.Op.ObjectContextPath, opId, tagObject, true);
		var          obtp = tagObject.transform.GetChild(0).GetComponent<ObjectTagPointerInteraction>();

		// Compared with Equals; when it differs, both the pointer interaction and the tracker get
		// the new session object.
		if (!Equals(obtp.AffectedObject, opInfo))
		{
			obtp.SetSessionObject(opInfo);
			Singletons.SessionObjectTracker().SetSessionObject(opInfo);
		}

		// The menu object sits at the op's Normal as a local offset within the tag.
		tagObject.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().MenuObject.transform.localPosition = op.CreationOp.Op.Normal.ToVec3();
		//Setup the text here
		tagObject.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().UpdateText(op.Text.Value, op.CreationOp.Op.Color.ToColor());
	}
}
