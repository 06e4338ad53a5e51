using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MenuBindings
{
    /// <summary>
    /// Custom Event Class needed for Unity to convert type <see cref="ColorBlock"/> struct<br/>
    /// into a serializable object for use with inspectors + scripts
    /// </summary>
    [System.Serializable]
    public class UnityColorBlockEvent : UnityEvent<ColorBlock>
    {
    }
}
