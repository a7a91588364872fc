// Stand-in for the framework's Game Center / Play Games layer: achievements are kept locally, each value
// persisted by key in <persistentDataPath>/achievements.json, clamped to its bounds, gained at its maximum,
// raising AchievementChanged on change. The platform sign-in and achievements UI only log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Hive.GameCenter
{
    public enum DataSource
    {
        Cache,
        Local
    }

    public abstract class GcAchievement
    {
        public abstract bool Gained { get; }
    }

    public class Achievement : GcAchievement
    {
        public readonly string Key;
        public readonly int MinValue;
        public readonly int MaxValue;

        public Achievement(string key, string identifier, int minValue, int maxValue)
        {
            Key = key;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public int Value
        {
            get { return GameCenter.Load(Key, MinValue); }
            set
            {
                int v = Math.Clamp(value, MinValue, MaxValue);
                if (v == Value) return;
                GameCenter.Save(Key, v);
                GameCenter.RaiseChanged(this);
            }
        }

        public override bool Gained
        {
            get { return Value >= MaxValue; }
        }
    }

    public class AchievementsCollection
    {
        private readonly List<Achievement> _items = new List<Achievement>();

        public int Count
        {
            get { return _items.Count; }
        }

        public Achievement this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(Achievement achievement)
        {
            if (!_items.Exists(x => x.Key == achievement.Key)) _items.Add(achievement);
        }
    }

    public static class GameCenter
    {
        private static Dictionary<string, int> _values;
        private static string _path;

        public static readonly AchievementsCollection Achievements = new AchievementsCollection();
        public static event Action<GcAchievement, DataSource> AchievementChanged;
        public static int ShownCount { get; private set; }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "achievements.json"); }
        }

        public static void Start()
        {
            _values = null;
            Debug.LogFormat("GameCenter: signed in (stand-in), {0} achievements", Achievements.Count);
            for (int i = 0; i < Achievements.Count; i++)
            {
                if (AchievementChanged != null) AchievementChanged(Achievements[i], DataSource.Cache);
            }
        }

        public static void ShowAchievements(Action callback)
        {
            ShownCount++;
            Debug.Log("GameCenter: achievements screen shown (stand-in)");
            if (callback != null) callback();
        }

        internal static int Load(string key, int fallback)
        {
            if (_values == null || _path != FilePath)
            {
                _path = FilePath;
                _values = File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(_path)) : new Dictionary<string, int>();
            }
            int value;
            return _values.TryGetValue(key, out value) ? value : fallback;
        }

        internal static void Save(string key, int value)
        {
            Load(key, 0);
            _values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(_values));
        }

        internal static void RaiseChanged(Achievement achievement)
        {
            if (AchievementChanged != null) AchievementChanged(achievement, DataSource.Local);
        }
    }
}
