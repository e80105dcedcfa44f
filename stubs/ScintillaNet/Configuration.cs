// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet.Configuration
{
	using System.IO;

	public class Configuration
	{
		private readonly string m_Language;
		private readonly byte[] m_Data;

		/// <summary>Keeps the language and the configuration bytes read from the stream.</summary>
		public Configuration(Stream inStream, string language, bool useXmlReader)
		{
			m_Language = language;
			using (MemoryStream ms = new MemoryStream())
			{
				inStream.CopyTo(ms);
				m_Data = ms.ToArray();
			}
		}
	}
}
