/*
 * Computes a file's MD5 hash as lower-case hexadecimal, streaming the file instead of loading it
 * whole.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Velletra.Comm.Content
{
    /// <summary>
    /// Content hashes as the server stores them: lower-case hexadecimal MD5.
    /// </summary>
    public static class ContentHash
    {
        public static string Md5ForFile(string path)
        {
            using (var stream = File.OpenRead(path))
            using (var md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(stream));
            }
        }

        private static string ToHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
