/*
 * Contract for setting and getting a configuration as an XML string.
 */
#region Using directives


#endregion

namespace Zenledor.RouteEditor
{
    public interface IREConfig
    {
        void SetConfig(string ConfigXML);

        string GetConfig();
    }
}
