namespace Syrofen.Support.Storage
{
	/// <summary>
	/// A file of storage elements, each stored under its element ID with the version it was
	/// written in.
	/// </summary>
	public interface IStorageFile
	{
		/// <summary>
		/// Opens the file for reading and checks that its header names this storage type.
		/// </summary>
		void OpenRead();

		/// <summary>
		/// Creates the file, or empties it, and writes the header that names this storage type.
		/// </summary>
		void OpenWrite();

		/// <summary>
		/// Returns the bytes of the element stored under elementId, and the version stored with it.
		/// </summary>
		byte[] ReadElement(int elementId, out int version);

		void WriteElement(int elementId, int version, byte[] elementBytes);

		void Close();
	}
}
