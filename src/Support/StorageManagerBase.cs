using System.IO;

namespace Syrofen.Support.Storage
{
	/// <summary>
	/// The storage manager of a file that is already open, for reading or for writing.
	/// </summary>
	public class StorageManagerBase : IStorageManager
	{
		IStorageFile m_storageFile;

		public StorageManagerBase(IStorageFile storageFile)
		{
			m_storageFile = storageFile;
		}

		/// <summary>
		/// Hands this manager to the reader/writer, and reads its element now unless it reads lazily.
		/// </summary>
		public void Register(StorageReaderWriter readerWriter)
		{
			readerWriter.StorageManager = this;
			if (!readerWriter.LazyRead)
			{
				Read(readerWriter);
			}
		}

		public void Read(StorageReaderWriter readerWriter)
		{
			int version;
			byte[] elementBytes = m_storageFile.ReadElement(readerWriter.ID, out version);
			readerWriter.Read(new BinaryStorageStream(new MemoryStream(elementBytes)), version);
		}

		public void Write(StorageReaderWriter readerWriter)
		{
			MemoryStream elementStream = new MemoryStream();
			readerWriter.Write(new BinaryStorageStream(elementStream));
			m_storageFile.WriteElement(readerWriter.ID, readerWriter.Version, elementStream.ToArray());
		}

		public void Close()
		{
			m_storageFile.Close();
		}
	}
}
