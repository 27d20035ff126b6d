/*
 * Turns a string into Base64 text and back again. Encrypt packs a one-byte type, a one-byte key
 * length, the key bytes and the UTF-8 text. When the type is 2 it XORs the text with the key, then
 * Base64-encodes the result and swaps the halves of the string. Decrypt runs the same steps in
 * reverse and reads the type and key from the packed header itself.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using LitJson;

public class Encryptor
{
    /// <summary>
    /// HttpHelper.HttpReq passes this key with type 2. Decrypt does not take a key because the key
    /// travels inside the packed data.
    /// </summary>
    public static string m_Key
    {
        get
        {
            return "YOUR_ENCRYPTION_KEY";
        }
    }

    /// <summary>
    /// Both header fields are one byte wide, so UnPackData can only recover a key length up to 255.
    /// </summary>
    private static int m_typeLen
    {
        get
        {
            return 1;
        }
    }

    private static int m_keyLen
    {
        get
        {
            return 1;
        }
    }

    // 加密接口
    public static string Encrypt(string txtEncode, string sKey, int nType)
    {
        // Empty input returns empty without packing, and a null string throws on Length.
        if (txtEncode.Length == 0)
        {
            return string.Empty;
        }

        byte[] data = PackData(txtEncode, sKey, nType);

        string base64 = EncodeBase64(data);

        string outString = ReformString(base64);

        return outString;
    }

    // 解密接口
    public static string Decrypt(string txtDecode)
    {
        if (txtDecode.Length == 0)
        {
            return txtDecode;
        }

        string base64 = ReformString(txtDecode);
        byte[] data = DecodeBase64(base64);
        string outString = UnPackData(data);
        
        return outString;
    }

    // 异或
    private static byte[] XorEncrypt(byte[] data, byte[] key)
    {
        for (int i = 0; i < data.Length; i++)
        {
            // Modifies data in place and returns the same array. The key repeats, so byte i uses
            // key[i % key.Length].
            data[i] ^= key[i % key.Length];
        }
        return data;
    }

    // 异或
    private static byte[] XorDecrypt(byte[] data, byte[] key)
    {
        // XOR is its own inverse, so decryption reuses the same routine.
        return XorEncrypt(data, key);
    }

    // base64 加密
    private static string EncodeBase64(byte[] data)
    {
        return System.Convert.ToBase64String(data);
    }

    // base64 解密
    private static byte[] DecodeBase64(string txt)
    {
        return System.Convert.FromBase64String(txt);
    }

    // 重组字符串
    private static string ReformString(string inString)
    {
        string outString;
        int len = inString.Length;
        // Swaps the two halves, and for odd lengths the last character stays at the end. Example:
        // "abcde" gives "cdabe", and applying it again gives "abcde", which is why Encrypt and
        // Decrypt both call it.
        outString = inString.Substring(len / 2, len / 2);
        outString = outString + inString.Substring(0, len / 2);
        outString = outString + inString.Substring(len / 2 * 2);
        return outString.ToString();
    }

    // 数据打包
    private static byte[] PackData(string txtEncode, string sKey, int nType)
    {
        byte[] keyByte = System.Text.Encoding.UTF8.GetBytes(sKey);
        byte[] txtByte = System.Text.Encoding.UTF8.GetBytes(txtEncode);

        if (nType == 2)
        {
            // Only type 2 XORs the text. Every other type is stored as type 1, in plain form.
            XorEncrypt(txtByte, keyByte);
        } else
        {
            nType = 1;
        }

        byte[] typeByte = System.BitConverter.GetBytes(nType);
        byte[] keyLenByte = System.BitConverter.GetBytes(keyByte.Length);

        byte[] sendData = new byte[m_typeLen + m_keyLen + keyByte.Length +  txtByte.Length];
        // BitConverter yields four bytes each time, so each later copy overwrites the upper bytes
        // of the one before. Only the low byte of the type and of the key length remain, at
        // offsets 0 and 1.
        typeByte.CopyTo(sendData, 0);
        keyLenByte.CopyTo(sendData, m_keyLen);
        keyByte.CopyTo(sendData, m_typeLen + m_keyLen);
        txtByte.CopyTo(sendData, m_typeLen + m_keyLen + keyByte.Length);

        return sendData;
    }

    // 解包
    private static string UnPackData(byte[] data)
    {
        byte[] typeLenByte = data.Skip(0).Take(m_typeLen).ToArray();
        int nType = typeLenByte[0];
        byte[] keyLenByte = data.Skip(m_typeLen).Take(m_keyLen).ToArray();
        int nKeyLen = keyLenByte[0];
        byte[] sendData;
        if (nType == 2)
        {
            byte[] keyByte = data.Skip(m_typeLen + m_keyLen).Take(nKeyLen).ToArray();
            byte[] txtByte = data.Skip(m_typeLen + m_keyLen + nKeyLen).ToArray();
            sendData = XorDecrypt(txtByte, keyByte);
        } else
        {
            sendData = data.Skip(m_typeLen + m_keyLen + nKeyLen).ToArray();
        }
        
        return System.Text.Encoding.UTF8.GetString(sendData);
    }

}
