namespace Syrofen.Support.Storage
{
	/// <summary>
	/// Reads and writes one storage element, the one stored under m_intId.
	/// </summary>
	public abstract class StorageReaderWriter
	{
		protected int m_intId;
		IStorageManager m_storageManager;

		public StorageReaderWriter(int id)
		{
			m_intId = id;
		}

		public StorageReaderWriter(IStorageManager storageManager)
		{
			m_storageManager = storageManager;
		}

		public IStorageManager StorageManager
		{
			get
			{
				return m_storageManager;
			}
			set
			{
				m_storageManager = value;
			}
		}

		public int ID
		{
			get
			{
				return m_intId;
			}
		}

		public abstract int Version
		{
			get;
		}

		/// <summary>
		/// True puts off reading the element from registration until the reader/writer asks for it.
		/// </summary>
		public virtual bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public abstract void Read(IStorageReadStream stream, int version);

		public abstract void Write(IStorageWriteStream stream);
	}
}
