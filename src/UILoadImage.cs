/*
 * Shows an image in m_texture when m_button is clicked and caches it on disk. LoadImage starts a
 * coroutine that first looks in Application.persistentDataPath for a file named after the URL and
 * loads it if found. Otherwise it downloads the URL, displays it and writes it there as a PNG.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class UILoadImage : MonoBehaviour {

	  public UITexture m_texture;
	  public UIButton  m_button;
	  public string url = "http://images.example/uploads/sample_image.png";
	  void Awake()
	  {
	      // The click handler is bound to the url field of this component, so each click passes
	      // whatever url holds at that time.
	      EventDelegate  evt = new EventDelegate(this,"LoadImage");
		  evt.parameters[0] = new EventDelegate.Parameter(this,"url");
		  m_button.onClick.Add(evt);
	  }
	    //这里也留下一个问题，就是 如果快速点击下载同一张图片会导致错误
	    //  Unable to create Texture2D since texture has no data
	   // 调用StopCoroutine(string methodName) 可以停止中断，但是 这样做不行，所以自己要有一个事件控制
	   // 不过 使用 WWW每次都会取硬盘进行下载图片，效率不是特别好
	   // 比如UIDownLoadImag则是放到内存中，使用字典键值对储存，可以避免重复下载同一张图片。
	    public void LoadImage(string url)
	    {
	    	if(string.IsNullOrEmpty(url))
	    	{
	    		return;
	    	}
	    	StartCoroutine(WWWLoadImage(url));
	    }
	    
	      IEnumerator WWWLoadImage(string url)
	      {
	            // The cache key is only the last path segment of the URL, so different URLs ending
	            // in the same file name share one cached file.
	            string filename = GetFileName(url);
	            //将图片保存到 指定的文件夹  如果文件不存在 ，下载Image然后存入本地
	            Debug.Log(Application.persistentDataPath + "/" + filename);
	            //我们将图片文件取出来加载到内存
	            if (File.Exists(Application.persistentDataPath + "/" + filename))
	            {
	                 WWW image = new WWW("file://" + Application.persistentDataPath + "/" + filename);
	                 yield return image;
	                 // On a load failure it logs and stops, leaving the current texture unchanged.
	                 if (image.error != null)
	                 {
	                    Debug.LogError(image.error + "----加载图片失败");
	                    yield break;
	                 }
	                    //加到UITexture上喽，恩~，哈哈~
	                 m_texture.mainTexture = image.texture;
	                 yield break;
	            }


	            //文件不存在的情况 从网络下载资源
	            WWW post = new WWW(url);
	            yield return post;
	            if (post.error != null)
	            {
	                Debug.LogError(post.error + "下载图片失败");
	                yield break;
	            }
	            m_texture.mainTexture = post.texture;
	            // The texture is shown before it is saved, and it is re-encoded as PNG whatever
	            // the original format, then stored under the URL's file name.
	            byte[] bytes = post.texture.EncodeToPNG();
	            File.WriteAllBytes(Application.persistentDataPath + "/" + filename, bytes);
	      }



	      /// <summary>
	      /// Returns null for null or empty input, otherwise the segment after the last separator;
	      /// e.g. a/b/c.png gives c.png.
	      /// </summary>
	      public static string GetFileName(string url)
	      {
	             if (string.IsNullOrEmpty(url))
	             {
	                  return null;
	             }
	               //拿到文件名啦~~~~~
	             return Path.GetFileName(url);
	      }



}
