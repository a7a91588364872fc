/*
 * Builds the game's achievement catalog as lazily created static objects and tracks their
 * progress. DescripAchievementGroup turns one list of target values into tiers of
 * DescripAchievement that all share a single progress value. DescripAchievement stores its targets
 * multiplied by a koef, so progress can be counted in finer units than it is shown. Each property
 * creates its object on first read and returns that same instance afterwards, and AppDelegate
 * registers them with GameCenter before starting it. BeetleFactory sets CurrentBeetle, and the
 * Update...ByName methods count only while that beetle is being played.
 */
using System.Collections.Generic;
using UnityEngine;
using Hive;
using Hive.GameCenter;
using VelbeZo.Gameplay;

public static class Achievements
{
    private static DescripAchievementGroup _dieXTimes;
    private static DescripAchievementGroup _collectSingleXCoins;
    private static DescripAchievementGroup _unlockXBugs;

    /// <summary>
    /// Scale for meter achievements: targets are stored in hundredths, so the 5-meter tier holds
    /// 500 and progress must be added in the same unit.
    /// </summary>
    public const int CRAWL_KOEF = 100;
    private static DescripAchievementGroup[] _crawlXMetersOnLevel;
    
    /// <summary>
    /// Id of the beetle in the current run. BeetleFactory sets it, and the Update...ByName methods
    /// compare it with the *_BY_NAME_ID constants before counting.
    /// </summary>
    public static string CurrentBeetle;


    public const string CRAWL_BY_NAME_ID = "Ladybug";
    private const int CRAWL_BY_NAME_LENGTH = 25;
    private static DescripAchievement _crawlByName;

    public const string DIE_BY_NAME_ID = "Summer_chafer";
    private const int DIE_BY_NAME_COUNT = 50;
    private static DescripAchievement _dieByName;

    public const string COINS_BY_NAME_ID = "Ladybug";
    private const int COINS_BY_NAME_COUNT = 50;
    private static DescripAchievement _coinsByName;

    public static DescripAchievementGroup DieXTimes
    {
        get
        {
            if (_dieXTimes == null)
            {
                // Three tiers keyed by target value.
                _dieXTimes = new DescripAchievementGroup(
                new int[] { 10, 100, 666 },
                "Die {0} times",
                "Die{0}",
                new string[] { "CgkI8JKTh7sGEAIQEw",
                "CgkI8JKTh7sGEAIQFA",
                "CgkI8JKTh7sGEAIQFQ", }
                );
            }
            return _dieXTimes;
        }
    }

    public static DescripAchievementGroup CollectSingleXCoins
    {
        get
        {
            if (_collectSingleXCoins == null)
            {
                // The group's Value setter ignores values that are not higher, so reporting each
                // run's total keeps the best single run.
                _collectSingleXCoins = new DescripAchievementGroup(
                new int[] { 3, 10, 25 },
                "Collect {0} coins in the single run",
                "SingleCoins{0}",
                new string[] { "CgkI8JKTh7sGEAIQDQ",
                "CgkI8JKTh7sGEAIQDg",
                "CgkI8JKTh7sGEAIQDw", }
                );
            }
            return _collectSingleXCoins;
        }
    }

    public static DescripAchievementGroup UnlockXBugs
    {
        get
        {
            if (_unlockXBugs == null)
            {
                // The top tier is the beetle count at first access. Because targets become
                // dictionary keys, a count of 3 or 15 would repeat a key and make the constructor
                // throw.
                _unlockXBugs = new DescripAchievementGroup(
                new int[] { 3, 15, BeetleLib.Instance.Count },
                "Unlock {0} bugs",
                "UnlockBugs{0}",
                new string[] { "CgkI8JKTh7sGEAIQEA",
                "CgkI8JKTh7sGEAIQEQ",
                "CgkI8JKTh7sGEAIQEg", }
                );
            }
            return _unlockXBugs;
        }
    }

