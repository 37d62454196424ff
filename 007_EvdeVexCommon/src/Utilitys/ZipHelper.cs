/*
 * Compresses a byte array into an in-memory ZIP archive holding one fixed-name entry and returns
 * the archive bytes. Failures are logged and reported as null rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using EvdeVex.Common.LoggerManager;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// 文件打包、解包帮助类
    /// </summary>
    public static class ZipHelper
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 将文件压缩到内存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] PackFile(byte[] data)
        {
            // Stays null if any step fails.
            Byte[] btFile = null;

            try
            {
                using (MemoryStream zip = new MemoryStream())
                {
                    //压缩代码文件
                    using (ZipOutputStream zipOutputStream = new ZipOutputStream(zip))
                    {
                        // Uses level 3 on SharpZipLib's 0–9 scale.
                        zipOutputStream.SetLevel(3);
                        // Every archive holds this single entry name, stamped with the current
                        // local time.
                        ZipEntry zipEntrySourceFile = new ZipEntry("bk.yv12");
                        zipEntrySourceFile.DateTime = DateTime.Now;
                        zipOutputStream.PutNextEntry(zipEntrySourceFile);


                        zipOutputStream.Write(data, 0, data.Length);

                        // Finish writes the archive's central directory; without it the bytes
                        // would not form a complete ZIP.
                        zipOutputStream.Finish();
                        zipOutputStream.Close();
                    }
                    // Read after the zip stream is closed; MemoryStream.ToArray still returns the
                    // contents of a closed stream.
                    btFile = zip.ToArray();
                    zip.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Any failure, including null data reaching data.Length, is logged and turned into
                // a null result.
                btFile = null;
            }

            return btFile;

        }
    }
}
