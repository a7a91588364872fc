/*
 * Base for serializable handler objects that subscribe to a ProductItem's events in Attach and
 * unsubscribe in Remove.
 */
using System;

namespace Hive.Market.UI.Handlers
{
  [Serializable]
  public abstract class Handler : IHandler
  {
    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    bool _enabled = true;
    /// <summary>
    /// HandlerGroup.Start attaches only handlers with this flag set, while its OnDestroy removes
    /// all of them regardless.
    /// </summary>
    public bool Enabled { get { return _enabled; } set { _enabled = value; } }

    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    bool _expand = true;
    public bool Expand { get { return _expand; } set { _expand = value; } }

    public virtual void Reset()
    {
    }

    public abstract void Attach(ProductItem item);
    public abstract void Remove(ProductItem item);    
  }
}
