using System.IO;
using System.IO.Compression;
using UnityEngine;

// What the boot download leaves behind, for tests that start past it: each file as a downloaded
// asset bundle of its own, named by its asset path (json files are server data, not assets).
static class Downloaded
{
	public static void AddBundles(string dir, string prefix)
	{
		foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
		{
			string name = prefix + Path.GetRelativePath(dir, file).Replace('\\', '/');
			if (name.EndsWith(".json")) continue;
			var zip = new MemoryStream();
			using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (var entry = archive.CreateEntry(name).Open())
			{
				byte[] bytes = File.ReadAllBytes(file);
				entry.Write(bytes, 0, bytes.Length);
			}
			ABD.DataDictionary[name] = new DownloadData { type = ABD.FILE_TYPE_ASSET, path = name.Substring(0, name.LastIndexOf('/') + 1),
				file = Path.GetFileNameWithoutExtension(name), ext = Path.GetExtension(name).TrimStart('.'), state = DownloadData.STATE.LOADED,
				asset = AssetBundle.CreateFromMemoryImmediate(zip.ToArray()) };
		}
	}
}
