using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Extensions to the PlayerPrefs class
/// </summary>
public static class PlayerPrefsX
{
	/// <summary>
	/// Sets the vector3 value of the preference identified by key
	/// as an array of its X, Y and Z values.
	/// </summary>
	/// <param name="key"> The key for the vector3 value</param>
	/// <param name="vector"> The value for this vector3</param>
	public static bool SetVector3(string key, Vector3 vector)
	{
		// Stored as a three-element float array, so GetFloatArray(key) on the same key reads back
		// [x, y, z].
		return PlayerPrefsX.SetFloatArray(key, new[]{vector.x, vector.y, vector.z});
	}
	
	/// <summary>
	/// Gets the vector3 value of the preference.
	/// </summary>
	/// <returns>
	/// The vector3 value or Vector3.zero in case that fewer than three values are stored.
	/// </returns>
	/// <param name="key">The key for the vector3 value</param>
	public static Vector3 GetVector3(string key)
	{
		float[] v = PlayerPrefsX.GetFloatArray(key);
		// A missing key gives an empty array, so an unset vector reads as Vector3.zero. Values
		// beyond the third are ignored.
		if (v.Length < 3)
		{
			return Vector3.zero;
		}
		return new Vector3(v[0], v[1], v[2]);
	}
	
	
	/// <summary>
	/// Sets the preference identified by key to an array of bool values.
	/// </summary>
	/// <param name='key'>
	/// The key for the bool array value
	/// </param>
	/// <param name='boolArray'> array of bool values
	/// </param>
	/// <returns>
	/// Returns true if everything works fine and false if a exception occurs
	/// or the passed boolArray is empty.
	/// </returns>
	public static bool SetBoolArray(string key, params bool[] boolArray)
	{
		// An empty array stores nothing and leaves any earlier value under key as it was. A null
		// array throws here, outside the try, instead of returning false.
		if (boolArray.Length == 0) {
			return false;
		}
		
		// using StringBuilder for efficiency.
	
		StringBuilder boolBuilder = new StringBuilder();
		// Elements are joined with '|' and have no trailing separator, so {true, false, true} is
		// written as "True|False|True".
		for (int i = 0; i < boolArray.Length - 1; i++)
		{
			 boolBuilder.Append(boolArray[i]).Append("|");
		}
		boolBuilder.Append(boolArray[boolArray.Length - 1]);
		
		// Save the converted value
		try
		{
			// Only the save is inside the try. Exceptions raised while building the string are not
			// turned into false.
			PreviewLabs.PlayerPrefs.SetString(key, boolBuilder.ToString());
		}
		catch (System.Exception)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Gets the bool array of the preference key. If nothing is available a empty bool array is
	/// returned.
	/// </summary>
	/// <param name='key'>
	/// the keyy of the bool array preference
	/// </param>
	/// <returns>
	/// Array of the bools or a empty array
	/// </returns>
	public static bool[] GetBoolArray(string key)
	{
		if(PreviewLabs.PlayerPrefs.HasKey(key))
		{
			// The parse is not guarded. A stored value that is not a '|'-separated list of bools
			// throws a FormatException instead of returning an empty array.
			return ConvertStringToBoolArray(PreviewLabs.PlayerPrefs.GetString(key));
		}
			
		
		// in the case that nothing is found a empty bool array is returned.
		return new bool[0];
	}
	
	/// <summary>
	/// Gets the bool array of the preference key. If there is no such key the default value
	/// is used to construct a bool array of a given size.
	/// </summary>
	/// <returns>
	/// The saved value or the default value.
	/// </returns>
	/// <param name='key'>
	/// the keyy of the bool array preference
	/// </param>
	/// <param name='defaultValue'>
	/// The default value.
	/// </param>
	/// <param name='defaultSize'>
	/// Default size, the size of the array
	/// </param>
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
			// If the key exists, the stored array is returned whatever its length; defaultSize
			// only applies when the key is missing. A negative defaultSize throws on allocation.
			if (PreviewLabs.PlayerPrefs.HasKey(key))
			{
				return GetBoolArray(key);
			}
			bool[] boolArray = new bool[defaultSize];
			for (int i = 0; i < defaultSize; i++)
			{
				boolArray[i] = defaultValue;
			}
			return boolArray;
	}
	
