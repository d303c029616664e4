// Stand-in for the host SDK's Solo.Toolbox.Extensions: helpers over Guid, Stream and DateTime values.
using System.Security.Cryptography;

namespace Solo.Toolbox.Extensions;

public static class ValueExtensions
{
    /// <summary>
    /// The byte-wise XOR of two ids: a stable id derived from both, and x.Xor(y).Xor(y) == x.
    /// </summary>
    public static Guid Xor(this Guid self, Guid other)
    {
        Span<byte> a = stackalloc byte[16];
        Span<byte> b = stackalloc byte[16];
        self.TryWriteBytes(a);
        other.TryWriteBytes(b);
        for (var i = 0; i < 16; i++)
            a[i] ^= b[i];
        return new Guid(a);
    }

    /// <summary>
    /// The SHA-256 hash of the stream read from its current position to the end.
    /// </summary>
    public static byte[] ComputeSHA256(this Stream stream) => SHA256.HashData(stream);

    /// <summary>
    /// The bytes of the stream from its current position to the end.
    /// </summary>
    public static byte[] ReadFully(this Stream stream)
    {
        using var buffer = new MemoryStream();
        stream.CopyTo(buffer);
        return buffer.ToArray();
    }

    public static DateOnly ToDateOnly(this DateTime value) => DateOnly.FromDateTime(value);
}
