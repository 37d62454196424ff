/*
 * Two update modes: Safe or Direct, the first being the default.
 */
namespace EvdeVex.Common.CompressManager.Zip
{
	public enum FileUpdateMode
	{
		Safe,
		Direct
	}
}
