/*
 * Keeps a label describing the double-coins bonus. While the bonus is not permanently active, a
 * coroutine rewrites the text every 15 seconds. Once it is permanent, the label is hidden and the
 * loop ends.
 */
using System.Collections;
using UnityEngine;

namespace MarketUI
{
  public class DoubleCoinsTimerHandler : MonoBehaviour
  {
    public TextLabel Label;
    const string EMPTY_PRICE_TEXT = "none";

    Player _player;
    void Start()
    {
      _player = Player.Instance;
      if (_player.DoubleCoins.IsForeverActive)
      {
        Label.gameObject.SetActive(false);
        return;
      }

      StartCoroutine(Rebuild());
    }

    void Restart()
    {
      if (_player.DoubleCoins.IsForeverActive)
      {
        Label.gameObject.SetActive(false);
        return;
      }

      StartCoroutine(Rebuild());
    }

    const int TIMED_DEFAULT_MINUTES = Player.CachedDoubleCoins.PERIOD_MIN;
    public void SetMessage()
    {
      if (!_player.DoubleCoins.IsForeverActive)
      {
        if (!_player.DoubleCoins.IsTimedActive)
        {
          Label.Text = string.Format("for {0} minutes", TIMED_DEFAULT_MINUTES);
        }
        else
        {
          var timeLeft = _player.DoubleCoins.X2EndTime - System.DateTime.UtcNow;

          // Only the Hours and Minutes components are shown, so 1 h 5 min 30 s reads 01:05 and
          // whole days are dropped; a past end time is clamped to 00:00.
          int h = Mathf.Max(timeLeft.Hours, 0);
          int m = Mathf.Max(timeLeft.Minutes, 0);
          Label.Text = string.Format("time: {0:00}:{1:00}", h, m);
        }
      }
      else
      {
        Label.gameObject.SetActive(false);
      }
    }

    IEnumerator Rebuild()
    {
      do
      {
        SetMessage();
        // WaitForSeconds uses scaled time, so the refresh slows or stops with Time.timeScale.
        yield return new WaitForSeconds(15);
      } while (!_player.DoubleCoins.IsForeverActive);
    }
  }
}
