/*
 * Lazily created singleton wrapping local file checks, reads, writes and deletes. Each method
 * catches exceptions, logs them with Debug.Log and reports failure as false, null or nothing
 * instead of throwing. UnZipPackagedFiles extracts a downloaded zip into
 * Application.persistentDataPath, names each file by the MD5 of its entry path from
 * CryptographyManager, and then deletes the archive.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class FileManager
{
    public FileManager()
    {

    }

    private static FileManager m_instance = null;
    public static FileManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new FileManager();
            }
            return m_instance;
        }
    }

    public bool CheckLocalFileExists(string filePath)
    {
        try
        {
            return File.Exists(filePath);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            return false;
        }
    }

    public bool SaveLocalFile(string filePath, byte[] data)
    {
        try
        {
            File.WriteAllBytes(filePath, data);
            return true;
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("Get error when save file '{0}' with error : {1}", filePath, e.Message));
            return false;
        }
    }

    /// <summary>
    /// Callers must check for null, which stands for any read failure.
    /// </summary>
    public byte[] LoadLocalFile(string filePath)
    {
        try
        {
            return File.ReadAllBytes(filePath);
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("Get error when load file '{0}' with error : {1}", filePath, e.Message));
            return null;
        }
    }

    public void DeleteLocalFile(string filePath)
    {
        try
        {
            File.Delete(filePath);
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("Get error when delete file '{0}' with error : {1}", filePath, e.Message));
        }
    }
    /// <summary>
    /// Returns true only when every entry was extracted; after an exception the archive stays on
    /// disk and files already written are kept.
    /// </summary>
    public bool UnZipPackagedFiles(string filePath)
    {
        try
        {
            using (ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(filePath)))
            {
                ZipEntry entry;
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    // Entries under macOS archive metadata folders are skipped, so no file is
                    // written for them.
                    if (entry.Name.StartsWith("__MACOSX"))
                        continue;
                    string directoryName = Path.GetDirectoryName(entry.Name);
                    string fileName = Path.GetFileName(entry.Name);

                    // Entry folders are recreated under persistentDataPath, while the file name
                    // below is a hash that places the file at the top level.
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(string.Format("{0}/{1}", Application.persistentDataPath, directoryName));

                    if (fileName != string.Empty)
                    {
                        // The name is the MD5 of the entry path with every .png, .txt and .lua
                        // removed, e.g. "ui/icon.png" hashes "ui/icon"; Replace removes these
                        // anywhere in the path, not only at the end.
                        string desFile = string.Format("{0}/{1}", Application.persistentDataPath, CryptographyManager.instance.GetStringMd5(entry.Name.Replace(".png", string.Empty).Replace(".txt", string.Empty).Replace(".lua", string.Empty)));
                        // An existing file with that name is replaced, so extracting a newer
                        // package overwrites older content.
                        if (File.Exists(desFile))
                            File.Delete(desFile);
                        using (FileStream fileStream = File.Create(desFile))
                        {
                            int sourceBytes = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // Read returns 0 at the end of the current entry, which ends this
                                // file's copy in 2048-byte chunks.
                                sourceBytes = zipInputStream.Read(data, 0, data.Length);
                                if (sourceBytes > 0)
                                {
                                    fileStream.Write(data, 0, sourceBytes);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The archive is removed only after the whole loop succeeds.
            File.Delete(filePath);
            return true;
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("Get some error when unzip file : {0}", e.Message));
            return false;
        }
    }
}
