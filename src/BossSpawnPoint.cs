/*
 * Boss marker holding a direction, a BossSheet and an elevated flag. Convert copies them with the
 * world position into a new BossSpawn.
 */
using UnityEngine;
using Rentetor.MetalSlug.Pathfinding;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/BossSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class BossSpawnPoint : MonoBehaviour
    {
        [SerializeField] EDirection _direction = EDirection.NONE;
        [SerializeField] BossSheet _boss;
        [SerializeField] bool _elevated;
        [SerializeField] SpriteRenderer _preview;

        public EDirection Direction { get => _direction; set => _direction = value; }
        public bool Elevated { get => _elevated; set => _elevated = value; }

        /// <summary>
        /// Without an edit-mode attribute Awake runs only in play mode, so the preview sprite shows
        /// while editing and is cleared once the game runs.
        /// </summary>
        void Awake()
        {
            _preview.sprite = null;
        }

        public bool Is(BossSheet sheet) => _boss == sheet;

        public void Set(BossSheet sheet) => _boss = sheet;

        public BossSpawn Convert() => new BossSpawn
        {
            position = transform.position,
            direction = _direction,
            boss = _boss,
            elevated = _elevated
        };
    }
}
