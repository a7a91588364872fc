/*
 * Chooses the beetle that gameplay uses from the player's flags, checked in this order: a random
 * pick, the player's selected made beetle, or the library beetle with UsedBeetleId.
 */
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

                return BeetleLib.Instance.Get(_player.UsedBeetleId);
            }
        }

        private static BeetleItem GetRandom()
        {
            int unlockedCount = _player.Bugs.Unlocked.Count;
            int madeCount = _player.MadeBugs.Count;
            // The chance follows the counts: 3 unlocked and 1 made give 0.75, so a roll below 0.75
            // picks an unlocked library beetle and any other roll picks a made one.
            float unlockedChance = unlockedCount / (float)(unlockedCount + madeCount);

            float roll = (float)Help.Random.NextDouble();
            if (roll < unlockedChance)
            {
                int index = Help.Random.Next(unlockedCount);
                string unlockedId = _player.Bugs.Unlocked[index];
                return BeetleLib.Instance.Get(unlockedId);
            }
            else
            {
                int index = Help.Random.Next(madeCount);
                return _player.MadeBugs[index];
            }
        }

        /// <summary>
        /// Set once during static initialization of Bugs, so it keeps the Player.Instance of that
        /// moment.
        /// </summary>
        static Player _player = Player.Instance;
    }
}
