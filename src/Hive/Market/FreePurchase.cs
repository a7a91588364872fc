/*
 * Stands in for a purchase that costs nothing, optionally after a random wait run as a coroutine
 * on Game.Instance. Load marks the purchase loaded, which is what makes Price read "free". Get
 * consumes the product and reports true. In waiting mode, Get reports false when the product is
 * already consumed.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Hive.Market
{
  public class FreePurchase: Purchase
  {
    private bool _loadWaiting;
    private bool _getWaiting;

    private bool _loaded;

    public FreePurchase(string key, Product product, bool loadWaiting = true, bool getWaiting = true)
      :base(key, product)
    {
      _loadWaiting = loadWaiting;
      _getWaiting = getWaiting;
    }

    public override string Price { get { return _loaded ? "free" : string.Empty; } }
    public override void Load(Action cb)
    {
      if (!_loadWaiting)
      {
        _loaded = true;
        if (cb != null)
          cb();
        return;
      }      

      Game.Instance.StartCoroutine(RandomDelay(() =>
      {
        _loaded = true;
        if (cb != null)
          cb();
      }));      
    }

    public override void Get(Action<bool> cb)
    {
      if (!_getWaiting)
      {
        Consume(cb);
        return;
      }     

      if(!Product.IsConsumed)
      {
        Game.Instance.StartCoroutine(RandomDelay(() => Consume(cb)));          
      }
      else if (cb != null)
      {
        cb(false);
      }
    }

    void Consume(Action<bool> cb)
    {
      Product.Consume();
      if (cb != null)
        cb(true);
    }

    protected IEnumerator RandomDelay(Action callback)
    {        
      if (callback != null)
      {
        // NextDouble is in [0, 1), so the wait is at least 2.0 and under 4.0 seconds of real time,
        // unaffected by Time.timeScale; with a null callback the coroutine ends without waiting.
        yield return new WaitForSecondsRealtime(2.0f + (float)(Help.Random.NextDouble() * 2.0f));
        callback();
      }
    }
  }
}
