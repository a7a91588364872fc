// Stand-in for Unity's Animator: no animation runs.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void StopPlayback() { }

        public void SetFloat(string name, float value)
        {
        }
    }
}
