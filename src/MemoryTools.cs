/*
 * Static helpers that hold no per-instance state: text and file I/O, string utilities,
 * reflection-based filling of objects from string fields, and a reversible conversion of text into
 * binary digits. ParseData depends on the lenient ToInt32 and ToSingle, WriteFile depends on
 * CreateFileDir, and jiema reverses bianma.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class MemoryTools : MonoBehaviour
{

    /// <summary>
    /// Byte widths of the matching types: 2, 4 and 1.
    /// </summary>
    public static ushort UShort_Scale = 2;
    public static ushort Int32_Scale = 4;
    public static ushort Byte_Scale = 1;

    public static string ToString(byte[] bytes, int index, int length)
    {
        string str = string.Empty;

        // Decodes length bytes starting at index as UTF-8.
        str = Encoding.UTF8.GetString(bytes, index, length);


        return str;
    }


    /// <summary>
    /// 拷贝文字到粘贴板
    /// </summary>
    /// <param name="str"></param>
    public static void CopyText(string str)
    {
        TextEditor te = new TextEditor();
        te.content = new GUIContent(str);
        // The focus call comes before Copy so that the copy covers the whole string placed in the
        // editor.
        te.OnFocus();
        te.Copy();
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string ReadFile(string path)
    {
        string str = string.Empty;
        StreamReader sr = new StreamReader(path, Encoding.UTF8);
        sr.BaseStream.Seek(0, SeekOrigin.Begin);

        str = string.Empty;
        // Each line is re-joined with "\n", so "\r\n" endings become "\n" and a trailing newline
        // is added even when the file lacks one. An empty file gives an empty string.
        string strLine = sr.ReadLine();
        while (strLine != null)
        {
            str += strLine + "\n";
            strLine = sr.ReadLine();
        } 
        sr.Dispose();
        sr.Close();
        return str;
    }

    public static void CreateFileDir(string path)
    {
        // The directory is everything before the last platform separator. A path without that
        // separator makes LastIndexOf return -1, and Substring then throws.
        string dir = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        } 
    }

    public static int GetAppearTimes(string str1, string str2)
    {
        int times = 0;
        // An empty pattern returns 0 at once, because IndexOf("") is always 0 and the loop would
        // never end.
        if (string.IsNullOrEmpty(str2))
            return times;
        while (str1.IndexOf(str2) >= 0)
        {
            // Matches are counted without overlap: "aaaa" with "aa" gives 2.
            str1 = str1.Substring(str1.IndexOf(str2) + str2.Length);
            ++times;
        }
        return times;
    }

    public static string FirstToUpper(string str)
    {
        // Strings of length 0 or 1 come back unchanged.
        if (str.Length <= 1)
            return str;
        return char.ToUpper(str[0]) + str.Substring(1);
    }

    public static string FirstToLower(string str)
    {
        if (str.Length <= 1)
            return str;
        return char.ToLower(str[0]) + str.Substring(1);
    }

    /// <summary>
    /// 输出文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="str"></param>
    public static void WriteFile(string path, string str)
    {
        if (!File.Exists(path))
        {
            CreateFileDir(path);
            // A new file gets its directory first and is written with File.CreateText (UTF-8 with
            // no byte-order mark). An existing file is overwritten through Encoding.UTF8, which
            // writes a byte-order mark.
            StreamWriter sw1 = File.CreateText(path);
            sw1.Write(str);
            sw1.Close();
        }
        else
        { 
            StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8); 
            sw.Write(str);
            sw.Flush();
            sw.Close();
        }
    }

    public static void ParseData<T>(T item, string[] values)
    { 
        // Values are assigned to properties by position in the order GetProperties returns them.
        // Only string, int and float properties are set, but every property still uses up its
        // index. For example, properties (string Name, bool Flag, int Count) with ["a","x","3"]
        // give Name "a" and Count 3, and Flag is left as it was. Values past the property count
        // are ignored.
        PropertyInfo[] objectPropertys = item.GetType().GetProperties();
        if (objectPropertys != null && objectPropertys.Length > 0)
        {
            for (int i = 0; i < objectPropertys.Length; i++)
            {
                PropertyInfo info = objectPropertys[i];
                if (i >= values.Length)
                    break;
                if (info.PropertyType == typeof(string))
                    info.SetValue(item, values[i], null);
                if (info.PropertyType == typeof(int))
                    info.SetValue(item, ToInt32(values[i]), null);
                if (info.PropertyType == typeof(float))
                    info.SetValue(item, ToSingle(values[i]), null);
            }
        }
    }
    
    public static void ParseData<T>(T item, List<string> values)
    {
        // Same positional mapping as the array overload, bounded by the list's Count.
        PropertyInfo[] objectPropertys = item.GetType().GetProperties();
        if (objectPropertys != null && objectPropertys.Length > 0)
        {
            for (int i = 0; i < objectPropertys.Length; i++)
            {
                PropertyInfo info = objectPropertys[i];
                if (i >= values.Count)
                    break;
                if (info.PropertyType == typeof(string))
                    info.SetValue(item, values[i], null);
                if (info.PropertyType == typeof(int))
                    info.SetValue(item, ToInt32(values[i]), null);
                if (info.PropertyType == typeof(float))
                    info.SetValue(item, ToSingle(values[i]), null);
            }
        }
    }

    public static int ToInt32(string val)
    {
        if (string.IsNullOrEmpty(val))
            return 0;
        int re = 0;
        // Null, empty or unparsable input yields 0, since a failed TryParse leaves re at 0.
        int.TryParse(val, out re);
        return re;
    }

    public static float ToSingle(string val)
    {
        if (string.IsNullOrEmpty(val))
            return 0;
        float re = 0;
        float.TryParse(val, out re);
        return re;
    }

    /// <summary>
    /// 加密 （需要解密必须使用 jiema() 方法）
    /// Unicode加密过程:先把字符按照Unicode码转换为字节,然后把每个字节转换为2进制数据,不足8位的在前面补0
    /// </summary>
    /// <param name="s">待加密的字符</param>
    /// <returns></returns>
    public static string bianma(string s)
    {
        // Each UTF-16 little-endian byte becomes eight binary digits: "A" gives bytes 0x41, 0x00
        // and so "0100000100000000".
        byte[] textData = Encoding.Unicode.GetBytes(s);
        StringBuilder buffer = new StringBuilder(textData.Length * 8);
        foreach (byte b in textData)
            buffer.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
        return buffer.ToString();
    }
    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="s">bianma加密后的字串</param>
    /// <returns></returns>
    public static string jiema(string s)
    {
        // Only the first run of 8-digit binary groups is captured. A non-binary character ends the
        // run, and leftover digits short of eight are dropped. The bytes are then decoded as
        // UTF-16, which undoes bianma.
        CaptureCollection captures = Regex.Match(s, "([01]{8})+").Groups[1].Captures;
        byte[] bytes = new byte[captures.Count];
        for (int i = 0; i < captures.Count; i++)
            bytes[i] = Convert.ToByte(captures[i].Value, 2);
        return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }
}
