/*
 * Thin wrappers over System.IO; SafeCreateDictionary ensures a file path's parent folder exists
 * before writing.
 */
using System.IO;

public static class FileHelper
{
	

	/// <summary>
	/// Returns true if the folder exists; otherwise creates it and reports whether it now exists.
	/// </summary>
	public static bool SafeCreateDictionary(string filePath)
	{
		string directory = Path.GetDirectoryName(filePath);
		if (!Directory.Exists(directory))
		{
			DirectoryInfo folder = Directory.CreateDirectory(directory);
			return folder.Exists;
		}
		return true;
	}

	public static void DelFile(string filePath)
	{
		File.Delete(filePath);
	}

	public static bool IsExist(string filePath)
	{
		return File.Exists(filePath);
	}

	public static string GetFileName(string filePath)
	{
		return Path.GetFileName(filePath);
	}
}
