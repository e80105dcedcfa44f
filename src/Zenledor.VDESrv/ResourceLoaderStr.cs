using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Загружает строки из ресурсов
    /// </summary>
    class ResourceLoaderStr
    {
        /// <summary>
        /// Shared manager for the overload without a type and base name; the other overload
        /// uses its own manager for the supplied type and base name.
        /// </summary>
        static ResourceManager s_rm = null;

        /// <summary>
        /// Возвращает строку по ключу
        /// </summary>
        /// <param name="IDS">Ключ - по нему возвращается строка</param>
        /// <returns>Строка, соответствующая ключу, "##" + ключ + "##" в случае ошибки</returns>
        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDESrv.Resources.Strings", Assembly.GetExecutingAssembly());
                }
                // A key missing from an existing resource set yields null, not the "##" marker.
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                return "##" + IDS + "##";
            }
        }

        /// <summary>
        /// Возвращает строку по ключу
        /// </summary>
        /// <param name="type">Тип объекта использующего строки (обычно typeof(MyClassName))</param>
        /// <param name="baseName">Имя базового файла ресурса</param>
        /// <param name="IDS">Ключ - по нему возвращается строка</param>
        /// <returns>Строка, соответствующая ключу, "##" + ключ + "##" в случае ошибки</returns>
        public static string GetString(Type type, string baseName, string IDS)
        {
            try
            {
                // The supplied type and base name select the resource file for this call.
                ResourceManager rm = new ResourceManager(baseName, Assembly.GetAssembly(type));
                return rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                return "##" + IDS + "##";
            }
        }
    }
}
