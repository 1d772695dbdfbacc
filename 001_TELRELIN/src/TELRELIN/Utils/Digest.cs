/*
 * MD5 helpers that return the digest as 32 lowercase hex characters, computed from a byte array,
 * an open stream or a file path.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;


namespace TELRELIN.Utils
{
	/// <summary>
	/// MD5(またはその他ダイジェスト)計算用関数群
	/// </summary>
	public class Digest
	{
		/// <summary>
		/// バイト配列でダイジェスト文字列を計算する
		/// </summary>
		/// <returns>ダイジェスト文字列</returns>
		/// <param name="bytes">Bytes.</param>
		public static string Md5(byte[] bytes)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] result = md5.ComputeHash(bytes);
			string str = string.Empty;
			
			for (int i = 0; i < result.Length; i++) {
				// ToString(b, 16) drops leading zeros, so the pad turns 0x0a into 0a and keeps
				// every byte two characters.
				str += System.Convert.ToString(result[i], 16).PadLeft(2, '0');
			}
			
			return str.PadLeft(32, '0');
		}

		/// <summary>
		/// ファイルストリームのダイジェスト文字列を計算する
		/// </summary>
		/// <returns>ダイジェスト文字列</returns>
		/// <param name="file">File.</param>
		public static string Md5(System.IO.FileStream file)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			// Hashes from the stream's current position to its end.
			byte[] result = md5.ComputeHash(file);
			string str = string.Empty;
			
			for (int i = 0; i < result.Length; i++) {
				str += System.Convert.ToString(result[i], 16).PadLeft(2, '0');
			}
			
			return str;
		}
		
		/// <summary>
		/// ファイルへのパスを指定してのダイジェスト文字列を計算する
		/// </summary>
		/// <returns>ダイジェスト文字列</returns>
		/// <param name="path">ファイルへのパス.</param>
		public static string Md5(string path)
		{
			// A missing path returns null rather than throwing; the file is opened and closed
			// around the hash.
			if (File.Exists(path)) {
				using (FileStream fs = new FileStream(path, FileMode.Open)) {
					return Md5(fs);
				}
			}
			
			return null;
		}
	}
}
