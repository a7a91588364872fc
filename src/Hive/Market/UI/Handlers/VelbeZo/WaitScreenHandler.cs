/*
 * Shows the global wait screen while a ProductItem's Get request runs; Hide is called only from
 * OnEndGet, which ProductItem raises inside the purchase callback.
 */
using System;

namespace Hive.Market.UI.Handlers.VelbeZo
{
  [Serializable]
  public class WaitScreenHandler: Handler
  {
    public override void Attach(ProductItem item)
    {
      item.OnStartGet += ShowWaitScreen;
      item.OnEndGet += HideWaitScreen;
    }

    public override void Remove(ProductItem item)
    {
      item.OnStartGet -= ShowWaitScreen;
      item.OnEndGet -= HideWaitScreen;
    }    

    private void ShowWaitScreen()
    {
      global::VelbeZo.WaitScreen.Show();
    }

    private void HideWaitScreen()
    {
      global::VelbeZo.WaitScreen.Hide();
    }
  }
}
