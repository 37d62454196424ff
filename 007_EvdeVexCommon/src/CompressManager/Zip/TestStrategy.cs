/*
 * Chooses whether an archive test stops at the first error or finds all.
 */
using System.Security.Cryptography;

namespace EvdeVex.Common.CompressManager.Zip
{
	public enum TestStrategy
	{
		FindFirstError,
		FindAllErrors
	}
}
