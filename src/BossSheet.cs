using Rentetor.Tools.GUI;
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Characteristics;
using Rentetor.MetalSlug.Weapons;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "BossSheet", menuName = "MetalSlug/LevelBuilding/BossSheet")]
	public class BossSheet : RentetorScriptableObject, IUpdateable
	{

		#region Serialized Fields

		[SerializeField]
		private string _displayName = default;

		[SerializeField]
		private List<string> _layerPrefixes = default;

		[SerializeField]
		private AssetReferenceAtlasedSprite _gameplayPreviewRef = default;

		[SerializeField]
		private bool _playsAtTurnStart = true;

		[SerializeField]
		private List<Ability> _abilities = default;

		[SerializeField]
		private Stats _stats = default;

		[SerializeField]
		private AoEPatron _patron = null;

		[SerializeField]
		private AoEPatron _alternativePatron = null;

		[SerializeField]
		private string _animationPrefix = "boss";

		[SerializeField]
		private int _fixedHeight = 0;
		
		[SerializeField]
		private int _maxHeight = 0;
		
		[SerializeField]
		private MsTileHeightMap _heightmap = null;
		
		[SerializeField]
		private MsTileHeightMap _alternativeHeightmap = null;

		[SerializeField]
		private List<BossModuleSheet> _modules = default;

		#endregion Serialized Fields

		#region Editor Methods

		#if UNITY_EDITOR
		public void CheckAddressables() { }

		public void FixAddressablesCase() { }
		#endif

		#endregion Editor Methods


		#region Editor Properties

		#if UNITY_EDITOR
		private bool ShowCreateStats => _stats == null;
		private bool ShowCreatePatron => _patron == null;
		private bool ShowCreateAltPatron => _alternativePatron == null;
		private bool ShowCreateHeightmap => _heightmap == null;
		private bool ShowCreateAltHeightmap => _alternativeHeightmap == null;
		private bool ShowSetupHeightmap => _heightmap != null;
		private bool ShowSetupAltHeightmap => _alternativeHeightmap != null;
		#endif

		#endregion Editor Properties


		#region Data Members


		#endregion Data Members


		#region Properties

		public string DisplayName => _displayName;

		public string AnimationPrefix => _animationPrefix;

		public List<string> LayerPrefixes => _layerPrefixes;

		public AssetReferenceAtlasedSprite GameplayPreview => _gameplayPreviewRef;

		public List<BossModuleSheet> Modules => new List<BossModuleSheet>(_modules);

		public string UniqueId => name;

		public bool PlaysAtTurnStart => _playsAtTurnStart;

		public List<Ability> Abilities => _abilities;

		public int BaseHeight => _fixedHeight;

		public int MaxHeight => _maxHeight;

		#endregion Properties


		#region Public

		public int GetRelativeElevation(bool alt, Vector3Int pivot, Vector3Int node)
		{
			var heightmap = alt ? _alternativeHeightmap : _heightmap;
			if (GetRelativeElevation(heightmap, GetPatron(alt), pivot, node, out int elevation) == false)
			{
				Debug.LogError( $"{name} found no elevation for {node}");
				return 0;
			}

			return elevation;
		}

		public int GetValue(Characteristic characteristic, Modifiers modifiers)
		{
			return _stats.Get(characteristic, modifiers);
		}

		public AoEPatron GetPatron(bool alt)
		{
			return alt ? _alternativePatron : _patron;
		}

		public override string ToString()
		{
			return _displayName;
		}

		private bool GetRelativeElevation(MsTileHeightMap heightmap, AoEPatron patron, Vector3Int pivot, Vector3Int node, out int elevation)
		{
			if (heightmap.IsNull())
			{
				elevation = _fixedHeight;
				return true;
			}

			var pivotCoords = patron.GetPivotCoordinates();
			pivotCoords.y = patron.Size.y - pivotCoords.y - 1; //Invert y
			
			var offset = new Vector2Int(pivotCoords.x - pivot.x, pivotCoords.y - pivot.y);
			var x = node.x + offset.x;
			var y = node.y + offset.y;
			y = patron.Size.y - y - 1; //Invert y

			var coords = new Vector2Int(x, y);
			if (coords.x < 0 || coords.y < 0)
			{
				Debug.LogError( $"{name} heightmap couldn't find node {node} : coords = {coords}");
				elevation = 0;
				return false;
			}

			elevation = heightmap.GetHeight(coords.x, coords.y);
			return true;
		}

		#endregion

		#region IUpdateable

		public void RegisterUpdateCallback(Action callback, bool toggle)
		{
		}

		#endregion
	}
}
