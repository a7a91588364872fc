/*
 * Supplies PurchaseCollection.Restore with the identifiers of store products the store layer
 * reports as bought, under the tag InAppPurchase.Restore reads back.
 */
using Hive.InAppPurchases;
using System;

namespace Hive.Market
{  
  public class InAppRestoreService : IRestoreService
  {
    public string Tag
    {
      get
      {
        return InAppPurchase.RESTORE_TAG;
      }
    }
    

    public void GetData(Action<string, string[]> cb)
    {
      if (cb == null)
        return;      

      InAppEventHandler handler = (sender, args) =>
      {
        if(args.Succeeded)
        {          
          var ids = new string[args.Products.Length];
          for (int i = 0; i < args.Products.Length; ++i)
          {
            ids[i] = args.Products[i].Identifier;
          }

          cb(Tag, ids);
        }
        else
        {          
          // A null list makes PurchaseCollection skip this tag while still moving on to the next
          // service.
          cb(Tag, null);
        }        
      };

      InAppPurchases.InAppPurchases.RestorePurchases(handler);
    }
  }
}
