/*
 * Holds the registered purchases and restore services behind a lazily created singleton. Restore
 * asks each restore service in turn for its tag and identifiers and collects them into one
 * dictionary. Only after the last service answers does it pass that dictionary to every purchase's
 * Restore and then run the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Market
{
  public class PurchaseCollection
  {
    List<Purchase> _purchases = new List<Purchase>();
    List<IRestoreService> _restoreServices = new List<IRestoreService>();

    static PurchaseCollection _instance = null;
    public static PurchaseCollection Instance
    {
      get
      {
        if (_instance == null) _instance = new PurchaseCollection();
        return _instance;
      }
    }
    
    public void Add(Purchase purchase)
    {
      if (purchase != null)
        _purchases.Add(purchase);
    }

    public void AddRange(params Purchase[] purchases)
    {
      if (purchases == null)
        return;

      for(int i = 0; i < purchases.Length; ++i)
      {
        if (purchases[i] != null)
          _purchases.Add(purchases[i]);
      }
    }

    /// <summary>
    /// Linear search that returns the first purchase with a matching key; a miss logs an error and
    /// returns null, which ProductItem treats as having no purchase.
    /// </summary>
    public Purchase Find(string key)
    {
      for(int i = 0; i < _purchases.Count; ++i)
      {
        if (_purchases[i].Key == key)
          return _purchases[i];
      }
      Debug.LogErrorFormat("Key \"{0}\" not found", key);
      return null;
    }

    public void AddRestoreService(IRestoreService svc)
    {
      _restoreServices.Add(svc);
    }

    public void Restore(Action cb)
    {
      var data = new Dictionary<string, List<string>>(_restoreServices.Count);
      GetRestoreDataRecursive(0, data, () =>
      {                    
        for(int i = 0; i < _purchases.Count; ++i)
        {
          _purchases[i].Restore(data);
        }

        if (cb != null)
          cb();
      });
    }

    void GetRestoreDataRecursive(int index, Dictionary<string, List<string>> data, Action cb)
    {
      if (cb == null)
        return;

      if (index >= _restoreServices.Count)
      {
        cb();
        return;
      }

      // Each service's callback starts the next one, so services run one after another even when
      // they answer asynchronously; a service that never calls back stops the chain and Restore's
      // callback never runs.
      _restoreServices[index].GetData((tag, identifiers) =>
      {
        if (!string.IsNullOrEmpty(tag) && identifiers != null)
        {
          // Two services reporting the same tag would make Dictionary.Add throw on the second.
          data.Add(tag, new List<string>(identifiers));
        }

        ++index;
        if(index < _restoreServices.Count)
        {
          GetRestoreDataRecursive(index, data, cb);
        }
        else
        {
          cb();
        }


      });
    }
  }

}
