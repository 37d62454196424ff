/*
 * Supplies an entry's data stream on demand, given the entry and a name.
 */
using ICSharpCode.SharpZipLib.Zip;

using System.IO;

namespace EvdeVex.Common.CompressManager.Zip
{
    public interface IDynamicDataSource
    {
        Stream GetSource(ZipEntry entry, string name);
    }
}
