/*
 * On Start, places the beetle chosen for gameplay under this object and records its Id for the
 * by-name achievements. Only then does it call the required Disjointer's FillBodyParts, once the
 * beetle's objects exist.
 */
using UnityEngine;
using Hive;

namespace VelbeZo.Gameplay
{
    [RequireComponent(typeof(Disjointer))]
    public class BeetleFactory : MonoBehaviour
    {
        void Start()
        {
            BeetleItem bug = Bugs.CurrentForGameplay;
            bug.Instanstiate(transform);
            Achievements.CurrentBeetle = bug.Id;
            GetComponent<Disjointer>().FillBodyParts();
        }
    }
}
