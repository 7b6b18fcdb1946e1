/*
 * Weights room profiles by difficulty for the current point in the campaign. The profile-root
 * overload returns -1 for a null root and _default (100) for a root without a profile config;
 * otherwise it defers to the config overload. That overload uses the base table's settings and
 * finds the entry whose regionCount equals the current region completion count. It falls back to
 * _default when there are no settings, when no entry matches, or when the difficulty is not one of
 * the three configured.
 */
using Rentetor.MetalSlug.LevelBuilding;
using System;
using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.MetalSlug.Difficulty
{
	[CreateAssetMenu(fileName = "RoomProfileDifficultyTable", menuName = "MetalSlug/Difficulty/RoomProfileDifficultyTable")]
	public class RoomProfileDifficultyTable : DifficultyTable<RoomProfileDifficultyTable.Settings>
	{
		#region Serialized Fields

		[SerializeField]
		private IntValue _currentCampaignRegionCompletionCount = default;

		[SerializeField]
		private RoomProfileDifficulty _easy;

		[SerializeField]
		private RoomProfileDifficulty _medium;

		[SerializeField]
		private RoomProfileDifficulty _hard;


		[Header("Room Profiles")]
		[SerializeField]
		private int _default = 100;

		#endregion Serialized Fields


		#region Properties

		public RoomProfileDifficulty ForceProfile { get; set; } = null;

		#endregion Properties


		#region Class Declarations

		[Serializable]
		public class Settings : GameplayDifficultySettings
		{
			public List<ProfileConfigPerRegion> profileConfigs;
		}

		[Serializable]
		public class ProfileConfigPerRegion
		{
			public int regionCount;
			public int easy;
			public int medium;
			public int hard;
		}

		#endregion Class Declarations


		#region Public

		public int GetWeight(RoomProfileRoot roomProfile)
		{
			if (roomProfile == null)
			{
				// -1 marks a missing profile, kept apart from every real weight.
				return -1;
			}

			return roomProfile.Profile.IsNull() ? _default : GetWeight(roomProfile.Profile);
		}

		public int GetWeight(RoomProfileConfig roomProfile)
		{
			if (roomProfile.IsNull())
			{
				return -1;
			}

			var profile = roomProfile.Difficulty;

			if (!TryGetSettings(out var settings))
			{
				return _default;
			}
			ProfileConfigPerRegion profileConfig = null;
			// The loop does not break, so when several entries share a regionCount the last one
			// wins. For example, with a completion count of 2 and an entry {regionCount 2, easy
			// 50, medium 30, hard 10}, a medium profile weighs 30.
			foreach (var config in settings.profileConfigs)
			{
				if (config.regionCount == _currentCampaignRegionCompletionCount)
				{
					profileConfig = config;
				}
			}
			// Without a config for the current completion count every profile weighs the default.
			if (profileConfig == null)
			{
				return _default;
			}
			if (profile == _easy)
			{
				return profileConfig.easy;
			}
			if (profile == _medium)
			{
				return profileConfig.medium;
			}
			if (profile == _hard)
			{
				return profileConfig.hard;
			}

			return _default;
		}

		#endregion
	}
}
