using System;

namespace Rentetor.MetalSlug.Characteristics
{
	/// <summary>
	/// A value for one characteristic: a base value in Stats, a bonus in Modifiers.
	/// </summary>
	[Serializable]
	public class CharacteristicValue
	{
		public Characteristic characteristic;
		public int value;
	}
}
