/*
 * Keeps all save data in one static string-to-object dictionary, loaded lazily from PlayerPrefs on
 * first access and written back only by Save. The stored form is the dictionary binary-serialized,
 * Rijndael-encrypted with a key and IV derived from fixed constants, then Base64 encoded. Editor
 * runs read and write a different PlayerPrefs key from builds. Typed Read methods return the
 * caller's default when a key is missing or holds another type, and Write methods change only
 * memory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[ExecuteInEditMode]
public class IOSingleton : MonoBehaviour {
	private const string SALT = "Io&Nao 1.0";
	private const string PASSWORD = "Io&Nao 1.0";
	private const string DEBUG_KEY = "IAN0Debug";	// PlayerPrefs key for debuging
	private const string SAVE_KEY = "IAN1Data";		// PlayerPrefs key for saving

	/// <summary>
	/// Null until the first call to any public method. Every entry point runs Initialize first, so
	/// it is non-null from then on.
	/// </summary>
	public static Dictionary<string, object> data = null;	// save data

	public static void Initialize() {
		if(data == null) {
			// An empty string means nothing has been saved under this key yet.
			string Base64 = PlayerPrefs.GetString(Application.isEditor?DEBUG_KEY:SAVE_KEY, string.Empty);
			if(Base64 == string.Empty) {
				// 未セーブ
				data = new Dictionary<string, object>();
			}
			else {
				Load();
			}
		}
	}

	public static void Clear(string key) {
		Initialize();
		if(data.ContainsKey(key)) {
			data.Remove(key);
		}
	}

	public static void ClearAll(string key) {
		Initialize();
		// The argument is a prefix, and every key starting with it is removed. Keys are copied
		// first because removing entries while enumerating the dictionary's Keys would throw.
		string[] keys = new string[data.Keys.Count];
		data.Keys.CopyTo(keys, 0);
		for(int i = 0; i < keys.Length; i++) {
			if(keys[i].StartsWith(key)) {
				data.Remove(keys[i]);
			}
		}
	}

	public static bool ReadBool(string key, bool def = false) {
		Initialize();
		// Matching is by exact boxed type, so a value stored with WriteInt and read through
		// ReadFloat returns def rather than being converted.
		if(data.ContainsKey(key) && data[key] is bool) {
			return (bool)data[key];
		}
		return def;
	}
	public static int ReadInt(string key, int def = 0) {
		Initialize();
		if(data.ContainsKey(key) && data[key] is int) {
			return (int)data[key];
		}
		return def;
	}
	public static float ReadFloat(string key, float def = 0) {
		Initialize();
		if(data.ContainsKey(key) && data[key] is float) {
			return (float)data[key];
		}
		return def;
	}
	public static string ReadString(string key, string def = "") {
		Initialize();
		if(data.ContainsKey(key) && data[key] is string) {
			return (string)data[key];
		}
		return def;
	}
	public static void WriteBool(string key, bool val) {
		Initialize();
		data[key] = val;
	}
	public static void WriteInt(string key, int val) {
		Initialize();
		data[key] = val;
	}
	public static void WriteFloat(string key, float val) {
		Initialize();
		data[key] = val;
	}
	public static void WriteString(string key, string val) {
		Initialize();
		data[key] = val;
	}
	/// <summary>
	/// Bad Base64, a failed decrypt or a payload that is not this dictionary type all end in the
	/// catch. Loading then starts from an empty dictionary, and the next Save writes it over the
	/// stored data.
	/// </summary>
	private static void Load() {
		try {
			RijndaelManaged rijndael = new RijndaelManaged();
			byte[] saltBytes = System.Text.Encoding.UTF8.GetBytes(SALT);
			// Key and IV come from consecutive bytes of the same derivation stream. With the
			// default 256-bit key and 128-bit block, the first 32 bytes form the key and the next
			// 16 form the IV. Save repeats these exact steps, and a change on either side makes
			// existing saves unreadable.
			Rfc2898DeriveBytes pass = new Rfc2898DeriveBytes(PASSWORD, saltBytes);
			pass.IterationCount = 1000;
			rijndael.Key = pass.GetBytes(rijndael.KeySize / 8);
			rijndael.IV  = pass.GetBytes(rijndael.BlockSize / 8);
		
			using(ICryptoTransform decryptor2 = rijndael.CreateDecryptor()) {
				byte[] toDecodeByte = Convert.FromBase64String(PlayerPrefs.GetString(Application.isEditor?DEBUG_KEY:SAVE_KEY));
				
				byte[] resultByte2 = decryptor2.TransformFinalBlock(toDecodeByte, 0, toDecodeByte.Length);
				byte[] resultByte = Reorder(resultByte2);

				using(MemoryStream ms = new MemoryStream(resultByte)) {
					BinaryFormatter bf = new BinaryFormatter();
					data = (Dictionary<string, object>)bf.Deserialize(ms);
				}
			}
		}
		catch(Exception) {
			data = new Dictionary<string, object>();
		}
	}
	
	public static void Save() {
		Initialize();
		try {
			RijndaelManaged rijndael = new RijndaelManaged();
			byte[] saltBytes = System.Text.Encoding.UTF8.GetBytes(SALT);
			Rfc2898DeriveBytes pass = new Rfc2898DeriveBytes(PASSWORD, saltBytes);
			pass.IterationCount = 1000;
			rijndael.Key = pass.GetBytes(rijndael.KeySize / 8);
			rijndael.IV  = pass.GetBytes(rijndael.BlockSize / 8);
			
			using(ICryptoTransform encryptor = rijndael.CreateEncryptor()) {
				using(MemoryStream ms = new MemoryStream()) {
					BinaryFormatter bf = new BinaryFormatter();
					bf.Serialize(ms, data);
					
					byte[] resultByte = ms.GetBuffer();
					byte[] toEncryptByte = Disorder(resultByte);
					byte[] resultByte2 = encryptor.TransformFinalBlock(toEncryptByte, 0, toEncryptByte.Length);

					// Editor runs also log the encoded payload to the console.
					if (Application.isEditor) Debug.Log(Convert.ToBase64String(resultByte2));
					PlayerPrefs.SetString(Application.isEditor?DEBUG_KEY:SAVE_KEY, Convert.ToBase64String(resultByte2));
				}
			}
		}
		catch(Exception) {
		}
	}
	
	private static byte[] Disorder(byte[] b) {
		return b;
	}
	
	private static byte[] Reorder(byte[] b) {
		return b;
	}
}
