/*
 * Compression method codes for zip entries, each with an explicit numeric value.
 */
namespace EvdeVex.Common.CompressManager.Zip
{
	public enum CompressionMethod
	{
		Stored = 0,
		Deflated = 8,
		Deflate64 = 9,
		BZip2 = 11,
		WinZipAES = 99
	}
}
