/*
 * Base for purchases paid in an in-game currency whose balance subclasses expose through Value;
 * loading finishes at once and Price is the fixed cost as text.
 */
using System;

namespace Hive.Market
{
  public abstract class GCurrencyPurchase : Purchase
  {
    private int _cost;
    
    public GCurrencyPurchase(string key, Product product, int cost)
    :base(key, product)
    {
      _cost = cost;
    }
    public override string Price { get { return _cost.ToString();  }}
    public override void Load(Action cb)
    {
      if (cb != null)
        cb();
    }
    public override void Get(Action<bool> cb)
    {
      bool succees = false;
      // With Value 100 and cost 30 the balance drops to 70 and the callback gets true; with Value
      // 20 nothing changes and it gets false.
      if(Value >= _cost)
      {
        Value -= _cost;
        Product.Consume();
        succees = true;
      }

      if(cb != null)
      {
        cb(succees);
      }
    }
    public abstract int Value { get; set; }    
  }
}
