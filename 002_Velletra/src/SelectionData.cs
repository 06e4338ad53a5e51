/*
 * Holds the current selection as an observable setting and routes every change through methods
 * that first map ids to selectable targets and reject locked roots. The result is null for
 * nothing, a NodeSelection for one id, or a MultiSelection for several. Initialize must run once
 * the container holds a SelectionModeState. It subscribes to the root-selection flag: turning the
 * flag on converts a multi-selection to root ids, and turning it off clears the selection.
 */
using System.Linq;
using Assets.Scripts.Misc;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using UnityEngine;
using Velletra.EngineConnector;

public class SelectionData : DataContainerData, IInitializedData
{
	/// <summary>
	/// Null means nothing is selected; outside code reads this only through SelectedObject.
	/// </summary>
	private ISetting<ISelection> selectedObject = new Setting<ISelection>(null);

	public IReadonlySetting<ISelection> SelectedObject => selectedObject;

	public void Initialize()
	{
		dataConainerObject.GetComponent<DataContainer>().Get<SelectionModeState>().SelectingRootObjects.ChangedEvent += SelectingRootObjectsOnChangedEvent;
	}

	private void SelectingRootObjectsOnChangedEvent(bool selectRoots, bool oldvalue)
	{
		if (selectRoots && !oldvalue)
		{
			if (SelectedObject.Value is MultiSelection msel)
			{
				SelectObjects(msel.Multi.OfType<ISpaceSelection>().Select(s => s.ToObjectRootId()));
			}
		}
		else if (!selectRoots && oldvalue) 
		{ 
			SelectNone();
		}
	}

	public void SelectNone()
	{
		selectedObject.Value = null;
	}

	public void SelectObjects(System.Collections.Generic.IEnumerable<PropertyId> ids)
	{
		// Locked ids map to null and are removed, so they never count toward the total.
		var mapped = ids.Select(FilterMapSelection)
				.Where(pid => pid != null)
				.Distinct()
				.ToList();

		// Duplicates are collapsed before counting. For example, "x/content" and "x" both map to
		// "x" and give one NodeSelection, not a multi-selection of one item.
		if (mapped.Count == 0)
		{
			selectedObject.Value = null;
		}
		else if (mapped.Count == 1)
		{
			selectedObject.Value = new NodeSelection(mapped[0]);
		}
		else
		{
			selectedObject.Value = new MultiSelection(mapped.Select(pid => new NodeSelection(pid)));
		}

	}

	public void SelectProperty(PropertyId prop)
	{
		// Only the owning node is checked for mapping and locks; the unmapped property id is what
		// gets selected.
		var poppedProp = prop.Pop();
		var mapped = FilterMapSelection(poppedProp);
		if(mapped == null)
		{
			selectedObject.Value = null;
			return;
		}

		selectedObject.Value = new PropertySelection(prop);
	}

	public void SelectObject(PropertyId id)
	{
		// Reselecting the current node returns before filtering, so the setting and the mobile
		// handoff are left untouched.
		if (selectedObject.Value is NodeSelection ens && ens.PropertyNodeId == id) { return; }

		id = FilterMapSelection(id);
		if (id == null)
		{
			selectedObject.Value = null;
		}
		else
		{
			selectedObject.Value = new NodeSelection(id);
		}

		Debug.Log("Selected Object: " + id + " : " + selectedObject.Value);

		// On phone and mobile clients, the GameObject found for the filtered id is also passed on
		// to the mobile store reference.
		if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.VMobile)
		{
			var selId = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
			StoreMobileReference.GetSelectedObject(selId);
		}
	}

	public void ToggleSelectionOfObject(PropertyId id)
	{
		id = FilterMapSelection(id);
		if (id == null) { return; }

		if (selectedObject.Value is MultiSelection msel)
		{
			// Is id in multisel?
			if (msel.Multi.IndexOf(ssel => ssel is NodeSelection ens && ens.PropertyNodeId == id) == -1)
			{
				selectedObject.Value = new MultiSelection(msel.Multi.And(new NodeSelection(id)));
			}
			else
			{
				var filtered = msel.Multi.Where(ssel => !(ssel is NodeSelection ens) || !(ens.PropertyNodeId == id)).ToList();
				// Removing the second-to-last item collapses the selection to the remaining one.
				// For example, toggling B in a multi-selection of A and B leaves A alone rather
				// than a one-item multi-selection.
				if (filtered.Count == 0)
				{
					selectedObject.Value = null;
				}
				else if (filtered.Count == 1)
				{
					selectedObject.Value = filtered[0];
				}
				else
				{
					selectedObject.Value = new MultiSelection(filtered);
				}
			}
		}
		else if (selectedObject.Value is NodeSelection ens && ens.PropertyNodeId == id) { selectedObject.Value = null; }

		else if (selectedObject.Value is ISpaceSelection es)
		{
			// Any other space selection is kept, and the new node is joined to it.
			selectedObject.Value = new MultiSelection(es, new NodeSelection(id));
		}
		else if (selectedObject.Value is GameObjectSelection gos)
		{
			selectedObject.Value = new NodeSelection(id);
		}
		else
		{
			selectedObject.Value = new NodeSelection(id);
		}
	}

	private PropertyId FilterMapSelection(PropertyId id)
	{
		// Check for special ids, where there's both a content and contentFacade
		// You cannot move the content, and movements can only affect the facade property
		// If the selection is on the facade, it should instead be on the surrounding content, since it's easier to get to the control gizmo.
		if (id?.MainId() == "content" || id?.MainId() == "holoRoot" || id?.MainId() == "importTransform") { id = id.Pop(); }

		// Verify id is valid
		if (id == null)
		{
		    return null;
	    }

		// Verify that root object (or its parent) isn't locked
		var rootId = id.ToRootId();
		// Ids without a root id skip the lock check.
		if (rootId == null) { return id; }
		// A root counts as locked only when its lockedState boolean exists and is true; a missing
		// property counts as unlocked.
		var lockedState = Singletons.SessionController().PropertiesSystem.SearchForBooleanValueSimple(rootId.Push("lockedState"));
		if (lockedState != null && lockedState.Current.Value.Value)
		{
			return null;
		}

		return id;
	}
}
