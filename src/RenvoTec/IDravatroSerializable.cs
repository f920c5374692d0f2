using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// An object that writes itself to a binary stream and reads itself back in the same order.
	/// </summary>
	public interface IDravatroSerializable
	{
		void WriteBinary(BinaryWriter aOutput);

		/// <summary>
		/// Returns the object that was read, normally this instance.
		/// </summary>
		IDravatroSerializable ReadBinary(BinaryReader aInput);
	}
}
