// Stand-in for UnityEngine.ISerializationCallbackReceiver (Unity engine): hooks around serialization.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
