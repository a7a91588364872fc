/*
 * Gathers the sound effect clip paths used across the game, all built from one shared folder
 * prefix. Single clips are constants, and groups of variants are arrays that PlayRandom draws one
 * clip from and plays through the sound manager singleton.
 */
using UnityEngine;

namespace Audio
{
	public static class Sfx
    {
        /// <summary>
        /// The dialog and message open and close sounds all resolve to the same clip, so editing
        /// one of these four paths leaves the other three unchanged.
        /// </summary>
        public const string DIALOG_OPEN = ROOT + "ui_flyby";
        public const string DIALOG_CLOSE = ROOT + "ui_flyby";
        public const string MESSAGE_CLOSE = ROOT + "ui_flyby";
        public const string MESSAGE_OPEN = ROOT + "ui_flyby";

        public const string MAIN_MENU_IN = ROOT + "ui_menu_fly_in";
        public const string MAIN_MENU_OUT = ROOT + "ui_menu_fly_out";
        public const string MAIN_MENU_SWAP = ROOT + "ui_menu_elem_swap";

        public const string BUTTON = ROOT + "ui_click";
        public const string BUG_SELECT = ROOT + "ui_bug_select";
        public const string BUG_OPEN = ROOT + "ui_bug_unlocked";

        public const string NEW_ACHIEVEMENT = ROOT + "ui_achievement";
        public const string COLLECT_COIN = ROOT + "get_coin";
        public const string BUG_MOVE = ROOT + "bug_steps_loop";
        public const string FOTO = ROOT + "ui_photo";

        /// <summary>
        /// Every path in this class uses this prefix; the constants above can refer to it before
        /// its declaration because constants are resolved at compile time.
        /// </summary>
        private const string ROOT = "Sound/Sfx/";

        /// <summary>
        /// Variant groups are meant for PlayRandom, so adding an entry to one simply widens the
        /// choice.
        /// </summary>
        public static readonly string[] HIT_IMPACT = new[]
        {
            ROOT + "bug_death1",
            ROOT + "bug_death2",
            ROOT + "bug_death3",
        };

        public static readonly string[] HIT_FIRE = new[]
        {
            ROOT + "hit_obstacle_laser_01",
            ROOT + "hit_obstacle_laser_02",
            ROOT + "hit_obstacle_laser_03",
        };

        public static readonly string[] HISCORE = new[]
        {
            ROOT + "ui_hiscore",
            ROOT + "ui_hiscore_v2",
            ROOT + "ui_hiscore_v3",
            ROOT + "ui_hiscore_v4",
        };

        public static readonly string[] BUG_VOICE = new[]
        {
            ROOT + "bug_death_voice_01",
            ROOT + "bug_death_voice_02",
            ROOT + "bug_death_voice_03",
            ROOT + "bug_death_voice_04",
            ROOT + "bug_death_voice_05",
            ROOT + "bug_death_voice_06",
            ROOT + "bug_death_voice_07",
            ROOT + "bug_death_voice_08",
            ROOT + "bug_death_voice_09",
        };

        /// <summary>
        /// Passes the array length to Help.Random.Next to get an index, then hands that entry's
        /// path to SoundManager.Instance.PlaySfx.
        /// </summary>
        public static void PlayRandom(string[] values)
        {
            var i = Help.Random.Next(values.Length);
            SoundManager.Instance.PlaySfx(values[i], false);
        }
    }
}
