/*
 * Reads a stream's contents into an exactly sized byte array, starting from the beginning when the
 * stream can seek and restoring its position afterwards.
 */
namespace SyreRa.UI.Entities.Extensions;

public static class StreamExtensions
{
    /// <summary>
    /// Non-seekable streams are read from their current position. The buffer starts at 4096 bytes
    /// and doubles whenever it fills and a further byte exists.
    /// </summary>
    public static byte[] GetBytes(this Stream stream)
    {
        long originalPosition = 0;
        if (stream.CanSeek)
        {
            originalPosition = stream.Position;
            // Rewinding means the whole content is read no matter where the caller left the
            // position; the finally block puts it back.
            stream.Position = 0;
        }

        try
        {
            var readBuffer = new byte[4096];

            int totalBytesRead = 0;
            int bytesRead;

            while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
            {
                totalBytesRead += bytesRead;

                // A full buffer is probed with one extra byte to tell the end of the stream from
                // more data. For 5000 bytes: 4096 fill the buffer, the probed byte goes into an
                // 8192-byte copy at index 4096, and the remaining 903 bytes bring the total to
                // 5000.
                if (totalBytesRead == readBuffer.Length)
                {
                    int nextByte = stream.ReadByte();
                    if (nextByte != -1)
                    {
                        var temp = new byte[readBuffer.Length * 2];
                        Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                        Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                        readBuffer = temp;
                        totalBytesRead++;
                    }
                }
            }

            var buffer = readBuffer;
            // Trims to the bytes actually read. A stream of exactly 4096 bytes returns the working
            // buffer without copying.
            if (readBuffer.Length != totalBytesRead)
            {
                buffer = new byte[totalBytesRead];
                Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
            }

            return buffer;
        }
        finally
        {
            if (stream.CanSeek)
            {
                stream.Position = originalPosition;
            }
        }
    }
}
