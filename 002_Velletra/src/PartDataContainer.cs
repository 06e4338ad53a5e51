/*
 * Declares a DataContainer subtype that adds no members of its own.
 */
using Assets.ObjectControllers;
using Assets.Scripts.Misc;
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

public class PartDataContainer : DataContainer
{
}
