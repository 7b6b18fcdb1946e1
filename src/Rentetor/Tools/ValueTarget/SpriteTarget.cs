using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
	/// <summary>
	/// Component receiving a sprite to display.
	/// </summary>
	public class SpriteTarget : ValueTarget<Sprite>
	{
	}
}
