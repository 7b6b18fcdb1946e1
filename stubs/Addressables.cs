// Stand-in for Unity's Addressables package: AddressableAssets and ResourceManagement.AsyncOperations (the engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
	public enum AsyncOperationStatus { None, Succeeded, Failed }

	internal sealed class Operation
	{
		internal object result;
		internal AsyncOperationStatus status;
		internal bool released;
	}

	/// <summary>A load; it completes at once. Any use of an invalid (default or released) handle throws, as Unity does.</summary>
	public struct AsyncOperationHandle<TObject> : IEnumerator
	{
		private readonly Operation _operation;

		internal AsyncOperationHandle(Operation operation) { _operation = operation; }

		private Operation Operation => IsValid() ? _operation : throw new InvalidOperationException("Attempting to use an invalid operation handle");

		public bool IsValid() => _operation != null && !_operation.released;
		public AsyncOperationStatus Status => Operation.status;
		public TObject Result => Operation.result is TObject result ? result : default;
		public bool IsDone => Operation.status != AsyncOperationStatus.None;
		public TObject WaitForCompletion() => Result;

		internal void Release() => Operation.released = true;

		object IEnumerator.Current => null;
		bool IEnumerator.MoveNext() => !IsDone;
		void IEnumerator.Reset() { }
	}
}

namespace UnityEngine.AddressableAssets
{
	/// <summary>An in-memory catalog: Register puts an asset under a key; loading an unknown key fails.</summary>
	public static class Addressables
	{
		private static readonly Dictionary<object, object> _catalog = new Dictionary<object, object>();

		/// <summary>Stand-in only: makes the asset loadable under the key.</summary>
		public static void Register(object key, object asset) => _catalog[key] = asset;

		/// <summary>An AssetReference key loads its RuntimeKey. Failed (Result default) when the key is unknown or holds another type.</summary>
		public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
		{
			if (key is AssetReference reference)
				key = reference.RuntimeKey;
			var operation = new Operation { status = AsyncOperationStatus.Failed };
			if (key != null && _catalog.TryGetValue(key, out object asset) && asset is TObject)
			{
				operation.result = asset;
				operation.status = AsyncOperationStatus.Succeeded;
			}
			return new AsyncOperationHandle<TObject>(operation);
		}

		/// <summary>Throws InvalidOperationException for a handle that is invalid or already released.</summary>
		public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => handle.Release();
	}

	[Serializable]
	public class AssetReference
	{
		[SerializeField] private string _assetGuid = "";

		public AssetReference() { }
		public AssetReference(string guid) { _assetGuid = guid; }

		public virtual object RuntimeKey => _assetGuid;
		public virtual bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(_assetGuid);
		public override string ToString() => "[" + _assetGuid + "]";
	}

	[Serializable]
	public class AssetReferenceT<TObject> : AssetReference where TObject : Object
	{
		public AssetReferenceT() { }
		public AssetReferenceT(string guid) : base(guid) { }
	}

	[Serializable]
	public class AssetReferenceAtlasedSprite : AssetReferenceT<Sprite>
	{
		public AssetReferenceAtlasedSprite() { }
		public AssetReferenceAtlasedSprite(string guid) : base(guid) { }
	}
}
