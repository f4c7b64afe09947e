using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IDATUI;
using NVSParser;

namespace DataAnalysis
{
    /// <summary>
    /// Shows a charger's NVS values and syslog history in a ChargerSummaryForm. The caller keeps
    /// no reference, so the window shows itself.
    /// </summary>
    public class Summary
    {
        /// <param name="nvsContentsInfo">The values as the callers build them: {"NAME": "value", ...}</param>
        /// <param name="syslog">The charger's syslog text; empty hides the history list.</param>
        /// <param name="accessLevel">"dev" shows the developer rows, any other level the user rows.</param>
        public Summary(string title, string supportFolderPath, string nvsContentsInfo, string syslog, string accessLevel)
        {
            Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>> displayValDict = new Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>>();
            foreach (Match pair in Regex.Matches(nvsContentsInfo, "\"([^\"]*)\": \"([^\"]*)\""))
            {
                displayValDict[pair.Groups[1].Value] = Tuple.Create(new CIDManageNVS.NewNVSParam_t(), pair.Groups[2].Value, true);
            }

            ChargerSummaryForm summaryForm = new ChargerSummaryForm(displayValDict,
                accessLevel == "dev" ? SIDAT_MainForm.DevChargerSummaryVariables : SIDAT_MainForm.UserChargerSummaryVariables,
                syslog ?? "", false);
            summaryForm.Text = title;
            summaryForm.Show();
        }
    }
}
