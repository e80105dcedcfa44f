// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	public class ConfigurationManager
	{
		public string Language { get; set; }

		private ScintillaNet.Configuration.Configuration m_Configuration;

		public void Configure(ScintillaNet.Configuration.Configuration configuration, bool useXmlReader)
		{
			m_Configuration = configuration;
		}
	}
}
