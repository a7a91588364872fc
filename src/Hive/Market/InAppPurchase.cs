/*
 * Wraps one store product from Hive.InAppPurchases as a Purchase: the constructor registers its
 * product data with the store layer, Load requests that product's data, and Get starts a store
 * purchase and consumes the game product when the store reports success. _requestInProgress is set
 * before each store request and cleared in its callback, so while a request is pending Load
 * reports finished at once and Get reports false. Restore consumes the product with the restore
 * flag when a restore service listed its identifier.
 */
using Hive.InAppPurchases;

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Market
{
  public class InAppPurchase : Purchase
  {
    public static new Purchase Create(string key, Product product, InAppProduct productData)
    {
      return new InAppPurchase(key, product, productData);
    }

    private InAppProduct _productData;
    private bool _requestInProgress = false;

    public InAppPurchase(string key, Product product, InAppProduct productData)
      :base(key, product)
    {
      _productData = productData;
      
      InAppPurchases.InAppPurchases.Products.Add(productData);
    }

    public override bool IsLoaded { get { return _productData != null && _productData.State == InAppProductState.Loaded; } }
    public override string Price { get { return IsLoaded ? _productData.FormattedPrice : string.Empty; } }

    public override void Load(Action cb)
    {
      // An in-flight request also counts as done here, so the callback can run before the product
      // data arrives.
      if(IsLoaded || _requestInProgress)
      {
        if (cb != null)
          cb();
        return;
      }      

      _requestInProgress = true;
      InAppEventHandler handler = (sender, args) =>
      {
        _requestInProgress = false;
        Debug.Log(args.ToString());

        if(cb != null)
          cb();
      };

      InAppPurchases.InAppPurchases.RequestProductsData(new[] { _productData }, handler);      
    }

    public override void Get(Action<bool> cb)
    {
      // This branch never starts a load itself; the caller has to load first and call Get again.
      if(!IsLoaded || _requestInProgress)
      {
        if (cb != null)      
          cb(false);
        return;
      }
      
      if(_productData.State != InAppProductState.Loaded)
      {
        if (cb != null)
          cb(false);
        Load(null);
        return;
      }

      _requestInProgress = true;      
      InAppEventHandler handler = (sender, args) =>
      {
        _requestInProgress = false;
        Debug.Log(args.ToString());

        if (args.Succeeded)
        {
          if (!string.IsNullOrEmpty(args.Receipt))
            Debug.Log("Receipt received");

          if (!string.IsNullOrEmpty(args.Signature))
            Debug.Log("Signature received");

          Product.Consume();
        }

        if (cb != null)      
          cb(args.Succeeded);
      };
      InAppPurchases.InAppPurchases.PurchaseProduct(_productData, handler);      
    }

    public const string RESTORE_TAG = "IN_APP";
    public override void Restore(Dictionary<string, List<string>> data)
    {
      List<string> identifiers;
      if (data.TryGetValue(RESTORE_TAG, out identifiers))
      {
        // Already consumed products are skipped, so restoring the same data twice does not consume
        // again.
        if (identifiers.Contains(_productData.Identifier) && !Product.IsConsumed)
          Product.Consume(true);
      }
    }
  }  
}
