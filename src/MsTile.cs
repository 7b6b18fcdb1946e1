/*
 * Defines a tile asset with gameplay data: a footprint size and elevation, optional height maps,
 * prop configs and a list of typed module parameter values. Each typed getter checks the
 * parameter's declared type and throws ArgumentException on a mismatch. It then scans the value
 * list and returns the type's default when no entry matches. Elevation queries return zero or
 * false whenever a height map is missing, its area differs from the footprint, or the cell lies
 * outside the footprint. LoadAddressables and ReleaseAddressables extend the base calls to each
 * parameter's animation, and PoolProps hands out a pooled list filled with a tile's props.
 */
using System;
using System.Collections.Generic;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.MetalSlug.Weapons;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.AddressableAssets;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(fileName = "MsTile", menuName = "MetalSlug/LevelBuilding/MsTile")]
    public class MsTile : MsTileBase
    {
        /// <summary>
        /// Footprint in cells; both default to 1, so Area is 1 and every Show flag below reports
        /// false.
        /// </summary>
        [SerializeField]
        [Header("Metal Slug Gameplay")]
        int _sizeX = 1, _sizeY = 1;
        [SerializeField]
        int _elevation;
        [SerializeField]
        MsTileHeightMap _heightmap;
        [SerializeField]
        MsTileHeightMap _additionalLayerHeightmap;

        [SerializeField]
        List<PropModuleConfig> _props = default;
        [SerializeField]
        List<ModuleParameterValue> _parameters;

        /// <summary>
        /// Reference pixels per unit; GetPPU returns this value in every case and only logs when a
        /// texture disagrees with it.
        /// </summary>
        public const int PPU = 68;

        /// <summary>
        /// Packs _sizeX, _sizeY and _elevation into x, y and z; Area multiplies only x and y.
        /// </summary>
        public Vector3Int Size => new Vector3Int(_sizeX, _sizeY, _elevation);
        public int Area => Size.x * Size.y;
        public int PropsCount => _props.Count;

        /// <summary>
        /// These private flags require a multi-cell footprint, and the resize flags turn true once
        /// a map's area stops matching Area, e.g. a 2 by 2 tile (Area 4) with a 2 by 3 map (Area
        /// 6).
        /// </summary>
        bool ShowHeightMap => Area > 1;
        bool ShowAdditionalLayerHeightMap => Area > 1 && _heightmap != null;
        bool ShowCreateHeightMap => ShowHeightMap && _heightmap == null;
        bool ShowCreateAdditionalLayerHeightmap => ShowHeightMap && _heightmap != null && _additionalLayerHeightmap == null;
        bool ShowResizeHeightMap => ShowHeightMap && _heightmap != null && Area != _heightmap.Area;
        bool ShowResizeAdditionalLayerHeightmap => ShowHeightMap && _additionalLayerHeightmap != null && Area != _additionalLayerHeightmap.Area;

        internal void SetDimensions(int x, int y)
        {
            _sizeX = x;
            _sizeY = y;
        }
        internal int GetPPU(Texture2D texture)
        {
            // Divides texture width by the mean of the two sizes: a 2 by 2 tile on a
            // 136-pixel-wide texture gives 136 / 2 = 68 and matches, while 140 pixels gives 70 and
            // logs an error.
            float averageTileSize = (_sizeX + _sizeY) / 2f;
            int computedPPU = Mathf.FloorToInt(texture.width / averageTileSize);
            if (computedPPU != PPU)
            {
                Debug.LogError($"Computed PPU for {texture.name} was {computedPPU}, but reference PPU is {PPU}!");
            }
            return PPU;
        }
        /// <summary>
        /// Puts the pivot x at the point where the sizeY share of the texture width ends, and the
        /// pivot y at half that offset divided by sizeY. Both are floored to whole pixels and then
        /// normalized. For a 1 by 1 tile on a 136 by 136 texture, shiftX is 68, pivotScaleY is 34
        /// and the pivot is (0.5, 0.25).
        /// </summary>
        internal Vector2 GetPivot(Texture2D texture)
        {
            Vector2 tilemapMetrics = new Vector2(_sizeY, _sizeX);
            float pivotScaleX = tilemapMetrics.x + tilemapMetrics.y;
            float pivotX = tilemapMetrics.x / pivotScaleX;
            float shiftX = texture.width * pivotX;
            float pivotScaleY = shiftX / (tilemapMetrics.x * 2);
            pivotX = Mathf.FloorToInt(shiftX) / (float)texture.width;
            float pivotY = Mathf.FloorToInt(pivotScaleY) / (float)texture.height;
            return new Vector2(pivotX, pivotY);
        }

        public override void LoadAddressables()
        {
            // The base call loads the animation handle's table before each parameter loads its own
            // animation.
            base.LoadAddressables();
            foreach (ModuleParameterValue parameter in _parameters)
            {
                parameter.LoadAnimation();
            }
        }

        public override void ReleaseAddressables()
        {
            base.ReleaseAddressables();
            foreach (ModuleParameterValue parameter in _parameters)
            {
                parameter.ReleaseAnimation();
            }
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so props from several tiles can
        /// accumulate in one list.
        /// </summary>
        public void FillProps(List<PropModuleConfig> props)
        {
            props.AddRange(_props);
        }

        public bool HasProp(PropModuleConfig prop)
        {
            return _props.Contains(prop);
        }

        public int GetIntValue(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.Int)
            {
                throw new ArgumentException();
            }

            // A missing entry returns 0, which looks the same as a stored 0.
            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.IntValue;
        }

        public EPatronEntry[,] GetPatronValue(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.Patron)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.ConvertedPatron;
        }

        /// <summary>
        /// Reads a second field from the same Patron entry, so it shares GetPatronValue's type
        /// check; a missing entry reads as false.
        /// </summary>
        public bool GetExcludePivotValue(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.Patron)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.ExcludePivot;
        }

        public AssetReferenceT<MsTile> GetTileRef(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.Tile)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.TileRef;
        }

        public string GetStringValue(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.String)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.StringValue;
        }

        public List<Sprite> GetAnimationValue(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.Animation)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.Animation;
        }

        public EnemySheet GetEnemySheetValue(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.EnemySheet)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.EnemySheet;
        }

        public List<CompositeTileEntryRef> GetTilesList(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.TilesList)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.TilesListRef;
        }

        public WeaponSheet GetWeapon(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.WeaponSheet)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                return default;
            }
            return parameterValue.WeaponSheet;
        }

        public EDirection GetDirection(ModuleParameter parameter)
        {
            if (parameter.Type != EModuleParameterType.Direction)
            {
                throw new ArgumentException();
            }

            if (TryGetParameterValue(parameter, out ModuleParameterValue parameterValue) == false)
            {
                // A missing entry yields default(EDirection), the enum's zero value.
                return default;
            }
            return parameterValue.Direction;
        }

        /// <summary>
        /// On a 2 by 3 tile with a matching 6-cell map, (1, 2) reads the map, while (2, 0) falls
        /// outside the range 0 to size minus 1 and returns 0.
        /// </summary>
        public int GetRelativeElevation(int x, int y)
        {
            if (Area <= 1 || _heightmap == null || (_heightmap != null && _heightmap.Area != Area) || (x < 0 || y < 0 || x >= _sizeX || y >= _sizeY))
            {
                return 0;
            }

            return _heightmap.GetHeight(x, y);
        }

        /// <summary>
        /// Expects _heightmap to be present alongside the additional map, since the base height is
        /// read for comparison; elevation stays -1 whenever false is returned.
        /// </summary>
        public bool TryGetAdditionalRelativeElevation(int x, int y, out int elevation)
        {
            elevation = -1;
            if (Area <= 1 || _additionalLayerHeightmap == null || (_additionalLayerHeightmap != null && _additionalLayerHeightmap.Area != Area) || (x < 0 || y < 0 || x >= _sizeX || y >= _sizeY))
            {
                return false;
            }

            int heightbase = _heightmap.GetHeight(x, y);
            int heightOnAdditionalLayerHeightmap = _additionalLayerHeightmap.GetHeight(x, y);

            // E.g. base 2 and additional 2 gives false, base 2 and additional 4 gives true with 4,
            // and an additional -1 gives false.
            if (heightOnAdditionalLayerHeightmap != heightbase && heightOnAdditionalLayerHeightmap >= 0)
            {
                elevation = heightOnAdditionalLayerHeightmap;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Succeeds only when some entry's Parameter equals the argument; when several match, the
        /// first one in list order wins.
        /// </summary>
        bool TryGetParameterValue(ModuleParameter parameter, out ModuleParameterValue parameterValue)
        {
            parameterValue = GetParameterValue(parameter);
            return parameterValue.IsNotNull();
        }

        ModuleParameterValue GetParameterValue(ModuleParameter parameter)
        {
            // Linear scan on every call, so each getter's cost grows with the number of stored
            // parameters.
            foreach (ModuleParameterValue moduleParameter in _parameters)
            {
                if (moduleParameter.Parameter == parameter)
                {
                    return moduleParameter;
                }
            }
            return null;
        }
    }

    public static class MsTileExtensions
    {
        /// <summary>
        /// Rents a pooled list and fills it only for a non-null tile, then returns the pool handle
        /// that goes with the list in props.
        /// </summary>
        public static PoolableList<PropModuleConfig> PoolProps(this MsTile tile, out List<PropModuleConfig> props)
        {
            PoolableList<PropModuleConfig> poolableProps = PoolableList<PropModuleConfig>.Pool(out props);
            if (tile.IsNotNull())
            {
                tile.FillProps(props);
            }
            return poolableProps;
        }
    }
}
