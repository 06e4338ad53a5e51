/*
 * Managers for message entries, with chat and transcription variants over one abstract base. Base
 * setup names the root after the entry, defines a "type" property of "chat", builds
 * MessageEntryProperties over the container and marks the status Complete synchronously. Each
 * subclass then adds its own empty marker context to the container unless one of that type is
 * already there, and registers the returned handle for disposal at shutdown.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ContainerContext;
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Base.Settings;

namespace Assets.Scripts.ObjectsSystem
{
	/// <summary>
	/// Empty marker; its type alone distinguishes chat-origin containers.
	/// </summary>
	public class ChatEntryContext : IPropertyContainerContext { }
	public class ChatEntryObjectManager : MessageEntryObjectManager
	{
		public ChatEntryObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
			: base(oid, opid, ultraParent, propertyContainer)
		{
		}

		public override void Setup(ContentTypeChatEntry ch)
		{
			base.Setup(ch);

			/// Context types can be used to differentiate properties on a container but also to :
			// Later discoverable metadata queries of types of content / origins for experiences
			if (!ObjectPropertiesContainer.HasContextOfType<ChatEntryContext>())
				Reg(ObjectPropertiesContainer.AddContext(new ChatEntryContext()));
		}
	}

	public class TranscriptionEntryContext : IPropertyContainerContext { }
	public class TranscriptionEntryObjectManager : MessageEntryObjectManager
	{
		public TranscriptionEntryObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) 
			: base(oid, opid, ultraParent, propertyContainer)
		{
		}

		public override void Setup(ContentTypeChatEntry ch)
		{
			base.Setup(ch);

			// Skipping an existing context avoids a duplicate when Setup runs again on the same
			// container.
			if (!ObjectPropertiesContainer.HasContextOfType<TranscriptionEntryContext>())
				Reg(ObjectPropertiesContainer.AddContext(new TranscriptionEntryContext()));
		}

		/// <summary>
		/// Only forwards to the base shutdown.
		/// </summary>
		public override void Shutdown()
		{
			base.Shutdown();
		}
	}

	public abstract class MessageEntryObjectManager : AObjectTypeManager
	{
		private MessageEntryProperties propsManager;
		public MessageEntryProperties PropsManager => propsManager;

		public MessageEntryObjectManager(PropertyId oid, OperationIdLive opid, UnityEngine.GameObject ultraParent, PropertySetManager propertyContainer) 
			: base(oid, opid, ultraParent, propertyContainer)
		{
		}

		/// <summary>
		/// Properties are created before being set up on the container; status goes straight to
		/// Complete since nothing loads asynchronously.
		/// </summary>
		public virtual void Setup(ContentTypeChatEntry ch)
		{
			// The root is named type, colon, text, so an entry with text "hi" becomes its chat
			// type followed by ": hi".
			UltraParent.name = $"{ch.ChatType}: {ch.ChatText}";

			propsManager = new MessageEntryProperties(ch.ChatText, ch.ChatType);

			// Registered so CommonShutdown disposes the property definition.
			Reg(ObjectPropertiesContainer.DefineStringProperty("type", "chat", PropertyDefs.PropertyContext_Type_Meta));

			propsManager.Setup(ObjectPropertiesContainer);

			status.Value = ObjectLoadStatusEnum.Complete;
		}

		public override void Activate()
		{
		}

		public override void Deactivate()
		{
		}

		public override void Shutdown()
		{
			CommonShutdown(null);
			status.Value = ObjectLoadStatusEnum.Destroyed;

			// Null if Setup never ran, in which case nothing is shut down.
			propsManager?.Shutdown();
		}

	}
}
