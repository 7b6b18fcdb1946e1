using System;
using UnityEngine;

namespace Rentetor.Tools
{
	/// <summary>
	/// Editor hint on a text field: names the member (an Action) the inspector calls when the text
	/// is saved.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ContextualizedTextAttribute : PropertyAttribute
	{
		#region Properties

		public string SaveActionName { get; }

		#endregion Properties


		#region Constructors

		public ContextualizedTextAttribute(string saveActionName)
		{
			SaveActionName = saveActionName;
		}

		#endregion Constructors
	}
}
