/*
 * Exposes notify objects, default room templates and customer profile info as read-only views.
 * UpdateNotifySource swaps the sources behind those views. Consumers keep the same AllObjects,
 * AllDefaultRooms and CustomerProfileInfo references across swaps. AllDefaultRooms merges the
 * system, customer and user room templates.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;

public class NotifyDataContainer
{
	private NotifyDictionarySource<string, INotifyDataObject> notifyObsSource = new NotifyDictionarySource<string, INotifyDataObject>(new NotifyDictionary<string, INotifyDataObject>());
	public IReadonlyNotifyDictionary<string, INotifyDataObject> AllObjects;
	
	private NotifyDictionarySource<string, INotifyDataRoom> systemRoomTemplates = new NotifyDictionarySource<string, INotifyDataRoom>(new NotifyDictionary<string, INotifyDataRoom>());
	private NotifyDictionarySource<string, INotifyDataRoom> customerRoomTemplates = new NotifyDictionarySource<string, INotifyDataRoom>(new NotifyDictionary<string, INotifyDataRoom>());
	private NotifyDictionarySource<string, INotifyDataRoom> userRoomTemplates = new NotifyDictionarySource<string, INotifyDataRoom>(new NotifyDictionary<string, INotifyDataRoom>());
	public IReadonlyNotifyDictionary<string, INotifyDataRoom> AllDefaultRooms;
	
	private Setting<CustomerProfileInfo> customerProfileInfo = new Setting<CustomerProfileInfo>(null);
	public IReadonlySetting<CustomerProfileInfo> CustomerProfileInfo;

	/// <summary>
	/// Returns the id of the first object whose connected member is a Material entity and whose
	/// display name contains "Materials Rack". When there is none, FirstOrDefault yields a pair
	/// with a null Value, so the result is null.
	/// </summary>
	public string GetDefaultMaterialsRackId => AllObjects.FirstOrDefault(ob => ob.Value.ConnectedMember.Value?.EntityType == ObjectMemberEntityType.Material && ob.Value.GetDisplayName().Value.Contains("Materials Rack")).Value?.Id;

	public NotifyDataContainer()
	{
		AllObjects = notifyObsSource.Result;
		CustomerProfileInfo = customerProfileInfo;
		// The combiner is built once over the three source results, so later ReplaceSource calls
		// flow through it without rebuilding.
		AllDefaultRooms = new NotifyDictionaryCombiner<string, INotifyDataRoom>(systemRoomTemplates.Result, customerRoomTemplates.Result, userRoomTemplates.Result).Result;
	}

	/// <summary>
	/// The binding that feeds customerProfileInfo from the current notify source.
	/// </summary>
	IDisposable cpiBinding;
	
	public void UpdateNotifySource(INotifyCommunicationData notify)
	{
		if (notify == null)
		{
			// Empty dictionaries are used instead of null, so the exposed views stay usable after
			// a reset.
			notifyObsSource.ReplaceSource(new NotifyDictionary<string, INotifyDataObject>());
			systemRoomTemplates.ReplaceSource(new NotifyDictionary<string, INotifyDataRoom>());
			customerRoomTemplates.ReplaceSource(new NotifyDictionary<string, INotifyDataRoom>());
			userRoomTemplates.ReplaceSource(new NotifyDictionary<string, INotifyDataRoom>());

			cpiBinding?.Dispose();
			cpiBinding = null;

			customerProfileInfo.Value = null;
		}
		else
		{
			notifyObsSource.ReplaceSource(notify.GetCurrentObjects());
			systemRoomTemplates.ReplaceSource(notify.GetCurrentSystemRoomTemplates());
			customerRoomTemplates.ReplaceSource(notify.GetCurrentCustomerRoomTemplates());
			userRoomTemplates.ReplaceSource(notify.GetCurrentUserRoomTemplates());
			
			// The old binding is disposed before rebinding, so only one source feeds
			// customerProfileInfo.
			cpiBinding?.Dispose();
			cpiBinding = null;
			
			cpiBinding = customerProfileInfo.BindTo(notify.CustomerInfo);
		}
	}
}
