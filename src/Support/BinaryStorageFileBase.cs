using System;
using System.IO;
using System.Text;

namespace Syrofen.Support.Storage
{
	/// <summary>
	/// A binary storage file: a header that holds the storage type name, then the elements, each
	/// stored as its ID, its version, the count of its bytes and the bytes.
	/// </summary>
	public class BinaryStorageFileBase : IStorageFile
	{
		string m_storageTypeName;
		string m_filename;
		FileStream m_fileStream;
		long m_startOfElements;

		public BinaryStorageFileBase(string storageTypeName, string filename)
		{
			m_storageTypeName = storageTypeName;
			m_filename = filename;
		}

		public void OpenRead()
		{
			m_fileStream = File.OpenRead(m_filename);
			string storageTypeName = null;
			try
			{
				storageTypeName = CreateReader().ReadString();
			}
			catch (EndOfStreamException)
			{
			}
			catch (FormatException)
			{
			}
			if (storageTypeName != m_storageTypeName)
			{
				Close();
				throw new InvalidDataException("The file " + m_filename + " is not a " + m_storageTypeName +
					" storage file.");
			}
			m_startOfElements = m_fileStream.Position;
		}

		public void OpenWrite()
		{
			m_fileStream = File.Create(m_filename);
			CreateWriter().Write(m_storageTypeName);
		}

		/// <summary>
		/// Looks through the elements from the first on, since they are stored in the order they
		/// were written.
		/// </summary>
		public byte[] ReadElement(int elementId, out int version)
		{
			m_fileStream.Position = m_startOfElements;
			BinaryReader reader = CreateReader();
			while (m_fileStream.Position < m_fileStream.Length)
			{
				int storedElementId = reader.ReadInt32();
				version = reader.ReadInt32();
				byte[] elementBytes = reader.ReadBytes(reader.ReadInt32());
				if (storedElementId == elementId)
				{
					return elementBytes;
				}
			}
			throw new InvalidDataException("The file " + m_filename + " holds no element " + elementId + ".");
		}

		public void WriteElement(int elementId, int version, byte[] elementBytes)
		{
			BinaryWriter writer = CreateWriter();
			writer.Write(elementId);
			writer.Write(version);
			writer.Write(elementBytes.Length);
			writer.Write(elementBytes);
		}

		public void Close()
		{
			if (m_fileStream != null)
			{
				m_fileStream.Dispose();
				m_fileStream = null;
			}
		}

		private BinaryReader CreateReader()
		{
			return new BinaryReader(m_fileStream, Encoding.UTF8, true);
		}

		private BinaryWriter CreateWriter()
		{
			return new BinaryWriter(m_fileStream, Encoding.UTF8, true);
		}
	}
}
