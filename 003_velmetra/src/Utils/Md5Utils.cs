using System;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using velmetra.Constant;
using velmetra.vo;

namespace velmetra.Utils
{
	//md5工具类
	public class Md5Utils
	{
		/// <summary>
		/// The statistics flag: the lowercase hex MD5 of the UTF-8 bytes of the log's JSON data
		/// (JsonMapper.ToJson of the same object, the text sent as "data") followed by
		/// ConfigConst.KeyString.
		/// </summary>
		public static string GetMd5Digest(AnalysisPublicDataVo publicDataVo)
		{
			return GetMd5Digest(JsonMapper.ToJson(publicDataVo) + ConfigConst.KeyString);
		}

		/// <summary>
		/// The lowercase hex MD5 of the UTF-8 bytes of the text.
		/// </summary>
		public static string GetMd5Digest(string text)
		{
			byte[] hash;
			using (MD5 md5 = MD5.Create())
			{
				hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			}
			StringBuilder builder = new StringBuilder(hash.Length * 2);
			for (int i = 0; i < hash.Length; i++)
			{
				builder.Append(hash[i].ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
