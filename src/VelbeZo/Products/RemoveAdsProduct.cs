/*
 * Game products whose consumed state is read from Player.Instance and whose Consume applies the
 * reward through AdHelper. Each Consume ignores the restore flag, except BundleProduct, which
 * passes it on to its three parts.
 */
using Hive.Market;

namespace VelbeZo.Products
{
  public class RemoveAdsProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        return Player.Instance.IsNoAdsPurchased;
      }
    }

    public override void Consume(bool restore = false)
    {
      AdHelper.SetRemoveAds();
    }
  }

  public class DoubleCoinsForeverProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        return Player.Instance.DoubleCoins.IsForeverActive;
      }
    }

    public override void Consume(bool restore = false)
    {
      AdHelper.SetBuyDoubleCoins(false);
    }
  }

  public class TimedDoubleCoinsProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        // Any active double-coins state, timed or permanent, counts as consumed, so
        // ProductItem.Get refuses the timed bonus while either is running.
        return Player.Instance.DoubleCoins.IsActive;
      }
    }

    public override void Consume(bool restore = false)
    {
      AdHelper.SetBuyDoubleCoins(true);
    }
  }

  public class UnlockAllLocationsProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        return Player.Instance.IsOpenedAllLocations;
      }
    }

    public override void Consume(bool restore = false)
    {
      AdHelper.SetBuyUnlockAllLocations();
    }
  }

  public class BugProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        //we can buy again and again
        return false;
      }
    }

    public override void Consume(bool restore = false)
    {
      AdHelper.OpenNextBug();
    }
  }

  public class LocationProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        return Player.Instance.OpenedLocation == 3;
      }
    }

    public override void Consume(bool restore = false)
    {             
      // Opens the location after the current one: with OpenedLocation 1 this requests location 2;
      // IsConsumed turns true once OpenedLocation reaches 3.
      AdHelper.SetBuyLocation(Player.Instance.OpenedLocation + 1);
    }
  }

  public class BundleProduct : Product
  {
    RemoveAdsProduct _removeAds = new RemoveAdsProduct();
    DoubleCoinsForeverProduct _doubleCoins = new DoubleCoinsForeverProduct();
    UnlockAllLocationsProduct _allLocations = new UnlockAllLocationsProduct();

    public override bool IsConsumed
    {
      get
      {
        // The bundle counts as owned only when all three parts are owned.
        return _removeAds.IsConsumed &&
          _doubleCoins.IsConsumed &&
          _allLocations.IsConsumed;
      }
    }

    public override void Consume(bool restore = false)
    {
      // All three parts are applied even if some are already owned.
      _removeAds.Consume(restore);
      _doubleCoins.Consume(restore);
      _allLocations.Consume(restore);
    }
  }  

  public class SalePriceProduct : Product
  {
    public override bool IsConsumed
    {
      get
      {
        // Always consumed, so ProductItem.Get returns at once and ConsumedPart shows the consumed
        // state after init.
        return true;
      }
    }

    public override void Consume(bool restore = false)
    {
    }
  }
}
