/*
 * Internal factory that builds tagged extra data from a tag and a byte slice.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace EvdeVex.Common.CompressManager.Zip
{
	internal interface ITaggedDataFactory
	{
		ITaggedData Create(short tag, byte[] data, int offset, int count);
	}
}
