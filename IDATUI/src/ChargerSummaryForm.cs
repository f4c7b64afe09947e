/*
 * Fills a summary window from a dictionary of parsed values keyed by variable name. Each label
 * pair in formLabels starts with its caption hidden and its value blank. Then each name in
 * variablesToKeep that is also in the dictionary shows its caption and gets a formatted value:
 * black when the tuple's bool is true, red otherwise. Several names get their own formatting
 * (seconds to hours, character codes to text, comma and pipe separated version fields to dotted
 * strings); the rest are copied as-is into the pair whose caption Name is the variable name plus
 * "Label". Charge counters are summed during that loop, and the completed-charge percentage is
 * computed from the sum afterwards. A non-empty syslog then shows the history list, filled with
 * algorithm and software update events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using NVSParser;

namespace IDATUI
{
    public partial class ChargerSummaryForm : Form
    {
        /// <summary>
        /// Item2 is the raw value as text and Item3 picks the text color; Item1 is not read in this
        /// form.
        /// </summary>
        Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>> displayValDict;
        /// <summary>
        /// Running sum of every counter named in chargerTotalVars; it is the divisor of the
        /// completed-charge percentage, so it is zeroed before the loop adds to it.
        /// </summary>
        ulong nTotalNumChg;

        [STAThread]
        static void Main()
        {
           
        }
        
        public ChargerSummaryForm(Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>> displayValDict, string[] variablesToKeep, string strSyslog, bool DQSMpSwitch)
        {
            this.displayValDict = displayValDict;
            // Must run before formLabels is built, because the label fields are only created here.
            InitializeComponent();
            nTotalNumChg = 0;
            // Pairs each caption with its value label. The generic branch finds a pair by the
            // caption's Name, so Names must stay "<variable>Label". STOREDALGOVERINFOLabel appears
            // three times, once per value column.
            List <Tuple<Label, Label>> formLabels = new List<Tuple<Label,Label>> { Tuple.Create(SMPMODELLabel, SMPMODELVal), 
                Tuple.Create(DQTMODELNUMBERLabel, DQTMODELNUMBERVal), 
                Tuple.Create(CABLERESISTANCELabel , CABLERESISTANCEVal),                
                Tuple.Create(CUMCHARGERAHRETURNEDLabel, CUMCHARGERAHRETURNEDVal), Tuple.Create(CUMCHARGERENERGYRETURNEDLabel, CUMCHARGERENERGYRETURNEDVal) ,
                Tuple.Create(CUMCHARGEELAPSEDTIMELabel, CUMCHARGEELAPSEDTIMEVal), Tuple.Create(CUMEQUIVALENTFULLPOWERHRLabel, CUMEQUIVALENTFULLPOWERHRVal),
                Tuple.Create(CUMNUMCOMPLETEDCHARGESLabel, CUMNUMCOMPLETEDCHARGESVal), Tuple.Create(CUMNUMEQUALISATIONCHARGESLabel, CUMNUMEQUALISATIONCHARGESVal),
                Tuple.Create(CUMNUMMAINTENANCECHARGESLabel, CUMNUMMAINTENANCECHARGESVal),Tuple.Create(CUMNUMOPPORTUNITYCHARGESLabel, CUMNUMOPPORTUNITYCHARGESVal), Tuple.Create(CUMNUMDCINTERRUPTEDCHARGESLabel, CUMNUMDCINTERRUPTEDCHARGESVal),
                Tuple.Create(CUMNUMACINTERRUPTEDCHARGESLabel, CUMNUMACINTERRUPTEDCHARGESVal),
                Tuple.Create(CUMNUMEQUIVALENTFULLCHARGESLabel, CUMNUMEQUIVALENTFULLCHARGESVal), Tuple.Create(CUMNUMCHARGERSSTARTEDWOAHTARGETLabel, CUMNUMCHARGERSSTARTEDWOAHTARGETVal), Tuple.Create(CUMTIMEINSTORAGEMODELabel, CUMTIMEINSTORAGEMODEVal), 
                Tuple.Create(CUMNUMACRELAYOPENLabel, CUMNUMACRELAYOPENVal), Tuple.Create(CUMNUMDCRELAYOPENLabel, CUMNUMDCRELAYOPENVal), 
                Tuple.Create(LASTAPPINFOLabel, LASTAPPINFOVal), 
                Tuple.Create(DEFAULTALGOVERLabel, DEFAULTALGOVERVal), Tuple.Create(STOREDSWVERINFOLabel, STOREDSWVERINFOVal),
                Tuple.Create(STOREDALGOVERINFOLabel, STOREDALGOVERINFOVal1), Tuple.Create(STOREDALGOVERINFOLabel, STOREDALGOVERINFOVal2), Tuple.Create(STOREDALGOVERINFOLabel, STOREDALGOVERINFOVal3)
            };

            // Only names that reach the generic branch are summed, so giving one of these its own
            // branch would drop it from the total.
            string[] chargerTotalVars = { "CUMNUMCOMPLETEDCHARGES", "CUMNUMMAINTENANCECHARGES", "CUMNUMEQUALISATIONCHARGES","CUMNUMOPPORTUNITYCHARGES","CUMNUMDCINTERRUPTEDCHARGES","CUMNUMACINTERRUPTEDCHARGES", "CUMNUMEQUIVALENTFULLCHARGES"};
            // Only captions are hidden; value labels stay visible but empty, so a pair that is
            // never matched shows nothing.
            hideLabelsRemoveValues(formLabels);
            Tuple<CIDManageNVS.NewNVSParam_t, string, bool> displayVal; 
            foreach (string vars in variablesToKeep)
            {
                // Names absent from the dictionary are skipped silently, leaving that pair hidden
                // and blank.
                if (this.displayValDict.ContainsKey(vars))
                {
                    displayVal = this.displayValDict[vars];
                    if (vars == "DQTMODELNUMBER")
                    {
                        DQTMODELNUMBERVal.Text = "";
                        displayVal = this.displayValDict["DQTMODELNUMBER"];
                        // The value is a '|' separated list of character codes; each piece that
                        // parses as a short is cast to a char and appended, so "72|49" becomes
                        // "H1". Non-numeric pieces are dropped.
                        foreach (string strDQTModNum in displayVal.Item2.Split('|'))
                        {
                            short shDQTModNum;
                            if (short.TryParse(strDQTModNum, out shDQTModNum))
                            {
                                DQTMODELNUMBERVal.Text += ((char)shDQTModNum).ToString();
                            }
                        }
                        DQTMODELNUMBERLabel.Visible = true;
                        DQTMODELNUMBERVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                        // The switch only changes the caption text; the value is built the same
                        // way either way.
                        if (DQSMpSwitch == true)
                        {
                            DQTMODELNUMBERLabel.Text = "TorvaNo Model:";
                        }
                    }
                    else if (vars == "CUMCHARGEELAPSEDTIME")
                    {
                        displayVal = this.displayValDict["CUMCHARGEELAPSEDTIME"];
                        float fElapsedTime = 0.0f;
                        // The value is in seconds and is shown in hours with at most one decimal,
                        // so 5400 becomes "1.5" and 3600 becomes "1". If parsing fails, the
                        // caption still shows but the value stays empty.
                        if( float.TryParse(displayVal.Item2, out fElapsedTime) )
                        {                            
                            fElapsedTime = fElapsedTime / 3600.0f;
                            CUMCHARGEELAPSEDTIMEVal.Text = fElapsedTime.ToString(@"0.#");                            
                        }
                        CUMCHARGEELAPSEDTIMELabel.Visible = true;
                        CUMCHARGEELAPSEDTIMEVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if (vars == "CUMCHARGERAHRETURNED")
                    {
                        displayVal = this.displayValDict["CUMCHARGERAHRETURNED"];
                        float fNumAh = 0.0f;
                        if (float.TryParse(displayVal.Item2, out fNumAh))
                        {
                            CUMCHARGERAHRETURNEDVal.Text = fNumAh.ToString(@"0.#");
                        }
                        CUMCHARGERAHRETURNEDLabel.Visible = true;
                        CUMCHARGERAHRETURNEDVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if (vars == "CUMCHARGERENERGYRETURNED")
                    {
                        displayVal = this.displayValDict["CUMCHARGERENERGYRETURNED"];
                        float fEnergy = 0.0f;
                        if (float.TryParse(displayVal.Item2, out fEnergy))
                        {
                            CUMCHARGERENERGYRETURNEDVal.Text = fEnergy.ToString(@"0.#");
                        }
                        CUMCHARGERENERGYRETURNEDLabel.Visible = true;
                        CUMCHARGERENERGYRETURNEDVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if (vars == "CUMEQUIVALENTFULLPOWERHR")
                    {
                        displayVal = this.displayValDict["CUMEQUIVALENTFULLPOWERHR"];
                        float fEnergy = 0.0f;
                        if (float.TryParse(displayVal.Item2, out fEnergy))
                        {
                            // Format "0" rounds to a whole number, so 12.6 shows as "13".
                            CUMEQUIVALENTFULLPOWERHRVal.Text = fEnergy.ToString(@"0");
                        }
                        CUMEQUIVALENTFULLPOWERHRLabel.Visible = true;
                        CUMEQUIVALENTFULLPOWERHRVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if (vars == "LASTAPPINFO")
                    {
                        displayVal = this.displayValDict["LASTAPPINFO"];
                        string strVerNum = "";
                        string[] verInfo = displayVal.Item2.Split('|');
                        if (verInfo.Length > 0)
                        {
                            string[] verHW = verInfo[0].Split(',');
                            if (verHW.Length >= 4)
                            {
                                strVerNum += verHW[0] + "." + verHW[1] + "." + verHW[3] + "." + verHW[2] + "\n";
                            }
                        }
                        LASTAPPINFOLabel.Visible = true;
                        LASTAPPINFOVal.Text = strVerNum;
                        LASTAPPINFOVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if (vars == "STOREDALGOVERINFO")
                    {
                        displayVal = this.displayValDict["STOREDALGOVERINFO"];
                        string strVerNum1 = "";
                        string strVerNum2 = "";
                        string strVerNum3 = "";
                        string[] verInfo = displayVal.Item2.Split('|');
                        // Entries are dealt round-robin into three columns by index mod 3, three
                        // dotted fields each. Entries whose first field is "65535" or empty are
                        // not shown, but they still take their index. With five entries, column
                        // one gets entries 0 and 3, column two gets 1 and 4, and column three gets
                        // 2.
                        for (int i = 0; i < verInfo.Count(); i++)
                        {
                            string[] verHW = verInfo[i].Split(',');
                            if ( verHW[0] != "65535" && verHW[0] != "" )
                            {
                                if (i % 3 == 0)
                                {
                                    strVerNum1 += verHW[0] + "." + verHW[1] + "." + verHW[2] + "\n";
                                }
                                else if (i % 3 == 1)
                                {
                                    strVerNum2 += verHW[0] + "." + verHW[1] + "." + verHW[2] + "\n";
                                }
                                else if (i % 3 == 2)
                                {
                                    strVerNum3 += verHW[0] + "." + verHW[1] + "." + verHW[2] + "\n";
                                }
                            }
                        }
                        STOREDALGOVERINFOLabel.Visible = true;
                        STOREDALGOVERINFOVal1.Text = strVerNum1;
                        STOREDALGOVERINFOVal2.Text = strVerNum2;
                        STOREDALGOVERINFOVal3.Text = strVerNum3;
                        STOREDALGOVERINFOVal1.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                        STOREDALGOVERINFOVal2.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                        STOREDALGOVERINFOVal3.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if (vars == "STOREDSWVERINFO")
                    {
                        STOREDSWVERINFOVal.Text = "";
                        displayVal = this.displayValDict["STOREDSWVERINFO"];
                        // Every shown entry goes on its own line in one label, with the same 0, 1,
                        // 3, 2 field order as LASTAPPINFO, and the same "65535" or empty skip as
                        // STOREDALGOVERINFO.
                        string[] verInfo = displayVal.Item2.Split('|');
                        for (int i = 0; i < verInfo.Count(); i++)
                        {
                            string[] verHW = verInfo[i].Split(',');
                            if (verHW[0] != "65535" && verHW[0] != "" )
                            {
                                STOREDSWVERINFOVal.Text += verHW[0] + "." + verHW[1] + "." + verHW[3] + "." + verHW[2] + "\n";
                            }
                        }
                        STOREDSWVERINFOLabel.Visible = true;
                        STOREDSWVERINFOVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else if( vars == "DEFAULTALGOVER" )
                    {
                        displayVal = this.displayValDict["DEFAULTALGOVER"];
                        // This value is one comma list, not '|' separated; its first three fields
                        // are joined with dots, and with fewer fields the value stays empty.
                        string[] verInfo = displayVal.Item2.Split(',');
                        if (verInfo.Length >= 3)
                        {
                            DEFAULTALGOVERVal.Text = verInfo[0] + "." + verInfo[1] + "." + verInfo[2];
                        }
                        DEFAULTALGOVERLabel.Visible = true;
                        DEFAULTALGOVERVal.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                    }
                    else
                    {
                        // The first caption whose Name matches wins. Names with no matching
                        // caption are ignored without error.
                        foreach (Tuple<Label, Label> x in formLabels)
                        {
                            if (x.Item1.Name == (vars + "Label"))
                            {
                                if (chargerTotalVars.Contains(vars)) //Add to the total Number of Charges
                                {
                                    addTotalCharges(displayVal.Item2);
                                }
                                x.Item1.Visible = true;
                                x.Item2.Text = displayVal.Item2;
                                x.Item2.ForeColor = (displayVal.Item3 == true) ? Color.Black : Color.Red;
                                break;
                            }
                        }
                    }
                }
            }

            // Completed charges divided by the sum of all seven counters, which itself includes
            // the completed count. For example, 40 of 50 gives "80%". The value is read back from
            // the label text, so this must run after the loop. It stays "0%" when that text
            // doesn't parse or either number is zero. Because the format is "##.##", whole results
            // lose their decimals and a value under one drops its leading zero (0.5 shows as
            // ".5%").
            pcntTotChg.Text = "0%";
            uint calcPcntVal;
            if (uint.TryParse(CUMNUMCOMPLETEDCHARGESVal.Text, out calcPcntVal) && calcPcntVal > 0 && nTotalNumChg > 0)
            {
                pcntTotChg.Text = ((double)calcPcntVal / (double)nTotalNumChg * 100).ToString("##.##") + "%";
            }

            // With an empty syslog the list keeps the hidden state set in the designer. A column
            // width of -2 sizes each column to fit its header.
            if (strSyslog != "")
            {
                chargerHistoryListView.Visible = true;
                chargerHistoryListView.View = View.Details;
                chargerHistoryListView.Columns.Add("Charger View", -2);
                chargerHistoryListView.Columns.Add("History event", -2);
                LoadChargerHistory(strSyslog);
            }
        }

        /// <summary>
        /// Text that doesn't parse as a uint, including negative numbers, adds nothing to the
        /// total.
        /// </summary>
        void addTotalCharges( string num )
        {
            uint iCharges = 0;
            if( uint.TryParse( num, out iCharges ) )
            {
                nTotalNumChg += iCharges;
            }
        }

        void hideLabelsRemoveValues(List<Tuple<Label, Label>> formLabels)
        {
            foreach (Tuple<Label, Label> x in formLabels)
            {
                x.Item1.Visible = false;
                x.Item2.Text = "";
            }
        }

        /// <summary>
        /// Scans the syslog line by line, adding a list row for each line that contains an
        /// algorithm or software prefix. A line that contains both kinds yields two rows. The 14
        /// characters starting at index 2 are parsed as a decimal hour count and rounded to two
        /// places, so "0000123.456789" shows as "123.46 hours".
        /// </summary>
        private void LoadChargerHistory(string strSyslog)
        {
            string[] arrOfAlgoPrefixes = { "Valid algo ", "Valid alg " };
            string[] arrOfSWPrefixes = {  "Successful upgrade at " };
            string[] arrEvents = strSyslog.Split('\n');

            foreach (string strEvent in arrEvents)
            {
                foreach (string strAlgoEvent in arrOfAlgoPrefixes)
                {
                    if (strEvent.Contains(strAlgoEvent))
                    {
                        string timestamp = Math.Round(Convert.ToDecimal(strEvent.Substring(2, 14)),2) + " hours";
                        // The text after the prefix is split on spaces. The first token is the
                        // algorithm number and the second is a dotted version, of which only the
                        // first two parts are shown. So "Valid algo 5 2.1.0" becomes "Algo updated
                        // to #5 V2.1".
                        string[] arrEvent = strEvent.Split(new string[] { strAlgoEvent }, StringSplitOptions.None);
                        string[] verInfo = arrEvent[1].Split(' ');
                        if (verInfo.Length >= 2)
                        {
                            string[] verHW = verInfo[1].Split('.');
                            if (verHW.Length >= 3)
                            {
                                ListViewItem item = new ListViewItem(timestamp);
                                string algoVer1 = verHW[0];
                                string algoVer2 = verHW[1];
                                item.SubItems.Add(GetAlgoUpdatedString(verInfo[0], algoVer1, algoVer2));
                                chargerHistoryListView.Items.Add(item);
                            }
                        }

                    }
                }
                foreach (string strSWEvent in arrOfSWPrefixes)
                {
                    if (strEvent.Contains(strSWEvent))
                    {
                        string timestamp = Math.Round(Convert.ToDecimal(strEvent.Substring(2, 14)),2) + " hours";
                        // The first 15 characters are dropped before splitting, so the prefix must
                        // start after them. Each bracketed digit group is parsed as an int, which
                        // removes leading zeros, and the groups are joined with dots, so
                        // "[01][02][10]" becomes "1.2.10".
                        string[] arrEvent = strEvent.Substring(15).Split(new string[] { strSWEvent }, StringSplitOptions.None);
                        Regex regex = new Regex(@"\[(\d+)\]");
                        MatchCollection matches = regex.Matches(arrEvent[1]);
                        string versionNum = "";
                        foreach( Match m in matches )
                        {
                            versionNum += Int32.Parse(m.Groups[1].Value).ToString() + ".";
                        }
                        // Removes the dot left after the last group.
                        versionNum = versionNum.Substring(0, versionNum.Length - 1);
                        ListViewItem item = new ListViewItem(timestamp);
                        item.SubItems.Add(GetVersionUpdatedString(versionNum));
                        chargerHistoryListView.Items.Add(item);
                    }
                }

            }
        }

        /// <summary>
        /// Builds the history text for an algorithm change from its number and two version parts.
        /// </summary>
        private string GetAlgoUpdatedString(string algoNum, string algoVerPart1, string algoVerPart2 )
        {
            return "Algo updated to #" + algoNum + " V" + algoVerPart1 + "." + algoVerPart2;
        }

        private string GetVersionUpdatedString(string versionNum )
        {
            return "Software upgraded successfully to " + versionNum;
        }


    }
}
