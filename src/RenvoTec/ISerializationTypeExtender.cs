using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Reads and writes one value of type T in the binary layout.
	/// </summary>
	public interface ISerializationTypeExtender<T>
	{
		/// <summary>
		/// Reads one value into aValue and returns it.
		/// </summary>
		T FromBinStream(BinaryReader aBinReader, ref T aValue);

		void ToBinStream(BinaryWriter aBinWriter, T aValue);
	}
}
