namespace Syrofen.Support.Storage
{
	/// <summary>
	/// Reads the values of a storage element in binary form, in the order they were written.
	/// </summary>
	public interface IStorageBinaryReadStream : IStorageReadStream
	{
		int ReadInt();

		double ReadDouble();

		bool ReadBoolean();
	}
}
