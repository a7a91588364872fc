// Stand-in for the studio framework's storage: binary save files and file streams under the foundation's
// internal storage path (Application.persistentDataPath).
using System;
using System.IO;
using UnityEngine;

namespace Hive
{
    public interface IBinarySerializable
    {
        void Serialize(BinaryWriter writer);
        void Deserialize(BinaryReader reader, int version = -1);
    }

    public class FoundationBase
    {
        public string InternalStoragePath { get { return Application.persistentDataPath; } }
    }

    public static class HiveFoundation
    {
        public static FoundationBase Instance { get; } = new FoundationBase();
    }

    public class StorageFileStream : FileStream
    {
        StorageFileStream(string path, FileMode mode) : base(path, mode) { }

        public static StorageFileStream Create(string path) { return new StorageFileStream(path, FileMode.Create); }
        public static StorageFileStream Open(string path) { return new StorageFileStream(path, FileMode.Open); }
    }

    public static class Storage
    {
        static string PathOf(string fileName) { return Path.Combine(HiveFoundation.Instance.InternalStoragePath, fileName); }

        public static bool FileExists(string fileName) { return File.Exists(PathOf(fileName)); }

        public static void SaveBinary(string fileName, IBinarySerializable source)
        {
            Directory.CreateDirectory(HiveFoundation.Instance.InternalStoragePath);
            using (var writer = new BinaryWriter(StorageFileStream.Create(PathOf(fileName))))
                source.Serialize(writer);
        }

        public static bool LoadBinary(string fileName, IBinarySerializable target, string backupFileName, Action<Exception> onError)
        {
            foreach (var name in new[] { fileName, backupFileName })
            {
                if (name == null || !FileExists(name))
                    continue;
                try
                {
                    using (var reader = new BinaryReader(StorageFileStream.Open(PathOf(name))))
                        target.Deserialize(reader);
                    return true;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                    onError?.Invoke(e);
                }
            }
            return false;
        }
    }
}
