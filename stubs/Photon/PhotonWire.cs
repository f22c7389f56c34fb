// Stand-in for the Photon client's protocol layer (library not available here): our own framing and value (de)serialisation, shared with the room server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    // Reads and writes the messages described at the top of PhotonPeer.cs.
    public static class PhotonWire
    {
        public const byte Connect = 1;      // client -> server, DebugMessage = application name
        public const byte Connected = 2;    // server -> client, the connection is accepted
        public const byte Operation = 3;    // client -> server, Code = operation code
        public const byte Response = 4;     // server -> client, Code = operation code, ReturnCode, DebugMessage
        public const byte Event = 5;        // server -> client, Code = event code
        public const byte Disconnect = 6;   // either way; from the server Code = reason (0 plain, 1 logic, 2 user limit)

        public sealed class Message
        {
            public byte Kind;
            public byte Code;
            public short ReturnCode;
            public string DebugMessage = "";
            public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        }

        // Writes one framed message; callers sharing a stream between threads lock around it.
        public static void Write(Stream stream, Message m)
        {
            var body = new MemoryStream();
            using (var w = new BinaryWriter(body, Encoding.UTF8, true))
            {
                w.Write(m.Kind);
                w.Write(m.Code);
                w.Write(m.ReturnCode);
                w.Write(m.DebugMessage ?? "");
                WriteTable(w, m.Parameters);
            }
            int n = (int)body.Length;
            stream.Write(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 4);
            stream.Write(body.GetBuffer(), 0, n);
            stream.Flush();
        }

        // Blocks for the next message; null when the stream has ended.
        public static Message Read(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            byte[] body = ReadExactly(stream, (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]);
            if (body == null)
            {
                return null;
            }
            using (var r = new BinaryReader(new MemoryStream(body), Encoding.UTF8))
            {
                var m = new Message();
                m.Kind = r.ReadByte();
                m.Code = r.ReadByte();
                m.ReturnCode = r.ReadInt16();
                m.DebugMessage = r.ReadString();
                m.Parameters = ReadTable(r);
                return m;
            }
        }

        public static void WriteTable(BinaryWriter w, Dictionary<byte, object> table)
        {
            w.Write((short)(table == null ? 0 : table.Count));
            if (table == null)
            {
                return;
            }
            foreach (KeyValuePair<byte, object> kv in table)
            {
                w.Write(kv.Key);
                WriteValue(w, kv.Value);
            }
        }

        public static Dictionary<byte, object> ReadTable(BinaryReader r)
        {
            int n = r.ReadInt16();
            var table = new Dictionary<byte, object>(n);
            for (int i = 0; i < n; i++)
            {
                byte key = r.ReadByte();
                table[key] = ReadValue(r);
            }
            return table;
        }

        public static void WriteValue(BinaryWriter w, object v)
        {
            switch (v)
            {
                case null: w.Write((byte)0); break;
                case byte b: w.Write((byte)'b'); w.Write(b); break;
                case short s: w.Write((byte)'k'); w.Write(s); break;
                case int i: w.Write((byte)'i'); w.Write(i); break;
                case long l: w.Write((byte)'l'); w.Write(l); break;
                case float f: w.Write((byte)'f'); w.Write(f); break;
                case double d: w.Write((byte)'d'); w.Write(d); break;
                case bool o: w.Write((byte)'o'); w.Write(o); break;
                case string str: w.Write((byte)'s'); w.Write(str); break;
                case byte[] a: w.Write((byte)'x'); w.Write(a.Length); w.Write(a); break;
                case short[] a: w.Write((byte)'K'); WriteArray(w, a, x => w.Write(x)); break;
                case int[] a: w.Write((byte)'n'); WriteArray(w, a, x => w.Write(x)); break;
                case long[] a: w.Write((byte)'L'); WriteArray(w, a, x => w.Write(x)); break;
                case float[] a: w.Write((byte)'F'); WriteArray(w, a, x => w.Write(x)); break;
                case string[] a: w.Write((byte)'a'); WriteArray(w, a, x => w.Write(x ?? "")); break;
                case Dictionary<byte, object> t: w.Write((byte)'D'); WriteTable(w, t); break;
                // Any type not listed above throws here, such as a Hashtable, an object[] or a
                // dictionary with keys other than byte. Photon's own serialiser can send those
                // types.
                default: throw new NotSupportedException("PhotonWire: cannot send a " + v.GetType().Name);
            }
        }

        public static object ReadValue(BinaryReader r)
        {
            byte tag = r.ReadByte();
            switch ((char)tag)
            {
                case '\0': return null;
                case 'b': return r.ReadByte();
                case 'k': return r.ReadInt16();
                case 'i': return r.ReadInt32();
                case 'l': return r.ReadInt64();
                case 'f': return r.ReadSingle();
                case 'd': return r.ReadDouble();
                case 'o': return r.ReadBoolean();
                case 's': return r.ReadString();
                case 'x': return r.ReadBytes(r.ReadInt32());
                case 'K': return ReadArray(r, r.ReadInt16);
                case 'n': return ReadArray(r, r.ReadInt32);
                case 'L': return ReadArray(r, r.ReadInt64);
                case 'F': return ReadArray(r, r.ReadSingle);
                case 'a': return ReadArray(r, r.ReadString);
                case 'D': return ReadTable(r);
                default: throw new InvalidDataException("PhotonWire: unknown type tag " + tag);
            }
        }

        private static void WriteArray<T>(BinaryWriter w, T[] a, Action<T> write)
        {
            w.Write(a.Length);
            foreach (T x in a)
            {
                write(x);
            }
        }

        private static T[] ReadArray<T>(BinaryReader r, Func<T> read)
        {
            var a = new T[r.ReadInt32()];
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = read();
            }
            return a;
        }

        private static byte[] ReadExactly(Stream stream, int n)
        {
            var buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int k = stream.Read(buf, got, n - got);
                if (k <= 0)
                {
                    return null;
                }
                got += k;
            }
            return buf;
        }
    }
}
