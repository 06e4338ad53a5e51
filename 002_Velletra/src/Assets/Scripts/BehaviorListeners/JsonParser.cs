/*
 * Parses a downloaded response body as JSON and passes the result to each configured Parser in
 * list order. Each Parser walks its key path from the root. It raises a string or bool event only
 * when the value it reaches has the type it expects.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.BehaviorListeners
{
  public class JsonParser : MonoBehaviour
  {
    public List<Parser> parsers;
    private JsonData jdata;

    public void OnDownloaded(DownloadHandler handler)
    {
      jdata = JsonMapper.ToObject(handler.text);

      foreach (Parser parser in parsers)
      {
        parser.Parse(jdata);
      }
    }

    [Serializable]
    public class Parser
    {
      public ParseType parseType;
      public List<string> path;
      public global::MenuBindings.UnityStringEvent onParseString;
      public global::MenuBindings.UnityBoolEvent onParseBool;

      public void Parse(JsonData jsonData)
      {
        JsonData jdata = jsonData;
        // A missing key is skipped instead of stopping the walk, so the next key is looked up at
        // the same level. For example, with path ["a","b"] and JSON {"b":true}, "a" is skipped,
        // "b" is found at the root, and the walk ends on true.
        for (int i = 0; i < path.Count; i++)
        {
          if (jdata.Keys.Contains(path[i]))
          {
            jdata = jdata[path[i]];
          }
        }
        if (jdata == null) return;
        // Int, Float and Object have no case here, so those parse types never raise an event.
        switch (parseType)
        {
          case ParseType.String:
            ParseString(jdata);
            break;
          case ParseType.Bool:
            ParseBool(jdata);
            break;
        }
      }

      private void ParseString(JsonData jsonData)
      {
        if (jsonData.IsString)
        {
          onParseString.Invoke(jsonData.ToString());
        }
      }

      private void ParseBool(JsonData jsonData)
      {
        if (jsonData.IsBoolean)
        {
          onParseBool.Invoke((bool)jsonData);
        }
      }

      public enum ParseType
      {
        String,
        Bool,
        Int,
        Float,
        Object
      }
    }
  }
}
