// Stand-in for Unity's Animator (UnityEngine): no clips; Play records the state name, every state lasts 0 seconds.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;

        // The state last played (read by the start program).
        public string CurrentState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            CurrentState = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(CurrentState);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        public float length { get { return 0f; } }
        public bool IsName(string name) { return name == state; }
    }
}
