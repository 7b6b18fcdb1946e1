using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Characteristics;
using Rentetor.MetalSlug.Characters;
using Rentetor.MetalSlug.Difficulty;
using Rentetor.MetalSlug.Weapons;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[Serializable]
	public class SpawnPreferences
	{
		#region Serialized Fields

		public ESpawnStrategy spawnStrategy;

		public EFallbackStrategy fallbackStrategy;

		[Header("Tag Weights")]
		public List<WeightedSpawnType> weights;

		#endregion Serialized Fields


		#region Properties

		private Comparison<EnemySpawn> _weightComparison = null;
		private Comparison<EnemySpawn> WeightComparison => _weightComparison ?? (_weightComparison = (a, b) =>
		{
			var aW = GetWeight(a);
			var bW = GetWeight(b);
			if(Mathf.Approximately(aW, bW))
			{
				return 0;
			}

			return aW < bW ? 1 : -1;
		}); 

		#endregion Properties

		public EnemySpawn PickSpawnPoint(List<EnemySpawn> spawns)
		{
			using(spawns.Pool(out var available))
			using (spawns.Pool(out var fallback))
			{
				for (int i = available.Count - 1; i >= 0; i--)
				{
					var spawn = available[i];
					if (spawn.enemySheet.IsNotNull())
					{
						available.RemoveAt(i);
						fallback.RemoveAt(i);
					}
				}

				if (available.IsNullOrEmpty())
				{
					return null;
				}

				var result = Pick(available);

				if (result == null)
				{
					result = PickFallback(fallback);
				}

				return result;
			}
		}

		private EnemySpawn Pick(List<EnemySpawn> available)
		{
			for (int i = available.Count - 1; i >= 0; i--)
			{
				if (GetWeight(available[i]) == 0)
				{
					available.RemoveAt(i);
				}
			}

			switch (spawnStrategy)
			{
				case ESpawnStrategy.PickHighestWeight:
					available.Sort(WeightComparison);
					return available.SafeGetWithDefault(0);

				case ESpawnStrategy.TrueRandom:
					return available.Random();

				case ESpawnStrategy.WeightedRandom:
					return available.Random(a => GetWeight(a));
			}

			throw new NotImplementedException(spawnStrategy.ToString());
		}

		private EnemySpawn PickFallback(List<EnemySpawn> spawns)
		{
			switch (fallbackStrategy)
			{
				case EFallbackStrategy.AnythingGoes:
					return spawns.Random();

				case EFallbackStrategy.ConfiguredOnly:
					return null;
			}

			throw new NotImplementedException(fallbackStrategy.ToString());
		}

		private float GetWeight(EnemySpawn spawn)
		{
			var sum = 0.0f;

			foreach(var weight in weights)
			{
				if(spawn.tags.Contains(weight.spawnType))
				{
					sum += weight.weight;
				}
			}

			return sum;
		}

		#region Editor Methods
#if UNITY_EDITOR
		private void Sort()
		{
			weights.Sort((a, b) => a.weight < b.weight ? 1 : -1);
		}
#endif

		#endregion Editor Methods
	}

	[Serializable]
	public class WeightedSpawnType
	{
		public EEnemySpawnPointTag spawnType;
		public float weight;
	}

	[CreateAssetMenu(fileName = "EnemySheet", menuName = "MetalSlug/LevelBuilding/EnemySheet")]
	public class EnemySheet : RentetorScriptableObject, IUpdateable, IUniqueId
	{
		#region Serialized Fields

		#region Character

		[Header("Character Config")]
		[SerializeField]
		private CharacterSheet _character = null;

		[SerializeField]
		private CharacterSheet _characterLevel2 = null;

		[SerializeField]
		private CharacterSheet _characterLevel3 = null;

		[SerializeField]
		private AbilitiesSheet _abilities = null;

		[SerializeField]
		private AbilitiesSheet _abilitiesLevel2 = null;

		[SerializeField]
		private AbilitiesSheet _abilitiesLevel3 = null;

		[SerializeField]
		private ModifiersSheet _modifiersLevel2 = null;

		[SerializeField]
		private ModifiersSheet _modifiersLevel3 = null;

		[SerializeField]
		private List<WeaponSheet> _weaponsLevel1 = default;

		[SerializeField]
		private List<WeaponSheet> _weaponsLevel2 = default;

		[SerializeField]
		private List<WeaponSheet> _weaponsLevel3 = default;

		#endregion Character

		[Header("Spawn Preferences")]
		[SerializeField]
		private SpawnPreferences _spawnPreferences = null;

		[SerializeField]
		private BiomeSheet _biome = null;

		[SerializeField]
		private List<EnemyUnlockCondition> _unlockConditions = default;
		
		[Space(5), Header("AI")]
		[SerializeField]
		private int _priority = default;

		#endregion Serialized Fields

		public Abilities.Abilities GetAbilities => _abilities?.GetAbilities;

		public Sprite Portrait => _character?.Sprite;

		#region Data Members

		#endregion Data Members


		#region Properties
		public int Priority => _priority;
		public string UniqueId => name;

		public BiomeSheet Biome => _biome;

		#endregion Properties


		#region Public

		public void PickSpawnPoint(List<EnemySpawn> spawns)
		{
			var spawn = _spawnPreferences.PickSpawnPoint(spawns);
			if(spawn != null)
			{
				spawn.enemySheet = this;
			}
		}

		public void FillWeapons(int level, List<WeaponSheet> weapons)
		{
			FillWeapons(level, true, weapons);
		}

		public void FillWeapons(int level, bool fallback, List<WeaponSheet> weapons)
		{
			if (level == 3)
			{
				if (_weaponsLevel3.IsNullOrEmpty() == false || fallback == false)
				{
					weapons.AddRange(_weaponsLevel3);
					return;
				}
			}

			if (level >= 2)
			{
				if (_weaponsLevel2.IsNullOrEmpty() == false || fallback == false)
				{
					weapons.AddRange(_weaponsLevel2);
					return;
				}
			}

			weapons.AddRange(_weaponsLevel1);
		}

		public void FillAbilities(List<Ability> abilities)
		{
			GetAbilities?.Fill(abilities);
		}

		public void FillAbilities(Abilities.Abilities abilities, int level)
		{
			if (_abilities.IsNotNull())
			{
				abilities.Add(_abilities.GetAbilities);
			}

			if (level >= 2 && _abilitiesLevel2.IsNotNull())
			{
				abilities.Add(_abilitiesLevel2.GetAbilities);
			}

			if (level >= 3 && _abilitiesLevel3.IsNotNull())
			{
				abilities.Add(_abilitiesLevel3.GetAbilities);
			}
		}

		public void FillModifiers(IModifiers modifiers, int level)
		{
			if (level >= 2 && _modifiersLevel2.IsNotNull())
			{
				modifiers.Add(_modifiersLevel2.GetModifiers);
			}

			if (level >= 3 && _modifiersLevel3.IsNotNull())
			{
				modifiers.Add(_modifiersLevel3.GetModifiers);
			}
		}

		public CharacterSheet GetSheet(int level)
		{
			if (level >= 3 && _characterLevel3.IsNotNull())
			{
				return _characterLevel3;
			}

			if (level >= 2 && _characterLevel2.IsNotNull())
			{
				return _characterLevel2;
			}

			return _character;
		}

		public bool IsUnlocked()
		{
			foreach(var cond in _unlockConditions)
			{
				if(cond.IsValid() == false)
				{
					return false;
				}
			}

			return true;
		}

		public bool HasUnlockConditions => _unlockConditions.IsNullOrEmpty() == false;

		public override string ToString()
		{
			return name.Replace(".enemy", string.Empty);
		}

		#endregion

		#region IUpdateable

		public void RegisterUpdateCallback(Action callback, bool toggle)
		{
		}

		#endregion
	}
}
