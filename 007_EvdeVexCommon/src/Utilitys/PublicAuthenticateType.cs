/*
 * Flags enum, so Basic | Digest is 3 and means both schemes.
 */
using System;

namespace EvdeVex.Common.Utilitys
{
	[Flags]
	internal enum PublicAuthenticateType: int
	{
		Basic = 0x0001,
		Digest = 0x0002,
	}
}
