using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Google.Protobuf;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// set settings in here we want all over the code.
/// </summary>
public class ControllerDataContainer : DataContainer
{
}
