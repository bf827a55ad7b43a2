/*
 * Computes lowercase hex MD5 digests of UTF-8 text through one lazily created shared instance; the
 * caller makes the MD5 object with CreatorMd5 and passes it to GetMD5Hash.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 for signing the API requests.
/// </summary>
public class AMD5
{
    protected static AMD5 _instance;

    public static AMD5 GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AMD5();
        }
        return _instance;
    }

    public MD5 CreatorMd5()
    {
        return MD5.Create();
    }

    /// <summary>
    /// UTF-8 文本的 MD5，小写十六进制
    /// </summary>
    public string GetMD5Hash(MD5 md5, string input)
    {
        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" writes each byte as two lowercase hex digits, so the 16 digest bytes become 32
            // characters.
            sb.Append(data[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
