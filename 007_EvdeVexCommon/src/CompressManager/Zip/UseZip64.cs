/*
 * Zip64 setting: off, always on, or decided dynamically per entry.
 */
namespace EvdeVex.Common.CompressManager.Zip
{
	public enum UseZip64
	{
		Off,
		On,
		Dynamic
	}
}
