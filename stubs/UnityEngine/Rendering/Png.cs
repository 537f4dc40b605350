// Stand-in only (no Unity counterpart): the PNG writing and reading behind Texture2D.EncodeToPNG and
// LoadImage (8-bit, not interlaced; grey, RGB, palette, grey-alpha and RGBA), and the size of a JPEG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly uint[] CrcTable = MakeCrcTable();

        // pixels run bottom row first (Unity's order); the file holds the top row first.
        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            int o = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[row * width + x];
                    raw[o++] = c.r;
                    raw[o++] = c.g;
                    raw[o++] = c.b;
                    raw[o++] = c.a;
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            MemoryStream file = new MemoryStream();
            file.Write(Signature, 0, Signature.Length);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(file, "IHDR", header);
            WriteChunk(file, "IDAT", compressed.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        internal static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = 0;
            height = 0;
            pixels = null;
            if (data == null || data.Length < Signature.Length)
            {
                return false;
            }
            for (int i = 0; i < Signature.Length; i++)
            {
                if (data[i] != Signature[i])
                {
                    return false;
                }
            }
            try
            {
                return Decode(data, out width, out height, out pixels);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool Decode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = 0;
            height = 0;
            pixels = null;
            int bitDepth = 0;
            int colorType = 0;
            int interlace = 0;
            byte[] palette = null;
            byte[] paletteAlpha = null;
            MemoryStream idat = new MemoryStream();
            int p = Signature.Length;
            while (p + 8 <= data.Length)
            {
                int length = (int)ReadBigEndian(data, p);
                string type = Encoding.ASCII.GetString(data, p + 4, 4);
                int start = p + 8;
                if (length < 0 || start + length > data.Length)
                {
                    return false;
                }
                switch (type)
                {
                    case "IHDR":
                        width = (int)ReadBigEndian(data, start);
                        height = (int)ReadBigEndian(data, start + 4);
                        bitDepth = data[start + 8];
                        colorType = data[start + 9];
                        interlace = data[start + 12];
                        break;
                    case "PLTE":
                        palette = new byte[length];
                        Array.Copy(data, start, palette, 0, length);
                        break;
                    case "tRNS":
                        paletteAlpha = new byte[length];
                        Array.Copy(data, start, paletteAlpha, 0, length);
                        break;
                    case "IDAT":
                        idat.Write(data, start, length);
                        break;
                }
                if (type == "IEND")
                {
                    break;
                }
                p = start + length + 4;
            }
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
            if (width <= 0 || height <= 0 || bitDepth != 8 || interlace != 0 || channels == 0 || (colorType == 3 && palette == null))
            {
                return false;
            }
            int stride = width * channels;
            byte[] raw = new byte[height * (stride + 1)];
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0;
                while (read < raw.Length)
                {
                    int n = z.Read(raw, read, raw.Length - read);
                    if (n <= 0)
                    {
                        return false;
                    }
                    read += n;
                }
            }
            byte[] previous = new byte[stride];
            byte[] current = new byte[stride];
            pixels = new Color32[width * height];
            for (int row = 0; row < height; row++)
            {
                int filter = raw[row * (stride + 1)];
                Array.Copy(raw, row * (stride + 1) + 1, current, 0, stride);
                Unfilter(filter, current, previous, channels);
                int target = (height - 1 - row) * width;
                for (int x = 0; x < width; x++)
                {
                    int i = x * channels;
                    Color32 c;
                    switch (colorType)
                    {
                        case 0:
                            c = new Color32(current[i], current[i], current[i], 255);
                            break;
                        case 2:
                            c = new Color32(current[i], current[i + 1], current[i + 2], 255);
                            break;
                        case 3:
                            int index = current[i];
                            byte alpha = paletteAlpha != null && index < paletteAlpha.Length ? paletteAlpha[index] : (byte)255;
                            c = 3 * index + 2 < palette.Length
                                ? new Color32(palette[3 * index], palette[3 * index + 1], palette[3 * index + 2], alpha)
                                : new Color32(0, 0, 0, alpha);
                            break;
                        case 4:
                            c = new Color32(current[i], current[i], current[i], current[i + 1]);
                            break;
                        default:
                            c = new Color32(current[i], current[i + 1], current[i + 2], current[i + 3]);
                            break;
                    }
                    pixels[target + x] = c;
                }
                byte[] swap = previous;
                previous = current;
                current = swap;
            }
            return true;
        }

        private static void Unfilter(int filter, byte[] line, byte[] above, int bpp)
        {
            for (int i = 0; i < line.Length; i++)
            {
                int left = i >= bpp ? line[i - bpp] : 0;
                int up = above[i];
                int upLeft = i >= bpp ? above[i - bpp] : 0;
                int add;
                switch (filter)
                {
                    case 1:
                        add = left;
                        break;
                    case 2:
                        add = up;
                        break;
                    case 3:
                        add = (left + up) / 2;
                        break;
                    case 4:
                        int pa = Math.Abs(up - upLeft);
                        int pb = Math.Abs(left - upLeft);
                        int pc = Math.Abs(left + up - 2 * upLeft);
                        add = pa <= pb && pa <= pc ? left : pb <= pc ? up : upLeft;
                        break;
                    default:
                        add = 0;
                        break;
                }
                line[i] = (byte)(line[i] + add);
            }
        }

        // Reads the frame size from a JPEG's start-of-frame marker.
        internal static bool TryReadJpegSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            int p = 2;
            while (p + 4 <= data.Length)
            {
                if (data[p] != 0xFF)
                {
                    return false;
                }
                int marker = data[p + 1];
                if (marker == 0xFF)
                {
                    p++;
                    continue;
                }
                int length = (data[p + 2] << 8) | data[p + 3];
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame && p + 9 <= data.Length)
                {
                    height = (data[p + 5] << 8) | data[p + 6];
                    width = (data[p + 7] << 8) | data[p + 8];
                    return width > 0 && height > 0;
                }
                p += 2 + length;
            }
            return false;
        }

        private static void WriteChunk(Stream stream, string type, byte[] body)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)body.Length);
            stream.Write(length, 0, 4);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFFu;
            crc = UpdateCrc(crc, typeBytes);
            crc = UpdateCrc(crc, body);
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc ^ 0xFFFFFFFFu);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint UpdateCrc(uint crc, byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint ReadBigEndian(byte[] buffer, int offset)
        {
            return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}
