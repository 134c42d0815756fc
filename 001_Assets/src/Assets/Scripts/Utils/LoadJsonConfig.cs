/*
 * Loads config.bytes from StreamingAssets in a coroutine, undoes a byte encoding in place and
 * passes the UTF-8 text to a callback. Load hosts the coroutine on a new GameObject carrying
 * ConMgr. On a load error that object is destroyed here; otherwise the callback receives it and
 * must destroy it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

namespace Assets.Scripts.Utils
{
    /**
     * 加载本地加密的配置文件
     */
    public class LoadJsonConfig
    {
        public delegate void CallBackFunc(String result, GameObject go);

        private static void Decrypt(byte[] buffer)
        {
            // Each byte is rotated left one bit and moved one slot later, and the last byte wraps
            // to the front; for example {0x81, 0x02} becomes {0x04, 0x03}. The buffer needs at
            // least one byte.
            byte start = (byte)((buffer[buffer.Length - 1] << 1) | (buffer[buffer.Length - 1] >> 7));

            // The loop runs from the end downward so every source byte is read before it is
            // overwritten.
            for (int index = buffer.Length - 1; index > 0; --index)
            {
                buffer[index] = (byte)((buffer[index - 1] << 1) | (buffer[index - 1] >> 7));
            }
            buffer[0] = start;
        }

        //加载assetbudle文件
        private static IEnumerator LoadAssetBudle(CallBackFunc callBack, GameObject go)
        {
            WWW www = new WWW("file://" + Application.streamingAssetsPath + "/config.bytes");
            yield return www;
            if (www.isDone && www.error == null)
            {
                byte[] resultBytes = www.bytes;
                yield return resultBytes;
                Decrypt(resultBytes);
				string result = Encoding.UTF8.GetString(resultBytes);
                callBack(result, go);
            }
            else if (www.error != null)
            {
                Debug.LogError("Load config err:" + www.error);
                GameObject.Destroy(go);
            }
            www.Dispose();
        }

        //加载
        public static void Load(CallBackFunc onLoad)
        {
            GameObject go = new GameObject();
            go.AddComponent<ConMgr>();
            ConMgr config = go.GetComponent<ConMgr>();
            config.StartCoroutine(LoadAssetBudle(onLoad, go));
        }
    }
}
