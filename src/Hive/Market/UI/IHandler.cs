/*
 * A handler that can be enabled, reset, and attached to or removed from ProductItem objects.
 */
namespace Hive.Market.UI
{
  public interface IHandler
  {
    bool Enabled { get; set; }
    void Reset();
    void Attach(ProductItem item);
    void Remove(ProductItem item);
  }
}
