/*
 * Uses ProductHandlerGroup's six handlers unchanged, as a separate component type.
 */
using Hive.Market.UI.Handlers;

namespace Hive.Market.UI.VelbeZo
{  
  public class VideoHandlerGroup: ProductHandlerGroup
  {    
  }
}
