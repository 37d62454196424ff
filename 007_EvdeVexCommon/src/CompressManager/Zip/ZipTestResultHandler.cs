/*
 * Callback that receives a test status object and a message string.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace EvdeVex.Common.CompressManager.Zip
{
	public delegate void ZipTestResultHandler(TestStatus status, string message);
}
