/*
 * Runs one WWW request per Download call as a coroutine, against GData.HttpServerURL or, for local
 * requests, AssetBundleJunction.ReadBase, and passes the finished WWW, or an exception built from
 * its error string, to the callbacks set beforehand. Flags report whether a request is in flight
 * and whether the last one finished.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Utils;

/// <summary>
/// ダウンロードユーティリティ
/// </summary>
public class Downloader : MonoBehaviour
{
	private bool isDownloading;			// ダウンロード中? true:ダウンロード中　※複数ケースが原因でfalseになることがある
	private bool isDone;				// ダウンロードの終了? true:ダウンロード終了
	
	protected DownloadCompleteCallbackDelegate downloadCompleteCallbackDelegate;    // ダウンロード完了
	protected DownloadErrorCallbackDelegate    downloadErrorCallbackDelegate;       // ダウンロードエラー
	private WWW download = null;
	
	public void SetDownloadCompleteCallbackDelegate(DownloadCompleteCallbackDelegate callback)
	{
		downloadCompleteCallbackDelegate = callback;
	}
	
	public void SetDownloadErrorCallbackDelegate(DownloadErrorCallbackDelegate callback)
	{
		downloadErrorCallbackDelegate = callback;
	}

	public float GetDownloadProgress()
	{
		if (download != null) {
			return download.progress;
		} else {
			return 1.0f;
		}
	}
	
	public float GetUploadProgress()
	{
		if (download != null) {
			return download.uploadProgress;
		} else {
			return 1.0f;
		}
	}
	
	/// <summary>
	/// isDownloading is cleared only after the callbacks return, so a callback that starts a new
	/// download through DownloadManager is refused.
	/// </summary>
	private IEnumerator DownloadCall(string requestFilename, bool fromLocal)
	{
		isDownloading = true;
		isDone = false;
		
		string rurl = GData.HttpServerURL + requestFilename;
		if (fromLocal) {
			rurl = AssetBundleJunction.ReadBase + requestFilename;
		}
		
		download = new WWW(rurl);
		
		yield return download;
		
		isDone = download.isDone;
		
		if (download.error == null) {
			if (downloadCompleteCallbackDelegate != null){
				downloadCompleteCallbackDelegate(download);
			}
		} else {
			GData.debugMsg = "Download error.";
			if (downloadErrorCallbackDelegate != null){
				downloadErrorCallbackDelegate(new System.Exception(download.error));
			}
		}
		// Clearing the field makes both progress getters return 1.0 again.
		download = null;
		isDownloading = false;
	}
	
	/// <summary>
	/// Performs no busy check itself; DownloadManager.Download refuses requests while IsDownloading
	/// is true.
	/// </summary>
	public void Download(string requestFilename, bool fromLocal)
	{
		StartCoroutine(DownloadCall(requestFilename, fromLocal));
	}
	
	public bool IsDownloading()
	{
		return isDownloading;
	}
	
	public bool IsDone()
	{
		return isDone;
	}
}

public delegate void DownloadCompleteCallbackDelegate(WWW download);
public delegate void DownloadErrorCallbackDelegate(System.Exception e);
