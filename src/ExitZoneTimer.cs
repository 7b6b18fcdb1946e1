/*
 * Serializable timer value paired with a direction, which defaults to Center.
 */
using Rentetor.MetalSlug.Pathfinding;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [System.Serializable]
    public class ExitZoneTimer
    {
        public int timer;
        public EDirection direction = EDirection.Center;
    }
}
