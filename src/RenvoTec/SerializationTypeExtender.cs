using System;
using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// An <see cref="ISerializationTypeExtender{T}"/> made of a read function and a write action.
	/// </summary>
	public class SerializationTypeExtender<T> : ISerializationTypeExtender<T>
	{
		private Func<BinaryReader, T> mRead;
		private Action<BinaryWriter, T> mWrite;

		public SerializationTypeExtender(Func<BinaryReader, T> aRead, Action<BinaryWriter, T> aWrite)
		{
			mRead = aRead;
			mWrite = aWrite;
		}

		public T FromBinStream(BinaryReader aBinReader, ref T aValue)
		{
			aValue = mRead(aBinReader);
			return aValue;
		}

		public void ToBinStream(BinaryWriter aBinWriter, T aValue)
		{
			mWrite(aBinWriter, aValue);
		}
	}
}
