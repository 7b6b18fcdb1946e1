/*
 * Extends Unity's Tile with frame animation and per-position sprite overrides. SetSprite and
 * SetAnimation store overrides keyed by cell position and register the tile in a static set, so
 * ClearAnimOverrides can wipe every touched tile at once. When the tilemap queries a cell,
 * GetTileData returns an override sprite if one is set. GetTileAnimationData turns
 * sprite-overridden cells static and otherwise swaps in an override frame list when present.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class MsTileBase : Tile
    {
        [SerializeField]
        [Header("Metal Slug Animation")]
        PropAnimHandle _animHandle;
        [SerializeField]
        Sprite[] _animatedSprites;
        [SerializeField]
        float _animSpeed = 1f;

        /// <summary>
        /// Set by the first animation query and then shared by every cell using this tile asset, so
        /// later cells reuse one start time; it is not saved with the asset.
        /// </summary>
        [System.NonSerialized]
        float _animationStartTime = -1f;

        Dictionary<Vector3Int, Sprite> _override;
        Dictionary<Vector3Int, Sprite[]> _overrideAnim;

        /// <summary>
        /// Static registry of tiles that hold overrides; entries are added by the setters but
        /// removed only in bulk by ClearAnimOverrides.
        /// </summary>
        static HashSet<MsTileBase> _overridenTiles;

        Dictionary<Vector3Int, Sprite> Override => _override ??= new Dictionary<Vector3Int, Sprite>(10);
        Dictionary<Vector3Int, Sprite[]> OverrideAnim => _overrideAnim ??= new Dictionary<Vector3Int, Sprite[]>(10);
        static HashSet<MsTileBase> OverridenTiles => _overridenTiles ??= new HashSet<MsTileBase>();

        public IList<Sprite> AnimatedSprites
        {
            get
            {
                // Prefers frames from the animation handle when it has any, otherwise falls back
                // to the serialized array, which may be null or empty.
                if (_animHandle != null && _animHandle.HasSprites)
                {
                    return _animHandle.GetSprites();
                }
                return _animatedSprites;
            }
        }

        public virtual void LoadAddressables()
        {
            _animHandle?.LoadTable();
        }
        public virtual void ReleaseAddressables()
        {
            _animHandle?.ReleaseTable();
        }

        public void SetAnimation(Vector3Int position, Sprite[] sprites)
        {
            OverrideAnim[position] = sprites;
            OverridenTiles.Add(this);
        }
        public void ClearAnimation(Vector3Int position)
        {
            OverrideAnim.Remove(position);
        }

        public void SetSprite(Vector3Int position, Sprite sprite)
        {
            Override[position] = sprite;
            OverridenTiles.Add(this);
        }
        public void ClearOverride(Vector3Int position)
        {
            Override.Remove(position);
        }

        public static void ClearAnimOverrides()
        {
            foreach (MsTileBase tile in OverridenTiles)
            {
                tile.Override.Clear();
                tile.OverrideAnim.Clear();
            }
            OverridenTiles.Clear();
        }

        public override bool GetTileAnimationData(Vector3Int position, ITilemap tilemap, ref TileAnimationData tileAnimationData)
        {
            // A sprite override beats animation: returning false keeps the cell static so that
            // GetTileData's override sprite shows. The emptiness check looks at the tile's own
            // frames, not at any animation override.
            if (AnimatedSprites.IsNullOrEmpty() || Override.ContainsKey(position))
            {
                return false;
            }
            IList<Sprite> animatedSprites = AnimatedSprites;
            if (OverrideAnim.TryGetValue(position, out Sprite[] animation))
            {
                animatedSprites = animation;
            }

            // The first query records the current frame time and gives this cell a start of zero,
            // and later queries reuse the recorded time.
            if (_animationStartTime <= 0f)
            {
                _animationStartTime = Tick.CurrentFrameStartTime;
                tileAnimationData.animationStartTime = 0f;
            }
            else
            {
                tileAnimationData.animationStartTime = _animationStartTime;
            }

            // Copies into a fresh array because the data field needs a Sprite[], while the source
            // may be any IList.
            tileAnimationData.animatedSprites = new Sprite[animatedSprites.Count];
            tileAnimationData.animationSpeed = _animSpeed;
            for (int i = 0, _c = animatedSprites.Count; i < _c; i++)
            {
                tileAnimationData.animatedSprites[i] = animatedSprites[i];
            }
            return true;
        }

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            if (Override.TryGetValue(position, out Sprite sprite) == false)
            {
                base.GetTileData(position, tilemap, ref tileData);
                return;
            }
            tileData.sprite = sprite;
        }
    }
}
