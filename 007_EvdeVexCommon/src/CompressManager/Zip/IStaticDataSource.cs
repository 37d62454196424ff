/*
 * Supplies one data stream on demand, with no arguments needed.
 */
using System.IO;

namespace EvdeVex.Common.CompressManager.Zip
{
    public interface IStaticDataSource
    {
        Stream GetSource();
    }
}
