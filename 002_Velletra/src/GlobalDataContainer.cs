/*
 * Empty subclass of DataContainer; all its behaviour comes from the base class.
 */
using UnityEngine;

public class GlobalDataContainer : DataContainer
{
}
