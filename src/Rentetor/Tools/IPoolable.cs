namespace Rentetor.Tools
{
	/// <summary>
	/// Element of a StaticPooler: Prepare runs when it is taken, ResetElement when it is freed.
	/// </summary>
	public interface IPoolable
	{
		void Prepare();

		void ResetElement();
	}
}
