/*
 * Supplies HandlerGroup with a fixed set of six handlers, each a serializable field edited in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Market.UI.VelbeZo
{  
  public class ProductHandlerGroup: HandlerGroup
  {
    public Handlers.LoadPart LoadPart = new Handlers.LoadPart();
    public Handlers.ConsumedPart ConsumedPart = new Handlers.ConsumedPart();
    public Handlers.TextPricePart TextPricePart = new Handlers.TextPricePart();
    public Handlers.WaitingIndicatorPart WaitingIndicatorPart = new Handlers.WaitingIndicatorPart();
    public Handlers.VelbeZo.WaitScreenHandler WaitScreenPart = new Handlers.VelbeZo.WaitScreenHandler();
    public Handlers.SucceededPart SucceededPart = new Handlers.SucceededPart();

    public override IList<IHandler> Handlers
    {
      get
      {
        // A new list is built on every read, but it holds the same field objects, so OnDestroy
        // detaches exactly what Start attached; list order is subscription order, and so the order
        // handlers run for a shared event.
        List<IHandler> handlers = new List<IHandler>();
        handlers.Add(LoadPart);
        handlers.Add(ConsumedPart);       
        handlers.Add(TextPricePart);
        handlers.Add(WaitingIndicatorPart);
        handlers.Add(WaitScreenPart);
        handlers.Add(SucceededPart);

        return handlers;
      }
    }
  }
}
