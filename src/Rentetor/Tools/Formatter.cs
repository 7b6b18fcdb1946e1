using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools
{
	/// <summary>
	/// Expands keywords in texts, each one replaced by its expansion where it appears.
	/// </summary>
	[CreateAssetMenu(fileName = "Formatter", menuName = "Rentetor/Tools/Formatter")]
	public class Formatter : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private List<Keyword> _keywords = default;

		#endregion Serialized Fields


		#region Class Declarations

		[Serializable]
		public class Keyword
		{
			public string keyword;
			public string expansion;
		}

		#endregion Class Declarations


		#region Public

		/// <summary>
		/// Replaces every keyword of the list, in list order; the text itself is not changed.
		/// </summary>
		public string ExpandKeywords(string text)
		{
			foreach (Keyword keyword in _keywords)
			{
				text = text.Replace(keyword.keyword, keyword.expansion);
			}

			return text;
		}

		#endregion
	}
}
