namespace Rentetor.Tools
{
	/// <summary>
	/// Object identified by a stable string id.
	/// </summary>
	public interface IUniqueId
	{
		string UniqueId { get; }
	}
}
