using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.MetalSlug.Characters
{
	/// <summary>
	/// Names one animation of an addressable table; subclasses say which table.
	/// </summary>
	[Serializable]
	public abstract class AnimHandle
	{
		#region Serialized Fields

		[SerializeField]
		private string _id = default;

		#endregion Serialized Fields


		#region Data Members

		[NonSerialized]
		private AsyncOperationHandle<CharacterAnimationsTable> _tableLoadOperation = default;

		#endregion Data Members


		#region Properties

		/// <summary>
		/// Null until the load has finished with success.
		/// </summary>
		private CharacterAnimationsTable Table => IsLoaded ? _tableLoadOperation.Result : null;

		private bool IsLoaded => _tableLoadOperation.IsValid() && _tableLoadOperation.Status == AsyncOperationStatus.Succeeded;

		public bool HasSprites => GetSprites().IsNullOrEmpty() == false;

		#endregion Properties


		#region Public

		public AsyncOperationHandle<CharacterAnimationsTable> LoadTable()
		{
			_tableLoadOperation = CharacterAnimationsTable.LoadAsync(GetTableId());
			return _tableLoadOperation;
		}

		/// <summary>
		/// Releases a failed load too; a missing or released one is not.
		/// </summary>
		public void ReleaseTable()
		{
			if (_tableLoadOperation.IsValid())
			{
				Addressables.Release(_tableLoadOperation);
			}

			_tableLoadOperation = default;
		}

		/// <summary>
		/// Frames of the first orientation of the animation; null while the table is not loaded
		/// or has no animation with this id.
		/// </summary>
		public List<Sprite> GetSprites()
		{
			return Table?.GetAnim(_id)?.OrientedAnims.SafeGet(0)?.Sprites;
		}

		#endregion


		#region Protected

		protected abstract string GetTableId();

		#endregion
	}
}