	/// <summary>
	/// Sets the preference identified by key to an array of int values.
	/// </summary>
	/// <param name='key'>
	/// The key for the int array value
	/// </param>
	/// <param name='intArray'> array of int values
	/// </param>
	/// <returns>
	/// Returns true if everything works fine and false if a exception occurs
	/// or the passed intArray is empty.
	/// </returns>
	public static bool SetIntArray(string key, params int[] intArray)
	{
		if (intArray.Length == 0)
		{
			return false;
		}
		
		// using StringBuilder for efficiency.
	
		StringBuilder intBuilder = new StringBuilder();
		for (int i = 0; i < intArray.Length - 1; i++)
		{
			 // For example, {1, -2, 3} is written as "1|-2|3".
			 intBuilder.Append(intArray[i]).Append("|");
		}
		intBuilder.Append(intArray[intArray.Length - 1]);
		
		// Save the converted value
		try
		{
			PreviewLabs.PlayerPrefs.SetString(key, intBuilder.ToString());
		}
		catch (System.Exception)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Gets the int array of the preference key. If nothing is available a empty int array is
	/// returned.
	/// </summary>
	/// <param name='key'>
	/// the keyy of the int array preference
	/// </param>
	/// <returns>
	/// Array of the ints or a empty array
	/// </returns>
	public static int[] GetIntArray(string key)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
		{
			// int.Parse throws on an empty element or on a value outside the int range.
			return ConvertStringToIntArray(PreviewLabs.PlayerPrefs.GetString(key));
		}
			
			
		
		// in the case that nothing is found a empty int array is returned.
		return new int[0];
	}
	
	/// <summary>
	/// Gets the int array of the preference indentified by key. If there is no
	/// such preference a array with a default value is returned.
	/// </summary>
	/// <returns>
	/// The int array.
	/// </returns>
	/// <param name='key'>
	/// Key, the key of the int array
	/// </param>
	/// <param name='defaultValue'>
	/// Default value, the default int
	/// </param>
	/// <param name='defaultSize'>
	/// Default size, the size of the array
	/// </param>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
		{
			return GetIntArray(key);
		}
			
