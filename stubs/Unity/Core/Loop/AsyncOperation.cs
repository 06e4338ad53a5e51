// Stand-in for UnityEngine.AsyncOperation (Unity engine): a background operation a coroutine can yield on.
// Subclasses (scene loads, web requests) report their own progress and completion.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        float m_Progress;
        Action<AsyncOperation> m_Completed;

        public virtual bool isDone { get { return m_IsDone; } }

        public virtual float progress { get { return m_IsDone ? 1f : m_Progress; } }

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        /// <summary>Raised on completion; a handler added after completion runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        protected void SetProgress(float value) { m_Progress = value; }

        /// <summary>Marks the operation done and raises completed.</summary>
        protected internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            handlers?.Invoke(this);
        }
    }
}
