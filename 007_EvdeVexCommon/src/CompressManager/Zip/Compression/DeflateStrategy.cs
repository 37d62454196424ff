/*
 * Names deflate compression strategies, from the default to Huffman coding only.
 */
namespace EvdeVex.Common.CompressManager.Zip.Compression
{
	public enum DeflateStrategy
	{
		Default,
		Filtered,
		HuffmanOnly
	}
}
