// Stand-in for the KBEngine client plugin: the byte streams the data types read from and write to (little-endian).
using System.Collections.Generic;

namespace KBEngine
{
    public class MemoryStream
    {
        public byte[] datas = new byte[0];
        public int rpos;

        public sbyte readInt8() { return (sbyte)datas[rpos++]; }

        public byte readUint8() { return datas[rpos++]; }

        public int readInt32()
        {
            int v = System.BitConverter.ToInt32(datas, rpos);
            rpos += 4;
            return v;
        }
    }

    public class Bundle
    {
        public List<byte> stream = new List<byte>();

        public void writeInt8(sbyte v) { stream.Add((byte)v); }

        public void writeUint8(byte v) { stream.Add(v); }

        public void writeInt32(int v) { stream.AddRange(System.BitConverter.GetBytes(v)); }
    }
}
