/*
 * MonoBehaviour whose Start initializes the running game data and sets a fixed user id. It also
 * holds two private helpers that turn an object into Base64-encoded XML and back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class Test : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        GameRunningData.Instance.Init(false);
        ProxyUser.Instance.UserId = 109;
    }
	
	void OnGUI () 
    {
	
	}

    /// <summary>
    /// XML-serializes obj into memory and returns the bytes as Base64. Any exception is logged and
    /// yields an empty string.
    /// </summary>
    private static string Serialize<T>(T obj)
    {
        try
        {
            XmlSerializer ft = new XmlSerializer(typeof(T));

            MemoryStream ms = new MemoryStream();
            ft.Serialize(ms, obj);
            // Rewinds the stream so Read copies the bytes from the start.
            ms.Position = 0;

            byte[] b = new byte[ms.Length];
            ms.Read(b, 0, b.Length);
            ms.Flush();
            ms.Close();
            return Convert.ToBase64String(b);
        }
        catch (Exception ex)
        {
            Debug.LogError("Load失败,原因:" + ex.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// Reverses Serialize, with DTD processing prohibited and no XML resolver set. Bad Base64,
    /// malformed XML or a type mismatch returns objdef instead of throwing.
    /// </summary>
    private static T Desrialize<T>(T objdef, string str)
    {
        T t = default(T);
        try
        {
            XmlSerializer ft = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ProhibitDtd = true;
            settings.XmlResolver = null;

            byte[] b = Convert.FromBase64String(str);
            MemoryStream ms = new MemoryStream(b);
            t = (T)ft.Deserialize(XmlReader.Create(ms, settings));
            ms.Flush();
            ms.Close();
        }
        catch (Exception ex)
        {
            Debug.LogError("反序列化失败,原因:" + ex.Message);
            return objdef;
        }
        return t;
    }
}
