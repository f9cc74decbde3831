namespace Unity.IO.Compression
{
    /// <summary>
    /// The bytes waiting to be encoded: a window of Count bytes of Buffer from StartIndex.
    /// </summary>
    internal class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int Count { get; set; }
        public int StartIndex { get; set; }

        /// <summary>
        /// Moves the window past n bytes that have been written out.
        /// </summary>
        public void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }
}
