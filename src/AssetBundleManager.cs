/*
 * Downloads scene asset bundles from a remote base address into the persistent data folder as
 * name.unity3d files, then loads them back from disk one at a time. DownloadScenes must finish
 * before LoadAssetBundle can find the file, and it reports through its callback, with a null error
 * on success. LoadAssetBundle reports by sending Loaded with true or false, and the static loaded
 * name is shared by all instances.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;

public class AssetBundleManager : MonoBehaviour
{
	public delegate void delegateDownLoaded(string error);

	private WWW download;
	private bool isDownloading;
	private AssetBundle bundle;
	
	private delegateDownLoaded function;

	private string url = "http://bundles.example/scenes/";
	private static string LoadedAssetBundleName = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Returns progress from 0 to 1 only while DownloadScenes is waiting, and -1 otherwise.
	/// </summary>
	public float GetDownloadRatio()
	{
		if (isDownloading)
			return download.progress;
		return -1.0f;
	}
	
	public void Delete(string name)
	{
		string path = GetDataPath() + "/" + name + ".unity3d";
		File.Delete(path);
	}

	/// <summary>
	/// Unlike Delete, no extension is appended here, so callers pass the full file name.
	/// </summary>
	public bool ExistFile(string name)
	{
		string path = GetDataPath() + "/" + name;
		return (File.Exists(path));
	}
	
	public IEnumerator LoadAssetBundle(string sceneName)
	{
		print ("LoadAssetBundle : sceneName = " + sceneName);
		print ("LoadAssetBundle : LoadedAssetBundleName = " + LoadedAssetBundleName);
		// Asking again for the bundle already loaded skips the read and sends Loaded with false.
		if(LoadedAssetBundleName.CompareTo(sceneName) != 0)
		{
			string filename = sceneName + ".unity3d";
			string url = "file://" + GetDataPath() + "/" + filename;
			// This local hides the download field, so GetDownloadRatio does not track this load.
			WWW download = new WWW(url);
			yield return download;
			
			if (download.error != null)
			{
				Debug.LogError(download.error);
				SendMessage("Loaded", false);
			}
			else
			{
				print ("LoadAssetBundle : url " + url);
				// Unload(false) releases the previous bundle but keeps the assets already loaded
				// from it.
				if (bundle != null)
					bundle.Unload(false);
				bundle = download.assetBundle;
				
				SendMessage("Loaded", true);
				
				Debug.Log("LoadAssetBundle bundle: " + bundle);
				LoadedAssetBundleName = sceneName;
				
				print ("LoadAssetBundle : sceneName " + sceneName);
			}
		}
		else
			SendMessage("Loaded", false);
	}
	
	public IEnumerator DownloadScenes(string sceneName, delegateDownLoaded function)
	{
		// A call made while a download is running only prints, and it never invokes the callback.
		if (isDownloading)
			print("DownloadScenes : isDownloading...");
		else
		{
			string filename = sceneName + ".unity3d";
			download = new WWW(url + filename);
			
			print ("DownloadScenes(" + url + filename + ")");
			
			isDownloading = true;
			yield return download;
			isDownloading = false;
			
			if(download.error == null)
				SaveAssetBundle(download.bytes, filename);
			
			function (download.error);
		}
	}

	public string GetDataPath()
	{
		return Application.persistentDataPath;
	}

	private void SaveAssetBundle(byte[] byteData, string filename)
	{
		string path = GetDataPath() + "/" + filename;
		FileStream fs = new FileStream(path, FileMode.Create);
		fs.Seek(0, SeekOrigin.Begin);
		fs.Write(byteData, 0, byteData.Length);
		fs.Close();
	}
}
