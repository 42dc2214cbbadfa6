// Stand-in for mClient's SRP-6 crypto (mClient.BigInteger, mClient.Crypt.Srp6), written for this project from SSLManager.cs; computed on System.Numerics and SHA-1, bytes little-endian.
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Num = System.Numerics.BigInteger;

namespace mClient
{
    public class BigInteger
    {
        internal readonly Num v;
        internal BigInteger(Num v) { this.v = v; }
        public BigInteger(byte[] data) { v = new Num(data, true); }

        public static BigInteger Random(int bits) { return new BigInteger(RandomNumberGenerator.GetBytes((bits + 7) / 8)); }
        public byte[] getBytes() { return v.ToByteArray(true); }
        public static bool operator <(BigInteger a, int b) { return a.v < b; }
        public static bool operator >(BigInteger a, int b) { return a.v > b; }
    }
}

namespace mClient.Crypt
{
    public class Srp6
    {
        const int k = 3;
        readonly Num N, g;

        public Srp6(BigInteger N, BigInteger g) { this.N = N.v; this.g = g.v; }

        static byte[] Sha(params byte[][] parts) { return SHA1.HashData(parts.SelectMany(p => p).ToArray()); }

        public BigInteger GetA(BigInteger a) { return new BigInteger(Num.ModPow(g, a.v, N)); }

        public BigInteger ClientGetS(BigInteger a, BigInteger B, BigInteger x, BigInteger u)
        {
            Num t = (B.v - k * Num.ModPow(g, x.v, N)) % N;
            if (t < 0) t += N;
            return new BigInteger(Num.ModPow(t, a.v + u.v * x.v, N));
        }

        public static byte[] GetLogonHash(string user, string pass) { return Sha(Encoding.UTF8.GetBytes(user.ToUpper() + ":" + pass.ToUpper())); }
        public static BigInteger Getx(BigInteger s, byte[] logonHash) { return new BigInteger(Sha(s.getBytes(), logonHash)); }
        public static BigInteger Getu(BigInteger A, BigInteger B) { return new BigInteger(Sha(A.getBytes(), B.getBytes())); }

        public static byte[] ShaInterleave(BigInteger S)
        {
            byte[] t = S.getBytes();
            int start = 0;
            while (start < t.Length && t[start] == 0) start++;
            if ((t.Length - start) % 2 == 1) start++;
            byte[] even = new byte[(t.Length - start) / 2], odd = new byte[even.Length];
            for (int i = 0; i < even.Length; i++) { even[i] = t[start + 2 * i]; odd[i] = t[start + 2 * i + 1]; }
            byte[] G = Sha(even), H = Sha(odd), r = new byte[40];
            for (int i = 0; i < 20; i++) { r[2 * i] = G[i]; r[2 * i + 1] = H[i]; }
            return r;
        }

        public BigInteger GetM(string user, BigInteger s, BigInteger A, BigInteger B, BigInteger K)
        {
            byte[] hN = Sha(new BigInteger(N).getBytes()), hg = Sha(new BigInteger(g).getBytes());
            for (int i = 0; i < hN.Length; i++) hN[i] ^= hg[i];
            return new BigInteger(Sha(hN, Sha(Encoding.UTF8.GetBytes(user.ToUpper())), s.getBytes(), A.getBytes(), B.getBytes(), K.getBytes()));
        }

        public static byte[] GetM2(BigInteger A, BigInteger M, BigInteger K) { return Sha(A.getBytes(), M.getBytes(), K.getBytes()); }
    }
}
