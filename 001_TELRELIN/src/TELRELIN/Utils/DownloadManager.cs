/*
 * Static front for a single Downloader component that Setup attaches to a game object. Only one
 * request runs at a time: Download refuses new requests while one is in flight, and the progress
 * getters report 1.0 when no downloader exists.
 */
using UnityEngine;

namespace TELRELIN.Utils
{
	/// <summary>
	/// ダウンロードマネージャ
	/// </summary>
	public static class DownloadManager 
	{
		private static GameObject gameObject = null;	// メインオブジェクト
		private static Downloader downloader = null;	// ダウンロードユーティリティ

		/// <summary>
		/// ダウンロード進度状況の確認
		/// </summary>
		/// <returns>ダウンロード進度状況</returns>
		public static float GetDownloadProgress()
		{
			if (downloader != null) {
				return downloader.GetDownloadProgress();
			}
			return 1.0f;
		}

		/// <summary>
		/// アップロード進度状況の確認
		/// </summary>
		/// <returns>アップロード進度状況</returns>
		public static float GetUploadProgress()
		{
			if (downloader != null) {
				return downloader.GetUploadProgress();
			}
			return 1.0f;
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		/// <param name="obj">メインオブジェクト</param>
		public static void Setup(GameObject obj)
		{
			// Only the first call takes effect; later objects are ignored.
			if (gameObject == null) {
				gameObject = obj;
				downloader = gameObject.AddComponent<Downloader>();
			}
		}

		/// <summary>
		/// 初期化状況の確認
		/// </summary>
		/// <returns><c>true</c>初期化済み</returns>
		/// <c>false</c>初期化未済み
		public static bool IsReady()
		{
			if (downloader == null) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// ダウンロードリクエスト
		/// </summary>
		/// <param name="requestFileName">ダウンロードしたいファイルのURLまたはパス</param>
		/// <param name="onDownloadComplete">ダウンロード終了時のコールバック</param>
		/// <param name="onError">エラー時のコールバック</param>
		public static bool Download(string requestFileName, bool fromLocal, DownloadCompleteCallbackDelegate onDownloadComplete, DownloadErrorCallbackDelegate onError)
		{
			// Setup must have run first, since downloader is null until then.
			if (downloader.IsDownloading()) {
				// ダウンロード中の場合はリクエストを破棄
				return false;
			} else {
				// The callbacks are replaced before the coroutine starts and stay set for later
				// requests.
				downloader.SetDownloadCompleteCallbackDelegate(onDownloadComplete);
				downloader.SetDownloadErrorCallbackDelegate(onError);
				downloader.Download(requestFileName, fromLocal);
				return true;
			}
		}
	}
}
