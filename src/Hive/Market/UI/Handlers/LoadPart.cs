/*
 * Handler types that turn ProductItem events into scene effects. Inspector UnityEvents cover
 * loading, consumed state, price and success, and a waiting indicator is shown under a chosen
 * parent while loading. Each Remove undoes exactly the subscriptions its Attach makes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Hive.Market.UI.Handlers
{
  [Serializable]
  public class LoadPart: Handler
  {
    public UnityEvent StartLoad;
    public UnityEvent EndLoad;

    public override void Attach(ProductItem item)
    {
      item.OnStartLoad += OnStartLoad;
      item.OnEndLoad += OnEndLoad;
    }

    public override void Remove(ProductItem item)
    {
      item.OnStartLoad -= OnStartLoad;
      item.OnEndLoad -= OnEndLoad;
    }       

    private void OnStartLoad()
    {
      StartLoad.Invoke();
    }

    private void OnEndLoad()
    {
      EndLoad.Invoke();
    }
  }

  [Serializable]
  public class WaitingIndicatorPart : Handler
  {
    public Transform ViewParent;
    public Color Color = Color.white;

    public override void Attach(ProductItem item)
    {
      item.OnStartLoad += OnStartLoad;
      item.OnEndLoad += OnEndLoad;
    }

    public override void Remove(ProductItem item)
    {
      item.OnStartLoad -= OnStartLoad;
      item.OnEndLoad -= OnEndLoad;
    }

    /// <summary>
    /// Indicator of the current load, kept so OnEndLoad and a following load can destroy it.
    /// </summary>
    UIWaitingIndicator _indicator = null;
    private void OnStartLoad()
    {
      if (ViewParent == null)
      {
        new NullReferenceException();
        return;        
      }

      // A load started before the last one ended replaces its indicator.
      Ext.SafeDestroy(_indicator);
      // Create adds the indicator component to ViewParent's own game object; its dots are built in
      // its Start, and the Color setter also stores the value for that step.
      _indicator = UIWaitingIndicator.Create(ViewParent.gameObject);     
      _indicator.Color = Color;
    }

    private void OnEndLoad()
    {
      Ext.SafeDestroy(_indicator);
    }
  }

  [Serializable]
  public class ConsumedPart : Handler
  {
    public UnityEvent OnSetConsumed;
    public UnityEvent OnSetNotConsumed;    

    public override void Attach(ProductItem item)
    {
      // Fires the not-consumed event before subscribing, so the view starts as not consumed until
      // ProductItem reports the real state.
      OnChanged(false);
      item.OnConsumedStateChanged += OnChanged;
    }

    public override void Remove(ProductItem item)
    {
      item.OnConsumedStateChanged -= OnChanged;
    }
    
    private void OnChanged(bool value)
    {
      if (value)
      {
        OnSetConsumed.Invoke();
      }
      else
      {
        OnSetNotConsumed.Invoke();        
      }
    }
  }

  [Serializable]
  public class TextPricePart : Handler
  {
    public UnityExtensions.Events.StringEvent OnPriceChanged;
    /// <summary>
    /// Shown in place of a null or empty price; with the default, a purchase that has not loaded
    /// reads none.
    /// </summary>
    public string Empty = "none";

    public override void Attach(ProductItem item)
    {
      // The initial value is a real empty string rather than the Empty placeholder, because it
      // bypasses PriceChanged.
      OnPriceChanged.Invoke(string.Empty);
      item.OnPriceChanged += PriceChanged;
    }

    public override void Remove(ProductItem item)
    {
      item.OnPriceChanged -= PriceChanged;
    }
    
    private void PriceChanged(string price)
    {            
      OnPriceChanged.Invoke(string.IsNullOrEmpty(price) ? Empty : price);
    }
  }

  [Serializable]
  public class SucceededPart : Handler
  {
    public UnityEvent OnSucceeded;

    public override void Attach(ProductItem item)
    {
      item.OnSucceeded += Succeeded;
    }

    public override void Remove(ProductItem item)
    {
      item.OnSucceeded -= Succeeded;
    }

    private void Succeeded()
    {
      OnSucceeded.Invoke();
    }
  }
}
