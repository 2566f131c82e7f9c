using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;


/// <summary>
/// XMLs save/load data from and to XML file.
/// </summary>

public class XML {

	/// <summary>
	/// Save the object instance to an XML file
	/// </summary>
	public static bool SaveObject<T>(T obj, string fileName){
		// Check if the filename isn’t empty
		if (string.IsNullOrEmpty(fileName))
		{
			Debug.LogError("[ XML ] SaveObject(): Target file name is empty.");

			return false;
		}
		
		// Create the target directory if it doesn't exist (a plain file name has none)
		string fileDir = Path.GetDirectoryName(fileName);

		if (fileDir != string.Empty && !Directory.Exists(fileDir)){
			Directory.CreateDirectory(fileDir);
		}
		
		// Serialize the object
		try		{
			// false overwrites an existing file instead of appending to it.
			using StreamWriter textWriter = new StreamWriter(fileName, false );

			// XmlSerializer needs T to be public with a parameterless constructor; only public
			// fields and properties are written.
			XmlSerializer serializer = new XmlSerializer(typeof(T));

			serializer.Serialize(textWriter, obj);

			textWriter.Close();

			return true;
		}
		catch (System.Exception ex) {
			Debug.LogError ("[ XML ] SaveObject( " + fileName + " ): " + ex );
			return false;
		}
	}

	/// <summary>
	/// Save the object instance to a text value that can be saved anywhere.
	/// </summary>
	/// <returns>True if the object was serialized.</returns>
	/// <param name="obj">Object.</param>
	public static bool SaveObjectText<T>(T obj, out string textoutput)
	{
		// An out value must be assigned on every path; on failure it stays empty.
		textoutput = string.Empty;

		// Serialize the object
		try	{
			StringBuilder outStringBuilder = new StringBuilder();
			StringWriter textWriter = new StringWriter(outStringBuilder );

			XmlSerializer serializer = new XmlSerializer(typeof(T));

			serializer.Serialize(textWriter, obj);

			textoutput = outStringBuilder.ToString();

			textWriter.Close();

			return true;
		}
		catch (System.Exception ex) {
			Debug.LogError ("[ XML ] SaveObjectText(): " + ex);
			return false;
		}
	}

	/// <summary>
	/// Loads the object from an XML file
	/// </summary>
	/// <returns>True if the object was loaded.</returns>
	/// <param name="fileName">File name.</param>
	public static bool LoadObject<T>(ref T obj, string fileName)
	{
		// Check if the file exists
		if (!File.Exists(fileName)){
			// A missing file returns false without logging and leaves obj unchanged.
			return false;
		}

		// Deserialize the object
		try {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using StreamReader textReader = new StreamReader(fileName);

			// obj is replaced only when deserialization succeeds; on error it keeps its earlier
			// value.
			obj = (T)serializer.Deserialize(textReader);

			textReader.Close();

			return true;
		}
		catch (System.Exception ex) {
			Debug.LogError ("[ XML ] LoadObject(): " + ex);
			return false;
		}
	}

	/// <summary>
	/// Loads the object from a text value.
	/// </summary>
	/// <returns>True if the object was loaded.</returns>
	/// <param name="textinput">Textinput.</param>
	public static bool LoadObjectText<T>(ref T obj, string textinput){
		// Deserialize the object
		try {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			// A null textinput throws here and is reported through the catch.
			StringReader textReader = new StringReader(textinput);
			
			obj = (T)serializer.Deserialize(textReader);
			
			textReader.Close();
			
			return true;
		}
		catch (System.Exception ex) {
			Debug.LogError ("[ XML ] LoadObjectText(): " + ex);
			return false;
		}
	}
}
