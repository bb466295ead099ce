/*
 * Wraps the bytes of one storage element with a BinaryReader and a BinaryWriter over the same
 * stream, so both share its position. Values must be read back in the order and types they were
 * written: an int takes four bytes, a double eight and a bool one.
 */
using System.IO;

namespace Syrofen.Support.Storage
{
	/// <summary>
	/// The binary read and write stream over the bytes of one storage element.
	/// </summary>
	public class BinaryStorageStream : IStorageBinaryReadStream, IStorageBinaryWriteStream
	{
		BinaryReader m_reader;
		BinaryWriter m_writer;

		public BinaryStorageStream(Stream stream)
		{
			m_reader = new BinaryReader(stream);
			m_writer = new BinaryWriter(stream);
		}

		public int ReadInt()
		{
			return m_reader.ReadInt32();
		}

		public double ReadDouble()
		{
			return m_reader.ReadDouble();
		}

		public bool ReadBoolean()
		{
			return m_reader.ReadBoolean();
		}

		public void Write(int value)
		{
			m_writer.Write(value);
		}

		public void Write(double value)
		{
			m_writer.Write(value);
		}

		public void Write(bool value)
		{
			m_writer.Write(value);
		}
	}
}
