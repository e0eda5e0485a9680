/*
 * Passes every Stream operation through to an inner stream until disposed. Disposal only drops the
 * reference, so whoever created the inner stream must still close it. After that, the Can*
 * properties return false and every other member throws ObjectDisposedException through Inner.
 */
using System;
using System.IO;

namespace EvdeLio
{
    /// <summary>
    /// 別のストリームを包むストリーム。Dispose しても中のストリームは閉じず、参照だけを手放す
    /// （BitmapFrame などが保持し続けても、中のストリームを掴んだままにしないため）。
    /// </summary>
    public class WrappingStream : Stream
    {
        private Stream m_streamBase;

        public WrappingStream(Stream streamBase)
        {
            m_streamBase = streamBase;
        }

        private Stream Inner
        {
            get
            {
                // A null field means disposed. Constructing with null therefore makes every member
                // except the Can* properties throw from the start.
                if (m_streamBase == null)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return m_streamBase;
            }
        }

        /// <summary>
        /// These read the field directly instead of Inner, so after disposal they report false
        /// rather than throwing, as a closed Stream is expected to.
        /// </summary>
        public override bool CanRead { get { return m_streamBase != null && m_streamBase.CanRead; } }
        public override bool CanSeek { get { return m_streamBase != null && m_streamBase.CanSeek; } }
        public override bool CanWrite { get { return m_streamBase != null && m_streamBase.CanWrite; } }
        public override long Length { get { return Inner.Length; } }
        public override long Position { get { return Inner.Position; } set { Inner.Position = value; } }
        public override void Flush() { Inner.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return Inner.Read(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { return Inner.Seek(offset, origin); }
        public override void SetLength(long value) { Inner.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { Inner.Write(buffer, offset, count); }

        protected override void Dispose(bool disposing)
        {
            // 中のストリームは閉じない
            m_streamBase = null;
            base.Dispose(disposing);
        }
    }
}
