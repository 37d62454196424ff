/*
 * Checks byte output from common utilities. ZipHelper.PackFile must wrap data in a zip of exactly
 * one named entry. BasemapImage.ToBytes must write a fixed big-endian header followed by the image
 * data and then the preview data.
 */
using System;
using System.IO;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void PackFileHoldsOneEntryWithTheData()
        {
            byte[] data = new byte[5000];
            // Seed 1 makes the 5000 bytes the same on every run.
            new Random(1).NextBytes(data);

            byte[] zip = ZipHelper.PackFile(data);

            using (ZipInputStream input = new ZipInputStream(new MemoryStream(zip)))
            {
                ZipEntry entry = input.GetNextEntry();
                Assert.Equal("bk.yv12", entry.Name);
                MemoryStream read = new MemoryStream();
                input.CopyTo(read);
                Assert.Equal(data, read.ToArray());
                // A null second entry proves the archive holds only "bk.yv12".
                Assert.Null(input.GetNextEntry());
            }
        }

        [Fact]
        public void BasemapImageToBytesWritesBigEndianHeaderThenDataThenPreview()
        {
            BasemapImage image = new BasemapImage
            {
                ID = 0x0102, ImageType = 3, Width = 1920, Height = 1080,
                Length = 4, Data = new byte[] { 9, 8, 7, 6 },
                PreLength = 2, PreviewData = new byte[] { 5, 4 }
            };

            byte[] bytes = image.ToBytes();

            // The 26 bytes are a 20-byte header, 4 data bytes and 2 preview bytes.
            Assert.Equal(26, bytes.Length);
            // The header holds ID 0x0102 in 2 bytes and type 3 in 2 bytes. Then come width 1920
            // (0x0780), height 1080 (0x0438), Length 4 and PreLength 2, each in 4 bytes, most
            // significant byte first.
            Assert.Equal(new byte[] { 1, 2, 0, 3, 0, 0, 0x07, 0x80, 0, 0, 0x04, 0x38, 0, 0, 0, 4, 0, 0, 0, 2 }, bytes[..20]);
            Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4 }, bytes[20..]);
        }
    }
}
