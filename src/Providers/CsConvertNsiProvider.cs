/*
 * Answers the document engine's custom data requests: "AppVersion" returns the configured
 * "program" value, and any other request returns an empty string.
 */
using System;
using Taxcom.TTC.DocEngine;
using CsConvert.Environment;


namespace CsConvert.Providers
{
    public class CsConvertNsiProvider : NsiProvider
    {
        private ConfigManager _configManager;
        private ConfigManager ConfigManager
        {
            // Fetches the shared configuration instance on first access and caches it in the
            // field.
            get { return _configManager ?? (_configManager = ConfigManager.GetInstance()); }
        }

        public override string GetCustomDataValue(string requestId, params string[] parameters)
        {
            if (requestId.Equals("AppVersion"))
            {
                return ConfigManager.GetValue("program");
            }
            return "";
        }
    }
}
