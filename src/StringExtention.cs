/*
 * Joins a directory and file name with the platform separator, e.g. "a" and "b.txt" give "a/b.txt"
 * on Unix.
 */
using System.IO;

public static class StringExtention
	{
        public static string AppendFileName(this string path, string fileName)
        {
            return path + Path.DirectorySeparatorChar + fileName;
        }
    }
