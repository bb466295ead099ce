namespace Syrofen.Support.Storage
{
	/// <summary>
	/// Writes the values of a storage element in binary form.
	/// </summary>
	public interface IStorageBinaryWriteStream : IStorageWriteStream
	{
		void Write(int value);

		void Write(double value);

		void Write(bool value);
	}
}