			int[] intArray = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++)
			{
				intArray[i] = defaultValue;
			}
			return intArray;
	}
	
	/// <summary>
	/// Sets the preference identified by key to an array of float values.
	/// </summary>
	/// <param name='key'>
	/// The key for the float array value
	/// </param>
	/// <param name='floatArray'> array of float values
	/// </param>
	/// <returns>
	/// Returns true if everything works fine and false if a exception occurs
	/// or the passed floatArray is empty.
	/// </returns>
	public static bool SetFloatArray(string key, params float[] floatArray)
	{
		
		
		if (floatArray.Length == 0)
		{
			return false;
		}
		
		// using StringBuilder for efficiency.
	
		StringBuilder floatBuilder = new StringBuilder();
		for (int i = 0; i < floatArray.Length - 1; i++)
		{
			 // Append(float) formats with the current culture, so 1.5f becomes "1,5" under a
			 // decimal-comma locale. Convert.ToSingle reads with the current culture too, so
			 // values only round-trip while the culture stays the same.
			 floatBuilder.Append(floatArray[i]).Append("|");
		}
		floatBuilder.Append(floatArray[floatArray.Length - 1]);
		
		// Save the converted value
		try
		{
			PreviewLabs.PlayerPrefs.SetString(key, floatBuilder.ToString());
		}
		catch (System.Exception)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Gets the float array of the preference key. If nothing is available a empty float array is
	/// returned.
	/// </summary>
	/// <param name='key'>
	/// the keyy of the float array preference
	/// </param>
	/// <returns>
	/// Array of the floats or a empty array
	/// </returns>
	public static float[] GetFloatArray(string key)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
		{
			return ConvertStringToFloatArray(PreviewLabs.PlayerPrefs.GetString(key));
		}
		
		// in the case that nothing is found a empty float array is returned.
		return new float[0];
	}
	
	/// <summary>
	/// Gets the float array of the preference identified by key. If there is no
	/// such preference a array with a default value is returned.
	/// </summary>
	/// <returns>
	/// The float array.
	/// </returns>
	/// <param name='key'>
	/// Key, the key of the float array
	/// </param>
	/// <param name='defaultValue'>
	/// Default value, the default float
	/// </param>
	/// <param name='defaultSize'>
	/// Default size, the size of the array
	/// </param>
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
		{
			return GetFloatArray(key);
		}
			float[] floatArray = new float[defaultSize];
			for (int i = 0; i < defaultSize; i++)
			{
				floatArray[i] = defaultValue;
			}
			return floatArray;
	}
	
	
	/// <summary>
	/// Sets the preference identified by key to an array of strings. The strings will be
	/// seperated by the passed seperator.
	/// </summary>
	/// <param name='key'>
	/// The key for the string array
	/// </param>
	/// <param name='separator'>
	/// The separator seperating the strings. Ideally the separator is a character that is
	/// NOT used in your strings. By default this char is a '\n'.
	/// </param>
	/// <param name='stringArray'>
	/// the array of strings that will be stored
	/// </param>
	/// <returns>
	/// returns true in the case that everything works fine and false if a exception occurs
	/// or the string array is empty.
	/// </returns>
	public static bool SetStringArray(string key, char separator = '\n', params string[] stringArray)
	{
		if ( stringArray.Length == 0)
			return false;
		
		try
		{
			// Elements are not escaped, so an element that contains the separator comes back
			// split: {"a\nb"} is read as {"a", "b"}.
			PreviewLabs.PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
		}
		catch (System.Exception)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Sets the preference of the array of string.
	/// </summary>
	/// <param name='key'>
	/// The key for the string array
	/// </param>
	/// <param name='stringArray'>
	/// the array of strings that will be stored
	/// </param>
	/// <returns>
	/// returns true in the case that everything works fine and false if a exception occurs
	/// or the string array is empty.
	/// </returns>
	public static bool SetStringArray(string key, params string[] stringArray)
	{
		// This overload is chosen when the first value after key is a string rather than a char,
		// and it always uses '\n'.
		if( !SetStringArray(key, '\n', stringArray))
		{
			return false;
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Sets the preference identified by key to a list of strings. The strings will be
	/// seperated by the passed seperator.
	/// </summary>
	/// <param name='key'>
	/// The key for the string list
	/// </param>
	/// <param name='separator'>
	/// The separator seperating the strings. Ideally the separator is a character that is
	/// NOT used in your strings. By default this char is a '\n'.
	/// </param>
	/// <param name='stringList'>
	/// the list of strings that will be stored
	/// </param>
	/// <returns>
	/// returns true in the case that everything works fine and false if a exception occurs
	/// or the string list is empty.
	/// </returns>
	public static bool SetStringList(string key, char separator, List<string> stringList)
	{
		// A null list throws here. An empty list returns false and stores nothing.
		return SetStringArray(key, separator, stringList.ToArray());
	}
	
	/// <summary>
	/// Sets the preference of the list sring.
	/// </summary>
	/// <param name='key'>
	/// The key for the string list
	/// </param>
	/// <param name='stringList'>
	/// the list of strings that will be stored
	/// </param>
	/// <returns>
	/// returns true in the case that everything works fine and false if a exception occurs
	/// or the string list is empty.
	/// </returns>
	public static bool SetStringList(string key, List<string> stringList)
	{
		return SetStringList(key, '\n', stringList);
	}
	
	
	/// <summary>
	/// Gets the string array of the preference key. 
	/// </summary>
	/// <returns>
	/// The string array of string representations or a empty string array
	/// in the case that there is no such preference.
	/// </returns>
	/// <param name='key'>
	/// The Key of the string array preference
	/// </param>
	/// <param name='separator'>
	/// The separator that separatures the strings and wich seperated the strings.
	/// A change of the separator character makes the preference useless!
	/// </param>
	public static string[] GetStringArray(string key, char separator = '\n')
	{
		if(PreviewLabs.PlayerPrefs.HasKey(key))
		{
			// Split keeps empty entries, so a stored "" comes back as one empty element, not an
			// empty array. Reading with a different separator than the one used to write returns
			// the whole stored string as a single element.
			return PreviewLabs.PlayerPrefs.GetString(key).Split(separator);
		}
		
		return new string[0];
	}

	/// <summary>
	/// Gets the strings of a preference identified by key as list of strings.
	/// </summary>
	/// <returns>
	/// The stored list of strings.
	/// </returns>
	/// <param name='key'>
	/// The key of the preference
	/// </param>
	/// <param name='separator'>
	/// The separator that separatures the strings and wich seperated the strings.
	/// A change of the separator character makes the preference useless!
	/// </param>
	public static List<string> GetStringList(string key, char separator = '\n')
	{
		return new List<string>(GetStringArray(key, separator));
	}
	
	/// <summary>
	/// Gets the string array of the preference identified by key. If the value is not found (eg. there is not such preference),
	/// a string applied from the default string is returned.
	/// </summary>
	/// <returns>
	/// The string array.
	/// </returns>
	/// <param name='key'>
	/// The key of the string array preference
	/// </param>
	/// <param name='separator'>
	/// The separator for the default array
	/// </param>
	/// <param name='defaultValue'>
	/// The default value (how the array should look like)
	/// </param>
	/// <param name='defaultSize'>
	/// The size of the default string array
	/// </param>
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
	{
		if(PreviewLabs.PlayerPrefs.HasKey(key))
		{
			// When the key exists, defaultValue and defaultSize are ignored.
			return PreviewLabs.PlayerPrefs.GetString(key).Split(separator);
		}
		
		string[] stringArray = new string[defaultSize];
		for (int i = 0; i < defaultSize; i++)
		{
			stringArray[i] = defaultValue;
		}
		return stringArray;
	}
	
	/// <summary>
	/// Gets the string array of the preference identified by key. If the value is not found (eg. there is not such preference),
	/// a string applied from the default string is returned.
	/// </summary>
	/// <returns>
	/// The string array.
	/// </returns>
	/// <param name='key'>
	/// The key of the string array preference
	/// </param>
	/// <param name='defaultValue'>
	/// The default value (how the array should look like)
	/// </param>
	/// <param name='defaultSize'>
	/// The size of the default string array
	/// </param>
	
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		return GetStringArray(key, '\n', defaultValue, defaultSize);
	}
	
	#region private stuff
	
	/// <summary>
	/// Converts the given '|' separated string to a array of bools.
	/// </summary>
	/// <param name='s'>
	/// The array of bool represented as strings
	/// </param>
	private static bool[] ConvertStringToBoolArray(string s)
	{
		// Split keeps empty entries, so "" yields one element and Convert.ToBoolean("") throws.
		// Parsing ignores case, so "true" and "True" both read as true.
		string[] stringArray = s.Split('|');
		bool[] boolArray = new bool[stringArray.Length];
		for (int i = 0; i < stringArray.Length; i++)
		{
			boolArray[i] = System.Convert.ToBoolean(stringArray[i]);
		}
		return boolArray;
	}
	
	/// <summary>
	/// Converts the given '|' separated string to a array of ints.
	/// </summary>
	/// <param name='s'>
	/// The array of ints represented as strings
	/// </param>
	private static int[] ConvertStringToIntArray(string s)
	{
		string[] stringArray = s.Split('|');
		int[] intArray = new int[stringArray.Length];
		for (int i = 0; i < stringArray.Length; i++)
		{
			// int.Parse uses the current culture, the same one that Append used when writing.
			intArray[i] = int.Parse(stringArray[i]);
		}
		return intArray;
	}
	
	/// <summary>
	/// Converts the given string array to a array of floats.
	/// </summary>
	/// <param name='s'>
	/// The array of float represented as strings
	/// </param>
	private static float[] ConvertStringToFloatArray(string s)
	{
		string[] stringArray = s.Split('|');
		float[] floatArray = new float[stringArray.Length];
		for (int i = 0; i < stringArray.Length; i++)
		{
			// Convert.ToSingle(string) parses with the current culture, matching how SetFloatArray
			// formatted the values.
			floatArray[i] = System.Convert.ToSingle(stringArray[i]);
		}
		return floatArray;
	}
	
	#endregion
}
