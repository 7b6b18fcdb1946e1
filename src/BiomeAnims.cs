/*
 * Loads and loops one biome animation. When BiomeAnimPlayer starts, it runs the handle's LoadTable
 * coroutine, which loads a CharacterAnimationsTable through Addressables. It then takes the first
 * oriented animation for the configured id, loops it on the CharacterAnimPlayer and starts
 * ticking. OnDestroy stops the ticking and releases the load, so the table lives exactly as long
 * as the player.
 */
using Rentetor.MetalSlug.Characters;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[Serializable]
	internal class BiomeAnimHandle
	{
		#region Serialized Fields

		[SerializeField]
		private BiomeSheet _biome = default;

		[SerializeField]
		private string _id = default;

		#endregion Serialized Fields


		#region Data Members

		[NonSerialized]
		private CharacterAnimationsTable _animsTable = null;

		private AsyncOperationHandle<CharacterAnimationsTable> _tableLoadOperation = default;

		#endregion Data Members


		#region Properties

		private CharacterAnimationsTable AnimsTable => _animsTable;

		public string Id => _id;

		/// <summary>
		/// Null, empty and the literal "None" all count as no animation.
		/// </summary>
		public bool IsValid => _id.IsNullOrEmpty() == false && _id != "None";

		#endregion Properties


		#region Public

		public OrientedMsAnimation GetAnim()
		{
			if (IsValid == false)
			{
				return null;
			}

			// Null until LoadTable has finished with success.
			var set = AnimsTable?.GetAnim(_id);
			return set?.OrientedAnims.SafeGet(0);
		}

		public IEnumerator LoadTable()
		{
			// The key is the biome asset's name up to its first dot, or null when no biome is set.
			_tableLoadOperation = CharacterAnimationsTable.LoadAsync(_biome?.ToString());
			yield return _tableLoadOperation;

			if (_tableLoadOperation.Status == AsyncOperationStatus.Succeeded)
			{
				_animsTable = _tableLoadOperation.Result;
			}
		}

		public void ReleaseTable()
		{
			// A failed load is released too; a missing or released one is not.
			if (_tableLoadOperation.IsValid())
			{
				Addressables.Release(_tableLoadOperation);
				_animsTable = null;
			}
		}

		#endregion
	}

	[AddComponentMenu("MetalSlug/LevelBuilding/BiomeAnimPlayer")]
	public class BiomeAnimPlayer : MonoBehaviour
	{
		#region Serialized Fields

		[SerializeField]
		private BiomeAnimHandle _anim = default;

		[SerializeField]
		private bool _flipX = false;

		[SerializeField]
		private CharacterAnimPlayer _player = default;

		#endregion Serialized Fields


		#region Methods

		private IEnumerator Start()
		{
			yield return _anim.LoadTable();
			var orientedAnim = _anim.GetAnim();
			_player.Loop(orientedAnim, _flipX, true);
			_player.InitTick();
		}

		#endregion Methods


		#region Messages

		private void OnDestroy()
		{
			_player.StopTick();
			_anim.ReleaseTable();
		}

		/// <summary>
		/// Shows the animation's first sprite on the renderer as a static frame. Before the table
		/// has loaded, GetAnim gives null and the current sprite stays.
		/// </summary>
		private void UpdatePreview()
		{
			if (_anim.IsValid)
			{
				var sprite = _anim?.GetAnim()?.Sprites.SafeGet(0);

				if (sprite != null)
				{
					_player.Renderer.sprite = sprite;
				}
			}
		}

		#endregion
	}
}
