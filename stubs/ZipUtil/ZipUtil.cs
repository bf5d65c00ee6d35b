// Stand-in for the ZipUtil plug-in (native unzip, not available here): hands on to System.IO.Compression.
using System.IO.Compression;

public static class ZipUtil
{
	// Extracts every entry of the zip under location, overwriting files already there.
	public static void Unzip(string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
