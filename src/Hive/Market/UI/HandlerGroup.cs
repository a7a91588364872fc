/*
 * Connects a set of handlers to the ProductItem on the same game object: Start attaches the
 * enabled ones to the item's events and OnDestroy detaches all of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Market.UI
{
  [RequireComponent(typeof(ProductItem))]
  public abstract class HandlerGroup : MonoBehaviour
  {
    [SerializeField]
    [HideInInspector]
    ProductItem _productItem;
    private ProductItem ProductItem
    {
      get
      {
        if(_productItem == null)
        {
          _productItem = GetComponent<ProductItem>();
        }

        return _productItem;
      }
    }

    public abstract IList<IHandler> Handlers { get; }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset; it caches the
    /// ProductItem into the serialized field and resets each handler.
    /// </summary>
    void Reset()
    {
      _productItem = ProductItem;

      foreach (var handler in Handlers)
      {
        handler.Reset();
      }
    }

    void Start()
    {
      var item = ProductItem;
      foreach (var handler in Handlers)
      {
        if(handler.Enabled)
        {
          handler.Attach(item);
        }
      }
    }

    void OnDestroy()
    {
      var item = ProductItem;
      foreach (var handler in Handlers)
      {        
        handler.Remove(item);
      }
    }
  }
}
