/*
 * Requests a player's stats for an API client and a flag, returning a pending result.
 */
using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats
        (
            GoogleApiClient arg_GoogleApiClient_1
            , bool arg_bool_2
        );
    }
}
