/*
 * Singleton ScriptableObject holding purchasable parts, each a prefab with a price, in separate
 * head, body and wings lists. Instance loads the Resources asset named PartsLib, and Get returns
 * the list for a PartType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeZo.Gameplay
{

   public class PartsLib : ScriptableObject
   {

      #region Save

      const string ASSET_NAME = "PartsLib";
      const string RESOURCES_PATCH = "";
      const string RESOURCES_DIR = "Assets/VelbeZo/Resources/";
      const string EXTENSION = ".asset";


      #endregion

      #region Unity API

      static PartsLib _instance;
      public static PartsLib Instance
      {
         get
         {
            if (_instance == null)
            {
               _instance = Resources.Load(ASSET_NAME) as PartsLib;
               // Fallback when the asset is missing: the three lists are set to empty so that Get
               // returns empty arrays instead of failing on null lists.
               if (_instance == null)
               {
                  _instance = CreateInstance<PartsLib>();

                  _instance._headItems = new List<PartItem>(0);
                  _instance._bodyItems = new List<PartItem>(0);
                  _instance._wingsItems = new List<PartItem>(0);
               }
            }
            return _instance;
         }
      }

      #endregion

      #region Get

      [SerializeField]
      List<PartItem> _headItems;

      [SerializeField]
      List<PartItem> _bodyItems;

      [SerializeField]
      List<PartItem> _wingsItems;

      public PartItem[] Get(PartType type)
      {
         // ToArray gives a new copy on every call, so changing the returned array leaves the
         // library unchanged; a PartType not listed here returns null.
         switch (type)
         {
            case PartType.Head:
               return _headItems.ToArray();
            case PartType.Body:
               return _bodyItems.ToArray();
            case PartType.Wings:
               return _wingsItems.ToArray();
            default:
               return null;
         }
      }

      #endregion
   }

   [Serializable]
   public class PartItem
   {
      public GameObject Prefab;
      public int Price;      

      public PartItem(GameObject prefab, int price)
      {
         Prefab = prefab;
         Price = price;
      }
   }

}
