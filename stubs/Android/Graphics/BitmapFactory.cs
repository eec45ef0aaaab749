// Stand-in for Android.Graphics.BitmapFactory: an image decodes to a Bitmap of the size its header
// gives (PNG, JPEG, GIF, WebP, BMP); data that is no image gives null, as Android does.
using System;
using System.IO;

namespace Android.Graphics
{
    public partial class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            if (stream == null) return null;
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            var data = copy.ToArray();
            return DecodeByteArray(data, 0, data.Length);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Null data gives null here, while Android's decodeByteArray throws a
            // NullPointerException.
            if (data == null) return null;
            var b = new ReadOnlySpan<byte>(data, offset, length);
            // Only the size in the header is read and no pixels are decoded, unlike Android, which
            // decodes the whole image.
            return Size(b, out var w, out var h) && w > 0 && h > 0 ? Bitmap.Decoded(w, h) : null;
        }

        static int BE16(ReadOnlySpan<byte> b, int i) => b[i] << 8 | b[i + 1];
        static int LE16(ReadOnlySpan<byte> b, int i) => b[i] | b[i + 1] << 8;
        static int BE32(ReadOnlySpan<byte> b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        static int LE32(ReadOnlySpan<byte> b, int i) => b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24;

        static bool Size(ReadOnlySpan<byte> b, out int w, out int h)
        {
            w = h = 0;
            // PNG: signature, then the IHDR chunk
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
            {
                w = BE32(b, 16); h = BE32(b, 20); return true;
            }
            // GIF87a / GIF89a
            if (b.Length >= 10 && b[0] == (byte)'G' && b[1] == (byte)'I' && b[2] == (byte)'F')
            {
                w = LE16(b, 6); h = LE16(b, 8); return true;
            }
            // BMP
            if (b.Length >= 26 && b[0] == (byte)'B' && b[1] == (byte)'M')
            {
                w = LE32(b, 18); h = Math.Abs(LE32(b, 22)); return true;
            }
            // WebP: RIFF....WEBP then VP8 / VP8L / VP8X
            if (b.Length >= 30 && b[0] == (byte)'R' && b[1] == (byte)'I' && b[8] == (byte)'W' && b[9] == (byte)'E' && b[10] == (byte)'B' && b[11] == (byte)'P')
            {
                var kind = System.Text.Encoding.ASCII.GetString(b.Slice(12, 4));
                if (kind == "VP8 ") { w = LE16(b, 26) & 0x3FFF; h = LE16(b, 28) & 0x3FFF; return true; }
                if (kind == "VP8L") { var bits = LE32(b, 21); w = (bits & 0x3FFF) + 1; h = ((bits >> 14) & 0x3FFF) + 1; return true; }
                if (kind == "VP8X") { w = (b[24] | b[25] << 8 | b[26] << 16) + 1; h = (b[27] | b[28] << 8 | b[29] << 16) + 1; return true; }
                return false;
            }
            // JPEG: walk the segments to a start-of-frame marker
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) return false;
                    var marker = b[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = BE16(b, i + 5); w = BE16(b, i + 7); return true;
                    }
                    i += 2 + BE16(b, i + 2);
                }
            }
            return false;
        }
    }
}
