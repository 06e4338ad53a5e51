// Stand-in for UnityEngine.AsyncOperation (Unity engine): a background operation a coroutine can yield on.
// Subclasses (scene loads, web requests) report their own completion.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;

        public virtual bool isDone { get { return m_IsDone; } }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Marks the operation done.</summary>
        protected internal void Complete()
        {
            m_IsDone = true;
        }
    }
}
