// Stands in for the operator panel's plug-in interface: the store for a plug-in's user settings.
// Written for this project because the real one can't be had here.
using System;
using System.IO;
using System.Xml.Serialization;

namespace BelneVel.PlugIn
{
	/// <summary>
	/// Keeps one XML file per plug-in class and data type. The folder is the one named by the
	/// environment variable MEASUREMENT_CONFIG_DIR, else BelneVel/UserConfig under the user's
	/// local application data (or the temp folder when there is none).
	/// </summary>
	public class UserConfigSerializer
	{
		public const string DirectoryVariable = "MEASUREMENT_CONFIG_DIR";

		public UserConfigSerializer()
		{
		}

		/// <summary>
		/// Writes data as the stored settings of its type for this plug-in.
		/// </summary>
		public void Serialize(object plugin, object data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			string path = GetFilePath(plugin, data.GetType());
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			XmlSerializer serializer = new XmlSerializer(data.GetType());
			string tempPath = path + ".tmp";
			using (FileStream stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
			{
				serializer.Serialize(stream, data);
			}
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			File.Move(tempPath, path);
		}

		/// <summary>
		/// Reads the stored settings of the type for this plug-in. Throws FileNotFoundException
		/// when nothing is stored.
		/// </summary>
		public object Deserialize(object plugin, Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			string path = GetFilePath(plugin, type);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("No stored settings of " + type.Name + " for this plug-in.", path);
			}
			XmlSerializer serializer = new XmlSerializer(type);
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				return serializer.Deserialize(stream);
			}
		}

		/// <summary>
		/// The folder that holds the settings files.
		/// </summary>
		public static string GetDirectory()
		{
			string dir = Environment.GetEnvironmentVariable(DirectoryVariable);
			if (!String.IsNullOrEmpty(dir))
			{
				return dir;
			}
			string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			if (String.IsNullOrEmpty(baseDir))
			{
				baseDir = Path.GetTempPath();
			}
			return Path.Combine(Path.Combine(baseDir, "BelneVel"), "UserConfig");
		}

		private static string GetFilePath(object plugin, Type type)
		{
			if (plugin == null)
			{
				throw new ArgumentNullException("plugin");
			}
			string folder = Path.Combine(GetDirectory(), plugin.GetType().FullName);
			return Path.Combine(folder, type.FullName + ".xml");
		}
	}
}
