/*
 * Stores save objects in PlayerPrefs as Base64 text of BinaryFormatter output, one key per store,
 * and reads them back. The generic Save and Load do the encoding, and the save* and load* instance
 * methods fix the key for each store; the save* ones then flush PlayerPrefs to disk. Load resolves
 * every type named in the stream through SaveDataBinder, so data naming a type outside its list
 * throws instead of being rebuilt.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Xml.Serialization;

public class FileController : MonoBehaviour {

	/// <summary>
	/// Resolves each type named in the stream by its assembly-qualified name, and throws
	/// SerializationException when the type can't be found or IsAllowed refuses it.
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type))
			{
				throw new SerializationException("Unexpected type in save data: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Arrays are judged by their element type, recursively. This assembly's types pass unless
		/// they are delegates. From the core library, only primitives, enums, string, decimal,
		/// DateTime, TimeSpan and the two collection namespaces pass, and any other assembly fails.
		/// </summary>
		private static bool IsAllowed(Type type)
		{
			if (type.IsArray)
			{
				return IsAllowed(type.GetElementType());
			}
			if (type.Assembly == typeof(FileController).Assembly)
			{
				return !typeof(Delegate).IsAssignableFrom(type);
			}
			if (type.Assembly != typeof(object).Assembly)
			{
				return false;
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
				|| type == typeof(DateTime) || type == typeof(TimeSpan)
				|| type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic";
		}
	}

	public static bool Save<T>(string prefKey, T serializableObject)
	{
		using(var memoryStream = new MemoryStream())
		{
			var binaryFormatter = new BinaryFormatter();
			binaryFormatter.Serialize(memoryStream, serializableObject);
			
			// バイト配列に変換して、さらにBase64Formatterのテキストにして、PlayerPrefsに渡す
			string text = System.Convert.ToBase64String(memoryStream.ToArray());
			
			// Only a PlayerPrefsException becomes false; errors from Serialize above propagate to
			// the caller.
			try 
			{
				PlayerPrefs.SetString(prefKey, text);
			}
			catch (PlayerPrefsException)
			{
				return false;
			}
			
			return true;
		}
	}
	
	public static T Load<T>(string prefKey)
	{
		// A missing key yields default(T), which is null for the save classes, and the load*
		// wrappers pass that on.
		if (! PlayerPrefs.HasKey(prefKey))
		{
			return default(T);
		}
		
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new SaveDataBinder();
		
		string text = PlayerPrefs.GetString(prefKey);
		
		// Base64のテキストを、バイナリ配列に戻して、そこからデータを復元
		MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(text));
		// Invalid Base64 text throws FormatException while the stream is built, and a refused type
		// throws SerializationException here; neither is caught.
		return (T)bf.Deserialize(ms);
		
	}

	public void save(SaveData data)
	{
		Save<SaveData>("PocketGirl", data);
		// Save's result is ignored, and PlayerPrefs.Save writes all pending keys to disk at once.
		PlayerPrefs.Save();
	}

	public void saveMemory(SaveMemoryData data)
	{
		Save<SaveMemoryData>("PocketGirlMemory", data);
		PlayerPrefs.Save();
	}

	public void saveAdvParty(SaveAdvPartyData data)
	{
		Save<SaveAdvPartyData>("PocketGirlAdvParty", data);
		PlayerPrefs.Save();
	}
	
	public void saveSystem(SaveSystemData data)
	{
		Save<SaveSystemData>("PocketGirlSystem", data);
		PlayerPrefs.Save();
	}

	public void saveCrystal(SaveCrystalData data)
	{
		Save<SaveCrystalData>("PocketGirlCrystal", data);
		PlayerPrefs.Save();
	}

	public SaveData load()
	{
		SaveData data = Load<SaveData>("PocketGirl");
		if(data != null){
			return data;
		}else{
			return null;
		}
	}

	public SaveMemoryData loadMemory()
	{
		SaveMemoryData data = Load<SaveMemoryData>("PocketGirlMemory");
		if(data != null){
			return data;
		}else{
			return null;
		}
	}
	
	public SaveAdvPartyData loadAdvParty()
	{
		SaveAdvPartyData data = Load<SaveAdvPartyData>("PocketGirlAdvParty");
		if(data != null){
			return data;
		}else{
			return null;
		}
	}
	
	public SaveSystemData loadSystem()
	{
		SaveSystemData data = Load<SaveSystemData>("PocketGirlSystem");
		if(data != null){
			return data;
		}else{
			return null;
		}
	}

	public SaveCrystalData loadCrystal()
	{
		SaveCrystalData data = Load<SaveCrystalData>("PocketGirlCrystal");
		if(data != null){
			return data;
		}else{
			return null;
		}
	}
}