    public static DescripAchievementGroup[] CrawlXMetersOnLevel
    {
      get
      {
        if (_crawlXMetersOnLevel == null)
        {
          // One group per location, named after its style; this requires StyleLib to hold at
          // least four styles, otherwise the indexer throws.
          _crawlXMetersOnLevel = new DescripAchievementGroup[Player.LOCATIONS_COUNT];
          // Four rows of three ids: one row per location index and one id per tier. The loop
          // indexes this by i, so LOCATIONS_COUNT may not exceed four.
          string[][] googleNames = 
            {
                new string[] {"CgkI8JKTh7sGEAIQAQ", "CgkI8JKTh7sGEAIQAg", "CgkI8JKTh7sGEAIQAw"},
                new string[] {"CgkI8JKTh7sGEAIQBA", "CgkI8JKTh7sGEAIQBQ", "CgkI8JKTh7sGEAIQBg"},
                new string[] {"CgkI8JKTh7sGEAIQBw", "CgkI8JKTh7sGEAIQCA", "CgkI8JKTh7sGEAIQCQ"},
                new string[] {"CgkI8JKTh7sGEAIQCg", "CgkI8JKTh7sGEAIQCw", "CgkI8JKTh7sGEAIQDA"}
            };
          for (int i = 0; i < Player.LOCATIONS_COUNT; i++)
          {
            string styleName = Styles.StyleLib.Instance.GetStyles()[i].Name;
            string title = "Crawl {0} meters on " + string.Format("The {0}", styleName);
            // Only the location index is appended here; the group fills {0} with the tier index.
            // For location 2 that gives Crawl0OnLevel2, Crawl1OnLevel2 and Crawl2OnLevel2.
            string keyName = "Crawl{0}OnLevel" + i;
			_crawlXMetersOnLevel[i] = new DescripAchievementGroup(
				new int[] { 5, 15, 50 },
				title,
				keyName,
				googleNames[i],
				CRAWL_KOEF
			);
          }
        }
        return _crawlXMetersOnLevel;
      }
    }

		/// <summary>
		/// smeters is added as it is, so it must already be scaled by CRAWL_KOEF: reaching 25
		/// meters means adding 2500 in total.
		/// </summary>
		public static void UpdateCrawlByName( int smeters )
		{
			if ( CurrentBeetle == CRAWL_BY_NAME_ID )
			{
				CrawlByName.Value += smeters;
			}
		}
    public static DescripAchievement CrawlByName
    {
        get
        {
            if (_crawlByName == null)
            {
                string title = string.Format( "Crawl {0} meters by {1}", CRAWL_BY_NAME_LENGTH, CRAWL_BY_NAME_ID.Replace('_', ' ') );
                // Min 0 and max 25 with koef 100 give a stored range of 0 to 2500.
                _crawlByName = DescripAchievement.Create(
                title,
                "CrawlByName",
                "CgkI8JKTh7sGEAIQFw", 0,
                CRAWL_BY_NAME_LENGTH,
                Achievements.CRAWL_KOEF
                );
            }
            return _crawlByName;
        }
    }

		/// <summary>
		/// Adds one death per call, counting toward 50 only while CurrentBeetle matches
		/// DIE_BY_NAME_ID.
		/// </summary>
		public static void UpdateDieByName()
		{
			if ( CurrentBeetle == DIE_BY_NAME_ID )
			{
				DieByName.Value ++;
			}
		}
	    public static DescripAchievement DieByName
	    {
	        get
	        {
	            if (_dieByName == null)
	            {
	                // Underscores become spaces, so the title reads Die 50 times by Summer chafer.
	                string title = string.Format( "Die {0} times by {1}", DIE_BY_NAME_COUNT, DIE_BY_NAME_ID.Replace('_', ' ') );
	                _dieByName = DescripAchievement.Create(
	                title,
	                "DieByName",
	                "CgkI8JKTh7sGEAIQFg", 0,
	                DIE_BY_NAME_COUNT
	                );
	            }
	            return _dieByName;
	        }
	    }

		/// <summary>
		/// count is added unscaled, since CoinsByName keeps the default koef of 1.
		/// </summary>
		public static void UpdateCoinsByName( int count )
		{
			if ( CurrentBeetle == COINS_BY_NAME_ID )
			{
				CoinsByName.Value += count;
			}
		}
	    public static DescripAchievement CoinsByName
	    {
	        get
	        {
	            if (_coinsByName == null)
	            {
	                string title = string.Format( "Collect {0} coins by {1}", COINS_BY_NAME_COUNT, COINS_BY_NAME_ID.Replace('_', ' ') );
	                _coinsByName = DescripAchievement.Create(
	                title,
	                "CoinsByName",
	                "CgkI8JKTh7sGEAIQGA", 0,
	                COINS_BY_NAME_COUNT
	                );
	            }
	            return _coinsByName;
	        }
	    }
}

public class DescripAchievement : Hive.GameCenter.Achievement
{
    private string _titleKey;
    private string _iconName;
    private int _koef;

    /// <summary>
    /// The base achievement gets min and max already multiplied by koef, so maxValue 5 with koef
    /// 100 becomes 500. Value is read and written in that scaled unit.
    /// </summary>
    public DescripAchievement(string iconName, string titleKey, string keyName, string identifier, int minValue, int maxValue, int koef)
            : base(keyName, identifier, minValue * koef, maxValue * koef)
    {
        _koef = koef;
        _titleKey = titleKey;
        _iconName = iconName;
    }

    public string TitleKey
    {
        get { return _titleKey; }
    }

    public string ProgressText
    {
        get
        {
            // Converts back to display units with integer division. With koef 100, a Value of 1230
            // and a MaxValue of 2500 show as 12/25. Koef must not be zero.
            return string.Format("{0}/{1}", Value / Koef, MaxValue / Koef);
        }
    }

