using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using DebugEditor = UnityEngine.Debug;

using System;
using VelbeZo.Gameplay;

namespace VelbeZo
{
    public static class Bugs
    {
        /// <summary>
        /// Random mode comes first, then a made bug, and otherwise the library bug whose id is
        /// stored as used.
        /// </summary>
        public static BeetleItem CurrentForGameplay
        {
            get
            {
                if (_player.IsRandomUsedBeetle)
                {
                    return GetRandom();
                }

                if (_player.IsMadeUsedBeetle)
                {
                    return _player.MadeBugs.GetUsed();
                }

                string id = _player.UsedBeetleId;
                var beetle = BeetleLib.Instance.Get(id);
                return beetle;
            }
        }

        private static BeetleItem GetRandom()
        {
            int количество_открытых = _player.Bugs.Unlocked.Count;
            int количество_созданных = _player.MadeBugs.Count;
            // This is the share of unlocked bugs among unlocked plus made ones. For example, 3
            // unlocked and 1 made gives 0.75. With both counts at 0 it is NaN, so the comparison
            // fails and the made branch is taken.
            float вероятность_открытого = количество_открытых / (float)(количество_открытых + количество_созданных);

            float случайность = (float)Help.Random.NextDouble();
            if (случайность < вероятность_открытого)
            {
                int случайный_id = Help.Random.Next(количество_открытых);
                string открытый_id = _player.Bugs.Unlocked[случайный_id];
                return BeetleLib.Instance.Get(открытый_id);
            }
            else
            {
                int случайный_id = Help.Random.Next(количество_созданных);
                return _player.MadeBugs[случайный_id];
            }
        }

        /// <summary>
        /// This is read once, when the class is first touched, so it is bound to whichever Player
        /// instance exists at that moment.
        /// </summary>
        static Player _player = Player.Instance;
    }
}
