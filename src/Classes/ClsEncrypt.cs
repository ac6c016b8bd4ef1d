/*
 * Builds request numbers from the local time plus a shared counter. It also turns a text into a
 * string of digits by DES encryption, using the key as the IV as well.
 */
using System;
using System.Text;
using System.Threading;
using System.Security.Cryptography;

/// <summary>
/// 申请单号与密码的加密。
/// </summary>
public class ClsEncrypt
{
    private static long LastId;

    //新的申请单号：当前时间加上序号，不会重复
    public string ActionId()
    {
        long LId = Interlocked.Increment(ref LastId);
        // Only the counter's last four digits are kept: counter 12345 adds the suffix 2345 after
        // the yyyyMMddHHmmss time.
        return DateTime.Now.ToString("yyyyMMddHHmmss") + (LId % 10000).ToString("0000");
    }

    //以 8 位的 Key 做 DES 加密，每个字节转为 3 位数字，只用于比较，不能解密
    public string EncryptToNum(string Text, string Key, string Mode)
    {
        DESCryptoServiceProvider LDes = new DESCryptoServiceProvider();
        LDes.Key = Encoding.ASCII.GetBytes(Key);
        LDes.IV = Encoding.ASCII.GetBytes(Key);
        byte[] LData = Encoding.UTF8.GetBytes(Text);
        byte[] LResult = LDes.CreateEncryptor().TransformFinalBlock(LData, 0, LData.Length);
        StringBuilder LNum = new StringBuilder();
        foreach (byte LByte in LResult)
        {
            LNum.Append(LByte.ToString("000"));
        }
        return LNum.ToString();
    }
}
