using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace UI
{
	/// <summary>
	/// Manages the saving and loading of configuration files.
	/// </summary>
	public class ConfigManager
	{
		/// <summary>
		/// File name only, joined under _folderName inside the APPDATA directory to form the config
		/// path.
		/// </summary>
		private string _configFilename;

		private string _folderName;

		private ArrayList _xmlElements;

		/// <summary>
		/// Construct a new ConfigManager for the given filename and directory.
		/// </summary>
		public ConfigManager(string configFilename, string appFolder)
		{
			_configFilename = configFilename;
			_folderName = appFolder;

			String savedDir = Environment.CurrentDirectory;

			// Relative paths below resolve against APPDATA, so the folder is created there rather
			// than in the start-up directory.
			Environment.CurrentDirectory = Environment.GetEnvironmentVariable("APPDATA");

			if(!Directory.Exists(@".\" + _folderName))
			{
				Directory.CreateDirectory(_folderName);
			}

			Environment.CurrentDirectory = savedDir;
		}

		/// <summary>
		/// Save the configuration in an xml.
		/// </summary>
		public void SaveConfiguration()
		{
			String savedDir = Environment.CurrentDirectory;

			// Each save and load switches to APPDATA and restores the previous directory
			// afterwards, so callers keep their own working directory.
			Environment.CurrentDirectory = Environment.GetEnvironmentVariable("APPDATA");

			// A write failure reaches the caller after the directory is restored. The xml is built in
			// memory and written out whole, so a failure part way leaves the saved file as it was.
			try
			{
				MemoryStream stream = new MemoryStream();
				XmlTextWriter writer =
					new XmlTextWriter(stream, System.Text.Encoding.Unicode);

				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument(false);
				writer.WriteStartElement("config");

				// Throws if SetConfig or LoadConfiguration has not run first, since _xmlElements
				// starts null.
				foreach(ConfigElement elem in _xmlElements)
				{
					writer.WriteStartElement(elem.GetNodeName());
					writer.WriteString(elem.GetNodeValue());
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
				writer.Flush();
				writer.Close();
				File.WriteAllBytes(@".\" + this._folderName + @"\" + this._configFilename, stream.ToArray());
			}
			finally
			{
				Environment.CurrentDirectory = savedDir;
			}
		}

		/// <summary>
		/// Load the configuration.
		/// </summary>
		public void LoadConfiguration()
		{
			string savedDir = Environment.CurrentDirectory;

			Environment.CurrentDirectory = Environment.GetEnvironmentVariable("APPDATA");
			
			ArrayList xmlElements = new ArrayList();

			StreamReader streamReader = null;

			string nodeName = "";

			// With no file the list stays empty, so GetConfig returns an empty list rather than
			// null.
			if(File.Exists(@".\" + this._folderName + @"\" + this._configFilename))
			{
				try
				{
					streamReader = new StreamReader(@".\" + this._folderName + @"\" + this._configFilename);

					XmlTextReader reader = new XmlTextReader(streamReader);
					// Null resolver stops external entities or DTDs from being fetched while
					// reading.
					reader.XmlResolver = null;

					// Read the stream.
					while(reader.Read()) 
					{ 
						switch (reader.NodeType) 
						{ 
							
							case XmlNodeType.Element:

								// The text that follows is this element's value.
								nodeName = reader.Name;

								do
								{
								}
								while(reader.MoveToNextAttribute());

								break; 
			
							case XmlNodeType.Text:
								// On a text node the reader's Name is empty, so the element takes
								// the name of the element it stands in.
								ConfigElement configElement = new ConfigElement(nodeName, reader.Value);
								
								xmlElements.Add(configElement);

								break; 
							
							case XmlNodeType.Attribute:
								break;
							
							case XmlNodeType.EndElement:
								break; 
						}
					}
				}
				catch
				{
				}
				finally
				{
					if(streamReader != null)
					{
						streamReader.Close();
					}
				}
			}

			Environment.CurrentDirectory = savedDir;

			// Replaces the previous list even when reading failed part way, keeping whatever
			// elements were read before the error.
			this._xmlElements = xmlElements;
		}

		/// <summary>
		/// Returns the ArrayList of ConfigElements.
		/// </summary>
		public ArrayList GetConfig()
		{
			return this._xmlElements;
		}

		/// <summary>
		/// Set the configuration.
		/// </summary>
		public void SetConfig(ArrayList configElements)
		{
			this._xmlElements = configElements;
		}
	}
}
