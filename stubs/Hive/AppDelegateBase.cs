// Stand-in for the studio framework's application delegate: the boot object's component; OnLaunch runs once at Start,
// the engine's OnApplicationPause message becomes OnPause / OnResume.
using UnityEngine;

namespace Hive
{
    public abstract class AppDelegateBase : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            OnLaunch();
        }

        void OnApplicationPause(bool paused)
        {
            if (paused)
                OnPause();
            else
                OnResume();
        }

        protected abstract void OnLaunch();
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }
    }
}
