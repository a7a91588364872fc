/*
 * Holds the program-wide version number, 1.0, as a shared read-only value.
 */
using Hive;
using System;
using UnityEngine;

public static class GameConst
{
    public static readonly Version VERSION = new Version(1, 0);
}
