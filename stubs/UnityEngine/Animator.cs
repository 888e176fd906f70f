// Stands in for UnityEngine.Animator: no animations exist, so no state ever matches (IsName is false).
namespace UnityEngine
{
    /// <summary>
    /// Play and the other animation calls do nothing here. normalizedTime is fixed at 1, as if
    /// every state had finished, while Unity reports how far the current state has actually played.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
        }

        public void Play(string stateName, int layer)
        {
        }

        public void StopPlayback()
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name)
        {
            return false;
        }

        public float normalizedTime
        {
            get { return 1f; }
        }
    }
}
