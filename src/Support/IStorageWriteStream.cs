namespace Syrofen.Support.Storage
{
	/// <summary>
	/// The stream a storage element is written to; its reader/writer casts it to the kind it needs.
	/// </summary>
	public interface IStorageWriteStream
	{
	}
}
