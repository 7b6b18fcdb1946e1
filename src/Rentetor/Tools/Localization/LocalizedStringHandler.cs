using System;
using UnityEngine;

namespace Rentetor.Tools.Localization
{
	/// <summary>
	/// Serializable pointer to one localized string, by its key in the localization tables.
	/// </summary>
	[Serializable]
	public class LocalizedStringHandler
	{
		#region Serialized Fields

		[SerializeField]
		private string _key = default;

		#endregion Serialized Fields
	}
}
