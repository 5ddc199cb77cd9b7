// Stand-in for the outside Fesersoft crc32 class, which no registry serves: it hands the
// standard CRC-32 on to System.IO.Hashing.
namespace Fesersoft.Hashing
{
    public class crc32
    {
        public uint CRC(byte[] bytes) {
            return System.IO.Hashing.Crc32.HashToUInt32(bytes);
        }
    }
}
