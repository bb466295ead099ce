namespace Syrofen.Support.Storage
{
	/// <summary>
	/// The stream a storage element is read from; its reader/writer casts it to the kind it needs.
	/// </summary>
	public interface IStorageReadStream
	{
	}
}
