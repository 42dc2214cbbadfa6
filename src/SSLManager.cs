/*
 * Builds the four server values from byte arrays. GetAAndM then runs the client side of an Srp6
 * exchange: it MD5-hashes the token, derives x from s and a logon hash of account and that digest,
 * and computes A, M and m2 into its out parameters.
 */
using System;
using mClient;
using mClient.Crypt;

public class SSLManager
{
    public BigInteger B;
    public BigInteger g;
    public BigInteger N;
    public BigInteger s;

    public SSLManager(byte[] params_B, byte[] params_g, byte[] params_N, byte[] params_s)
    {
        this.B = new BigInteger(params_B);
        this.g = new BigInteger(params_g);
        this.N = new BigInteger(params_N);
        this.s = new BigInteger(params_s);
    }

    public void GetAAndM(string account, string token, out BigInteger A, out BigInteger M, out byte[] m2)
    {
        string tokenMd5 = CryptographyManager.instance.GetStringMd5(token);

        Srp6 tempSrp6 = new Srp6(N, g);

        BigInteger S;
        BigInteger a;
        BigInteger u;

        byte[] x_p = Srp6.GetLogonHash(account, tokenMd5);
        BigInteger x = Srp6.Getx(s, x_p);

        // A fresh 256-bit a is drawn until S is non-negative and exactly 32 bytes long; only the
        // last A is returned.
        do
        {
            a = BigInteger.Random(256);
            A = tempSrp6.GetA(a);
            u = Srp6.Getu(A, B);
            S = tempSrp6.ClientGetS(a, B, x, u);
        }
        while (S < 0 || S.getBytes().Length != 32);


        BigInteger k = new BigInteger(Srp6.ShaInterleave(S));

        M = tempSrp6.GetM(account, s, A, B, k);
        m2 = Srp6.GetM2(A, M, k);
    }
}
