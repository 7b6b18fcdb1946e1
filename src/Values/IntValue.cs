/*
 * Shared int asset that converts implicitly to its stored int.
 */
using UnityEngine;

namespace Values
{
	[CreateAssetMenu(fileName = "IntValue", menuName = "Values/IntValue")]
	public class IntValue : Value<int>
	{
		public static implicit operator int(IntValue value) => value.GetValue;
	}
}
