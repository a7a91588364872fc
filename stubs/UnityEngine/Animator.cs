// Stand-in for Unity's Animator: records the state asked for; no animation runs.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
        public void StopPlayback() => currentState = null;

        public void SetFloat(string name, float value)
        {
        }
    }
}
