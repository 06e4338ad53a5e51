/*
 * Gives object managers a shared lifecycle for a built object hierarchy placed under a root
 * GameObject. Post-creation initialization parents the hierarchy under the root and wires property
 * managers and property-bound components to per-child property containers. It also registers child
 * session objects and runs journal, post-load and deferred room setup hooks, yielding whenever a
 * batch runs past 30 ms. Shutdown untracks those session objects, shuts the same component kinds
 * down, disposes property managers and then the registered disposables. Both passes take child ids
 * from GetIdForChildGameObject, so what initialization tracks is what shutdown untracks.
 */
using Assets.ObjectControllers;
using Velletra.Base;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.Objects;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.EngineConnector;

namespace Assets.Scripts.ObjectsSystem
{
	public abstract class AObjectTypeManager : IObjectTypeManager, IObjectLoadStatus
	{
		public PropertyId ObjectId { get; }
		public GameObject UltraParent { get; } // Root of the object
		public OperationIdLive OperationId { get; }
		public ObjectTypeIdentifier ObjectTypeIdentifier { get; }

		/// <summary>
		/// Items added through Reg; CommonShutdown disposes them in order, skipping nulls, then
		/// clears the list.
		/// </summary>
		protected List<IDisposable> disposables { get; } = new();
		/// <summary>
		/// Filled by reference in SetupDeferredSetups when room setups exist; disposed and nulled
		/// first in CommonShutdown.
		/// </summary>
		private IDisposable roomCompletionHandle;

		/// <summary>
		/// Starts as Ready; subclasses move it to Loading, Complete or Destroyed, and outside code
		/// reads it only through Status.
		/// </summary>
		protected Setting<ObjectLoadStatusEnum> status = new(ObjectLoadStatusEnum.Ready);
		public IReadonlySetting<ObjectLoadStatusEnum> Status => status;

		public PropertySetManager ObjectPropertiesContainer { get; }

		protected AObjectTypeManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager objectPropertiesContainer)
		{
			ObjectId = oid;
			OperationId = opid;
			UltraParent = ultraParent;
			ObjectPropertiesContainer = objectPropertiesContainer;

			// Read once from the root; DoPostCreationCommonInitialization dereferences it at its
			// end, so the root must carry this component by then.
			ObjectTypeIdentifier = ultraParent.GetComponent<ObjectTypeIdentifier>();
		}

		/// <summary>
		/// Order is room handle, then hierarchy, then registered disposables, so registered items
		/// are still alive while the hierarchy's components shut down.
		/// </summary>
		protected void CommonShutdown(GameObject builtObj)
		{
			roomCompletionHandle?.Dispose();
			roomCompletionHandle = null;

			CommonShutdownObject(builtObj);

			foreach (var d in disposables)
				d?.Dispose();
			disposables.Clear();
		}
		protected void CommonShutdownObject(GameObject builtObj)
		{
			// With no live object the hierarchy is left alone, but CommonShutdown still disposes
			// the room handle and registered items.
			if (builtObj.NullOrDestroyed()) return;

			var journalInits = builtObj.GetComponentsInChildren<ILiveJournalInitializable>(true);
			var initializables = builtObj.GetComponentsInChildren<IContentPostLoadSetup>(true);
			var roomInitializables = builtObj.GetComponentsInChildren<IHoloPostCompleteRoomLoadSetup>(true);
			var propertyControllers = builtObj.GetComponentsInChildren<IPropertyBoundComponent>(true);
			// Uses only the first accessor found, inactive ones included; with none, an empty list
			// makes the final dispose loop a no-op.
			var propertyNodeControllers = builtObj.GetComponentInChildren<HoloComponentAccessor>(true)?.propManagers
				?? new List<Pair<string, IPropertyBoundManager>>();

			// Includes the root and inactive children, the same set initialization walks, so each
			// tracked child id is untracked here.
			foreach (var node in builtObj.GetComponentsInChildren<Transform>(true))
			{
				var nej = ObjectId;
				var id = GetIdForChildGameObject(node);
				if (id != null)
				{
					// Rebuilds the same composite id that initialization registered for this node.
					nej = ObjectId.Push(id);

					Singletons.SessionObjectTracker()
						.UntrackSessionObject(nej);
				}

				foreach (var visualizer in node.GetComponents<ILiveJournalObjectVisualizer>())
				{
					if (!visualizer.NullOrDestroyed())
						visualizer.Shutdown();
				}
			}

			// Shutdown runs per kind: post-load setups, room setups, property-bound components,
			// then property managers are disposed.
			foreach (var initializable in initializables)
			{
				if (!initializable.NullOrDestroyed())
					initializable.Shutdown();
			}
			foreach (var initializable in roomInitializables)
			{
				if (!initializable.NullOrDestroyed())
					initializable.Shutdown();

			}
			foreach (var initializable in propertyControllers)
			{
				if (!initializable.NullOrDestroyed())
					initializable.Shutdown();
			}

			foreach (var controller in propertyNodeControllers)
			{
				controller.B.Dispose();
			}
		}

