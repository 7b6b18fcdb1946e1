/*
 * Holds a range of region completion counts and tests whether a given count falls inside it.
 */
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [Serializable]
    public class RoomProfile
    {
        [Header("Region total completions")]
        public int minimumRegionCompletions;
        // Use this when no max number
        public bool noMaximumCompletions;
        public int maximumRegionCompletions = 10;

        /// <summary>
        /// Both ends are inclusive. With minimum 2 and maximum 10, counts from 2 through 10 pass;
        /// with noMaximumCompletions set, any count from 2 upward passes.
        /// </summary>
        public bool MatchCompletionCount(int completionCount)
        {
            if (completionCount < minimumRegionCompletions)
            {
                return false;
            }

            if (noMaximumCompletions)
            {
                return true;
            }

            return completionCount <= maximumRegionCompletions;
        }
    }
}
