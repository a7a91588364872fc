// Stand-in for the studio framework's MonoBehaviour base with a typed rectTransform accessor.
using UnityEngine;

namespace Hive
{
    public class MonoBehaviourWrapper : MonoBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
