/*
 * Lazily created singleton that returns MD5 digests as lowercase 32-character hex strings, either
 * of a file's bytes, once FileManager confirms the file exists, or of a string's UTF-8 bytes;
 * FileManager uses the string form to name unzipped files.
 */
using System;
using System.Security.Cryptography;
using System.IO;

public class CryptographyManager
{
    public CryptographyManager()
    {

    }

    private static CryptographyManager m_instance = null;
    public static CryptographyManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CryptographyManager();
            }
            return m_instance;
        }
    }

    public string GetFileMd5(string filePath)
    {
        // A missing file throws here before File.OpenRead is tried.
        if (!FileManager.instance.CheckLocalFileExists(filePath))
            throw new Exception("File not exists.");

        try
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(filePath))
            {
                // BitConverter gives uppercase pairs joined by dashes, e.g. "D4-1D", which becomes
                // "d41d" once the dashes are removed and it is lowered.
                string md5Result = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty).ToLower();
                fs.Close();
                return md5Result;
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    public string GetStringMd5(string input)
    {
        try
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] bytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString().ToLower();
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }
}
