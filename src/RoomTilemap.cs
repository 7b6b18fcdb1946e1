/*
 * Wraps one Tilemap with its gameplay, navigation and elevation settings, and raises one change
 * event to listeners registered through Listen. Tile edits, caught through Unity's static
 * tilemapTileChanged event while enabled, trigger it. So do moves of this transform, polled each
 * frame in both edit and play mode.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [ExecuteAlways]
    public class RoomTilemap : MonoBehaviour
    {
        [SerializeField] Tilemap _tilemap;
        [SerializeField] bool _excludeFromGameplay;
        [SerializeField] bool _excludeFromNavigation;
        [SerializeField] int _elevation;
        Action _onChange;
        string IncludeButtonName => _excludeFromGameplay ? "Include for Gameplay" : "Exclude from Gameplay";

        public Tilemap Tilemap => _tilemap;
        public bool ExcludeFromGameplay => _excludeFromGameplay;
        public bool ExcludeFromNavigation => _excludeFromNavigation;
        public int Elevation => _elevation;

        /// <summary>
        /// A callback added twice is invoked twice; removing one that was never added does nothing.
        /// </summary>
        public void Listen(Action callback, bool toggle)
        {
            if (toggle) _onChange += callback;
            else _onChange -= callback;
        }

        public void CallOnChange()
        {
            _onChange?.Invoke();
        }

        void OnEnable()
        {
            Register(true);
        }

        void OnDisable()
        {
            Register(false);
        }

        void Update()
        {
            // hasChanged must be reset here, or every later frame would fire the event again.
            if (transform.hasChanged)
            {
                transform.hasChanged = false;
                CallOnChange();
            }
        }

        void Register(bool toggle)
        {
            if (toggle) Tilemap.tilemapTileChanged += Tilemap_tilemapTileChanged;
            else Tilemap.tilemapTileChanged -= Tilemap_tilemapTileChanged;
        }

        void Tilemap_tilemapTileChanged(Tilemap tilemap, Tilemap.SyncTile[] syncTiles)
        {
            // The event is static, so edits to any tilemap arrive here, and all but this one's are
            // ignored.
            if (tilemap == _tilemap) CallOnChange();
        }
    }
}
