// Stand-in for the GDPR consent service behind GDPRService: compliant unless env GDPR_COMPLIANT=0;
// its settings screen is printed.
using System;
using UnityEngine;

namespace DalraVo.GDPRService
{
    internal class ConsentService
    {
        private readonly GDPRConfig config;

        public ConsentService(GDPRConfig config)
        {
            this.config = config;
        }

        public bool IsCompliant() => Environment.GetEnvironmentVariable("GDPR_COMPLIANT") != "0";

        public void ShowSettings()
        {
            Debug.Log("GDPR: consent settings (key " + config.apiKey + ", compliancy timeout " + config.compliancyTimeout +
                      ", update timeout " + config.updateTimeout + ", minimum timeout " + config.minimumTimeout +
                      "): consent " + (IsCompliant() ? "given" : "not given"));
        }
    }
}
