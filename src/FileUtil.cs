using System.IO;
using UnityEngine;

public static class FileUtil {
	/// <summary>
	/// A writable folder for files made outside the game data (screenshots), created if missing.
	/// </summary>
	public static string GetExternDataPath() {
		string path = Application.persistentDataPath + "/ExternData";
		Directory.CreateDirectory(path);
		return path;
	}
}