		protected void Reg(IDisposable d)
		{
			disposables.Add(d);
		}

		public abstract void Activate();
		public abstract void Deactivate();
		public abstract void Shutdown();

		/// <summary>
		/// Returns early if either the built object or the root is gone; pf is optional and only
		/// adds progress and cancellation.
		/// </summary>
		protected virtual async Task DoPostCreationCommonInitialization(GameObject builtObj, IProcessFeedback pf = null)
		{
			if (builtObj.NullOrDestroyed()) return;
			if (UltraParent.NullOrDestroyed()) return; // We must've shutdown during async load

			// worldPositionStays false keeps the built object's local values, so it is placed
			// relative to the root.
			builtObj.transform.SetParent(UltraParent.transform, false);

			var journalInits = builtObj.GetComponentsInChildren<ILiveJournalInitializable>(true);
			var initializables = builtObj.GetComponentsInChildren<IContentPostLoadSetup>(true);
			var roomInitializables = builtObj.GetComponentsInChildren<IHoloPostCompleteRoomLoadSetup>(true);

			// Property managers are set up first, each with the container named by its string key,
			// before any per-node component.
			foreach (var node in builtObj.GetComponentInChildren<HoloComponentAccessor>(true)?.propManagers
				?? new List<Pair<string, IPropertyBoundManager>>())
			{
				var propset = ObjectPropertiesContainer.GetContainer(node.A);

				node.B.Setup(propset);
			}

			var allNodes = builtObj.GetComponentsInChildren<Transform>(true);

			// Time slicing: after each item, once more than 30 ms have passed, the loop yields,
			// rechecks both objects, honours cancellation, resets the timer and reports progress.
			var startTimeMs = DateTimeCache.MsSinceStart;
			for (int ni = 0; ni < allNodes.Length; ni++)
			{
				var node = allNodes[ni];

				// Nodes without an id fall back to the root id, so their visualizers get the
				// root's journal object and their components the root container.
				var nej = ObjectId;
				var id = GetIdForChildGameObject(node);
				if (id != null)
				{
					nej = ObjectId.Push(id);

					// Only id-bearing nodes get a SessionObject, tying the composite id to that
					// node's GameObject.
					var lob2 = new SessionObject(
						nej,
						OperationId,
						node.gameObject
					);

					Singletons.SessionObjectTracker()
						.SetSessionObject(lob2);
				}

				foreach (var visualizer in node.GetComponents<ILiveJournalObjectVisualizer>())
				{
					if (!visualizer.NullOrDestroyed())
						visualizer.Setup(Singletons.SessionController().LiveJournal.GetMyJournalObject(nej));
				}

				foreach (var controller in node.GetComponents<IPropertyBoundComponent>())
				{
					if (!controller.NullOrDestroyed())
						controller.Setup(id == null ? ObjectPropertiesContainer : ObjectPropertiesContainer.GetContainer(id));
				}

				if (DateTimeCache.MsSinceStart > startTimeMs + 30)
				{
					await Task.Delay(1); // hand back to main thread
					if (builtObj.NullOrDestroyed()) return;
					if (UltraParent.NullOrDestroyed()) return; // We must've shutdown during async load
					pf?.CancelToken.ThrowIfCancellationRequested();
					startTimeMs = DateTimeCache.MsSinceStart;

					// Total is nodes plus journal plus post-load items; room setups are not
					// counted. E.g. 100 nodes, 10 journal, 5 post-load gives 115, so node 40
					// reports 40 of 115.
					pf?.Progress?.UpdateCurrentStep(ni, allNodes.Length + journalInits.Length + initializables.Length, "Initializing Nodes...");
				}
			}

			// Journal initializables all receive the root ObjectId, not a per-child id.
			for (int ci = 0; ci < journalInits.Length; ci++)
			{
				var journalInit = journalInits[ci];
				if (!journalInit.NullOrDestroyed())
					journalInit.Initialize(ObjectId);

				if (DateTimeCache.MsSinceStart > startTimeMs + 30)
				{
					await Task.Delay(1); // hand back to main thread
					if (builtObj.NullOrDestroyed()) return;
					if (UltraParent.NullOrDestroyed()) return; // We must've shutdown during async load
					pf?.CancelToken.ThrowIfCancellationRequested();
					startTimeMs = DateTimeCache.MsSinceStart;

					pf?.Progress?.UpdateCurrentStep(allNodes.Length + ci, allNodes.Length + journalInits.Length + initializables.Length, "Initializing Journal components...");
				}
			}

			for (int ci = 0; ci < initializables.Length; ci++)
			{
				var initializable = initializables[ci];

				if (!initializable.NullOrDestroyed())
					initializable.ContentPostLoadSetup();

				if (DateTimeCache.MsSinceStart > startTimeMs + 30)
				{
					await Task.Delay(1); // hand back to main thread
					if (builtObj.NullOrDestroyed()) return;
					if (UltraParent.NullOrDestroyed()) return; // We must've shutdown during async load
					pf?.CancelToken.ThrowIfCancellationRequested();
					startTimeMs = DateTimeCache.MsSinceStart;

					pf?.Progress?.UpdateCurrentStep(allNodes.Length + journalInits.Length + ci, allNodes.Length + journalInits.Length + initializables.Length, "Initializing Journal components...");
				}
			}

			// Room setups are handed off rather than run here; the handle is only replaced when at
			// least one exists.
			if (roomInitializables.Length > 0)
				HoloPostCompleteRoomSetupHelper.SetupDeferredSetups(roomInitializables, ref roomCompletionHandle);

			// Now that loading is done, we can update bounds for snap rotation
			UltraParent.GetComponent<SnapPointsTracker>()?.UpdatePointsWithObjectData(ObjectTypeIdentifier.ObjectType.Value);

			// Now that loading is done, we can update colliders for focus overlays
			UltraParent.GetComponent<ObjectFocusColliderBuilder>()?.RecalculateFocusColliders();
		}
		/// <summary>
		/// Content component wins over frame component, so a node with both yields the surface id;
		/// a null or destroyed node, or one with neither, yields null.
		/// </summary>
		protected virtual string GetIdForChildGameObject(Transform node)
		{
			if (node.NullOrDestroyed()) return null;

			var cont = node.GetComponent<IPrefabContentComponent>();
			if (cont != null)
				return cont.PrefabSurfaceComponentId;

			var cont2 = node.GetComponent<IPrefabFrameComponent>();
			if (cont2 != null)
				return cont2.PrefabFrameComponentId;

			return null;
		}
	}
}
