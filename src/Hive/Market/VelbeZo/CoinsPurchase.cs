/*
 * Currency purchase paid from Player.Instance.Coins: GCurrencyPurchase.Get reads and lowers the
 * balance through Value, and Create returns one typed as Purchase.
 */
namespace Hive.Market.VelbeZo
{
  public class CoinsPurchase : GCurrencyPurchase
  {
    public CoinsPurchase(string key, Product product, int cost)
      : base(key, product, cost)
    {
    }

    public override int Value
    {
      get
      {
        return Player.Instance.Coins;
      }
      set
      {
        Player.Instance.Coins = value;
      }
    }

    public static new Purchase Create(string key, Product product, int cost)
    {
      return new CoinsPurchase(key, product, cost);
    }
  }
}