    public int Koef
    {
        get { return _koef; }
    }

    /// <summary>
    /// idSuffix is used as the icon sprite name and, with the Achievements. prefix, as the key
    /// name. koef defaults to 1 for unscaled counters.
    /// </summary>
    public static DescripAchievement Create(string titleKey, string idSuffix, string googlePlayId, int minValue, int maxValue, int koef = 1)
    {
        return new DescripAchievement(
            idSuffix,
            titleKey,
            "Achievements." + idSuffix,
            googlePlayId,
            minValue,
            maxValue,
            koef
        );
    }

    public Sprite GetIconInAtlas(Texture2D atlas)
    {
        // Loads every sprite under Textures/UI/<atlas name> on each call and matches by the icon
        // name set in the constructor.
        Sprite[] sprites = Resources.LoadAll<Sprite>(string.Format("Textures/UI/{0}", atlas.name));
        for (var i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == _iconName) return sprites[i];
        }
        Debug.LogWarningFormat("Achievement icon '{0}' not found", _iconName);
        // Falls back to the sprite named DebugComplete. Array.Find returns null if the atlas lacks
        // that sprite too.
        return System.Array.Find(sprites, x => x.name == "DebugComplete");
    }

    private Sprite GetNoneIconInAtlas(Sprite[] sprites)
    {
        return System.Array.Find(sprites, x => x.name == "None");
    }

    public Sprite GetNoneIconInAtlas(Texture2D atlas)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>(string.Format("Textures/UI/{0}", atlas.name));
        return GetNoneIconInAtlas(sprites);
    }
}

public class DescripAchievementGroup
{
    private Dictionary<int, DescripAchievement> _items;
    private DescripAchievement _maxValueAchievement;
    private int _koef;

    /// <summary>
    /// Builds one DescripAchievement per target. The title format gets the target value and the id
    /// format gets the tier index, so DieXTimes yields Die 10 times with suffix Die0, up to Die 666
    /// times with suffix Die2.
    /// </summary>
    public DescripAchievementGroup(int[] maxValues, string titleKeyFormat, string idSuffixFormat, string[] googlePlayIds, int koef = 1)
    {
        _koef = koef;
        if (maxValues == null) throw new System.ArgumentException();
        // A null id array only logs a warning, and each tier then uses its id suffix as its Google
        // Play id. If ids are given, there must be exactly one per target.
        if (googlePlayIds == null)
        {
            Debug.LogWarningFormat("{0}: googlePlayIds is empty", idSuffixFormat);
        }
        else if (maxValues.Length != googlePlayIds.Length) throw new System.ArgumentException();

        _items = new Dictionary<int, DescripAchievement>(maxValues.Length);

        for (var i = 0; i < maxValues.Length; i++)
        {
            string titleKey = string.Format(titleKeyFormat, maxValues[i]);
            string idSuffix = string.Format(idSuffixFormat, i);
            string googlePlayId = googlePlayIds == null ? idSuffix : googlePlayIds[i];
            DescripAchievement item = DescripAchievement.Create(titleKey, idSuffix, googlePlayId, 0, maxValues[i], koef);
            // Targets are dictionary keys, so a repeated value in maxValues makes Add throw
            // ArgumentException.
            _items.Add(maxValues[i], item);
        }
    }

    /// <summary>
    /// The tier with the largest target, found by a scan and then cached. The scan starts from key
    /// -1, so a group with no tiers caches nothing and returns null.
    /// </summary>
    private DescripAchievement MaxValueAchievement
    {
        get
        {
            if (_maxValueAchievement == null)
            {
                KeyValuePair<int, DescripAchievement> maxPair = new KeyValuePair<int, DescripAchievement>(-1, null);
                foreach (KeyValuePair<int, DescripAchievement> pair in _items)
                {
                    if (maxPair.Key < pair.Key)
                        maxPair = pair;
                }
                if (maxPair.Value != null) _maxValueAchievement = maxPair.Value;
            }
            return _maxValueAchievement;
        }
    }

    public int Value
    {
        get { return MaxValueAchievement.Value; }
        set
        {
              // Progress only rises: a value at or below the current one is dropped, and a higher
              // one is written to every tier so all tiers share the same count.
              if( value <= Value )
              {
                return;
              }
              foreach( var item in _items.Values )
              {
                item.Value = value;
              }
        }
    }

    public int Koef
    {
        get { return _koef; }
    }

    /// <summary>
    /// Adds each tier to GameCenter's collection. AppDelegate calls this for every group before
    /// GameCenter.Start.
    /// </summary>
    internal void AttachGameCenter()
    {
        AchievementsCollection achievements = GameCenter.Achievements;
        foreach (KeyValuePair<int, DescripAchievement> pair in _items)
        {
            achievements.Add(pair.Value);
        }
    }
}
