/*
 * Loads a texture into Texture and then calls Callback, which must be set. The address overload
 * first tries an LZMA-compressed file of the same name in StreamingAssets. It then tries a cached
 * copy under persistentDataPath, used when the PlayerPrefs key in Prefs holds the current address.
 * Otherwise it downloads with BestHTTP, decompresses the bytes, caches them, records the address
 * and reports the texture.
 */
using System;
using System.IO;
using UnityEngine;

public class LoadImageController : MonoBehaviour
{
	public string Address;
	public string PersisPath;
	public string Prefs;
	public TextureFormat Format;
	public bool MipMap;
	public Texture Texture;
	public Callback Callback { get; set; }

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// 加载一张图片
	/// </summary>
	public void LoadImage(string persisPath, Callback callback, string fileName = "")
	{
		// If the asset is missing or is not a Texture2D, png is null and the callback still runs
		// with Texture set to null.
		Texture2D png = Resources.Load(persisPath + "/" + fileName) as Texture2D;
		this.Callback = callback;
		LoadResult(png);

	}

	public void LoadImage(string address, string persisPath, string prefs, TextureFormat format, bool mipMap, Callback callback)
	{
		Address = address;
		PersisPath = persisPath;
		Prefs = prefs;
		Format = format;
		MipMap = mipMap;
		this.Callback = callback;

		// Only the last path segment of Address is used, so the StreamingAssets lookup is by file
		// name alone.
		string picName = Path.GetFileName(Address);
		string localPath = Application.streamingAssetsPath + "/" + picName;
		WWW www = new WWW(localPath);
		// Blocks the calling thread until the read finishes, so on this branch the texture and
		// callback arrive before LoadImage returns.
		while (!www.isDone) { }
		if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
		{
			byte[] data = null;
			// When decompression fails, the method returns without setting Texture or calling
			// Callback.
			if (!Util.DecompressFileLZMA(www.bytes, out data))
				return;

			Texture2D texture = new Texture2D(0, 0, Format, MipMap);
			texture.LoadImage(data);
			texture.filterMode = FilterMode.Bilinear;
			texture.wrapMode = TextureWrapMode.Repeat;
			LoadResult(texture);
		} 
		else
		{
			LoadPersisPictureOrDownLoad();
		}
	}

	private void LoadPersisPictureOrDownLoad()
	{
		// PersisPath is appended without a separator, the same way GetPersistentData builds the
		// file path, so both paths point into the same folder.
		string localDirPath = Application.persistentDataPath + "/" + PathTool.Platform + PersisPath;
		if (!Directory.Exists(localDirPath))
		{
			Directory.CreateDirectory(localDirPath);
		}
		else { }
		if (HasImagePrefs())
		{
			// The cached file is used only when the stored address equals the current one;
			// otherwise the image is downloaded and the cache file is overwritten.
			if (GetImagePrefs() == Address)
			{
				byte[] bytes = LoadPersisResource(GetPersistentData());
				if (bytes == null || bytes.Length == 0)
				{
					new BestHTTP.HTTPRequest(new Uri(Address), (request, response) =>
					{
						// A null response reaches DownloadTextureResult as null data, which
						// returns without calling Callback.
						DownloadTextureResult(response != null ? response.Data : null);
					}).Send();
				}
				else
				{
					Texture2D texture = new Texture2D(0, 0, Format, MipMap);
					texture.LoadImage(bytes);
					texture.filterMode = FilterMode.Bilinear;
					texture.wrapMode = TextureWrapMode.Repeat;
					LoadResult(texture);
				}
			}
			else
			{
				new BestHTTP.HTTPRequest(new Uri(Address), (request, response) =>
				{
					DownloadTextureResult(response != null ? response.Data : null);
				}).Send();
			}
		}
		else
		{
			new BestHTTP.HTTPRequest(new Uri(Address), (request, response) =>
			{
				DownloadTextureResult(response != null ? response.Data : null);
			}).Send();
		}
	}

	#region package load

	private void LoadPackagePictureResponse(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
	{
		if (response != null)
		{
			byte[] data = null;
			if (!Util.DecompressFileLZMA(response.Data, out data))
				return;

			Texture2D texture = new Texture2D(0, 0, Format, MipMap);
			texture.LoadImage(data);
			texture.filterMode = FilterMode.Bilinear;
			texture.wrapMode = TextureWrapMode.Repeat;
			LoadResult(texture);
		}
		else
		{
			LoadPersisPictureOrDownLoad();
		}
	}

	#endregion

	#region download

	private void DownloadTextureResult(byte[] datas)
	{
		if (datas == null || datas.Length == 0)
			return;
		byte[] data = null;
		if (!Util.DecompressFileLZMA(datas, out data))
			return;

		Texture2D texture = new Texture2D(0, 0, Format, MipMap);
		texture.LoadImage(data);
		texture.filterMode = FilterMode.Bilinear;
		texture.wrapMode = TextureWrapMode.Repeat;
		// The decompressed bytes are cached, not the downloaded ones, so the cache branch loads
		// them without decompressing.
		SetImagePrefs();
		WritePersisResource(GetPersistentData(), data);
		LoadResult(texture);
	}
	#endregion

	#region push_result
	/// <summary>
	/// 资源处理完毕
	/// </summary>
	private void LoadResult(Texture2D texture)
	{
		Texture = texture;
		Callback();
	}
	#endregion

	#region 图片操作
	/// <summary>
	/// 是否已经存储过该图片记录
	/// </summary>
	/// <returns></returns>
	public bool HasImagePrefs()
	{
		return PlayerPrefs.HasKey(Prefs);
	}

	public string GetImagePrefs()
	{
		return PlayerPrefs.GetString(Prefs);
	}

	public void SetImagePrefs()
	{
		PlayerPrefs.SetString(Prefs, Address);
	}

	#endregion

	#region 本地路径
	public string GetPersistentData()
	{
		string persistent_data = Application.persistentDataPath + "/" + PathTool.Platform + PersisPath + "/" + GetPicName();
		return persistent_data;
	}

	public string GetPicName()
	{
		string[] strs = Address.Split('/');
		if (strs != null && strs.Length != 0)
		{
			// Replaces every "zip" in the last segment, e.g. "a/b/pic.zip" gives "pic.jpg".
			return strs[strs.Length - 1].Replace("zip", "jpg");
		}
		else
		{
			return null;
		}
	}

	public byte[] LoadPersisResource(string path)
	{

		byte[] data = null;
		try
		{
			// Any read error, such as a missing file, yields null, which the caller treats like an
			// empty file and downloads instead.
			data = File.ReadAllBytes(path);
		}
		catch
		{
		}
		return data;
	}

	public void WritePersisResource(string path, byte[] bytes)
	{
		File.WriteAllBytes(path, bytes);
	}
	#endregion
}
