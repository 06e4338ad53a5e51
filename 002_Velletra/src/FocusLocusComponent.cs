/*
 * A holo component that only stores FocusLocusData through its base class.
 */
using Velletra.Holo;
using UnityEngine;

public class FocusLocusComponent : HoloComponent<FocusLocusData>
{

}
