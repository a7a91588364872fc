/*
 * Singleton ScriptableObject holding the list of location entries, loaded from a Resources asset
 * named LocationsLib.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationsLibrary : ScriptableObject
{

   #region Save

   const string ASSET_NAME = "LocationsLib";
   const string RESOURCES_PATCH = "";
   const string RESOURCES_DIR = "Assets/VelbeZo/Resources/";
   const string EXTENSION = ".asset";

   #endregion

   #region Unity API

   static LocationsLibrary _instance;
   public static LocationsLibrary Instance
   {
      get
      {
         if (_instance == null)
         {
            // When no such asset exists, an empty instance is made in memory, so callers get an
            // empty Data list rather than null. That instance is not saved as an asset.
            _instance = Resources.Load(ASSET_NAME) as LocationsLibrary;
            if (_instance == null)
            {
               _instance = CreateInstance<LocationsLibrary>();
            }
         }
         return _instance;
      }
   }

   #endregion

   [Serializable]
   public class Item
   {    
      public string Name;

      public Item(string name)
      {
         Name = name;
      }
   }

   [SerializeField]
   List<Item> _data = new List<Item>();
   public IList<Item> Data
   {
      get
      {
         return _data;
      }
   }
}
