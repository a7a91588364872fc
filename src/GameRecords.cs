/*
 * Keeps one process-wide records object that is loaded from and saved to a binary file through the
 * Storage helpers. Load must run first because it always replaces Instance with a fresh object,
 * and it reads the file only when the file exists. Saving writes just the version string, reading
 * consumes nothing, and XML is rejected.
 */
using Hive;
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class GameRecords : IBinarySerializable
{
    public const string FILE_NAME = "records.dat";

    public static readonly Version VERSION = new Version(1, 0);

    public IBinarySerializable Snapshots;
    public static GameRecords Instance;

    public GameRecords()
    {
    }

    public GameRecords(BinaryReader reader)
    {
        Deserialize(reader, -1);
    }

    public void Save()
    {
        Storage.SaveBinary(FILE_NAME, this);
    }

    /// <summary>
    /// The return value only reports whether the file existed, so a failed read gives true and is
    /// merely logged.
    /// </summary>
    public static bool Load()
    {
        Instance = new GameRecords();

        if (Storage.FileExists(FILE_NAME))
        {
            Instance.LoadFromSave();
            return true;
        }
        return false;
    }

    void LoadFromSave()
    {
        if (!Storage.LoadBinary(FILE_NAME, Instance, null, null))
        {
            Debug.LogError("Backup corrupted too, so we just loading the main menu. Sorry for that :(");
        }
    }

    public void Serialize(BinaryWriter writer)
    {
        writer.Write(VERSION.ToString());
    }

    public void Deserialize(BinaryReader reader, int version = -1)
    {
    }

    public void Serialize(XmlWriter writer)
    {
        throw new NotImplementedException("XML serialization doesn't supported in GameSession!");
    }

    public void Deserialize(XmlReader reader)
    {
        throw new NotImplementedException("XML serialization doesn't supported in GameSession!");
    }
}
