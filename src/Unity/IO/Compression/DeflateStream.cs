/*
 * In Compress mode, each Write hands the caller's bytes to a CopyEncoder block by block and writes
 * each encoded block straight to the wrapped stream. In Decompress mode, each Read is forwarded to
 * an inflater built over that same stream. The constructor creates only the part its mode needs.
 * Dispose finishes up and then nulls _stream, after which Read and Write throw.
 */
using System;
using System.IO;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Deflate (RFC 1951) over a stream. Compressing writes stored blocks through CopyEncoder and
    /// ends with an empty final block on Close; decompressing reads any deflate stream through
    /// System.IO.Compression.
    /// </summary>
    public class DeflateStream : Stream
    {
        /// <summary>
        /// OutputBuffer never grows, so each encoded block, header included, must fit in these 8192
        /// bytes.
        /// </summary>
        private const int BufferSize = 8192;

        private Stream _stream;
        private CompressionMode _mode;
        private bool _leaveOpen;
        private CopyEncoder _encoder;
        private System.IO.Compression.DeflateStream _inflater;

        public DeflateStream(Stream stream, CompressionMode mode) : this(stream, mode, false)
        {
        }

        public DeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            _stream = stream;
            _mode = mode;
            _leaveOpen = leaveOpen;
            if (mode == CompressionMode.Compress)
            {
                _encoder = new CopyEncoder();
            }
            else
            {
                // The inflater reads the wrapped stream itself and is given leaveOpen, so
                // disposing it decides whether that stream gets closed.
                _inflater = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress, leaveOpen);
            }
        }

        public override bool CanRead { get { return _mode == CompressionMode.Decompress && _stream != null; } }
        public override bool CanWrite { get { return _mode == CompressionMode.Compress && _stream != null; } }
        public override bool CanSeek { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
        public override void Flush() { }

        public override int Read(byte[] array, int offset, int count)
        {
            if (!CanRead)
            {
                throw new InvalidOperationException("Cannot read from a compressing or closed stream.");
            }
            return _inflater.Read(array, offset, count);
        }

        public override void Write(byte[] array, int offset, int count)
        {
            if (!CanWrite)
            {
                throw new InvalidOperationException("Cannot write to a decompressing or closed stream.");
            }
            DeflateInput input = new DeflateInput();
            input.Buffer = array;
            input.StartIndex = offset;
            input.Count = count;
            // The loop relies on each GetBlock call consuming bytes through input.Count, and it
            // stops once Count reaches zero or below. A Write with count 0 therefore writes
            // nothing.
            while (input.Count > 0)
            {
                WriteBlock(input, false);
            }
        }

        private void WriteBlock(DeflateInput input, bool isFinal)
        {
            // Each block gets a fresh buffer, and all of it, BytesWritten bytes from index 0, is
            // written out before the next block starts.
            OutputBuffer output = new OutputBuffer(BufferSize);
            _encoder.GetBlock(input, output, isFinal);
            _stream.Write(output.Buffer, 0, output.BytesWritten);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && _stream != null)
                {
                    if (_mode == CompressionMode.Compress)
                    {
                        // The null input with isFinal set produces the closing block, which must
                        // be written before the wrapped stream is flushed and possibly disposed.
                        WriteBlock(null, true);
                        _stream.Flush();
                        if (!_leaveOpen)
                        {
                            _stream.Dispose();
                        }
                    }
                    else
                    {
                        _inflater.Dispose();
                    }
                }
            }
            finally
            {
                // Because this runs even after an exception, a second Dispose skips the body, and
                // CanRead and CanWrite become false.
                _stream = null;
                base.Dispose(disposing);
            }
        }
    }
}
