/*
 * Serializable pair of a fixed-duration flag and a turn count, which default to off and zero.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [System.Serializable]
    public class DurationSettings
    {
        public bool hasFixedDuration = false;
        public int durationInTurns = 0;
    } 
}
