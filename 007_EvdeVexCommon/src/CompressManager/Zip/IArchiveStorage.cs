/*
 * Storage contract for rewriting an archive: either a temporary output stream that is later turned
 * into the final stream, or an existing stream opened for direct update, chosen by UpdateMode.
 */
using System.IO;

namespace EvdeVex.Common.CompressManager.Zip
{
	public interface IArchiveStorage
	{
		FileUpdateMode UpdateMode { get; }

		Stream GetTemporaryOutput();

		Stream ConvertTemporaryToFinal();

		Stream MakeTemporaryCopy(Stream stream);

		Stream OpenForDirectUpdate(Stream stream);

		void Dispose();
	}
}
