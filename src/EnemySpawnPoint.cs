/*
 * Enemy marker carrying tags and an optional direction. It also runs in edit mode, so each enable
 * and each toggle renames the GameObject after its tags. PoolConvert copies its state into a
 * pooled EnemySpawn.
 */
using System.Collections.Generic;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/EnemySpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    [ExecuteInEditMode]
    public class EnemySpawnPoint : MonoBehaviour
    {
        [SerializeField] List<EEnemySpawnPointTag> _tags;

        public EDirection direction = EDirection.NONE;

        public IReadOnlyList<EEnemySpawnPointTag> tags => _tags;

        void OnEnable()
        {
            OnTypeChanged();
        }

        /// <summary>
        /// Flips one tag in or out: with [A], Toggle(B) gives [A, B] and the name "A+B"; Toggle(A)
        /// then leaves [B].
        /// </summary>
        public void Toggle(EEnemySpawnPointTag tag)
        {
            if (_tags.Contains(tag)) _tags.Remove(tag);
            else _tags.Add(tag);

            OnTypeChanged();
        }

        public bool Contains(EEnemySpawnPointTag tag) => _tags.Contains(tag);

        public EnemySpawn PoolConvert()
        {
            var result = StaticPooler<EnemySpawn>.Get();
            result.position = transform.position;
            // Appends rather than replaces, so it relies on the pooled instance arriving with the
            // empty list that ResetElement leaves.
            result.tags.AddRange(_tags);
            result.isOdd = GetComponent<Snappable>().oddElevation;
            result.overridenDirection = direction;
            return result;
        }

        void OnTypeChanged()
        {
            gameObject.name = _tags.ConcatToString("+");
        }
    }
}
