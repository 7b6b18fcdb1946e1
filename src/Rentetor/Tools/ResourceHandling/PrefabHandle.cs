using System;
using UnityEngine;

namespace Rentetor.Tools.ResourceHandling
{
	/// <summary>
	/// Serializable handle on a prefab of type T, known by its id.
	/// </summary>
	[Serializable]
	public class PrefabHandle<T> where T : UnityEngine.Object
	{
		#region Serialized Fields

		[SerializeField]
		private string _id = default;

		#endregion Serialized Fields


		#region Properties

		public string Id => _id;

		#endregion Properties
	}
}
