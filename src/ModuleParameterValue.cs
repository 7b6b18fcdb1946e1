using System;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Serialization;
using Rentetor.MetalSlug.Weapons;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.Tools;
using Rentetor.Tools.Serialization;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class ModuleParameterValue : RentetorScriptableObject
    {
        public ModuleParameter Parameter => _parameter;
        public int IntValue => _intValue;
        public ETilePatronEntry[,] PatronValue => _patron.Matrix;
        public EPatronEntry[,] ConvertedPatron => Convert(PatronValue);
        public bool ExcludePivot => _excludePivot;
        public AssetReferenceT<MsTile> TileRef => _tileRef;
        public string StringValue => _stringValue.GetValue;

        public List<Sprite> Animation
        {
            get
            {
                if (_animHandle != null && _animHandle.HasSprites)
                {
                    return _animHandle.GetSprites();
                }

                return _animationSprites;
            }
        }

        public EnemySheet EnemySheet => _enemySheet;
        public WeaponSheet WeaponSheet => _weaponSheet;
        public List<CompositeTileEntryRef> TilesListRef => _tilesListRef;
        public EDirection Direction => _direction;

        public bool HasValue
        {
            get
            {
                if (_parameter == null)
                {
                    return false;
                }

                switch (_parameter.Type)
                {
                    case EModuleParameterType.Patron:
                        return !_patron.IsNullOrEmpty();
                    case EModuleParameterType.Tile:
                        return TileRef.RuntimeKeyIsValid();
                    case EModuleParameterType.Animation:
                        return !_animationRef.IsNullOrEmpty() || (_animHandle != null && _animHandle.HasSprites);
                    case EModuleParameterType.EnemySheet:
                        return EnemySheet.IsNotNull();
                    case EModuleParameterType.TilesList:
                        return !TilesListRef.IsNullOrEmpty();
                    case EModuleParameterType.String:
                        return !StringValue.IsNullOrEmpty();
                    case EModuleParameterType.WeaponSheet:
                        return WeaponSheet.IsNotNull();
                    case EModuleParameterType.Direction:
                        return Direction != EDirection.Center;
                    case EModuleParameterType.Int:
                        return true;
                    default:
                        return false;
                }
            }
        }

        [SerializeField]
        private ModuleParameter _parameter;
        [SerializeField]
        private Values.IntValueRef _intValue;
        [SerializeField]
        private bool _excludePivot;
        [SerializeField]
        private Values.StringValueRef _stringValue;
        /// <summary>
        /// Patron represented by any shape in a matrix
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("_patronMatrix")]
        private TilePatronEntryMatrix _patron;

        [SerializeField]
        private AssetReferenceT<MsTile> _tileRef;

        [SerializeField]
        private PropAnimHandle _animHandle;

        [SerializeField]
        private List<AssetReferenceAtlasedSprite> _animationRef;
        [SerializeField]
        private EnemySheet _enemySheet;
        [SerializeField]
        private WeaponSheet _weaponSheet;
        [SerializeField]
        private List<CompositeTileEntryRef> _tilesListRef;
        [SerializeField]
        private EDirection _direction;

        #if UNITY_EDITOR
        private bool ShowInt => _parameter != null && _parameter.Type == EModuleParameterType.Int;
        private bool ShowPatron => _parameter != null && _parameter.Type == EModuleParameterType.Patron;
        private bool ShowTile => _parameter != null && _parameter.Type == EModuleParameterType.Tile;
        private bool ShowAnim => _parameter.IsNotNull() && _parameter.Type == EModuleParameterType.Animation;
        private bool ShowSheet => _parameter != null && _parameter.Type == EModuleParameterType.EnemySheet;
        private bool ShowWeaponSheet => _parameter != null && _parameter.Type == EModuleParameterType.WeaponSheet;
        private bool ShowTilesList => _parameter != null && _parameter.Type == EModuleParameterType.TilesList;
        private bool ShowString => _parameter != null && _parameter.Type == EModuleParameterType.String;
        private bool ShowDirection => _parameter != null && _parameter.Type == EModuleParameterType.Direction;
        #endif

        private List<AsyncOperationHandle<Sprite>> _animationLoadOperations = new List<AsyncOperationHandle<Sprite>>();
        private List<Sprite> _animationSprites = new List<Sprite>();

        public void LoadAnimation()
        {
            _animHandle?.LoadTable().WaitForCompletion();

            if (_animHandle != null && _animHandle.HasSprites)
            {
                return;
            }

            foreach (var animSprite in _animationRef)
            {
                var op = Addressables.LoadAssetAsync<Sprite>(animSprite);
                _animationLoadOperations.Add(op);
                var sprite = op.WaitForCompletion();
                _animationSprites.Add(sprite);
            }
        }

        public void ReleaseAnimation()
        {
            _animHandle?.ReleaseTable();

            foreach (var op in _animationLoadOperations)
            {
                Addressables.Release(op);
            }

            _animationLoadOperations.Clear();
            _animationSprites.Clear();
        }

        internal void SetParameter(ModuleParameter parameter)
        {
            _parameter = parameter;
        }

        private EPatronEntry[,] Convert(ETilePatronEntry[,] patron)
        {
            if (patron == null)
            {
                return null;
            }

            EPatronEntry[,] converted = new EPatronEntry[patron.GetLength(0), patron.GetLength(1)];
            for (int x = 0, xLength = patron.GetLength(0); x < xLength; x++)
            {
                for (int y = 0, yLength = patron.GetLength(1); y < yLength; y++)
                {
                    converted[x, y] = Convert(patron[x, y]);
                }
            }

            return converted;
        }

        private EPatronEntry Convert(ETilePatronEntry tilePatronEntry)
        {
            switch (_parameter.PatronType)
            {
                case EPatronType.Cover:
                {
                    return ConvertCover(tilePatronEntry);
                }
                case EPatronType.AoE:
                {
                    return ConvertAoe(tilePatronEntry);
                }
                default:
                {
                    throw new NotImplementedException($"No converted for {_parameter.PatronType}");
                }
            }
        }

        private EPatronEntry ConvertCover(ETilePatronEntry tilePatronEntry)
        {
            switch (tilePatronEntry)
            {
                case ETilePatronEntry.Covered:
                {
                    return EPatronEntry.Covered;
                }
                case ETilePatronEntry.Pivot:
                {
                    return EPatronEntry.Pivot;
                }
                default:
                {
                    return EPatronEntry.Empty;
                }
            }
        }

        private EPatronEntry ConvertAoe(ETilePatronEntry tilePatronEntry)
        {
            switch (tilePatronEntry)
            {
                case ETilePatronEntry.Empty:
                {
                    return EPatronEntry.Empty;
                }
                case ETilePatronEntry.Pivot:
                {
                    return EPatronEntry.Pivot;
                }
                default:
                {
                    return EPatronEntry.Covered;
                }
            }
        }
    }
}
