// Stand-in for the studio framework's player data: one JSON document (Data) per PlayerData type, saved to and
// loaded from "<persistentDataPath>/<TypeName>.json"; Cached* values read and write dotted paths in it. An instance
// lives as long as the world's Game object.
using System;
using System.Collections.Generic;
using System.IO;
using Hive.Json;
using UnityEngine;

namespace Hive
{
    public class PlayerData
    {
        static PlayerData _main;

        bool _dirty;
        readonly CachedBoolean _music = new CachedBoolean("Settings.Music", true);
        readonly CachedBoolean _sfx = new CachedBoolean("Settings.Sfx", true);

        public JsonObject Data { get; private set; } = new JsonObject();

        protected PlayerData()
        {
            _main = this;
        }

        public static T GetInstance<T>() where T : PlayerData, new()
        {
            return Game.Scoped(() => new T());
        }

        internal static void SaveAll()
        {
            foreach (var instance in Game.AllScoped)
                (instance as PlayerData)?.Save(true);
        }

        string FilePath { get { return Path.Combine(Application.persistentDataPath, GetType().Name + ".json"); } }

        public void Load()
        {
            Data = File.Exists(FilePath) ? JsonValue.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject() : new JsonObject();
            _dirty = false;
        }

        public void Save(bool force = false)
        {
            if (!_dirty && !force)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, Data.ToString());
            _dirty = false;
        }

        public void SetDirty()
        {
            _dirty = true;
        }

        public bool MusicEnabled
        {
            get { return _music.GetValue(); }
            set { _music.SetValue(value); SoundManager.Instance.MuteMusic = !value; }
        }

        public bool SfxEnabled
        {
            get { return _sfx.GetValue(); }
            set { _sfx.SetValue(value); SoundManager.Instance.MuteSfx = !value; }
        }

        public abstract class CachedValue<T>
        {
            readonly string _key;
            readonly T _default;

            protected CachedValue(string key, T defaultValue)
            {
                _key = key;
                _default = defaultValue;
            }

            protected abstract T Read(JsonValue value, T defaultValue);
            protected abstract JsonValue ToJson(T value);

            public T GetValue()
            {
                var value = _main?.Data.OptFromPath(_key);
                return value == null ? _default : Read(value, _default);
            }

            public bool SetValue(T value)
            {
                if (EqualityComparer<T>.Default.Equals(GetValue(), value))
                    return false;
                _main.Data.SetToPath(_key, ToJson(value));
                _main.SetDirty();
                return true;
            }
        }

        public class CachedBoolean : CachedValue<bool>
        {
            public CachedBoolean(string key, bool defaultValue) : base(key, defaultValue) { }
            protected override bool Read(JsonValue value, bool defaultValue) { return value.Raw is bool b ? b : defaultValue; }
            protected override JsonValue ToJson(bool value) { return value; }
        }

        public class CachedInt32 : CachedValue<int>
        {
            public CachedInt32(string key, int defaultValue) : base(key, defaultValue) { }
            protected override int Read(JsonValue value, int defaultValue) { return value.Number(defaultValue); }
            protected override JsonValue ToJson(int value) { return value; }
        }

        public class CachedSingle : CachedValue<float>
        {
            public CachedSingle(string key, float defaultValue) : base(key, defaultValue) { }
            protected override float Read(JsonValue value, float defaultValue) { return value.Number(defaultValue); }
            protected override JsonValue ToJson(float value) { return value; }
        }

        public class CachedString : CachedValue<string>
        {
            public CachedString(string key, string defaultValue) : base(key, defaultValue) { }
            protected override string Read(JsonValue value, string defaultValue) { return value.AsString ?? defaultValue; }
            protected override JsonValue ToJson(string value) { return value; }
        }

        public class CachedDateTime : CachedValue<DateTime>
        {
            public CachedDateTime(string key, DateTime defaultValue) : base(key, defaultValue) { }
            protected override DateTime Read(JsonValue value, DateTime defaultValue) { return new DateTime(value.Number(defaultValue.Ticks)); }
            protected override JsonValue ToJson(DateTime value) { return new JsonValue(value.Ticks); }
            public DateTime GetValue(DateTimeKind kind) { return DateTime.SpecifyKind(GetValue(), kind); }
        }
    }
}
