/*
 * Downloads up to five archive parts, data0.7z to data4.7z, into StreamingAssets and hands each to
 * an external Unzip7z.exe, one part per loop pass. A part counts as done when its pN.tag file
 * exists, and the coroutine ends once all five tags exist.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PCPackageDownload : MonoBehaviour
{

	static string baseUrl = "http://cdn.example/Win32/v20151218/Zip";
	
	void Start ()
	{
		//开始分包下载，下载完了s删除
		StartCoroutine (DownLoadApkPackage ());
	}

	/// <summary>
	/// Returns the first index with neither an archive nor a tag file, or -1 when every slot has
	/// one; for example, with data0.7z and p1.tag present, it returns 2.
	/// </summary>
	int GetDownloadPackage ()
	{

		for (int i = 0; i < 5; ++i) {
			string packageFile = string.Format ("{0}/data{1}.7z", Application.streamingAssetsPath, i);
			string packageTagFile = string.Format ("{0}/p{1}.tag", Application.streamingAssetsPath, i);
			
			
			if (!File.Exists (packageTagFile) && !File.Exists (packageFile)) {

				//找到一个空位
				return i;
			}
		}
		
		return -1;
	}

	bool DownloadFinish ()
	{
		for (int i = 0; i < 5; ++i) {
			
			string packageTagFile = string.Format ("{0}/p{1}.tag", Application.streamingAssetsPath, i);

			if (!File.Exists (packageTagFile)) {

				return false;
			}

		}

		return true;
	}

	public IEnumerator DownLoadApkPackage ()
	{
		while (true) {
			int package = GetDownloadPackage ();
			if (package >= 0) {
				string packageName = string.Format ("data{0}.7z", package);
				string packageTagName = string.Format ("p{0}.tag", package);
			
				string packageUrl = string.Format ("{0}/{1}", baseUrl, packageName);
			
				string packageFile = Path.Combine (Application.streamingAssetsPath, packageName);
			
			
				string packageTagFile = Path.Combine (Application.streamingAssetsPath, packageTagName);


				if (File.Exists (packageFile)) {
					File.Delete (packageFile);
				}

			
				WWW www = new WWW (packageUrl);
				yield return www;
				if (!string.IsNullOrEmpty (www.error)) {
					Debug.LogError ("下载分包失败 err:" + www.error);
					// On a download error the same index is picked again on the next pass and
					// retried at once.
					continue;
				}

			
				FileStream fs = File.Open (packageFile, FileMode.Create);
				fs.Write (www.bytes, 0, www.bytes.Length);
				fs.Close ();
			
				ExtractPackageEx (packageFile, packageTagFile);
			}

			if (DownloadFinish ()) {
				//下载完成了
				yield break;
			}

			// Waits one frame per pass so the loop does not block while no free slot exists.
			yield return null;

		}
		
	}

	void ExtractPackageEx (string file, string tagFile)
	{
		Process p = new Process ();
		p.StartInfo.FileName = Path.Combine (Application.streamingAssetsPath, "Unzip7z.exe");
		// Each path is quoted so that paths containing spaces reach the extractor as single
		// arguments.
		p.StartInfo.Arguments = "\"" + file + "\" \"" + Application.streamingAssetsPath + "\" \"" + tagFile + "\"";
		p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
		p.Start ();
		// Start does not wait for the extractor; completion is seen only later, through the tag
		// file.
		p.Dispose ();
	}
}
