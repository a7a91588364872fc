/*
 * Binds a scene item to the purchase registered under Key and reports that purchase's progress
 * through events that handlers subscribe to. Start looks the purchase up, then one frame later
 * publishes the consumed and loaded states and, if LoadOnStart is set, loads. Load and Get raise
 * start events before calling the purchase, then raise end, loaded, price, success and consumed
 * events from its callback. Update polls IsConsumed every frame, so consumption done outside Get,
 * such as by a restore, still reaches subscribers.
 */
using System.Collections;
using UnityEngine;

namespace Hive.Market.UI
{
  public class ProductItem: MonoBehaviour
  {
    public string Key;
    
    Purchase _purchase;

    public bool LoadOnStart = true;
    public bool CallLoadInGet = true;
    
    public bool IsConsumed { get { return _purchase != null && _purchase.IsConsumed; }}
    bool IsLoaded { get { return _purchase != null && _purchase.IsLoaded; }}
    string Price { get { return _purchase != null ? _purchase.Price : string.Empty; } }
    
    public delegate void OnStateHandler(bool value);
    public event OnStateHandler OnConsumedStateChanged;
    /// <summary>
    /// Last consumed state sent to subscribers; it starts false, so a product already consumed at
    /// start is announced by the first Update or the deferred init.
    /// </summary>
    bool _consumedValue;
    void ConsumedStateChanged()
    {
      _consumedValue = IsConsumed;
      if (OnConsumedStateChanged != null)
      {        
        OnConsumedStateChanged(_consumedValue);
      }
    }

    public event OnStateHandler OnLoadedStateChanged;
    void LoadedStateChanged()
    {
      if(OnLoadedStateChanged != null)
      {
        OnLoadedStateChanged(IsLoaded);
      }
    }

    public delegate void OnEventHandler();
    public event OnEventHandler OnStartLoad;
    void StartedLoad()
    {
      if (OnStartLoad != null)
        OnStartLoad();
    }

    public event OnEventHandler OnEndLoad;
    void EndLoad()
    {
      if( OnEndLoad != null)
      {
        OnEndLoad();
      }
    }

    public delegate void OnPriceChangedHandler(string value);
    public event OnPriceChangedHandler OnPriceChanged;
    void PriceChanged()
    {
      if(OnPriceChanged != null)
      {
        OnPriceChanged(Price);
      }
    }

    public event OnEventHandler OnStartGet;
    void StartedGet()
    {
      if(OnStartGet != null)
      {
        OnStartGet();
      }
    }

    public event OnEventHandler OnSucceeded;
    void Succeeded()
    {
      if(OnSucceeded != null)
      {
        OnSucceeded();
      }
    }

    public event OnEventHandler OnEndGet;
    void EndGet()
    {
      if(OnEndGet != null)
      {
        OnEndGet();
      }
    }
    
    protected virtual void Start()
    {       
      // A missing key leaves _purchase null, which turns Load and Get into no-ops and makes the
      // state properties report false and an empty price.
      _purchase = PurchaseCollection.Instance.Find(Key);

      StartCoroutine(InitInNextFrame());
    }

    private void Update()
    {
      if(_consumedValue != IsConsumed)
      {
        ConsumedStateChanged();
      }
    }

    IEnumerator InitInNextFrame()
    {
      //we must wait for next frame to init all items correctly
      yield return null;

      //update state
      ConsumedStateChanged();
      LoadedStateChanged();

      //start loading
      if (LoadOnStart)
      {
        Load();
      }
    }

    public void Load()
    {
      if (_purchase == null)
        return;


      StartedLoad();
      _purchase.Load(() =>
      {
        EndLoad();
        LoadedStateChanged();
        PriceChanged();
      });
    }

    public void Get()
    {
      if (_purchase == null || IsConsumed)
      {
        return;
      }

      // An unloaded purchase is never bought here; at most a load starts, and Get must be called
      // again after it ends.
      if (!IsLoaded)
      {
        Debug.Log("ProductItem->Get->NotLoaded->Load");
        if (CallLoadInGet)
        {
          Load();
        }
        return;
      }
      
      StartedGet();

      Debug.Log("ProductItem->Get->started request");
      _purchase.Get((result) =>
      {
        Debug.Log("ProductItem->Get->Result:" + result);
        EndGet();

        if (result)
        {
          Succeeded();
        }

        ConsumedStateChanged();
      });
    }
  }
}
