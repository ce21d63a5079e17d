/*
 * Reads and writes the single CSData save file with BinaryFormatter at a platform-dependent
 * documents path. LoadData limits deserialization to CSData through a custom binder. It creates an
 * empty file if none exists, and returns null when the file is new, empty or unreadable. SaveData
 * serializes to memory before writing, and DeleteData removes the file.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
public class SaveLoad
{
	private static string filename = "CSData.dat";
	private static bool useXML = false;

	/// <summary>
	/// 只允许反序列化存档类型
	/// </summary>
	private sealed class CSDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// CSData is matched by full type name, whatever the assembly. Any other type in the
			// stream throws, so the load fails and LoadData returns null.
			if (typeName == typeof(CSData).FullName)
			{
				return typeof(CSData);
			}
			throw new SerializationException("Unexpected type: " + typeName);
		}
	}

	public static string GetDocumentPath()
	{
		string path = string.Empty;
		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android, any ".apk" in persistentDataPath is replaced by "/Documents/" and a
			// slash is appended.
			return Application.persistentDataPath.Replace(".apk", "/Documents/") + "/";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Drops the last five characters, then the last path segment, and appends /Documents/.
			// For example, /a/b/Library/Data gives /a/b/Library and then /a/b/Documents/.
			path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
			return path.Substring(0, path.LastIndexOf('/')) + "/Documents/";
		}
		else if (Application.isEditor)
		{
				path = AssetDefine.AssetDataLoadPrefix;
		}
		// On other platforms outside the editor the path stays empty, so the file name resolves
		// against the working directory.
		return path;
	}

    public static object LoadData(Type iFileType)
    {
		string path=GetDocumentPath()+filename;
		Stream streamReader = Stream.Null;
		// A missing file is created empty and read through Stream.Null. Deserialize then throws on
		// the empty stream and the method returns null, so callers must handle a null result.
		if (!File.Exists (path)) {
			File.Create (path).Close();
		} else {
			streamReader = File.Open(path, FileMode.Open, FileAccess.Read);
		}
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new CSDataBinder();
		object aFileData = null;
		try
		{
			aFileData = formatter.Deserialize(streamReader);
			Debug.Log("GH: Successed to serialize.");
		}
		catch (Exception ex)
		{
			Debug.Log("GH:Failed to deserialize. Reason: " + ex.Message);
		}
		finally
		{
			// The stream is closed on both success and failure.
			streamReader.Close();
		}
		return aFileData;
    }

    public static void SaveData(System.Object obj, Type iFileType)
    {
        string path = GetDocumentPath()+filename;
		// The data is serialized in memory first and the file is rewritten only when that worked,
		// so a failed Serialize leaves the previous save in place. The failure is logged as an
		// error; IO errors reach the caller.
		MemoryStream streamWriter = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();

        try
        {
			formatter.Serialize(streamWriter, obj);
			File.WriteAllBytes(path, streamWriter.ToArray());
        }
        catch (SerializationException ex)
        {
			Debug.LogError("GH:Failed to serialize. Reason: " + ex.Message);
        }
        finally
        {
			streamWriter.Close();
        }
    }

    public static void DeleteData()
    {
		string fileLocation = GetDocumentPath()+filename;
        if (File.Exists(fileLocation))
        {
            File.Delete(fileLocation);
            Debug.Log("删除数据。。。。。。" + fileLocation);
        }
    }
}
