/*
 * Chooses whether DeflateStream writes compressed bytes or reads decompressed ones.
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1,
    }
}
