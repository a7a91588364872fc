/*
 * A service with a Tag that hands back a string and a string array through a callback.
 */
using System;

namespace Hive.Market
{
  public interface IRestoreService
  {
    string Tag { get; }
    void GetData(Action<string, string[]> cb);
  }
}
