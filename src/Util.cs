/*
 * Hashes strings with MD5 into uppercase hex text for Lua callers; the methods share no state.
 */
using XLua;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LitJson;



[LuaCallCSharp(GenFlag.No)]
public class Util
{
    public static string GetMd5Str(string ConvertString)
    {
        string result = string.Empty;
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // Keeps hash bytes 4 through 11, giving 16 hex characters once dashes are removed.
        result = System.BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(ConvertString)), 4, 8);
        result = result.Replace("-", "");
        return result;
    }
    public static string GetMd5HashStr(string str)
    {
        Debug.Log(string.IsNullOrEmpty(str));
        string pwd = string.Empty;

        //实例化一个md5对像
        MD5 md5 = MD5.Create();

        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(str));

        // Bytes are formatted unpadded, so 0x0A gives "A" and output may be under 32 characters.
        for (int i = 0; i < s.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。使用大写（X）则格式后的字符是大写字符 
            pwd += s[i].ToString("X");
        }

        return pwd;
    }
}
