/*
 * Writes each byte sequence to a temporary file and checks that
 * CustomBrowser.Utils.isSupportedImage accepts or rejects the file by its leading bytes.
 */
using System.IO;
using Xunit;

namespace LockdownSetting.Tests
{
    public class CustomBrowserImageTests
    {
        /// <summary>
        /// The last row is only the first four bytes of the second row and expects false, so a
        /// header that stops short of the full signature is not accepted.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x42, 0x4D, 0x36, 0x00 }, true)]
        [InlineData(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00 }, true)]
        [InlineData(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }, true)]
        [InlineData(new byte[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61 }, true)]
        [InlineData(new byte[] { 0x3C, 0x68, 0x74, 0x6D, 0x6C, 0x3E, 0x0A }, false)]
        [InlineData(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, false)]
        public void IsSupportedImage_ChecksFileHeader(byte[] header, bool expected)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, header);
                Assert.Equal(expected, CustomBrowser.Utils.isSupportedImage(path));
            }
            finally
            {
                // Deletion sits in finally so the temporary file is removed even when the
                // assertion throws.
                File.Delete(path);
            }
        }
    }
}
