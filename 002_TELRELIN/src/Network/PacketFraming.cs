using System;
using System.Collections.Generic;
using System.IO;

namespace TELRELIN.Network
{
    /// <summary>
    /// How packets travel on a TCP stream, for both ends: each packet (protocol ID and body) is
    /// preceded by its length in bytes as a 4-byte little-endian int, not counting those 4 bytes.
    /// </summary>
    public static class PacketFraming
    {
        public const int HeaderSize = 4;

        /// <summary>
        /// The length prefix followed by the packet.
        /// </summary>
        public static byte[] Frame(byte[] packet)
        {
            byte[] frame = new byte[HeaderSize + packet.Length];
            int index = 0;
            BinaryHelper.Pack(packet.Length, frame, ref index);
            Buffer.BlockCopy(packet, 0, frame, HeaderSize, packet.Length);
            return frame;
        }

        /// <summary>
        /// Takes the first whole packet off the front of the bytes received so far, or returns
        /// null while it has not fully arrived.
        /// </summary>
        public static byte[] TakePacket(List<byte> pending)
        {
            if (pending.Count < HeaderSize)
            {
                return null;
            }
            int length = pending[0] | (pending[1] << 8) | (pending[2] << 16) | (pending[3] << 24);
            if (pending.Count < HeaderSize + length)
            {
                return null;
            }
            byte[] packet = new byte[length];
            pending.CopyTo(HeaderSize, packet, 0, length);
            pending.RemoveRange(0, HeaderSize + length);
            return packet;
        }

        /// <summary>
        /// Reads one whole packet from a stream, waiting until it has arrived; null when the
        /// stream ends first.
        /// </summary>
        public static byte[] ReadPacket(Stream stream)
        {
            byte[] header = new byte[HeaderSize];
            if (!ReadFully(stream, header))
            {
                return null;
            }
            int index = 0;
            byte[] packet = new byte[BinaryHelper.UnpackSint32(header, ref index)];
            if (!ReadFully(stream, packet))
            {
                return null;
            }
            return packet;
        }

        /// <summary>
        /// Writes one packet with its length prefix.
        /// </summary>
        public static void WritePacket(Stream stream, byte[] packet)
        {
            byte[] frame = Frame(packet);
            stream.Write(frame, 0, frame.Length);
        }

        static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
