/*
 * Special marker holding a data asset, a direction, an id and linked ids. Each property setter and
 * ToggleNextId renames the GameObject to match, while inspector edits to the serialized fields do
 * not. Convert snapshots the state into a SpecialSpawn, and PoolNextIds reports which of a given
 * set of ids are linked.
 */
using System.Collections.Generic;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/SpecialSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class SpecialSpawnPoint : MonoBehaviour
    {
        [SerializeField]  SpecialSpawnData _data;
        [SerializeField] EDirection _direction = EDirection.NONE;
        [SerializeField] int _id;
        [SerializeField] List<int> _nextIds;

        public EDirection Direction
        {
            set
            {
                _direction = value;
                SetName();
            }
            get => _direction;
        }

        public SpecialSpawnData Data
        {
            set
            {
                _data = value;
                SetName();
            }
            get => _data;
        }

        public int Id
        {
            set
            {
                _id = value;
                SetName();
            }
            get => _id;
        }

        public void ToggleNextId(int id)
        {
            _nextIds.Toggle(id);
            SetName();
        }

        public PoolableDictionary<int, bool> PoolNextIds(List<int> ids, out Dictionary<int, bool> nextIds)
        {
            // Fills a pooled dictionary with one entry per requested id. With links [2, 5] and ids
            // [1, 2, 3] it holds 1 false, 2 true, 3 false; a repeated id just overwrites its key.
            var output = PoolableDictionary<int, bool>.Pool(out nextIds);
            foreach (var id in ids)
            {
                nextIds[id] = _nextIds.Contains(id);
            }
            return output;
        }

        public SpecialSpawn Convert()
        {
            var result = new SpecialSpawn
            {
                position = transform.position,
                data = Data,
                direction = Direction,
                id = Id
            };
            result.FillIds(_nextIds);
            return result;
        }

        void SetName()
        {
            string dataName = _data? _data.name : "SpecialSpawnPoint";
            string nextIds = _nextIds.ConcatToString("|", string.Empty);
            // With data named Bridge, Id 3 and links [4, 7], the name becomes "Bridge 3 => 4|7";
            // an Id of zero or below drops the link part.
            string id = Id <= 0 ? string.Empty : $"{Id} => {nextIds}";
            name = dataName + " " + id;
        }
    }
}
