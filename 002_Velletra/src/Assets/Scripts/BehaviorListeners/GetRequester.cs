/*
 * Sends a GET request for the serialized URL and reports the outcome through two inspector-wired
 * events: onDownloaded receives the download handler on success, and onFailed fires otherwise. The
 * request is sent at Start when requestOnStart is set, or whenever Request is called.
 * OnAfterDeserialize copies the serialized headers list into a name-to-value dictionary. AddHeader
 * and AddCustomerDomainHeader write to that same dictionary at runtime. The coroutine reads the
 * dictionary when it builds the request, so a header must be added before Request is called for it
 * to be sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;

namespace Assets.Scripts.BehaviorListeners
{
  public class GetRequester : MonoBehaviour, ISerializationCallbackReceiver
  {
    public UnityDownloadEvent onDownloaded;
    public UnityEvent onFailed;
    [SerializeField] string _url;
    [SerializeField] bool requestOnStart;
    [SerializeField] List<CustomHeader> headers = new List<CustomHeader>();
    /// <summary>
    /// OnAfterDeserialize rebuilds this dictionary from headers, and a later entry overwrites an
    /// earlier one with the same name. Headers added at runtime live only here and are discarded
    /// when deserialization rebuilds the dictionary.
    /// </summary>
    Dictionary<string, string> _dict;

    public string url
    {
      get { return _url; }
    }

    void Start()
    {
      if (!requestOnStart)
        return;
      Request();
    }

    public void Request()
    {
      // With a null or empty URL, Request does nothing and neither event fires.
      if (string.IsNullOrEmpty(_url)) return;
      StartCoroutine(GettingRequest(_url));
    }

    private IEnumerator GettingRequest(string path)
    {
      // Start a download of the given URL
      var www = UnityWebRequest.Get(path);

      //add custom headers
      foreach (var header in _dict)
      {
        www.SetRequestHeader(header.Key, header.Value);
      }

      Debug.Log("Get Request " + path);
      // wait until the download is done
      yield return www.SendWebRequest();

      // Every non-success result goes to onFailed, whether it is a connection error, a protocol
      // error such as HTTP 404, or a data processing error.
      if (www.result != UnityWebRequest.Result.Success)
      {
        Debug.Log(www.error);
        onFailed.Invoke();
      }
      else
      {
        Debug.Log(www.downloadHandler.text);
        onDownloaded.Invoke(www.downloadHandler);
      }
    }

    public void AddCustomerDomainHeader(string value) {
      AddHeader("X-Customer-Domain", value);
    }

    /// <summary>
    /// A duplicate name overwrites the stored value instead of throwing, as Dictionary.Add would.
    /// </summary>
    public void AddHeader(string name, string value)
    {
      if (_dict.ContainsKey(name))
      {
        _dict[name] = value;
      }
      else
      {
        _dict.Add(name, value);
      }
    }

    /// <summary>
    /// Callback function that is called before Unity serialization
    /// </summary>
    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// Callback function that is called after Unity deserialization
    /// </summary>
    public void OnAfterDeserialize()
    {
      if (_dict == null)
      {
        _dict = new Dictionary<string, string>();
      }
      else
      {
        _dict.Clear();
      }

      foreach(CustomHeader header in headers)
      {
        AddHeader(header.name, header.value);
      }
    }

    [Serializable]
    public class UnityDownloadEvent : UnityEvent<DownloadHandler>
    {
    }

    [Serializable]
    public struct CustomHeader
    {
      public string name;
      public string value;
    }
  }
}
