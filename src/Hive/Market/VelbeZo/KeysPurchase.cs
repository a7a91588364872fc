/*
 * Currency purchase paid from Player.Instance.Keys: GCurrencyPurchase.Get reads and lowers the
 * balance through Value, and Create returns one typed as Purchase.
 */
namespace Hive.Market.VelbeZo
{
  public class KeysPurchase : GCurrencyPurchase
  {
    public KeysPurchase(string key, Product product, int cost)
  : base(key, product, cost)
    {
    }

    public override int Value
    {
      get
      {
        return Player.Instance.Keys;
      }
      set
      {
        Player.Instance.Keys = value;
      }
    }

    public static new Purchase Create(string key, Product product, int cost)
    {
      return new KeysPurchase(key, product, cost);
    }
  }  
}
