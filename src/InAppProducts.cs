/*
 * Exposes the store products as lazily built, cached InAppProduct objects whose ids join
 * AppProfile.Instance.BundleId with a fixed suffix. Each product is created on the first read of
 * its property, and the same object is returned afterwards. Every product here is declared
 * Consumable.
 */
using Hive.InAppPurchases;

public static class InAppProducts
{
   static InAppProduct _removeAds = null;
   public static InAppProduct RemoveAds { 
      get
      {
         // BundleId is read only here, on first access, so a later change to it does not alter an
         // id that has already been built.
         if (_removeAds == null)
            _removeAds = new InAppProduct(AppProfile.Instance.BundleId + ".iap.noads", InAppProductType.Consumable);
         return _removeAds;
      }
   }

   static InAppProduct _doubleCoins;
   public static InAppProduct DoubleCoins
   {
      get
      {
         if (_doubleCoins == null)
            _doubleCoins = new InAppProduct(AppProfile.Instance.BundleId + ".iap.doublecoins", InAppProductType.Consumable);
         
         return _doubleCoins;
      }
   }

   static InAppProduct _unlockAllLocations;
   public static InAppProduct UnlockAllLocations
   {
      get
      {
         if (_unlockAllLocations == null)
            _unlockAllLocations = new InAppProduct(AppProfile.Instance.BundleId + ".iap.locationpack", InAppProductType.Consumable);
         
         return _unlockAllLocations;
      }
   }

   static InAppProduct[] _unlockLocations;
   /// <summary>
   /// Four per-location products indexed 0 to 3, where slot i has the id
   /// &lt;BundleId&gt;.iap.location{i}; for example, UnlockLocations[2] is
   /// &lt;BundleId&gt;.iap.location2. The cached array itself is returned, so writing into it
   /// replaces the product for every later reader.
   /// </summary>
   public static InAppProduct[] UnlockLocations
   {
      get
      {
         if (_unlockLocations == null)
         {
            _unlockLocations = new InAppProduct[4];
            for (int i = 0; i < 4; i++)
            {
               string index = i.ToString();
               string locationKey = AppProfile.Instance.BundleId + ".iap.location" + index;
               _unlockLocations[i] = new InAppProduct(locationKey, InAppProductType.Consumable);
            }
         }

         return _unlockLocations;
      }
   }

   static InAppProduct _bundle;
   public static InAppProduct Bundle
   {
      get
      {
         if (_bundle == null)
            _bundle = new InAppProduct(AppProfile.Instance.BundleId + ".iap.bundle", InAppProductType.Consumable);
         
         return _bundle;
      }
   }

   static InAppProduct _bundleSale;
   public static InAppProduct BundleSale
   {
      get
      {
         if (_bundleSale == null)
            _bundleSale = new InAppProduct(AppProfile.Instance.BundleId + ".iap.bundlesale", InAppProductType.Consumable);
         
         return _bundleSale;
      }
   }
}
