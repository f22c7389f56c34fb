// Stand-in for the LZMA SDK's decoder (SevenZip.Compression.LZMA, not available here): the work is handed to SharpCompress's LzmaStream.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}

namespace SevenZip.Compression.LZMA
{
    public class Decoder
    {
        private byte[] _properties;

        // The 5 property bytes at the head of an .lzma stream.
        public void SetDecoderProperties(byte[] properties)
        {
            _properties = (byte[])properties.Clone();
        }

        // Decodes from the current position of inStream; outSize -1 = up to the end marker. inSize is not needed
        // (the callers pass the whole stream length, which SharpCompress would take as a hard limit).
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (var lzma = new LzmaStream(_properties, inStream, -1, outSize))
            {
                lzma.CopyTo(outStream);
            }
            if (progress != null)
            {
                progress.SetProgress(inSize, outSize);
            }
        }
    }
}
