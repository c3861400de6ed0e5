using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using ICSharpCode.SharpZipLib.Zip;

public class CFileUtil
{
    /// <summary>
    /// Serves as both the DES key and the IV through its ASCII bytes. DES accepts only 8-byte
    /// values, so the constant must encode to exactly 8 ASCII bytes.
    /// </summary>
    private const string key = "YOUR_KEY";

    /// <summary>
    /// Overwrites the file rather than appending, and adds a line terminator after content. It
    /// always returns 0; errors surface as exceptions.
    /// </summary>
    public static int SaveFile(string file_name, string content)
    {
        TextWriter writer = new StreamWriter(file_name,false);
        writer.WriteLine(content);
        writer.Close();
        return 0;
    }
    
    //删除文件
    public static void DeleteFile(string file_name)
    {
        FileInfo file = new FileInfo(file_name);
        if (file.Exists)
        {
            file.Delete();
        }
    }
    /// <summary>
    /// 从路径中加载文件
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="file_name">File name.</param>
    public static string LoadFile(string file_name)
    {
        TextReader reader = new StreamReader(file_name);
        string content = reader.ReadToEnd();
        reader.Close();
        return content;
    }

    /// <summary>
    /// Returns null when a local path does not exist. For jar paths it tries up to three times and
    /// stops early once a non-empty array arrives. If every try fails it returns null, or an empty
    /// array if that was the last result.
    /// </summary>
    public static byte[] LoadFileBytes(string path)
    {
        if (!path.StartsWith("jar:file://"))
        {
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
        }
        else
        {
            int retry_count = 3;
            byte[] bytes = null;
            while (retry_count > 0 && (bytes == null || bytes.Length <= 0))
            {
                WWW www = new WWW(path);
                // Spins without yielding until the request finishes or reports an error.
                while (!www.isDone && string.IsNullOrEmpty(www.error))
                { }
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("[FILE Content]" + www.bytes.LongLength);
                    bytes = www.bytes;
                }
                else
                {
                    Debug.LogError("[WWW Error]read streaming file error!  " + www.error);
                }
                www.Dispose();
                --retry_count;
            }
            return bytes;
        }
        return null;
    }
    /// <summary>
    /// 保存文件
    /// </summary>
    /// <param name="m_byte"></param>
    /// <param name="m_name"></param>
    /// <param name="m_directory"></param>
    public static void SaveFileByte(byte[] m_byte, string m_name,string m_directory)
    {
        if (!Directory.Exists(m_directory))
        {
            Directory.CreateDirectory(m_directory);
        }
        FileInfo t = new FileInfo(Path.Combine(m_directory, m_name));
        using (var sw = t.Create())
        {
            sw.Write(m_byte, 0, m_byte.Length);
        }
    }

    /// <summary>
    /// A null array means delete: any existing file is removed and the call still returns true. On
    /// a write failure the partial file is removed, the error is logged and false is returned.
    /// </summary>
    public static bool SaveFileByte(byte[] bytes, string path)
    {
        if (bytes == null)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            return true;
        }
        FileStream fs = null;
        try
        {
            fs = File.Create(path);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
        catch (Exception e)
        {
            string message = "SAVE_FILE_FAIL:[" + e.Message + "], path:" + path;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            Debug.LogError(message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only non-empty content is decrypted, so a missing file or a failed read returns an empty
    /// string. Bad Base64 or a wrong key throws from Decrypt instead.
    /// </summary>
    public static string LoadEncryptString(string path)
    {
        string content = string.Empty;

        if (!path.StartsWith("jar:file://"))
        {
            if (File.Exists(path))
            {
                content = LoadFile(path);
            }
        }
        else
        {
            WWW www = new WWW(path);
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            { }
            if (string.IsNullOrEmpty(www.error))
            {
                content = www.text;
            }
            else
            {
                Debug.LogError("[WWW Error]read streaming file error!  " + www.error);
            }
            www.Dispose();
        }
        if (!string.IsNullOrEmpty(content))
        {
            byte[] bytes = Decrypt(content);
            // This must match the Encoding.Default used in SaveEncryptString; that encoding
            // depends on the platform.
            content = Encoding.Default.GetString(bytes);
        }
        return content;
    }

    public static void SaveEncryptString(string path, string content)
    {
        byte[] bytes = Encoding.Default.GetBytes(content);
        string encryContent = Encrypt(bytes);
        SaveFile(path, encryContent);
    }

    /// <summary>
    /// Pushes the ciphertext through a decrypting CryptoStream into memory. FlushFinalBlock removes
    /// the padding and throws if the padding or key does not match.
    /// </summary>
    private static byte[] Decrypt(string pToDecrypt)
    {
        // The line terminator that SaveFile appends is tolerated, because FromBase64String skips
        // whitespace.
        byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            des.Key = ASCIIEncoding.ASCII.GetBytes(key);
            des.IV = ASCIIEncoding.ASCII.GetBytes(key);
            MemoryStream ms = new MemoryStream();

            using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                cs.Close();
            }
            byte[] temp = ms.ToArray();
            byte[] ret = new byte[temp.Length];
            Array.Copy(temp, ret, temp.Length);
            ms.Close();
            return ret;
        }
    }

    /// <summary>
    /// Uses the default CBC mode with PKCS7 padding, so the ciphertext is the input rounded up to
    /// the next multiple of 8 bytes. For example, 5 bytes become 8 and 8 bytes become 16, which
    /// Base64 turns into 12 and 24 characters.
    /// </summary>
    private static string Encrypt(byte[] inputByteArray)
    {
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        { 
            des.Key = ASCIIEncoding.ASCII.GetBytes(key);
            des.IV = ASCIIEncoding.ASCII.GetBytes(key);
            MemoryStream ms = new MemoryStream();

            using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                cs.Close();
            }
            string str = Convert.ToBase64String(ms.ToArray());
            ms.Close();
            return str;
        }
    }

    /// <summary>
    /// Stores the bytes as one entry named main.bytes at the highest level, 9. The fixed entry
    /// time, instead of the current one, means equal input gives equal output.
    /// </summary>
    public static byte[] CompressBytes(byte[] bytes)
    {
        MemoryStream memoryStream = new MemoryStream();
        ZipOutputStream zipStream = new ZipOutputStream(memoryStream);
        zipStream.SetLevel(9);
        ZipEntry entry = new ZipEntry("main.bytes");
        entry.DateTime = new DateTime(0);
        zipStream.PutNextEntry(entry);
        zipStream.Write(bytes, 0, bytes.Length);
        zipStream.Finish();
        zipStream.Close();
        byte[] result = memoryStream.ToArray();
        memoryStream.Close();
        return result;
    }

    /// <summary>
    /// Reads only the first entry, into a buffer sized by the stream's Length. With no entry it
    /// logs and returns a one-byte array rather than null.
    /// </summary>
    public static byte[] UnCompressBytes(byte[] bytes)
    {
        MemoryStream ms = new MemoryStream(bytes);
        ZipInputStream zipInputStream = new ZipInputStream(ms);
        ZipEntry entry=  zipInputStream.GetNextEntry();
        if (entry == null)
        {
            Debug.LogError("the source file not valid:");
            return new byte[1];
        }
        byte[] result = new byte[zipInputStream.Length];

        zipInputStream.Read(result,0,result.Length);
        zipInputStream.Close();
        zipInputStream.Dispose();
        ms.Close();
        ms.Dispose();
        return result;
    }

    /// <summary>
    /// Returns 32 lowercase hex characters: BitConverter gives pairs like AB-01-…, and the dashes
    /// are removed before lowering.
    /// </summary>
    public static string GetMd5(byte[] md5_object)
    {
        using (MD5 md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(md5_object)).Replace("-", "").ToLower();
        }
    }

    /// <summary>
    /// Creates or overwrites the archive. Disposing the zip stream finishes the archive before the
    /// file stream is closed.
    /// </summary>
    public static void ZipFileDirectory(string strDirectory, string zipedFile)
    {
        using (FileStream fsOut = File.Create(zipedFile))
        {

            using (ZipOutputStream zipStream = new ZipOutputStream(fsOut))
            {
                ZipSetp(strDirectory, zipStream);
            }
        }

    }

    /// -------------------------------------压缩文件夹的内部方法   
    private static void ZipSetp(string strDirectory, ZipOutputStream s)
    {
        ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();

        string[] filenames = Directory.GetFiles(strDirectory);

        //压缩文件夹中的文件  
        foreach (string file in filenames)
        {
            if (file.Contains(".meta"))
            {
                continue;
            }

            using (FileStream fs = File.OpenRead(file))
            {

                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                string tempfile = Path.GetFileName(file);

                ZipEntry entry = new ZipEntry(tempfile);

                // Entries are stamped with the current time, so archives of the same files differ
                // from run to run, unlike CompressBytes.
                entry.DateTime = DateTime.Now;
                entry.Size = fs.Length;
                fs.Close();

                crc.Reset();
                crc.Update(buffer);

                entry.Crc = crc.Value;

                s.PutNextEntry(entry);

                s.Write(buffer, 0, buffer.Length);


            }

        }



        Debug.Log("Zipend");
    }
    /// <summary>
    /// Flattens the archive: only each entry's file name is kept, so same-named entries from
    /// different folders overwrite each other. Directory entries, whose name part is empty, are
    /// skipped. The existing-file and missing-file branches run the same copy through File.Create.
    /// </summary>
    public static void UnZip(string zipedFile, string strDirectory)
    {

        if (strDirectory == string.Empty)
            strDirectory = Directory.GetCurrentDirectory();
        // Paths are joined by plain concatenation, so a slash is appended; out becomes out/ and
        // a.txt lands at out/a.txt.
        if (!strDirectory.EndsWith("/")) strDirectory += "/";

        using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipedFile)))
        {

            ZipEntry theEntry;

            while ((theEntry = s.GetNextEntry()) != null)
            {

                string entryName = theEntry.Name;



                string fileName = Path.GetFileName(entryName);

                Directory.CreateDirectory(strDirectory); //生成解压目录  
                if (fileName != String.Empty)
                {
                    if (File.Exists(strDirectory + fileName))
                    {
                        using (FileStream streamWriter = File.Create(strDirectory + fileName))
                        {

                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // Read returns 0 at the end of the current entry, not of the whole
                                // archive, which ends this file's copy.
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamWriter.Close();
                        }
                    }
                    else if (!File.Exists(strDirectory + fileName))
                    {

                        using (FileStream streamWriter = File.Create(strDirectory + fileName))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);

                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamWriter.Close();
                        }
                    }
                }
            }
            s.Close();
        }
    }


    /// <summary>
    /// Picks the unit from powers of 1024 and prints two decimals. For example, 512 gives
    /// 512.00byte, 1536 gives 1.50k and 3221225472 gives 3.00g. Negative values fall into the byte
    /// branch.
    /// </summary>
    public static string LongValueToString(long cur_value)
    {
        if (cur_value < 1024)
        {
            return cur_value.ToString("#0.00") + "byte";
        }
        else if (cur_value < 1024 * 1024)
        {
            return (cur_value / 1024.0f).ToString("#0.00") + "k";
        }
        else if (cur_value < 1024 * 1024 * 1024)
        {
            return (cur_value / (1024 * 1024.0f)).ToString("#0.00") + "m";
        }
        return (cur_value / (1024 * 1024 * 1024.0f)).ToString("#0.00") + "g";
    }
}
