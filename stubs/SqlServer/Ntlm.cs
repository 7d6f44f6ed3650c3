// Stand-in for the SQL Server database of the previous version: its side of the NTLM exchange of
// Windows authentication (a CHALLENGE for the client's NEGOTIATE, inside SPNEGO when the client
// wraps it so; the AUTHENTICATE that follows is accepted).
using System;
using System.IO;
using System.Text;

namespace SqlServerStub
{
    /// <summary>
    /// Spots an NTLM NEGOTIATE by its signature and message type 1, and answers it with a
    /// CHALLENGE. The CHALLENGE carries the client's flags with Unicode forced, a random 8-byte
    /// challenge, the machine name as target and an AV-pair list. It is wrapped in a DER
    /// NegTokenResp when the incoming token starts with tag 0x60.
    /// </summary>
    static class Ntlm
    {
        static readonly byte[] Signature = Encoding.ASCII.GetBytes("NTLMSSP\0");
        static readonly byte[] NtlmOid = { 0x2B, 0x06, 0x01, 0x04, 0x01, 0x82, 0x37, 0x02, 0x02, 0x0A };
        const uint Unicode = 0x1, Oem = 0x2, TargetTypeServer = 0x20000, TargetInfo = 0x800000;

        public static bool IsNegotiate(byte[] m, int at, int length)
        {
            int i = Find(m, at, length);
            return i >= 0 && i + 16 <= at + length && BitConverter.ToInt32(m, i + 8) == 1;
        }

        static int Find(byte[] m, int at, int length)
        {
            for (int i = at; i + Signature.Length <= at + length; i++)
            {
                int k = 0;
                while (k < Signature.Length && m[i + k] == Signature[k]) k++;
                if (k == Signature.Length) return i;
            }
            return -1;
        }

        // CHALLENGE: the client's flags (Unicode instead of OEM), a random server challenge and the
        // target info (names and a timestamp) that NTLMv2 responses are computed over.
        public static byte[] Challenge(byte[] m, int at, int length)
        {
            uint flags = (BitConverter.ToUInt32(m, Find(m, at, length) + 12) & ~Oem) | Unicode | TargetTypeServer | TargetInfo;
            string host = Environment.MachineName.ToUpperInvariant();
            byte[] target = Encoding.Unicode.GetBytes(host);
            var info = new MemoryStream();
            // Unlike a domain-joined server, this stub puts the machine name in the domain entries
            // too.
            AvPair(info, 2, Encoding.Unicode.GetBytes(host));
            AvPair(info, 1, Encoding.Unicode.GetBytes(host));
            AvPair(info, 4, Encoding.Unicode.GetBytes(host.ToLowerInvariant()));
            AvPair(info, 3, Encoding.Unicode.GetBytes(host.ToLowerInvariant()));
            AvPair(info, 7, BitConverter.GetBytes(DateTime.UtcNow.ToFileTimeUtc()));
            AvPair(info, 0, new byte[0]);
            var challenge = new byte[8];
            new Random().NextBytes(challenge);
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms))
            {
                w.Write(Signature);
                w.Write(2);
                Field(w, target.Length, 56);
                w.Write(flags);
                w.Write(challenge);
                w.Write(0L);
                Field(w, (int)info.Length, 56 + target.Length);
                w.Write(new byte[] { 10, 0, 0x63, 0x45, 0, 0, 0, 15 });
                w.Write(target);
                w.Write(info.ToArray());
            }
            if (m[at] != 0x60) return ms.ToArray();
            // SPNEGO NegTokenResp: negState accept-incomplete, supportedMech NTLM, responseToken.
            return Der(0xA1, Der(0x30, Der(0xA0, Der(0x0A, new byte[] { 1 })), Der(0xA1, Der(0x06, NtlmOid)), Der(0xA2, Der(0x04, ms.ToArray()))));
        }

        static byte[] Der(byte tag, params byte[][] parts)
        {
            var content = new MemoryStream();
            foreach (var p in parts) content.Write(p, 0, p.Length);
            int n = (int)content.Length;
            var ms = new MemoryStream();
            ms.WriteByte(tag);
            if (n < 0x80) ms.WriteByte((byte)n);
            else ms.Write(new byte[] { 0x82, (byte)(n >> 8), (byte)n }, 0, 3);
            content.WriteTo(ms);
            return ms.ToArray();
        }

        static void Field(BinaryWriter w, int length, int offset)
        {
            w.Write((ushort)length);
            w.Write((ushort)length);
            w.Write(offset);
        }

        static void AvPair(MemoryStream ms, ushort id, byte[] value)
        {
            ms.Write(BitConverter.GetBytes(id), 0, 2);
            ms.Write(BitConverter.GetBytes((ushort)value.Length), 0, 2);
            ms.Write(value, 0, value.Length);
        }
    }
}
