/*
 * Data for one special placement, built by SpecialSpawnPoint.Convert, with an id and the ids it
 * links to. Two instances are equal when all fields and both id lists match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rentetor.MetalSlug.Pathfinding;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class SpecialSpawn : IEquatable<SpecialSpawn>
    {
        public Vector3 position;
        public SpecialSpawnData data;
        public EDirection direction = EDirection.NONE;
        public int id;
        public IReadOnlyList<int> nextIds => _nextIds;

        List<int> _nextIds = new List<int>(10);

        public void FillIds(List<int> ids)
        {
            _nextIds.Synchronize(ids);
        }

        public override string ToString()
        {
            return $"{data?.name} at {position} in {direction} direction";
        }

        public bool Equals(SpecialSpawn special)
        {
            // Vector3 == is Unity's approximate comparison, so positions closer than about 1e-5
            // still match.
            return position == special.position
                && direction == special.direction
                && data == special.data
                && id == special.id
                && _nextIds.Identical(special._nextIds);
        }
    }
}
