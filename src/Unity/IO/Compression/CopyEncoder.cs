using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// This class implements the block encoder for RFC 1951 
    /// it writes the block in copy mode
    /// </summary>
    internal class CopyEncoder
    {
        /// <summary>
        /// This reserves one byte for the flushed 3 header bits plus four bytes for LEN and NLEN.
        /// </summary>
        private const int PaddingSize = 5;
        private const int MaxUncompressedBlockSize = 65536;
        public CopyEncoder() { }
        /// <summary>
        /// output a stored block with the final bit set to isFinal
        /// </summary>
        public void GetBlock(DeflateInput input, OutputBuffer output, Boolean isFinal)
        {
            int length = 0;
            if (input != null)
            {
                length = System.Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer); // bits need to be flushed before write bytes to output window
                // LEN is 16-bit, so the length is capped at 65536 - 5 = 65531 bytes.
                if (length > MaxUncompressedBlockSize - PaddingSize)
                {
                    length = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            if (isFinal)
            {
                // The low bit is BFINAL, and BTYPE 00 marks a stored block.
                output.WriteBits(3, 0x1);
            }
            else
            {
                output.WriteBits(3, 0x0);
            }

            // Stored data must start on a byte boundary.
            output.FlushBits();
            // Null input writes an empty stored block with a LEN of 0.
            WriteLenNLen((UInt16)length, output);

            if (input != null && length > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, length);
                input.ConsumeBytes(length);
            }
        }

        private void WriteLenNLen(UInt16 len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // NLEN is the ones' complement of LEN, so 0x0005 becomes 0xFFFA.
            UInt16 complement = (UInt16)~len;
            output.WriteUInt16(complement);
        }
    }
}
