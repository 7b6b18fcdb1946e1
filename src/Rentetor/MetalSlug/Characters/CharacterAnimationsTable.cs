using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.MetalSlug.Characters
{
	/// <summary>
	/// Addressable set of animations, loaded by its id as address.
	/// </summary>
	[CreateAssetMenu(fileName = "CharacterAnimationsTable", menuName = "MetalSlug/Characters/CharacterAnimationsTable")]
	public class CharacterAnimationsTable : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private List<MsAnimation> _anims = default;

		#endregion Serialized Fields


		#region Public

		public static AsyncOperationHandle<CharacterAnimationsTable> LoadAsync(string id)
		{
			return Addressables.LoadAssetAsync<CharacterAnimationsTable>(id);
		}

		/// <summary>
		/// First animation with that id; null when there is none.
		/// </summary>
		public MsAnimation GetAnim(string id)
		{
			return _anims.Find(a => a.Id == id);
		}

		#endregion
	}
}
