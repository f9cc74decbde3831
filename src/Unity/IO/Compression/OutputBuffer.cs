using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Collects encoded output: bits are packed from the least significant end (RFC 1951), and
    /// whole bytes go into a fixed byte array.
    /// </summary>
    internal class OutputBuffer
    {
        private byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        public OutputBuffer(int size)
        {
            byteBuffer = new byte[size];
        }

        public int BytesWritten { get { return pos; } }

        public byte[] Buffer { get { return byteBuffer; } }

        public int FreeBytes { get { return byteBuffer.Length - pos; } }

        /// <summary>
        /// The bytes that the bits still waiting would take once flushed.
        /// </summary>
        public int BitsInBuffer { get { return (bitCount + 7) / 8; } }

        public void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        /// <summary>
        /// Pads the waiting bits with zeros to a byte boundary and writes them.
        /// </summary>
        public void FlushBits()
        {
            if (bitCount > 0)
            {
                byteBuffer[pos++] = (byte)bitBuf;
            }
            bitBuf = 0;
            bitCount = 0;
        }

        public void WriteUInt16(ushort value)
        {
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        public void WriteBytes(byte[] byteArray, int offset, int count)
        {
            Array.Copy(byteArray, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
