// Stands in for UnityEngine.AsyncOperation: done once the scene loader has run.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_IsDone ? 1f : 0f; }
        }

        public bool allowSceneActivation { get; set; } = true;
    }
}
