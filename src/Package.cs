/*
 * Frames JSON for the chat socket and unframes received bytes. A packet is a four-byte total
 * length (header included), then a one-byte type, then the JSON text. UnPackage reads the type and
 * body and converts them back to JsonData, returning null on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class Package
{
    /// <summary>
    /// 包类型
    /// </summary>
    public enum PackageType 
    { 
        TXT_NORMAL = 1,                 // 一般文本
        ZIP_NORMAL = 2,                 // 一般压缩文本
        TXT_PWD = 3,                    // 一般加密文本
        ZIP_PWD = 4,                    // 一般加密压缩文本
    };

    public static int m_headLen
    {
        get
        {
            return 4;
        }
    }

    public static int m_typeLen
    {
        get
        {
            return 1;
        }
    }

    public byte[] m_data;
    public Package (PackageType packageType, JsonData jsonData)
    {
        int type = (int)packageType;
        // BitConverter gives four bytes. The JSON copy below starts at offset 5 and overwrites the
        // upper three, which leaves only the low byte as the type.
        byte[] typeByteArr = BitConverter.GetBytes(type);

        string sourceStr = jsonData.ToJson();
        byte[] sourceByteArr = System.Text.Encoding.Default.GetBytes(sourceStr);

        // Example: 20 bytes of JSON gives dataLen 4 + 1 + 20 = 25, which is written into the first
        // four bytes in the machine's byte order.
        int dataLen = m_headLen + m_typeLen + sourceByteArr.Length;
        byte[] dataLenByteArr = BitConverter.GetBytes(dataLen);

        // 数据包包含头部，所以包长度有四个字节拿来保存长度
        // 数据包总长度 = 头部长度 + 数据长度
        m_data = new byte[dataLen];

        dataLenByteArr.CopyTo(m_data, 0);
        typeByteArr.CopyTo(m_data, m_headLen);
        sourceByteArr.CopyTo(m_data, m_headLen + m_typeLen);
    }

    public static JsonData UnPackage(byte[] data)
    {
        // The length header is not read back, and the whole array is treated as one packet.
        int dataLen = data.Length;

        // 接受字节类型
        byte[] type = data.Skip(m_headLen).Take(m_typeLen).ToArray();
        PackageType packageType = (PackageType)type[0];

        // 接受数据
        byte[] recvData = data.Skip(m_headLen + m_typeLen).Take(dataLen - m_headLen - m_typeLen).ToArray();

        return ConvertToJsonData(packageType, recvData);
    }

    // 数据转换 jsonData
    static JsonData ConvertToJsonData(PackageType packType, byte[] SourceByte)
    {
        try
        {
            JsonData jsonData = new JsonData();
            switch (packType)
            {
                case PackageType.TXT_NORMAL:
                    {
                        string str = System.Text.Encoding.Default.GetString(SourceByte);
                        jsonData = JsonMapper.ToObject(str);
                    }
                    break;
                case PackageType.ZIP_NORMAL:
                    {
                        // 压缩数据解压
                        string str = Ionic.Zlib.DeflateStream.UncompressString(SourceByte);
                        jsonData = JsonMapper.ToObject(str);
                    }
                    break;
                // TXT_PWD, ZIP_PWD and unknown types return an empty JsonData, not null. It is
                // still queued, but GameNetwork skips it because it is not an object.
                case PackageType.TXT_PWD:
                    {

                    }
                    break;
                case PackageType.ZIP_PWD:
                    {

                    }
                    break;
                default:
                    break;
            }
            return jsonData;

        }
        catch
        {
            // Malformed JSON or bad compressed data lands here, and null tells ClientSocket.OnPack
            // to drop the packet.
            return null;
        }
    }
}
