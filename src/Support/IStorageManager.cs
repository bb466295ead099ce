namespace Syrofen.Support.Storage
{
	/// <summary>
	/// Reads and writes the elements of one storage file through their reader/writers.
	/// </summary>
	public interface IStorageManager
	{
		void Register(StorageReaderWriter readerWriter);

		void Read(StorageReaderWriter readerWriter);

		void Write(StorageReaderWriter readerWriter);

		void Close();
	}
}
