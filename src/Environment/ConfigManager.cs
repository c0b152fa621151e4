using System.Collections.Specialized;
using System.Configuration;

namespace CsConvert.Environment
{
    /// <summary>
    /// Класс для чтения настроек программы из App.config
    /// </summary>
    public class ConfigManager
    {
        private static ConfigManager _instance;

        private ConfigManager() { }

        public static ConfigManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ConfigManager();
            }
            return _instance;
        }

        /// <summary>
        /// Значение настройки из appSettings
        /// </summary>
        /// <param name="key">Имя настройки</param>
        public string GetValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// Значение реквизита из секции requisites, null если его нет
        /// </summary>
        /// <param name="requisiteDataRef">Идентификатор реквизита</param>
        public string GetRequisite(string requisiteDataRef)
        {
            var requisites = ConfigurationManager.GetSection("requisites") as NameValueCollection;
            return requisites == null ? null : requisites[requisiteDataRef];
        }
    }
}
