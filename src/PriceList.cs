/*
 * Game prices: a bug cost, coin costs for two beetle kinds, and location costs rising from 0 to
 * 160.
 */
using UnityEngine;

public static class PriceList
{
    //bugs
    public const int FREE_BUG = 15;

    public static class BugCoins
    {
        public const int BEETLE_COST = 6;
        public const int RARE_BEETLE_COST = 12;
    }

    //locs
    public static readonly int[] LOCATIONS = new[]
    {
        0, 20, 60, 160
    };
}
