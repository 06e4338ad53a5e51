/*
 * A typed holder for one holo component's data, kept in a Setting, plus the time of its last data
 * operation. SetData rejects data of the wrong type, and GetDataCopy returns a clone.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Holo;
using Velletra.Base.Core;

public class HoloComponent<T> : GenericHoloComponent where T : ComponentData
{
    public Setting<T> Data = new Setting<T>(default);
    public LiveTime DataOpTime;

    public override void SetData(ComponentData data)
    {
        // Data of another ComponentData type is logged as an error and leaves Data unchanged.
        if (!(data is T val))
        {
            DebugOutput.Error(data + " not assignable to type " + typeof(T));
            return;
        }
        Data.Value = val;
    }

    /// <summary>
    /// Returns null when no value is set; otherwise returns the value's Clone.
    /// </summary>
    public override ComponentData GetDataCopy() => Data.Value?.Clone();

    public void SetDataOpTime(LiveTime newValueTime)
    {
        DataOpTime = newValueTime;
    }
}
