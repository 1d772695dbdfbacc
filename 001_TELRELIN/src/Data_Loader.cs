/*
 * Mounts a single asset bundle through Unity's WWW cache and loads typed assets from it by name.
 * AsyncMount starts a coroutine that builds the URL from AssetBundleJunction.ReadBase, waits for
 * the download, stores the bundle and then calls either the mount-complete or the error callback,
 * so those callbacks must be set beforehand to be seen. The flags isDone and isMounted record the
 * outcome, and Unmount clears them together with the bundle.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using TELRELIN.Utils;

// コールバック定義
public delegate void ErrorCallbackDelegate(System.Exception e);
public delegate void MountCompleteCallbackDelegate(string assetBundleName);

// アセットバンドルをステージに読み込み
public class DataLoader : MonoBehaviour
{
	private bool isDone;	// 読み込み完了? true:読み込みが終了している　※ロードのエラーは未対応
	private bool isMounted;	// アセットバンドルをマウント済み? true:マウント済み

	// コールバック
	protected MountCompleteCallbackDelegate   mountCompleteCallbackDelegate;    // 読み込み完了
	protected ErrorCallbackDelegate           errorCallbackDelegate;            // エラー

	protected DownloadCompleteCallbackDelegate downloadCompleteCallbackDelegate;    // ダウンロード完了
	protected DownloadErrorCallbackDelegate    downloadErrorCallbackDelegate;       // ダウンロードエラー


	/// <summary>
	/// Non-null only while a mount coroutine is waiting, which is why the progress getters report
	/// 1.0 otherwise.
	/// </summary>
	private WWW download = null;
	
	public AssetBundle assetBundle = null;
	
	public void SetMountCompleteCallbackDelegate(MountCompleteCallbackDelegate callback)
	{
		mountCompleteCallbackDelegate = callback;
	}

	public void SetErrorCallbackDelegate(ErrorCallbackDelegate callback)
	{
		errorCallbackDelegate = callback;
	}

	public void SetDownloadCompleteCallbackDelegate(DownloadCompleteCallbackDelegate callback)
	{
		downloadCompleteCallbackDelegate = callback;
	}

	public void SetDownloadErrorCallbackDelegate(DownloadErrorCallbackDelegate callback)
	{
		downloadErrorCallbackDelegate = callback;
	}
	
	public float GetUploadProgress()
	{
		if (download == null) {
			return 1.0f;
		}
		return download.uploadProgress;
	}
	
	public float GetProgress()
	{
		if (download == null) {
			return 1.0f;
		}
		return download.progress;
	}
	
	/// <summary>
	/// False while nothing is mounted, so every Load method returns null instead of touching a null
	/// bundle.
	/// </summary>
	public bool Contains(string dataName)
	{
		if (assetBundle != null) {
			return assetBundle.Contains(dataName);
		}
		return false;
	}
	
	private byte[] Decode(byte[] bytes)
	{
		return bytes;
	}
	
	
	private IEnumerator AsyncMountCall(string assetBundleName, int ABVersion)
	{
		isDone = false;
		
		string localUrl = AssetBundleJunction.ReadBase;
		localUrl += assetBundleName;
		
		GData.debugMsg = localUrl;
		// ABVersion selects the cache entry: a cached bundle with the same version is reused,
		// another version is fetched again.
		download = WWW.LoadFromCacheOrDownload(localUrl, ABVersion);
		
		yield return download;
		
		// Set even when the download failed, so IsDone alone does not mean success; IsReady also
		// needs isMounted.
		isDone = download.isDone;
		
		if (download.error == null) {
			assetBundle = download.assetBundle;
			// A download with no error but no bundle is reported through the error callback and
			// leaves isMounted false.
			if (assetBundle != null) {
				// 読み込み完了
				isMounted = true;
				if (mountCompleteCallbackDelegate != null){
					mountCompleteCallbackDelegate(assetBundleName); //コールバックメソッド呼び出し
				}
			} else {
				if (errorCallbackDelegate != null){
					errorCallbackDelegate(new System.Exception("AssetBundleCreateRequest Error!"));
				}
			}
		} else {
			if (errorCallbackDelegate != null){
				errorCallbackDelegate(new System.Exception(download.error));
			}
		}
		download = null;
		yield break;
		
	}
	
	
	/// <summary>
	/// Returns at once; the outcome arrives through the callbacks and the IsDone and IsMounted
	/// flags.
	/// </summary>
	public void AsyncMount(string assetBundleName, int ABversion)
	{
		StartCoroutine(AsyncMountCall(assetBundleName, ABversion));
	}
	
	/// <summary>
	/// Unload(true) also destroys assets already loaded from the bundle, so they must not be used
	/// afterwards.
	/// </summary>
	public void Unmount()
	{
		isDone = false;
		isMounted = false;
		
		if (assetBundle != null) {
			assetBundle.Unload(true);
			assetBundle = null;
		}
		download = null;
	}
	
	public GameObject Load(string dataName)
	{
		if (Contains(dataName)) {
			return assetBundle.Load(dataName, typeof(GameObject)) as GameObject;
		}
		return null;
	}
	
	public TextAsset LoadAsTextAsset(string dataName)
	{
		if (Contains(dataName)) {
			return assetBundle.Load(dataName, typeof(TextAsset)) as TextAsset;
		}
		return null;
	}
	
	public AnimationClip LoadAsAnimationClip(string dataName)
	{
		AnimationClip clip = null;
		if (Contains(dataName)) {
			clip = assetBundle.Load(dataName, typeof(AnimationClip)) as AnimationClip;
		}
		return clip;
	}
	
	public AudioClip LoadAsAudioClip(string dataName)
	{
		AudioClip clip = null;
		if (Contains(dataName)) {
			clip = assetBundle.Load(dataName, typeof(AudioClip)) as AudioClip;
		}
		return clip;
	}
	
	public Material LoadAsMaterial(string dataName)
	{
		Material material= null;
		if (Contains(dataName)) {
			material = assetBundle.Load(dataName, typeof(Material)) as Material;
		}
		return material;
	}
	
	public bool IsDone()
	{
		return isDone;
	}
	
	public bool IsMounted()
	{
		return isMounted;
	}
	
	public bool IsReady()
	{
		return isDone && isMounted;
	}
}
