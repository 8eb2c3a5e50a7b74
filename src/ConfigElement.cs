namespace UI
{
	/// <summary>
	/// A single named configuration value.
	/// </summary>
	public class ConfigElement
	{
		/// <summary>
		/// Written as the XML element name on save, so it must be a valid XML name.
		/// </summary>
		private string _nodeName;

		/// <summary>
		/// Written as element text; the writer escapes special characters.
		/// </summary>
		private string _nodeValue;

		/// <summary>
		/// Create a new ConfigElement object for the given name and value.
		/// </summary>
		public ConfigElement
			(
			string nodeName,
			string nodeValue)
		{
			this._nodeName	= nodeName;
			this._nodeValue	= nodeValue;
		}

		/// <summary>
		/// Returns the current node name of this ConfigElement.
		/// </summary>
		public string GetNodeName()
		{
			return this._nodeName;
		}

		/// <summary>
		/// Returns the current node value of this ConfigElement.
		/// </summary>
		public string GetNodeValue()
		{
			return this._nodeValue;
		}
	}
}
