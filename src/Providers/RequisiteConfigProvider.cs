using TISystems.TTC.DocEngine;
using CsConvert.Environment;

namespace CsConvert.Providers
{
    public class RequisiteConfigProvider : IRequisiteProvider
    {
        private ConfigManager _configManager;
        private ConfigManager ConfigManager
        {
            // Caches the shared configuration manager on first use.
            get { return _configManager ?? (_configManager = ConfigManager.GetInstance()); }
        }

        /// <summary>
        /// Получение значения реквизита
        /// </summary>
        /// <param name="requisiteDataRef">Идентификатор запроса</param>
        /// <param name="source">Исходный документ</param>
        /// <returns>Значение реквизита</returns>
        public string GetRequisite(string requisiteDataRef, XmlRepresentation source)
        {
            // The source document is ignored. Values come only from configuration.
            return ConfigManager.GetRequisite(requisiteDataRef);
        }

        /// <summary>
        /// Проверка наличия реквизита
        /// </summary>
        /// <param name="requisiteDataRef">Идентификатор запроса</param>
        /// <param name="source">Исходный документ</param>
        /// <returns>Возвращает признак найденного значения реквизита</returns>
        public bool HasPath(string requisiteDataRef, XmlRepresentation source)
        {
            // A requisite set to an empty string counts as absent, the same as a missing one.
            return !string.IsNullOrEmpty(ConfigManager.GetRequisite(requisiteDataRef));
        }
    }
}
