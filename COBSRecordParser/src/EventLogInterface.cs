/*
 * Turns one charger's binary event log into per-cycle summary rows of the SQLite table
 * ChargeCycleSummary. The constructor resolves the charger's row id, which every later query
 * filters on. ParseBinBufferToCycleSummary parses the buffer on a thread-pool worker and flattens
 * the parsed columns into records. It then splits those records into cycles, skips cycles already
 * stored and builds a Hashtable of fields and curves per cycle, and it already deletes and updates
 * rows while doing so. The dictionary it returns is then passed to InsertCycleSummaryIntoDB, which
 * numbers the summaries and inserts them in batches over the same connection.
 */
using System.Dynamic;
using System;
using System.Data.SQLite;
using System.Text;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;
namespace COBSRecordParser
{
    public class EventLogInterface
    {
        private String chargerSerialNum;
        /// <summary>
        /// Charger.CId of this charger, filled in by the constructor. It filters every
        /// ChargeCycleSummary query and becomes each summary's ChargerId.
        /// </summary>
        private Int32 chargerCId = 0;
        /// <summary>
        /// Supplies value translations, which records hold as "text(raw)", and the record
        /// definitions whose isChargeCycleRecord flag drives cycle grouping and end timestamps. It
        /// is also handed to each EventLoggerParser.
        /// </summary>
        private DataRecordMetaData metaData;
        /// <summary>
        /// Connection shared by every statement in this class. It is never opened or closed here,
        /// so the caller must keep it open across construction, parsing and insertion.
        /// </summary>
        private SQLiteConnection cnn;

        /// <summary>
        /// Native entry point that takes an input and an output file path as ANSI C strings under
        /// the cdecl calling convention.
        /// </summary>
        [DllImport("EventLoggingLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void ParseSMPBinIntoCSV([MarshalAs(UnmanagedType.LPStr)] String inputFileStr
            , [MarshalAs(UnmanagedType.LPStr)] String outputFileStr);

        /// <summary>
        /// Resolves the charger's CId once so that every later statement can filter by it. A null
        /// serial number is looked up as the empty string.
        /// </summary>
        public EventLogInterface(String serialNum, DataRecordMetaData metaData, SQLiteConnection cnn)
        {
            this.chargerSerialNum = serialNum;
            this.metaData = metaData;
            this.cnn = cnn;
            SQLiteCommand sqliteCommand = new SQLiteCommand(cnn);
            sqliteCommand.CommandText = "SELECT CId FROM Charger WHERE SerialNum=@SerialNum";
            sqliteCommand.Parameters.AddWithValue("@SerialNum", serialNum ?? "");
            using (SQLiteDataReader cIdReader = sqliteCommand.ExecuteReader())
            {
                // The Charger row must already exist. Read is called once and column 0 of that row
                // is taken, so when several rows match, the first one returned wins.
                cIdReader.Read();
                this.chargerCId = cIdReader.GetInt32(0);
            }
        }

        /// <summary>
        /// Parses the whole buffer and returns two things: the text collected from the parser and
        /// from any exceptions, and the per-cycle summaries. Errors inside the worker come back in
        /// the text instead of being thrown. An empty buffer queues no work; after the stored-cycle
        /// query it yields empty text and an empty dictionary.
        /// </summary>
        public Tuple<String, SortedDictionary<Int64, Hashtable>> ParseBinBufferToCycleSummary(Byte[] fileBuffer, SortedDictionary<Int64, Hashtable> lifeLogCycleRecordList)
        {
            // Shared with the worker closure. The parser's returned text and any exception message
            // are appended here, and it is read only after every event below has been waited on.
            String exceptionStr = "";
            List<ManualResetEvent> threadEvtList = new List<ManualResetEvent>();
            List<EventLoggerParser> eventLoggerParserList = new List<EventLoggerParser>();
            List<Dictionary<String, TimeValueGraph>> mTimeValueGraphVectorList = new List<Dictionary<String, TimeValueGraph>>();
            int i = 0;
            // The sub-buffer always runs from i to the end of the buffer, so i reaches the length
            // after one pass. A non-empty buffer therefore gets exactly one parser and one worker,
            // and an empty one gets none. Example: a 4096-byte buffer gives one 4096-byte copy,
            // and i becomes 4096.
            while (i < fileBuffer.Length)
            {
                int subBufferLength = (fileBuffer.Length - i);
                Byte[] subBuffer = new Byte[subBufferLength];
                Array.Copy(fileBuffer, i, subBuffer, 0, subBufferLength);
                i += subBufferLength;
                EventLoggerParser eventLoggerParser = new EventLoggerParser(metaData);
                eventLoggerParserList.Add(eventLoggerParser);
                // One ManualResetEvent per worker, created unsignalled. It travels in the state
                // array together with the parser so the worker can signal it.
                threadEvtList.Add(new ManualResetEvent(false));
                ThreadPool.QueueUserWorkItem(state =>
                {

                    // The state is an array holding the parser and then its event, in that order.
                    // The lambda still captures subBuffer directly.
                    Object[] parserAndEvent = state as Object[];
                    
                    // Every exception is caught here so that execution still reaches the Set call
                    // below and the wait loop can finish. The error message goes into the returned
                    // text instead.
                    try
                    {
                        exceptionStr += ((EventLoggerParser)parserAndEvent[0]).ConvertSMPBinaryToTimeValueGraphVector(subBuffer, false);
                    }
                    catch (Exception ex)
                    {
                        // Each message ends with a newline, so several failures show up on
                        // separate lines.
                        exceptionStr += ex.Message + Environment.NewLine;
                    }
                    ((ManualResetEvent)parserAndEvent[1]).Set();
                }, new Object[] { eventLoggerParser, threadEvtList.Last() });

                // The parser's mTimeValueGraphVector is collected right after queuing. It is read
                // only after the wait loop below, once the worker has signalled.
                mTimeValueGraphVectorList.Add(eventLoggerParser.mTimeValueGraphVector);
            }
            // Waits on the events in creation order and closes each one. Conversion must not start
            // until every worker has finished writing its parser's output.
            foreach (ManualResetEvent evt in threadEvtList)
            {
                evt.WaitOne();
                evt.Close();
            }
            // Runs on the calling thread after all parsing is done. It also issues DELETE and
            // UPDATE statements against ChargeCycleSummary, so calling this method changes the
            // database even if its result is never inserted.
            SortedDictionary<Int64, Hashtable> chargeCycleCountTocycleSummary = ConvertSMPParsedTimeValueGraphVectorListToCycleSummaryList(mTimeValueGraphVectorList, lifeLogCycleRecordList);
            return new Tuple<String, SortedDictionary<Int64, Hashtable>>(exceptionStr, chargeCycleCountTocycleSummary);
           
        }

        /// <summary>
        /// Scans from the last record backwards and returns the first ChargeCycleCount that parses
        /// as Int64; Int64.MaxValue marks a group with no usable count. Example: counts "", "12"
        /// and "NaN", from first to last, return 12. Both "NaN" and a translated "text(raw)" value
        /// fail TryParse.
        /// </summary>
        private static Int64 getChargeCycleCount(List<Hashtable> records)
        {
            Int64 newGroup = Int64.MaxValue;

            for (int i = records.Count - 1; i >= 0; --i)
            {
                Hashtable record = records[i];
                Int64 value;
                // Every parsed column value is stored as a string, so the String cast holds for
                // this key. A missing column reads as null and is skipped.
                if (record["ChargeCycleCount"] != null && (String)record["ChargeCycleCount"] != "" && Int64.TryParse((String)record["ChargeCycleCount"], out value))
                {
                    return value;
                }
            }
            return newGroup;
        }

        /// <summary>
        /// Builds the per-cycle summaries in stages. It flattens the parsed columns into one
        /// Hashtable per record, makes Time non-decreasing, cuts the records into cycle groups and
        /// keys each group. It then reconciles those keys with stored ChargeCycleSummary rows and
        /// builds a summary for each remaining key. The group without a count is keyed
        /// Int64.MaxValue, so it sorts last.
        /// </summary>
        private SortedDictionary<Int64, Hashtable> ConvertSMPParsedTimeValueGraphVectorListToCycleSummaryList(List<Dictionary<String,TimeValueGraph>> mTimeValueGraphVectorList, SortedDictionary<Int64, Hashtable> lifeLogCycleRecordList) 
        {
            SortedDictionary<Int64, Hashtable> ChargeCycleCountTocycleSummary = new SortedDictionary<Int64, Hashtable>();
            List<Hashtable> allRecords = new List<Hashtable>();
            // Raw record times in record order. They are kept apart from the Hashtables so that
            // the timestamp repair below compares unadjusted times.
            List<Tuple<Double, Boolean>> timeTupleList = new List<Tuple<Double, Boolean>>();
            for (int i = 0; i < mTimeValueGraphVectorList.Count; ++i)
            {
                Dictionary<String, TimeValueGraph> mTimeValueGraphVector = mTimeValueGraphVectorList[i];
                // Every vector must contain a RecordID graph. Its count sets how many records the
                // vector yields, and its times become each record's Time and ActualTime. A column
                // with no value at index j is left out of that record, so reading that key later
                // returns null.
                int idVecSize = mTimeValueGraphVector["RecordID"].GetNumTimeValue();
                for (int j = 0; j < idVecSize; ++j)
                {
                    Hashtable record = new Hashtable();
                    Tuple<Double, Boolean> timeTuple = mTimeValueGraphVector["RecordID"].GetTimeAtIdx(j);
                    // Time starts as a Double, and the repair below replaces it with a string for
                    // every record except the first, which keeps its Double. That is why readers
                    // of Time go through Convert.ToString. Hashtable.Add throws on a duplicate
                    // key, so a parsed column named Time or ActualTime would throw below.
                    record.Add("Time", timeTuple.Item1);
                    record.Add("ActualTime", timeTuple.Item1);
                    foreach (String columnName in mTimeValueGraphVector.Keys)
                    {
                        TimeValueGraph timeValueGraph = mTimeValueGraphVector[columnName];
                        
                        if (timeValueGraph.HasTimeValueAtIdx(j) == true)
                        {
                            // Invalid samples become the text NaN. Integer TryParse calls later in
                            // this class reject that text, so such fields end up NULL.
                            if (timeValueGraph.IsInvalidValueAtIdx(j) == true)
                            {
                                record.Add(columnName, "NaN");
                            }
                            else
                            {
                                String rawValue = timeValueGraph.GetValueAtIdx(j);
                                String translatedValue = "";
                                // A translated value is stored as "text(raw)", so that column no
                                // longer parses as a number. The raw value is kept as is only when
                                // GetTranslateValue returns false. Example: raw 3 with translation
                                // T becomes "T(3)".
                                if (metaData.GetTranslateValue(columnName, rawValue, ref translatedValue) == true)
                                {
                                    record.Add(columnName, translatedValue + "(" + rawValue + ")");
                                }
                                else
                                {
                                    record.Add(columnName, rawValue);
                                }
                            }
                        }
                    }
                    // timeTupleList and allRecords grow together, so index i refers to the same
                    // record in both lists.
                    timeTupleList.Add(timeTuple);
                    allRecords.Add(record);             
                }
            }

            /* Fix Messed up timestamp */
            double timeOffset = 0;

            // Whenever the raw time drops, the offset grows by the drop plus one and applies to
            // this record and every later one; ActualTime keeps the raw value. Example: raw times
            // 100, 105, 3, 7 become Time 100, 105, 106, 110, because the drop to 3 adds 105 - 3 +
            // 1 = 103. The loop starts at 1, so the first record is left unchanged.
            for (int i = 1; i < allRecords.Count; i++)
            {
                double prevTime = timeTupleList[i - 1].Item1;
                double curTime = timeTupleList[i].Item1;
                if (prevTime > curTime)
                {
                    timeOffset += (prevTime - curTime + 1); // add offset to log timestamp
                }
                allRecords[i]["Time"] = System.Convert.ToString(curTime + timeOffset);
            }
            /* Fix Messed up timestamp */

            List<List<Hashtable>> groupedAllRecords = new List<List<Hashtable>>();
            // Records are appended in order. The current group is closed after a charge-cycle
            // record whose next record either is not a charge-cycle record or has different
            // ChargeCycleCount text. Example: A(cycle, 5), B(cycle, 5), C(not cycle), D(cycle, 6)
            // give the groups [A, B] and [C, D], so the records after a cycle's last record open
            // the next group.
            List<Hashtable> groupedRecords = new List<Hashtable>();
            for (int i = 0; i < allRecords.Count; i++)
            {
                
                groupedRecords.Add(allRecords[i]);
                int recordIdPlusOne;
                int recordId;
                // A next record must exist, and both RecordIDs must parse as Int32, for a cut to
                // be made after record i. The last record is never cut here; the step below adds
                // the open group as the final one.
                if (i+1 < allRecords.Count && Int32.TryParse((String)allRecords[i]["RecordID"], out recordId) == true && Int32.TryParse((String)allRecords[i + 1]["RecordID"], out recordIdPlusOne) == true)
                {
                    // if this is chargeCycleRecord and (nextRecordId is not a chargeCycleRecord or nextRecord has different chargeCycleCount then break
                    DataRecordDef recordDef = metaData.GetDataRecordDef(recordId);
                    if (recordDef.isChargeCycleRecord == true)
                    {
                        // The count comparison applies only when both records carry
                        // ChargeCycleCount, and it compares the stored text. So "5" and "05" count
                        // as different cycles.
                        if (metaData.GetDataRecordDef(recordIdPlusOne).isChargeCycleRecord == false
                            || (allRecords[i]["ChargeCycleCount"] != null && allRecords[i + 1]["ChargeCycleCount"] != null && allRecords[i]["ChargeCycleCount"].ToString() != allRecords[i + 1]["ChargeCycleCount"].ToString()))
                        {
                            groupedAllRecords.Add(groupedRecords);
                            groupedRecords = new List<Hashtable>();
                        }
                    }
                        
                }
            }
            // Cuts happen only when a next record exists, so every group, including this last one,
            // holds at least one record. With no records at all, no group is added.
            if (groupedRecords.Count > 0)
            {
                groupedAllRecords.Add(groupedRecords);
            }
            // Finds the last group whose records carry no parsable ChargeCycleCount. Later matches
            // overwrite earlier ones, so only that last group gets the Int64.MaxValue key; any
            // earlier count-less group falls through to the time-based keys below.
            List<Hashtable> latestLifeLogRecords = null;
            SortedDictionary<Int64, List<Hashtable>> latestRecords = new SortedDictionary<Int64, List<Hashtable>>();
            foreach (List<Hashtable> LifeLogRecords in groupedAllRecords) 
            {
                if (getChargeCycleCount(LifeLogRecords) == System.Int64.MaxValue)
                {
                    latestLifeLogRecords = LifeLogRecords;
                }
            }
            foreach (List<Hashtable> LifeLogRecords in groupedAllRecords)
            {
                // The lists are compared by reference, so only that exact group takes the
                // Int64.MaxValue key.
                if (latestLifeLogRecords == LifeLogRecords)
                {
                    latestRecords[Int64.MaxValue] = LifeLogRecords;
                }
                else if (LifeLogRecords == latestLifeLogRecords)
                {
                    latestRecords[Int64.MaxValue] = LifeLogRecords;
                }
                else
                {
                    // Current algorithm depends on the time always increasing. A fraction of a
                    // second is dropped, and a group without a count takes 0.
                    Int64 cycleCount;
                    Int64.TryParse(GetFieldValueFromRecords(LifeLogRecords, "ChargeCycleCount"), out cycleCount);
                    // The key is seconds × 1,000,000 plus the count, both read from the group's
                    // last non-empty Time and ChargeCycleCount. Example: Time "1234.7" and count
                    // "42" give 1234 × 1000000 + 42 = 1234000042. This key becomes the summary's
                    // ChargeCycleCount text. When two groups produce the same key, only the later
                    // one is kept.
                    Int64 timeTick = ((Int64)Convert.ToDouble(GetFieldValueFromRecords(LifeLogRecords, "Time")) * 1000000 + cycleCount);
                    latestRecords[timeTick] = LifeLogRecords;
                }
            }

            List<Int64> existingCycleIDList = new List<Int64>();
            SQLiteCommand command = new SQLiteCommand(cnn);
            // Reads this charger's stored counts in ascending order, skipping NULLs, so
            // existingCycleIDList.Last() is the largest stored key.
            command.CommandText = " SELECT ChargeCycleCount "
                + " FROM ChargeCycleSummary "
                + " WHERE ChargerId = " + chargerCId
                + " Order by ChargeCycleCount ASC";
            SQLiteDataReader existCycleReader = command.ExecuteReader();

            while (existCycleReader.Read() && existCycleReader.HasRows)
            {
                if (existCycleReader.IsDBNull(0) == false)
                {
                    existingCycleIDList.Add(existCycleReader.GetInt64(0));
                }
            }
            existCycleReader.Close();
            List<Int64> newCycleSummaryNoList = latestRecords.Keys.ToList();
            // Deletes this charger's NULL-count rows when the new keys reach across the stored
            // maximum: the first new key is at or below it and the second-largest is at or above
            // it. Such rows include those written for an Int64.MaxValue group. Example: stored 100
            // and 200 with new keys 150, 250 and Int64.MaxValue triggers the delete; new keys 250,
            // 300 and Int64.MaxValue do not. Fewer than two new keys, or no stored counts, never
            // delete.
            if (existingCycleIDList.Count > 0 && latestRecords.Count > 1 && newCycleSummaryNoList.First() <= existingCycleIDList.Last() && newCycleSummaryNoList.ElementAt(newCycleSummaryNoList.Count - 2) >= existingCycleIDList.Last())
            {
                // interrupted, however missed Nan, correct it.
                DbCommand nanCmd = new SQLiteCommand(cnn);
                nanCmd.CommandText = "DELETE FROM ChargeCycleSummary WHERE ChargeCycleCount is NULL AND  ChargerId = " + chargerCId;
                nanCmd.ExecuteNonQuery();
            }
            String oldCycleCounts = "";
            // New cycles whose count is already stored are dropped and only flagged as LastAdded.
            // Each key is stored as the cycle's ChargeCycleCount, so a cycle imported again
            // matches its row.
            foreach (Int64 count in existingCycleIDList)
            {
                // A matching key is removed, so that group is neither summarized nor inserted
                // again, and its count is added to the list for the UPDATE below. Example: a
                // stored 1234000042 removes that key and appends "1234000042," to oldCycleCounts.
                if (latestRecords.ContainsKey(count))
                {
                    latestRecords.Remove(count);
                    oldCycleCounts += count + ",";
                }
            }
            newCycleSummaryNoList = latestRecords.Keys.ToList();
            if (oldCycleCounts.Length > 0)
            {
                // Marks the already-stored rows with LastAdded = 'True'. The Substring drops the
                // trailing comma, so counts 100 and 200 give IN (100,200). Nothing runs when no
                // key matched.
                command.CommandText = " UPDATE ChargeCycleSummary "
                    + " SET LastAdded = 'True' "
                    + " WHERE ChargerId = " + chargerCId
                    + " AND ChargeCycleCount IN (" + oldCycleCounts.Substring(0, oldCycleCounts.Length - 1) + ")";
                command.ExecuteNonQuery();
            }
            String pointIndication = "";
            // Keys enumerate in ascending order, so pointIndication carries each summary's
            // IndicationState curve into the next, later one. The first cycle sees an empty
            // previous indication.
            foreach (Int64 Key in latestRecords.Keys)
            {
                Int32 orderIdx = newCycleSummaryNoList.IndexOf(Key);
                Hashtable CycleSummary = new Hashtable();
                List<Hashtable> cycleRecords = latestRecords[Key];
                CycleSummary.Add("ChargerId", chargerCId);
                // Int64.MaxValue becomes an empty ChargeCycleCount, which getInt64 later turns
                // into NULL. Every other key is written as its decimal text.
                CycleSummary.Add("ChargeCycleCount", Key == System.Int64.MaxValue ? "" : Key.ToString());
                // GetFieldValueFromRecords takes the last non-empty value in the group, so scalar
                // fields come from the group's latest record that carries them. A field that no
                // record carries is "", which is later stored as NULL.
                CycleSummary.Add("SftMajor", GetFieldValueFromRecords(cycleRecords, "SftMajor"));
                CycleSummary.Add("SftMinor", GetFieldValueFromRecords(cycleRecords, "SftMinor"));
                CycleSummary.Add("SftBuild", GetFieldValueFromRecords(cycleRecords, "SftBuild"));
                CycleSummary.Add("SftVariant", GetFieldValueFromRecords(cycleRecords, "SftVariant"));
                
                CycleSummary.Add("AlgId", GetFieldValueFromRecords(cycleRecords, "AlgId"));
                CycleSummary.Add("AlgVerMaj", GetFieldValueFromRecords(cycleRecords, "AlgVerMaj"));
                CycleSummary.Add("AlgVerMin", GetFieldValueFromRecords(cycleRecords, "AlgVerMin"));

                CycleSummary.Add("StatusCumulative", GetFieldValueFromRecords(cycleRecords, "StatusCumulative"));
                CycleSummary.Add("FaultsCumulative", GetFieldValueFromRecords(cycleRecords, "FaultsCumulative"));

                CycleSummary.Add("BattVoStart", GetFieldValueFromRecords(cycleRecords, "BattVoStart"));
                CycleSummary.Add("BattVoMax", GetFieldValueFromRecords(cycleRecords, "BattVoMax"));
                CycleSummary.Add("ChDur", GetFieldValueFromRecords(cycleRecords, "ChDur"));
                CycleSummary.Add("AmpHrs", GetFieldValueFromRecords(cycleRecords, "AmpHrs"));

                CycleSummary.Add("McuTmpMin", GetFieldValueFromRecords(cycleRecords, "McuTmpMin"));
                CycleSummary.Add("McuTmpMax", GetFieldValueFromRecords(cycleRecords, "McuTmpMax"));

                CycleSummary.Add("IntTmp1Min", GetFieldValueFromRecords(cycleRecords, "IntTmp1Min"));
                CycleSummary.Add("IntTmp1Max", GetFieldValueFromRecords(cycleRecords, "IntTmp1Max"));
                CycleSummary.Add("IntTmp2Min", GetFieldValueFromRecords(cycleRecords, "IntTmp2Min"));
                CycleSummary.Add("IntTmp2Max", GetFieldValueFromRecords(cycleRecords, "IntTmp2Max"));

                CycleSummary.Add("BattTmpMin", GetFieldValueFromRecords(cycleRecords, "BattTmpMin"));
                CycleSummary.Add("BattTmpMax", GetFieldValueFromRecords(cycleRecords, "BattTmpMax"));

                CycleSummary.Add("MinAcVolt", GetFieldValueFromRecords(cycleRecords, "MinAcVolt"));
                CycleSummary.Add("MaxAcVolt", GetFieldValueFromRecords(cycleRecords, "MaxAcVolt"));

                CycleSummary.Add("ChargeCycleType", GetFieldValueFromRecords(cycleRecords, "ChargeCycleType"));
                


                CycleSummary.Add("IndicatingGreater80PctEndBattCurrent", GetFieldValueFromRecords(cycleRecords, "IndicatingGreater80PctEndBattCurrent"));
                CycleSummary.Add("IndicatingGreater80PctEndBattTemp", GetFieldValueFromRecords(cycleRecords, "IndicatingGreater80PctEndBattTemp"));
                CycleSummary.Add("IndicatingGreater80PctElapsedTime", GetFieldValueFromRecords(cycleRecords, "IndicatingGreater80PctElapsedTime"));
                CycleSummary.Add("EnergyReturnedWhenIndicatingGreater80Pct", GetFieldValueFromRecords(cycleRecords, "EnergyReturnedWhenIndicatingGreater80Pct"));

                CycleSummary.Add("IndicatingFinishElapsedTime", GetFieldValueFromRecords(cycleRecords, "IndicatingFinishElapsedTime"));
                CycleSummary.Add("EnergyReturnedInIndicatedFinish", GetFieldValueFromRecords(cycleRecords, "EnergyReturnedInIndicatedFinish"));
                CycleSummary.Add("EndOfChargeACVoltage", GetFieldValueFromRecords(cycleRecords, "EndOfChargeACVoltage"));
                CycleSummary.Add("EndOfChargeBattVoltage", GetFieldValueFromRecords(cycleRecords, "EndOfChargeBattVoltage"));
                CycleSummary.Add("EndOfChargeBattCurrent", GetFieldValueFromRecords(cycleRecords, "EndOfChargeBattCurrent"));
                CycleSummary.Add("EndOfChargeBatteryTemp", GetFieldValueFromRecords(cycleRecords, "EndOfChargeBatteryTemp"));
                CycleSummary.Add("EnergyReturned", GetFieldValueFromRecords(cycleRecords, "EnergyReturned"));

                CycleSummary.Add("ExternalAHReturnTarget", GetFieldValueFromRecords(cycleRecords, "ExternalAHReturnTarget"));
                CycleSummary.Add("NumMaintenanceChargesInStorage", GetFieldValueFromRecords(cycleRecords, "NumMaintenanceChargesInStorage"));
                CycleSummary.Add("AveEnergyReturned", GetFieldValueFromRecords(cycleRecords, "AveEnergyReturned"));

                // Start timestamps come from the group's first record. End timestamps come from
                // its last charge-cycle record or its last record with RecordID 6 or 11, and stay
                // "" when there is none.
                String[] timeStamps = GetStartEndTimeStamp(cycleRecords);
                String startTimeStamp = timeStamps[0];
                String endTimeStamp = timeStamps[1];
                String actualStartTimeStamp = timeStamps[2];
                String actualEndTimeStamp = timeStamps[3];

                CycleSummary.Add("StartTimeStamp", startTimeStamp);
                CycleSummary.Add("EndTimeStamp", endTimeStamp);
                CycleSummary.Add("ActualStartTimeStamp", actualStartTimeStamp);
                CycleSummary.Add("ActualEndTimeStamp", actualEndTimeStamp);

                // Starts empty and is filled below only when the charge begin time is at or after
                // StartTimeStamp.
                CycleSummary.Add("TimeBetweenCharges", "");
                // Only the Int64.MaxValue group counts as latest. So a reason other than
                // AlgDisable reads "In Progress" there and "Interrupted" for every other group.
                String[] terminations = GetTermination(cycleRecords, Key==System.Int64.MaxValue); // get the term reason for the latest cycle
                CycleSummary.Add("TermStatus", terminations[0]);
                CycleSummary.Add("TermReason", terminations[1]);

                // Non-numerical curves are strings of the form "[t,v][t,]". Alarm and fault curves
                // use the id-grouped form built by GetAlmFltCurve.
                CycleSummary.Add("AlgStateCurve", GetNonNumericalCurve(cycleRecords, "ChgAlgState"));
                CycleSummary.Add("AlarmIdCurve", GetAlmFltCurve(cycleRecords, "StartStop", "AlarmId"));
                CycleSummary.Add("FaultIdCurve", GetAlmFltCurve(cycleRecords, "StartStop", "FaultId"));
                // Numerical curves are flattened Double arrays, which getBlobSQLParameter later
                // packs at 8 bytes per value.
                Double[] curve = GetNumericalCurve(cycleRecords, "Current");
                CycleSummary.Add("CurrentCurve", curve);
                Double[] VcorrCurveQ0 = GetNumericalCurve(cycleRecords, "Vcorr");
                Double[] VcorrCurveQ12 = GetNumericalCurve(cycleRecords, "VcorrQ12");

                // Values sit at the odd indexes of a flattened curve. The Q12 curve replaces the
                // plain one only when every plain value is 0 and some Q12 value is not, and an
                // empty plain curve counts as all zero. Example: Vcorr values 0, 0 with VcorrQ12
                // values 0, 12.5 store VcorrQ12, while Vcorr values 0, 1 keep Vcorr.
                bool VcorrQ0IsZero = true;
                for (int index = 1; index < VcorrCurveQ0.Count(); index += 2)
                    VcorrQ0IsZero = ((VcorrCurveQ0[index] == 0) && VcorrQ0IsZero);

                bool VcorrQ12IsNonZero = false;
                for (int index = 1; index < VcorrCurveQ12.Count(); index += 2)
                    VcorrQ12IsNonZero = ((VcorrCurveQ12[index] != 0) || VcorrQ12IsNonZero);

                if (VcorrQ0IsZero && VcorrQ12IsNonZero)
                    CycleSummary.Add("VcorrCurve", VcorrCurveQ12);
                else
                    CycleSummary.Add("VcorrCurve", VcorrCurveQ0);

                Double[] VfiltCurveQ0 = GetNumericalCurve(cycleRecords, "Vfilt");
                Double[] VfiltCurveQ12 = GetNumericalCurve(cycleRecords, "VfiltQ12");
                
                // The same selection as for Vcorr, applied to Vfilt and VfiltQ12.
                bool VfiltQ0IsZero = true;
                for (int index = 1; index < VfiltCurveQ0.Count(); index += 2)
                    VfiltQ0IsZero = ((VfiltCurveQ0[index] == 0) && VfiltQ0IsZero);

                bool VfiltQ12IsNonZero = false;
                for (int index = 1; index < VfiltCurveQ12.Count(); index += 2)
                    VfiltQ12IsNonZero = ((VfiltCurveQ12[index] != 0) || VfiltQ12IsNonZero);

                if (VfiltQ0IsZero && VfiltQ12IsNonZero)
                    CycleSummary.Add("VfiltCurve", VfiltCurveQ12);
                else
                    CycleSummary.Add("VfiltCurve", VfiltCurveQ0);

                CycleSummary.Add("BatTempCurve", GetNumericalCurve(cycleRecords, "BatTemp"));
                CycleSummary.Add("dVdtCurve", GetNumericalCurve(cycleRecords, "dV/dt"));
                CycleSummary.Add("dIdtCurve", GetNumericalCurve(cycleRecords, "dI/dt"));
                CycleSummary.Add("AhCumulCurve", GetNumericalCurve(cycleRecords, "AhCumul"));
                CycleSummary.Add("CHGKWhCumulCurve", GetNumericalCurve(cycleRecords, "CHGKWhCumul"));

                CycleSummary.Add("SystemStateCurve", GetNonNumericalCurve(cycleRecords, "SystemState"));
                CycleSummary.Add("PowerElectronicsStateCurve", GetNonNumericalCurve(cycleRecords, "PowerElectronicsState"));
                CycleSummary.Add("PowerDerateStatusCurve", GetNonNumericalCurve(cycleRecords, "PowerDerateStatus"));
                CycleSummary.Add("DerateCurrentCurve", GetNumericalCurve(cycleRecords, "DeratingCurrent"));
                CycleSummary.Add("InternalTemperatureForDerateCurve", GetNumericalCurve(cycleRecords, "InternalTemperatureForDerate"));
                CycleSummary.Add("InternalTemperatureSourceCurve", GetNonNumericalCurve(cycleRecords, "InternalTemperatureSource"));
                CycleSummary.Add("ACVCurve", GetNumericalCurve(cycleRecords, "AcVolt"));

                CycleSummary.Add("MaintenanceTimeToRechargeCurve", GetNumericalCurve(cycleRecords, "MaintenanceTimeToRecharge"));

                String indicationState = GetNonNumericalCurve(cycleRecords, "IndicationState");
                CycleSummary.Add("IndicationStateCurve", indicationState);
                // Stored as a boxed DateTime, which getDateTime later unboxes. It must stay a
                // DateTime for that cast to hold.
                CycleSummary.Add("ImportDate", DateTime.Now);

                // The previous summary's IndicationState curve string is passed as the previous
                // indication. pointIndication is updated after the call, so the next cycle
                // receives this cycle's curve.
                String[] chargeBeginTimes = GetBeginChargeTime(cycleRecords, pointIndication);
                pointIndication = indicationState;
                String chargeBeginTime = chargeBeginTimes[0];
                String actualChargeBeginTime = chargeBeginTimes[1];

                // The begin time is empty only when the group has fewer than two records, and then
                // it is replaced by the start time plus one. Example: start "500" gives "501".
                // Convert.ToUInt32 and Convert.ToInt32 need whole-number text here, so a
                // fractional start such as "500.5" throws FormatException.
                CycleSummary.Add("ChargeBeginTime", chargeBeginTime == "" ? System.Convert.ToString(System.Convert.ToUInt32(startTimeStamp) + 1) : chargeBeginTime);
                CycleSummary.Add("ActualChargeBeginTime", actualChargeBeginTime == "" ? System.Convert.ToString(System.Convert.ToInt32(actualStartTimeStamp) + 1) : actualChargeBeginTime);
                
                // Averages the derate temperature curve from the charge begin time onward. The
                // begin time is converted back to Double, so it must be numeric text by this
                // point.
                CycleSummary.Add("AveChargeTemperature", GetAverageValue(CycleSummary, "InternalTemperatureForDerateCurve", System.Convert.ToDouble(CycleSummary["ChargeBeginTime"])));
                String currentChargeBeginTime = ((String)CycleSummary["ChargeBeginTime"]);
                // Example: StartTimeStamp "100" with ChargeBeginTime "160" gives
                // TimeBetweenCharges "60". A begin time earlier than the start leaves it empty.
                if (currentChargeBeginTime != "" && startTimeStamp != "" && (System.Convert.ToDouble(currentChargeBeginTime) >= System.Convert.ToDouble(startTimeStamp)))
                {
                    double timeBetweenCharges = System.Convert.ToDouble(currentChargeBeginTime) - System.Convert.ToDouble(startTimeStamp);
                    CycleSummary["TimeBetweenCharges"] = timeBetweenCharges.ToString();                
                }
                
                // Both derate times are read back from the PowerDerateStatusCurve string added
                // above, so these lines must follow that Add. The temperature figure sums the time
                // spent in five separate values.
                CycleSummary.Add("ACDerateElapsedTime", GetElapsedTimeFromNonNumericalCurve(CycleSummary, "PowerDerateStatusCurve", "AcActive"));
                CycleSummary.Add("TempDerateElapsedTime",
                    GetElapsedTimeFromNonNumericalCurve(CycleSummary, "PowerDerateStatusCurve", "T1HighActive")
                + GetElapsedTimeFromNonNumericalCurve(CycleSummary, "PowerDerateStatusCurve", "T2HighActive")
                + GetElapsedTimeFromNonNumericalCurve(CycleSummary, "PowerDerateStatusCurve", "T3HighActive")
                + GetElapsedTimeFromNonNumericalCurve(CycleSummary, "PowerDerateStatusCurve", "T4HighActive")
                + GetElapsedTimeFromNonNumericalCurve(CycleSummary, "PowerDerateStatusCurve", "McuHighActive"));
                
                CycleSummary.Add("DioControlMaskCurve", GetDioCtrlMaskCurve(cycleRecords, "DioControlMask"));
                CycleSummary.Add("HVccCurve", GetNumericalCurve(cycleRecords, "HVcc"));
                CycleSummary.Add("PfcVoltCurve", GetNumericalCurve(cycleRecords, "PfcVolt"));
                CycleSummary.Add("InStageTempSensor1Curve", GetNumericalCurve(cycleRecords, "InStageTempSensor1"));
                CycleSummary.Add("OutStageTempSensor2Curve", GetNumericalCurve(cycleRecords, "OutStageTempSensor2"));
                CycleSummary.Add("OutStageTempSensor3Curve", GetNumericalCurve(cycleRecords, "OutStageTempSensor3"));
                CycleSummary.Add("OutStageTempSensor4Curve", GetNumericalCurve(cycleRecords, "OutStageTempSensor4"));
                CycleSummary.Add("fanHours", GetFieldValueFromRecords(cycleRecords, "fanHours"));
                CycleSummary.Add("FanEqFullVoltHrs", GetFieldValueFromRecords(cycleRecords, "FanEqFullVoltHrs"));
                CycleSummary.Add("IntTmp3Min", GetFieldValueFromRecords(cycleRecords, "IntTmp3Min"));
                CycleSummary.Add("IntTmp3Max", GetFieldValueFromRecords(cycleRecords, "IntTmp3Max"));
                CycleSummary.Add("IntTmp4Min", GetFieldValueFromRecords(cycleRecords, "IntTmp4Min"));
                CycleSummary.Add("IntTmp4Max", GetFieldValueFromRecords(cycleRecords, "IntTmp4Max"));
                CycleSummary.Add("FanCurrCurve", GetNumericalCurve(cycleRecords, "FanCurr"));
                CycleSummary.Add("FanTachCurve", GetNumericalCurve(cycleRecords, "FanTach"));
                CycleSummary.Add("FanOutVCurve", GetNumericalCurve(cycleRecords, "FanOutV"));
                CycleSummary.Add("PwrCmdCurve", GetNumericalCurve(cycleRecords, "PwrCmd"));
                CycleSummary.Add("RecordIDCurve", GetNumericalCurve(cycleRecords, "RecordID"));
                CycleSummary.Add("AuxDCDCVCurve", GetNumericalCurve(cycleRecords, "AuxDcDcV"));
                CycleSummary.Add("AuxDCDCICurve", GetNumericalCurve(cycleRecords, "AuxDcDcI"));

                CycleSummary.Add("AuxDcDcStReasonCurve", GetNonNumericalCurve(cycleRecords, "AuxDcDcStReason"));
                CycleSummary.Add("AuxDcDcSpReasonCurve", GetNonNumericalCurve(cycleRecords, "AuxDcDcSpReason"));
                CycleSummary.Add("AuxDcDcElapsedTmCurve", GetNumericalCurve(cycleRecords, "AuxDcDcElapsedTm"));
                CycleSummary.Add("AuxDcDcAccumWhCurve", GetNumericalCurve(cycleRecords, "AuxDcDcAccumWh"));
                CycleSummary.Add("IntCurrCurve", GetNumericalCurve(cycleRecords, "IntCurr"));
                CycleSummary.Add("IntVoltCurve", GetNumericalCurve(cycleRecords, "IntVolt"));

                CycleSummary.Add("CANErrActCnt", GetFieldValueFromRecords(cycleRecords, "CANErrActCnt"));
                CycleSummary.Add("CANErrPsvCnt", GetFieldValueFromRecords(cycleRecords, "CANErrPsvCnt"));
                CycleSummary.Add("CANErrBusOffCnt", GetFieldValueFromRecords(cycleRecords, "CANErrBusOffCnt"));
                CycleSummary.Add("CANErrOvrFlwCnt", GetFieldValueFromRecords(cycleRecords, "CANErrOvrFlwCnt"));
                CycleSummary.Add("CANErrRxOvrFlwCnt", GetFieldValueFromRecords(cycleRecords, "CANErrRxOvrFlwCnt"));
                CycleSummary.Add("CANErrTxOvrFlwCnt", GetFieldValueFromRecords(cycleRecords, "CANErrTxOvrFlwCnt"));

                ChargeCycleCountTocycleSummary[Key] = CycleSummary;
            }
            return ChargeCycleCountTocycleSummary;
        }

        /// <summary>
        /// Packs each Double into 8 bytes in BitConverter's platform byte order, one after another.
        /// Example: 3 values give 24 bytes, and an empty array gives an empty byte array.
        /// </summary>
        private static Byte[] ToByteArray(Double[] inputArray)
        {
            Byte[] outputBytesArray = new byte[inputArray.Length * 8];
            int i = 0;
            foreach (var num in inputArray)
            {
                Array.Copy(BitConverter.GetBytes(num), 0, outputBytesArray, i, 8);
                i += 8;
            }
            return outputBytesArray;
        }

        /// <summary>
        /// Walks the records from index 1 and returns the Time and ActualTime of the first record
        /// whose IndicationState is LessThan80, GreaterThan80 or Finishing and differs from the
        /// last non-empty state seen. The comparison starts from prevCycleIndication. If no record
        /// qualifies, the last record's times are returned; with fewer than two records, both are
        /// "". Example: states "", Idle, LessThan80 at times 10, 20, 30 return "30".
        /// </summary>
        private static String[] GetBeginChargeTime(List<Hashtable> cycleRecords, String prevCycleIndication)
        {
            String chargeBeginTime = "";
            String actualChargeBeginTime = "";
            String prevRecordIndication = prevCycleIndication;
            for (int idx = 1; idx < cycleRecords.Count; ++idx)
            {
                Hashtable record = cycleRecords[idx];
                chargeBeginTime = System.Convert.ToString(record["Time"]);
                actualChargeBeginTime = System.Convert.ToString(record["ActualTime"]);
                if ((String)record["IndicationState"] == "LessThan80" || (String)record["IndicationState"] == "GreaterThan80" || (String)record["IndicationState"] == "Finishing")
                {
                    if (prevRecordIndication != ((String)record["IndicationState"]))
                    {
                        return new String[] { chargeBeginTime,  actualChargeBeginTime};
                    }
                }
                // A missing column reads as null, which also passes this test, so the previous
                // state becomes null. Only an empty string leaves the previous state unchanged.
                if ((String)record["IndicationState"] != "")
                {
                    prevRecordIndication = ((String)record["IndicationState"]);
                }
            }
            return new String[] { chargeBeginTime, actualChargeBeginTime };
        }

        /// <summary>
        /// Returns the trimmed value from the last record in which the column is non-empty, or ""
        /// when no record has one. Values that are not strings, such as the first record's Double
        /// Time, go through Convert.ToString, which turns null into "". Example: values "", " 3 "
        /// and null give "3".
        /// </summary>
        private static String GetFieldValueFromRecords(List<Hashtable> cycleRecords, String colName) 
        {
            String value = "";
            foreach(Hashtable record in cycleRecords)
            {
                String raw = record[colName] != null && record[colName].GetType().Name == "String" ? (String)record[colName] : System.Convert.ToString(record[colName]);
                if(raw != null && raw != "")
                {
                    value = raw.Trim();
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the start, end, actual start and actual end, in that order. The group must not
        /// be empty, because record 0 is read directly. End values are normalised through Double,
        /// so " 120 " becomes "120". Start values keep whatever text or Double the first record
        /// held.
        /// </summary>
        private String[] GetStartEndTimeStamp(List<Hashtable> cycleRecords)
        {
            String startTimeStamp = System.Convert.ToString(cycleRecords[0]["Time"]); // Time
            String endTimeStamp = "";

            String actualStartTimeStamp = System.Convert.ToString(cycleRecords[0]["ActualTime"]); // ActualTime
            String actualEndTimeStamp = "";
            
            foreach (Hashtable record in cycleRecords)
            {
                String recordId = (String)record["RecordID"]; // RecordID
                // RecordIDs 6 and 11 are accepted by their text before the definition lookup. Any
                // other RecordID must convert to Int32 for GetDataRecordDef. The last matching
                // record wins.
                if (recordId == "6" || recordId == "11" || metaData.GetDataRecordDef(System.Convert.ToInt32(recordId)).isChargeCycleRecord == true)
                {
                    actualEndTimeStamp = System.Convert.ToDouble(System.Convert.ToString(record["ActualTime"]).Trim()).ToString();
                    endTimeStamp = System.Convert.ToDouble(System.Convert.ToString(record["Time"]).Trim()).ToString();
                }
            }
            return new String[] { startTimeStamp, endTimeStamp, actualStartTimeStamp, actualEndTimeStamp };
        }

        /// <summary>
        /// Derives the termination pair from the group's last TermReason. Example: AlgDisable with
        /// no FaultsCumulative gives Normal Finish and Algo Finish, and AlgDisable with
        /// FaultsCumulative X gives Interrupted and X. Any other reason, including "", gives
        /// Interrupted, or In Progress for the latest cycle, with the reason copied.
        /// </summary>
        private static String[] GetTermination(List<Hashtable> cycleRecords, Boolean latestCycle)
        {
            String[] terminations = new String[2];
            terminations[0] = "";
            terminations[1] = "";
            String termReason = GetFieldValueFromRecords(cycleRecords, "TermReason");
            if (termReason == "AlgDisable")
            {
                String faultsCumulative = GetFieldValueFromRecords(cycleRecords, "FaultsCumulative");
                if (faultsCumulative == "")
                { 
                    terminations[0] = "Normal Finish";
                    terminations[1] = "Algo Finish";
                }
                else
                {
                    terminations[0] = "Interrupted";
                    terminations[1] = faultsCumulative;
                }
            }
            else
            {
                if (!latestCycle)
                {
                    terminations[0] = "Interrupted";
                    terminations[1] = termReason;
                }
                else
                {
                    terminations[0] = "In Progress";
                    terminations[1] = termReason;
                }
            }
            return terminations;
        }

        private static Double[] GetNumericalCurve(List<Hashtable> cycleRecords, String columnName)
        {
            List<List<Double>> curveList = new List<List<double>>();
            for (int i = 0; i < cycleRecords.Count; ++i)
            {
                String timeValue = System.Convert.ToString(cycleRecords[i]["Time"]);
                String value = (String)cycleRecords[i][columnName];
                if (value != null && value != "" && timeValue != "")
                {
                    Double time = System.Convert.ToDouble(timeValue);
                    Double v = System.Convert.ToDouble(value);
                    List<Double> pair = new List<double>();
                    pair.Add(time);
                    pair.Add(v);
                    curveList.Add(pair);                    
                }
            }
            Double[] curveArray = new Double[curveList.Count * 2];
            for (int i = 0; i < curveList.Count; ++i)
            {
                List<Double> pair = curveList[i];
                curveArray[i * 2] = pair[0];
                curveArray[i * 2 + 1] = pair[1];
            }
            return curveArray;
        }

        /// <summary>
        /// Takes the rows that carry both a StartStop value and an id, groups them by id, and
        /// renders each id as "id:[time,state][time,state]|". ALMFLT_eContinued is written as
        /// ALMFLT_eStarted. Example: id 7 started at 10 and stopped with value S at 40 gives
        /// "7:[10,ALMFLT_eStarted][40,S]|". Ids come out in Hashtable enumeration order, and an id
        /// still started gets no closing entry.
        /// </summary>
        private static String GetAlmFltCurve(List<Hashtable> cycleRecords, String startStopColumnName, String columnName)
        {
            String Time = "";
            Hashtable curveIdx2TimeValue = new Hashtable();
            for (int i = 0; i < cycleRecords.Count; ++i)
            {
                Time = System.Convert.ToString(cycleRecords[i]["Time"]);
                String startStopValue = (String)cycleRecords[i][startStopColumnName];
                String idLevel = (String)cycleRecords[i][columnName];
                if (startStopValue != null && startStopValue != "" && idLevel != null && idLevel != "")
                {
                    // Time,StartStop,AlarmID/FaultID
                    List<String> pair = new List<String>();
                    pair.Add(Time);
                    if (startStopValue == "ALMFLT_eContinued")
                    {
                        startStopValue = "ALMFLT_eStarted"; // treat a continous start as first start
                    }
                    pair.Add(startStopValue);
                    if (!curveIdx2TimeValue.ContainsKey(idLevel))
                    {
                        curveIdx2TimeValue.Add(idLevel, new List<List<String>>());
                    }
                    ((List<List<String>>)(curveIdx2TimeValue[idLevel])).Add(pair);
                }
            }

            String curveStr = "";
            foreach (String key in curveIdx2TimeValue.Keys)
            {
                List<List<String>> curve = (List<List<String>>)(curveIdx2TimeValue[key]);

                curveStr += key + ":";
                for (int i = 0; i < curve.Count; ++i)
                {
                    List<String> pair = curve[i];
                    curveStr += "[" + pair[0] + "," + pair[1] + "]";
                }
                curveStr += "|";
            }
            return curveStr;
        }

        private static String GetDioCtrlMaskCurve(List<Hashtable> cycleRecords, String columnName)
        {
            //Time, LastByte
            //8,"WAK_SCSI|AC_CONTROL_OFF|CHARGER_HIGH_VOLTAGE_ON|"
            //9,"AC_CONTROL_OFF|CHARGER_HIGH_VOLTAGE_ON|"
            //614,"AC_CONTROL_OFF|CHARGER_HIGH_VOLTAGE_ON|EN_DRIVER_12V_BATT"
            //615,"AC_CONTROL_OFF|CHARGER_HIGH_VOLTAGE_ON|EN_DRIVER_12V_BATT|FAN_ON_OFF"

            // WAK_SCIS:[8,Start][9,Stop]
            // AC_control_off: [8:Start], [9:Stop]
            // CHARGER_HIGH_VOLTAGE_ON:[8:Start], [9:Stop]
            // EN_DRIVER_12V_BATT: [614:Start], [614:Stop]
            // FAN_ON_OFF:[614:Start], [614:Stop]
            String Time = "";
            // For each record with a mask, every key seen so far gets a Start when the mask text
            // contains it and a Stop otherwise, but only when its state changes. Presence is a
            // substring test, so a key contained in another key's name also counts as present.
            // Keys keep any spaces left by the split, and they come out in Hashtable enumeration
            // order.
            Hashtable curveIdx2TimeValue = new Hashtable();
            // The largest Time seen over all records, including those without a mask. It closes
            // any key that is still started at the end, and it starts at "0".
            String stopTime = "0";
            for (int i = 0; i < cycleRecords.Count; ++i)
            {
                Time = System.Convert.ToString(cycleRecords[i]["Time"]);
                // Double.Parse needs every record's Time to be numeric text in the current
                // culture.
                if (Double.Parse(Time) > Double.Parse(stopTime))
                {
                        stopTime = Time;
                }
                String value = (String)cycleRecords[i][columnName];
                if (value != null && value != "")
                {
                    foreach(String maskKey in value.Split('|'))
                    {
                        if (maskKey.Trim().Length > 0 && !curveIdx2TimeValue.ContainsKey(maskKey) )
                        {
                            curveIdx2TimeValue.Add(maskKey, new List<List<String>>());
                        }
                    }
                    foreach (String key in curveIdx2TimeValue.Keys)
                    {
                        // Time,StartStop,Key
                        List<String> pair = new List<String>();
                        pair.Add(Time);
                        if (value.IndexOf(key) > -1)
                        {
                            pair.Add("Start");
                        }
                        else
                        {
                            pair.Add("Stop");
                        }
                        List<String> prevValue = null;
                        // A new List starts with Capacity 0 and any Add raises it, so Capacity > 0
                        // works here as a not-empty test.
                        if (((List<List<String>>)(curveIdx2TimeValue[key])).Capacity > 0)
                        {
                            prevValue = ((List<List<String>>)(curveIdx2TimeValue[key])).Last();
                        }
                        
                        // Only state changes are kept. Example: masks "A|B|" at 8 and "B|" at 9
                        // give A:[8,Start][9,Stop] and B:[8,Start]. The closing step below then
                        // extends B to [8,Start][9,Stop].
                        if (prevValue == null ||  prevValue[1] != pair[1])
                        {
                            ((List<List<String>>)(curveIdx2TimeValue[key])).Add(pair);
                        }
                    }
                }
            }
            String curveStr = "";
            foreach (String key in curveIdx2TimeValue.Keys)
            {
                List<List<String>> curve = (List<List<String>>)(curveIdx2TimeValue[key]);
                List<String> pair = null;
                curveStr += key + ":";
                for (int i = 0; i < curve.Count; ++i)
                {
                    pair = curve[i];
                    curveStr += "[" + pair[0] + "," + pair[1] + "]";
                }
                // pair holds the key's last entry. Each key has at least one entry, because the
                // record that registers a key also adds a Start for it.
                if (pair[1] == "Start")
                {
                    curveStr += "[" + stopTime + ",Stop]";
                }
                curveStr += "|";
            }
            return curveStr;
        }

        /// <summary>
        /// Records only value changes as "[time,value]", then appends "[lastTime,]" so the final
        /// state has an end time. This closing entry is what lets
        /// GetElapsedTimeFromNonNumericalCurve close a span at the end. An empty input yields
        /// "[,]".
        /// </summary>
        private static String GetNonNumericalCurve(List<Hashtable> cycleRecords, String columnName)
        {
            List<List<String>> curveList = new List<List<String>>();
            
            String time = "";
            for (int i = 0; i < cycleRecords.Count; ++i)
            {
                time = System.Convert.ToString(cycleRecords[i]["Time"]);
                String value = System.Convert.ToString(cycleRecords[i][columnName]);
                if (value != null && value != "" && time != "")
                {
                    Double numTime = System.Convert.ToDouble(time);
                    List<String> pair = new List<String>();
                    pair.Add(time);
                    pair.Add(value);
                    // Example: values A, A, B at times 1, 2, 3, with the last record at 4, give
                    // "[1,A][3,B][4,]". Only the value text is compared.
                    if (curveList.Count == 0 || curveList[curveList.Count - 1][1] != value)
                    {
                        curveList.Add(pair);
                    }
                }
            }
            // time holds the Time of the group's last record, whether or not that record carried
            // the column.
            List<String> closingPair = new List<String>();
            closingPair.Add(time);
            closingPair.Add("");
            curveList.Add(closingPair);
            String curveStr = "";
            for (int i = 0; i < curveList.Count; ++i)
            {
                List<String> pair = curveList[i];
                curveStr += "[" + pair[0] + "," + pair[1] + "]";
            }
            return curveStr;
        }

        

        /// <summary>
        /// Adds one parameter per column for each summary, named after the column plus the
        /// summary's index within the given list, so the list must be the batch the INSERT text was
        /// written for. Scalars go through the get* converters, which turn empty or unparsable
        /// values into DBNull. Curves go through getBlobSQLParameter. The numeric converters call
        /// ToString on the value, so those keys must be present in each summary.
        /// </summary>
        private static void BuildSQLCommandParameterFromCycleSummary(SQLiteCommand sqliteCommand, List<Hashtable> cycleSummaryList)
        {
            for (int i = 0; i < cycleSummaryList.Count; ++i)
            {
                sqliteCommand.Parameters.Add("@ChargerId" + i, System.Data.DbType.Int32).Value = getInt32(cycleSummaryList[i]["ChargerId"]);
                // CycleId is added by InsertCycleSummaryIntoDB, so summaries must pass through it
                // before this runs.
                sqliteCommand.Parameters.Add("@CycleId" + i, System.Data.DbType.Int64).Value = getInt64(cycleSummaryList[i]["CycleId"]);
                sqliteCommand.Parameters.Add("@ChargeCycleCount" + i, System.Data.DbType.Int64).Value = getInt64(cycleSummaryList[i]["ChargeCycleCount"]);
                sqliteCommand.Parameters.Add("@SftMajor" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftMajor"]);
                sqliteCommand.Parameters.Add("@SftMinor" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftMinor"]);
                sqliteCommand.Parameters.Add("@SftBuild" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftBuild"]);
                sqliteCommand.Parameters.Add("@SftVariant" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftVariant"]);

                sqliteCommand.Parameters.Add("@AlgId" + i, System.Data.DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["AlgId"]);
                sqliteCommand.Parameters.Add("@AlgVerMaj" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["AlgVerMaj"]);
                sqliteCommand.Parameters.Add("@AlgVerMin" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["AlgVerMin"]);

                sqliteCommand.Parameters.Add("@BattVoStart" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["BattVoStart"]);
                sqliteCommand.Parameters.Add("@BattVoMax" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["BattVoMax"]);
                sqliteCommand.Parameters.Add("@ChDur" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["ChDur"]);
                sqliteCommand.Parameters.Add("@AmpHrs" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["AmpHrs"]);

                sqliteCommand.Parameters.Add("@McuTmpMin" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["McuTmpMin"]);
                sqliteCommand.Parameters.Add("@McuTmpMax" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["McuTmpMax"]);

                sqliteCommand.Parameters.Add("@IntTmp1Min" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp1Min"]);
                sqliteCommand.Parameters.Add("@IntTmp1Max" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp1Max"]);
                sqliteCommand.Parameters.Add("@IntTmp2Min" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp2Min"]);
                sqliteCommand.Parameters.Add("@IntTmp2Max" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp2Max"]);


                sqliteCommand.Parameters.Add("@BattTmpMin" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["BattTmpMin"]);
                sqliteCommand.Parameters.Add("@BattTmpMax" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["BattTmpMax"]);

                sqliteCommand.Parameters.Add("@MinAcVolt" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["MinAcVolt"]);
                sqliteCommand.Parameters.Add("@MaxAcVolt" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["MaxAcVolt"]);

                sqliteCommand.Parameters.Add("@ChargeCycleType" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["ChargeCycleType"]);

                // Elapsed times are Doubles in the summary, and UInt16.TryParse accepts only whole
                // text. So 25 is stored, while 25.5 or a value above 65535 becomes NULL.
                sqliteCommand.Parameters.Add("@ACDerateElapsedTime" + i, System.Data.DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["ACDerateElapsedTime"]);
                sqliteCommand.Parameters.Add("@TempDerateElapsedTime" + i, System.Data.DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["TempDerateElapsedTime"]);
                sqliteCommand.Parameters.Add("@IndicatingGreater80PctEndBattCurrent" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IndicatingGreater80PctEndBattCurrent"]);
                sqliteCommand.Parameters.Add("@IndicatingGreater80PctEndBattTemp" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IndicatingGreater80PctEndBattTemp"]);
                sqliteCommand.Parameters.Add("@IndicatingGreater80PctElapsedTime" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IndicatingGreater80PctElapsedTime"]);
                sqliteCommand.Parameters.Add("@EnergyReturnedWhenIndicatingGreater80Pct" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["EnergyReturnedWhenIndicatingGreater80Pct"]);
                sqliteCommand.Parameters.Add("@IndicatingFinishElapsedTime" + i, System.Data.DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["IndicatingFinishElapsedTime"]);
                sqliteCommand.Parameters.Add("@EnergyReturnedInIndicatedFinish" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["EnergyReturnedInIndicatedFinish"]);
                sqliteCommand.Parameters.Add("@EndOfChargeACVoltage" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeACVoltage"]);
                sqliteCommand.Parameters.Add("@EndOfChargeBattVoltage" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeBattVoltage"]);
                sqliteCommand.Parameters.Add("@EndOfChargeBattCurrent" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeBattCurrent"]);
                sqliteCommand.Parameters.Add("@EndOfChargeBatteryTemp" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeBatteryTemp"]);
                sqliteCommand.Parameters.Add("@EnergyReturned" + i, System.Data.DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["EnergyReturned"]);

                sqliteCommand.Parameters.Add("@ExternalAHReturnTarget" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["ExternalAHReturnTarget"]);
                sqliteCommand.Parameters.Add("@NumMaintenanceChargesInStorage" + i, System.Data.DbType.Int16).Value = getInt16(cycleSummaryList[i]["NumMaintenanceChargesInStorage"]);
                sqliteCommand.Parameters.Add("@AveEnergyReturned" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["AveEnergyReturned"]);

                sqliteCommand.Parameters.Add("@AveChargeTemperature" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["AveChargeTemperature"]);


                sqliteCommand.Parameters.Add("@AlarmIdCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["AlarmIdCurve"]);
                sqliteCommand.Parameters.Add("@FaultIdCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["FaultIdCurve"]);

                sqliteCommand.Parameters.Add("@AlgStateCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["AlgStateCurve"]);

                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["CurrentCurve"], "@CurrentCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["VcorrCurve"], "@VcorrCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["VfiltCurve"], "@VfiltCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["BatTempCurve"], "@BatTempCurve" + i));

                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["dVdtCurve"], "@dVdtCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["dIdtCurve"], "@dIdtCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AhCumulCurve"], "@AhCumulCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["CHGKWhCumulCurve"], "@CHGKWhCumulCurve" + i));

                sqliteCommand.Parameters.Add("@SystemStateCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["SystemStateCurve"]);
                sqliteCommand.Parameters.Add("@PowerElectronicsStateCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["PowerElectronicsStateCurve"]);
                sqliteCommand.Parameters.Add("@PowerDerateStatusCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["PowerDerateStatusCurve"]);
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["DerateCurrentCurve"], "@DerateCurrentCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["InternalTemperatureForDerateCurve"], "@InternalTemperatureForDerateCurve" + i));
                // Assigned directly rather than through getString, so this string is never turned
                // into NULL. GetNonNumericalCurve returns at least "[,]" anyway.
                sqliteCommand.Parameters.Add("@InternalTemperatureSourceCurve" + i, System.Data.DbType.String).Value = cycleSummaryList[i]["InternalTemperatureSourceCurve"];
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["ACVCurve"], "@ACVCurve" + i));

                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["MaintenanceTimeToRechargeCurve"], "@MaintenanceTimeToRechargeCurve" + i));

                sqliteCommand.Parameters.Add("@IndicationStateCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["IndicationStateCurve"]);
                
                sqliteCommand.Parameters.Add("@TermStatus" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["TermStatus"]);
                sqliteCommand.Parameters.Add("@TermReason" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["TermReason"]);
                
                sqliteCommand.Parameters.Add("@StartTimeStamp" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["StartTimeStamp"]);
                sqliteCommand.Parameters.Add("@ActualStartTimeStamp" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["ActualStartTimeStamp"]);
                sqliteCommand.Parameters.Add("@EndTimeStamp" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["EndTimeStamp"]);
                sqliteCommand.Parameters.Add("@ActualEndTimeStamp" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["ActualEndTimeStamp"]);

                sqliteCommand.Parameters.Add("@StatusCumulative" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["StatusCumulative"]);
                sqliteCommand.Parameters.Add("@FaultsCumulative" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["FaultsCumulative"]);
                
                // Handed over as text; an empty TimeBetweenCharges becomes NULL through getString.
                sqliteCommand.Parameters.Add("@TimeBetweenCharges" + i, System.Data.DbType.Double).Value = getString(cycleSummaryList[i]["TimeBetweenCharges"]);
                sqliteCommand.Parameters.Add("@ImportDate" + i, System.Data.DbType.DateTime).Value = getDateTime(cycleSummaryList[i]["ImportDate"]);

                sqliteCommand.Parameters.Add("@ChargeBeginTime" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["ChargeBeginTime"]);
                sqliteCommand.Parameters.Add("@ActualChargeBeginTime" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["ActualChargeBeginTime"]);


                sqliteCommand.Parameters.Add("@DioControlMaskCurve" + i, System.Data.DbType.String).Value = getString(cycleSummaryList[i]["DioControlMaskCurve"]);
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["HVccCurve"], "@HVccCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["PfcVoltCurve"], "@PfcVoltCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["InStageTempSensor1Curve"], "@InStageTempSensor1Curve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["OutStageTempSensor2Curve"], "@OutStageTempSensor2Curve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["OutStageTempSensor3Curve"], "@OutStageTempSensor3Curve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["OutStageTempSensor4Curve"], "@OutStageTempSensor4Curve" + i));
                sqliteCommand.Parameters.Add("@fanHours" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["fanHours"]);
                sqliteCommand.Parameters.Add("@FanEqFullVoltHrs" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["FanEqFullVoltHrs"]);
                sqliteCommand.Parameters.Add("@IntTmp3Min" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp3Min"]);
                sqliteCommand.Parameters.Add("@IntTmp3Max" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp3Max"]);
                sqliteCommand.Parameters.Add("@IntTmp4Min" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp4Min"]);
                sqliteCommand.Parameters.Add("@IntTmp4Max" + i, System.Data.DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp4Max"]);
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["FanCurrCurve"], "@FanCurrCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["FanTachCurve"], "@FanTachCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["FanOutVCurve"], "@FanOutVCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["PwrCmdCurve"], "@PwrCmdCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["RecordIDCurve"], "@RecordIDCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDCDCVCurve"], "@AuxDCDCVCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDCDCICurve"], "@AuxDCDCICurve" + i));
                // The non-numerical curves passed to getBlobSQLParameter are strings, so they are
                // stored as one byte per character.
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDcDcStReasonCurve"], "@AuxDcDcStReasonCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDcDcSpReasonCurve"], "@AuxDcDcSpReasonCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDcDcElapsedTmCurve"], "@AuxDcDcElapsedTmCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDcDcAccumWhCurve"], "@AuxDcDcAccumWhCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["IntCurrCurve"], "@IntCurrCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["IntVoltCurve"], "@IntVoltCurve" + i));

                sqliteCommand.Parameters.Add("@CANErrActCnt" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrActCnt"]);
                sqliteCommand.Parameters.Add("@CANErrPsvCnt" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrPsvCnt"]);
                sqliteCommand.Parameters.Add("@CANErrBusOffCnt" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrBusOffCnt"]);
                sqliteCommand.Parameters.Add("@CANErrOvrFlwCnt" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrOvrFlwCnt"]);
                sqliteCommand.Parameters.Add("@CANErrRxOvrFlwCnt" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrRxOvrFlwCnt"]);
                sqliteCommand.Parameters.Add("@CANErrTxOvrFlwCnt" + i, System.Data.DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrTxOvrFlwCnt"]);
            }
        }

        /// <summary>
        /// Parses the value's text, and any failure, including "", yields DBNull, so the column
        /// becomes NULL. The value must not be null, because ToString is called on it. Example:
        /// "17" gives 17, while "-1" and "NaN" give DBNull.
        /// </summary>
        private static Object getUInt32(Object value)
        {
            UInt32 tmp;
            if (UInt32.TryParse(value.ToString(), out tmp) == true)
            {
                return tmp;
            }
            else
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Follows the same parse-or-DBNull rule as getUInt32. ChargerId arrives as a boxed Int32
        /// and parses back from its text.
        /// </summary>
        private static Object getInt32(Object value)
        {
            Int32 tmp;
            if (int.TryParse(value.ToString(), out tmp) == true)
            {
                return tmp;
            }
            else
            {
                return DBNull.Value;
            }
        }
        /// <summary>
        /// Used for CycleId and ChargeCycleCount. The empty ChargeCycleCount of the Int64.MaxValue
        /// summary becomes NULL here.
        /// </summary>
        private static Object getInt64(Object value)
        {
            Int64 tmp;
            if (Int64.TryParse(value.ToString(), out tmp) == true)
            {
                return tmp;
            }
            else
            {
                return DBNull.Value;
            }
        }

        private static Object getUInt16(Object value)
        {
            UInt16 tmp;
            if (UInt16.TryParse(value.ToString(), out tmp) == true)
            {
                return tmp;
            }
            else
            {
                return DBNull.Value;
            }
        }
        /// <summary>
        /// Used for version parts and similar small counts. Out-of-range or translated "text(raw)"
        /// values give NULL.
        /// </summary>
        private static Object getInt16(Object value)
        {
            Int16 tmp;
            if (Int16.TryParse(value.ToString(), out tmp) == true)
            {
                return tmp;
            }
            else
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Single.TryParse follows the current culture, so a value such as "3.5" parses only where
        /// the period is the decimal separator.
        /// </summary>
        private static Object getSingle(Object value)
        {
            Single tmp;
            if (Single.TryParse(value.ToString(), out tmp) == true)
            {
                return tmp;
            }
            else
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// A null or empty value gives DBNull. A non-empty value must already be a string, because
        /// the cast does not convert other types.
        /// </summary>
        private static Object getString(Object value)
        {
            if (value != null && value.ToString() != "")
            {
                return (String)value;
            }
            else
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// A non-empty value must be a boxed DateTime, such as the ImportDate set during
        /// conversion. The cast unboxes without parsing.
        /// </summary>
        private static Object getDateTime(Object value)
        {
            if (value != null && value.ToString() != "")
            {
                return (DateTime)value;
            }
            else
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Builds a Binary input parameter sized to its byte count. Null or an empty string gives
        /// DBNull with size 0. A Double[] always has non-empty ToString text, so even an empty
        /// curve becomes a zero-length blob rather than NULL. Any type other than String or
        /// Double[] makes the cast throw, and each character of a string must be at most 255 for
        /// Convert.ToByte.
        /// </summary>
        private static SQLiteParameter getBlobSQLParameter(Object blob, String name)
        {
            Object blobValue;
            int blobSize;
            if (blob != null && blob.ToString() != "")
            {
                // A non-numerical curve arrives as text and is stored one byte per character.
                Byte[] blobBytes = blob is String ? ((String)blob).Select(c => Convert.ToByte(c)).ToArray() : ToByteArray((Double[])blob);
                blobValue = blobBytes;
                blobSize = blobBytes.Length;
            }
            else
            {
                blobValue = DBNull.Value;
                blobSize = 0;
            }
            return new SQLiteParameter(name, System.Data.DbType.Binary, blobSize, System.Data.ParameterDirection.Input, true, 0, 0, null, System.Data.DataRowVersion.Current, blobValue);
        }

        /// <summary>
        /// Assigns CycleIds above the charger's highest stored one, in ascending key order. It then
        /// inserts every summary with multi-row INSERT ... SELECT ... UNION SELECT statements.
        /// Because CycleId is added to each Hashtable, a given dictionary can be passed only once;
        /// a second call throws on the duplicate key. An empty dictionary inserts nothing.
        /// </summary>
        public void InsertCycleSummaryIntoDB(SortedDictionary<Int64, Hashtable> ChargeCycleCountTocycleSummary)
        {
            #region assign CycleId
            // With no stored rows, QueryForMaxCycleId returns 0, so numbering starts at 1.
            // Example: a stored maximum of 41 and three summaries give CycleIds 42, 43 and 44,
            // with the Int64.MaxValue summary taking 44.
            Int64 cycleIdFrom = (QueryForMaxCycleId(chargerCId)) + 1;
            foreach (Int64 key in ChargeCycleCountTocycleSummary.Keys)
            {
                ChargeCycleCountTocycleSummary[key].Add("CycleId", cycleIdFrom++);
            }

            #endregion
            List<Hashtable> cycleSummaryList = ChargeCycleCountTocycleSummary.Values.ToList();
            // Each name here needs a matching "@name" + index parameter from
            // BuildSQLCommandParameterFromCycleSummary, so the column list and the parameter set
            // must change together.
            String[] insertColumnNames =
                                    {
                                        "ChargerId",
                                        "CycleId",
                                        "ChargeCycleCount",
                                        "SftMajor",
                                        "SftMinor",
                                        "SftBuild",
                                        "SftVariant",
                                        "AlgId",
                                        "AlgVerMaj",
                                        "AlgVerMin",
                                        "BattVoStart",
                                        "BattVoMax",
                                        "ChDur",
                                        "AmpHrs",
                                        "McuTmpMin",
                                        "McuTmpMax",
                                        "IntTmp1Min",
                                        "IntTmp1Max",
                                        "IntTmp2Min",
                                        "IntTmp2Max",
                                        "BattTmpMin",
                                        "BattTmpMax",
                                        "MinAcVolt",
                                        "MaxAcVolt",
                                        "ChargeCycleType",
                                        "ACDerateElapsedTime",
                                        "TempDerateElapsedTime",
                                        "IndicatingGreater80PctEndBattCurrent",
                                        "IndicatingGreater80PctEndBattTemp",
                                        "IndicatingGreater80PctElapsedTime",
                                        "EnergyReturnedWhenIndicatingGreater80Pct",
                                        "IndicatingFinishElapsedTime",
                                        "EnergyReturnedInIndicatedFinish",
                                        "EndOfChargeACVoltage",
                                        "EndOfChargeBattVoltage",
                                        "EndOfChargeBattCurrent",
                                        "EndOfChargeBatteryTemp",
                                        "EnergyReturned",
                                        "ExternalAHReturnTarget",
                                        "NumMaintenanceChargesInStorage",
                                        "AveEnergyReturned",
                                        "AveChargeTemperature",
                                        "TermStatus",
                                        "TermReason",
                                        "AlgStateCurve",
                                        "AlarmIdCurve",
                                        "FaultIdCurve",
                                        "CurrentCurve",
                                        "VcorrCurve",
                                        "VfiltCurve",
                                        "BatTempCurve",
                                        "dVdtCurve",
                                        "dIdtCurve",
                                        "AhCumulCurve",
                                        "CHGKWhCumulCurve",
                                        "SystemStateCurve",
                                         "PowerElectronicsStateCurve",
                                         "PowerDerateStatusCurve",
                                        "DerateCurrentCurve",
                                        "InternalTemperatureForDerateCurve",
                                        "InternalTemperatureSourceCurve",
                                        "ACVCurve",
                                        "MaintenanceTimeToRechargeCurve",
                                        "IndicationStateCurve",
                                        "StartTimeStamp",
                                        "ActualStartTimeStamp",
                                        "EndTimeStamp",
                                        "ActualEndTimeStamp",
                                        "StatusCumulative",
                                        "FaultsCumulative",
                                        "TimeBetweenCharges",
                                        "ImportDate",
                                        "ChargeBeginTime",
                                        "ActualChargeBeginTime",
                                        "DioControlMaskCurve",
                                        "HVccCurve",
                                        "PfcVoltCurve",
                                        "InStageTempSensor1Curve",
                                        "OutStageTempSensor2Curve",
                                        "OutStageTempSensor3Curve",
                                        "OutStageTempSensor4Curve",
                                        "fanHours",
                                        "FanEqFullVoltHrs",
                                        "IntTmp3Min",
                                        "IntTmp3Max",
                                        "IntTmp4Min",
                                        "IntTmp4Max",
                                        "FanCurrCurve",
                                        "FanTachCurve",
                                        "FanOutVCurve",
                                        "PwrCmdCurve",
                                        "RecordIDCurve",
                                        "AuxDCDCVCurve",
                                        "AuxDCDCICurve",
                                        "AuxDcDcStReasonCurve",
                                        "AuxDcDcSpReasonCurve",
                                        "AuxDcDcElapsedTmCurve",
                                        "AuxDcDcAccumWhCurve",
                                        "IntCurrCurve",
                                        "IntVoltCurve",
                                        "CANErrActCnt",
                                        "CANErrPsvCnt",
                                        "CANErrBusOffCnt",
                                        "CANErrOvrFlwCnt",
                                        "CANErrRxOvrFlwCnt",
                                        "CANErrTxOvrFlwCnt"
                                        };
            SQLiteCommand sqliteCommand = new SQLiteCommand(cnn);

            // Keeps the parameters per statement at or under 999. With the 106 names above,
            // batchSize is 9 and a full batch binds 954 parameters. Adding columns shrinks the
            // batch; with more than 999 columns, batchSize would be 0 and the modulo below would
            // divide by zero.
            int batchSize = 999 / insertColumnNames.Length;
            StringBuilder queryBuilder = new StringBuilder();
            for (int parameterStart = 0; parameterStart < cycleSummaryList.Count; parameterStart++)
            {

                // A new statement starts at each multiple of batchSize, so the statement text
                // always matches the sublist bound when it is flushed.
                if (parameterStart % batchSize == 0)
                {
                    queryBuilder.Clear();
                    queryBuilder.Append("INSERT INTO ChargeCycleSummary (");
                    foreach (String columnName in insertColumnNames)
                    {
                        queryBuilder.Append(columnName + ",");
                    }
                    //trim off the comma on the end
                    queryBuilder.Length -= 1;
                    queryBuilder.Append(") SELECT ");
                }

                foreach (String columnName in insertColumnNames)
                {
                    // Parameter suffixes restart at 0 in every batch (parameterStart % batchSize) because
                    // BuildSQLCommandParameterFromCycleSummary names its parameters by position
                    // within the sublist it is given. The two numbering schemes must stay in step.
                    queryBuilder.Append('@').Append(columnName).Append(parameterStart % batchSize)
                        .Append(',');
                }
                queryBuilder.Length -= 1;
                // UNION merges identical rows, but each row carries its own CycleId, so no rows
                // are merged.
                queryBuilder.Append(" UNION SELECT ");

                // A batch is flushed when it is full or when the last summary has been appended.
                // On the last pass the partial batch holds Count % batchSize summaries. If Count is
                // an exact multiple of batchSize, the first branch below handles it.
                if ((parameterStart + 1) % batchSize == 0 || parameterStart >= cycleSummaryList.Count - 1)
                {
                    // Removes the trailing " UNION SELECT ", which is exactly 14 characters,
                    // leaving a complete statement.
                    queryBuilder.Length -= 14;
                    sqliteCommand.CommandText = queryBuilder.ToString();

                    if ((parameterStart + 1) % batchSize == 0)
                    {
                        // A full batch covers the batchSize summaries that end at parameterStart.
                        // For example, with batchSize = 9 and parameterStart = 17, it covers
                        // indexes 9 to 17.
                        BuildSQLCommandParameterFromCycleSummary(sqliteCommand, cycleSummaryList.GetRange(parameterStart - batchSize + 1, batchSize));
                    }
                    else
                    {
                        // Example: 20 summaries with batchSize 9 flush at indexes 8 and 17 as full
                        // batches, and then at 19 with GetRange(18, 2).
                        BuildSQLCommandParameterFromCycleSummary(sqliteCommand, cycleSummaryList.GetRange(cycleSummaryList.Count - cycleSummaryList.Count % batchSize, cycleSummaryList.Count % batchSize));
                    }
                    // The command object is reused across batches, so each batch runs with only
                    // its own parameters.
                    sqliteCommand.ExecuteNonQuery();
                    sqliteCommand.Parameters.Clear();
                }
            }
        }        
        
        /// <summary>
        /// Returns the charger's highest CycleId, or 0 when it has none, because MAX over no rows
        /// yields NULL. The value -1 would remain only if the reader returned no row at all.
        /// </summary>
        private Int64 QueryForMaxCycleId(Int32 chargerID)
        {
            SQLiteCommand command = new SQLiteCommand(cnn);
            command.CommandText = "SELECT Max(CycleId) FROM ChargeCycleSummary WHERE ChargerId = @ChargerId ";
            
            Int64 cycleId = -1;
            command.Parameters.Add("@ChargerId", System.Data.DbType.Int64).Value = chargerID;
            SQLiteDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                if (reader.IsDBNull(0))
                {
                    cycleId = 0;
                }
                else
                {
                    cycleId = reader.GetInt64(0);
                }
            }
            reader.Close();
            return cycleId;
        }

        /// <summary>
        /// Sums the time spent in one value over a "[time,value]..." curve. Splitting on both
        /// brackets leaves "time,value" pieces separated by empty strings, which are skipped. A
        /// span starts at an entry whose value contains valueToCount and ends at the next entry
        /// whose value is not exactly that text; the closing "[time,]" entry ends any span still
        /// open. Example: "[10,AcActive][25,None][30,AcActive][40,]" gives 15 + 10 = 25 for
        /// AcActive.
        /// </summary>
        public static double GetElapsedTimeFromNonNumericalCurve(Hashtable cycleSummary, String curveColumn, String valueToCount)
        {
            Boolean curveStarted = false;
            String[] timevalues = ((String)cycleSummary[curveColumn]).Split(new char[] { ']', '[' });
            double stTm = 0;
            double accumTm = 0;
            foreach (String value in timevalues)
            {
                if (value != "")
                {
                    if (curveStarted)
                    {
                        String[] pair = value.Split(new char[] { ',' });
                        // Starting a span needs only containment, but continuing it needs an exact
                        // match. So a span started by a value that merely contains valueToCount
                        // ends at the next entry unless that entry is exactly valueToCount.
                        if (pair[1] != valueToCount)
                        {
                            accumTm += System.Convert.ToDouble(pair[0]) - stTm;
                            curveStarted = false;
                        }
                    }
                    else
                    {
                        String[] pair = value.Split(new char[] { ',' });
                        if (pair[1].IndexOf(valueToCount) >= 0)
                        {
                            curveStarted = true;
                            stTm = System.Convert.ToDouble(pair[0]);
                        }
                    }
                }
            }

            return accumTm;
        }

        /// <summary>
        /// Computes the time-weighted mean of a flattened [t, v, ...] curve from beginTime onward.
        /// Each segment that starts at or after beginTime contributes its start value times its
        /// length, so the last point's value is never weighted. Example: {0,10, 5,20, 15,30} from 5
        /// gives 20 × 10 / 10 = 20. No qualifying segment, as with fewer than two points, gives
        /// NaN.
        /// </summary>
        public static double GetAverageValue(Hashtable cycleSummary, String curveColumn, double beginTime)
        {
            // The column must hold a Double[]; the cast throws for any other type, including the
            // strings of non-numerical curves.
            double[] curve = (double[])cycleSummary[curveColumn];
            double integral = 0.0;
            double range = 0.0f;

            for (int i = 0; i < curve.Length - 2; i += 2)
            {
                double time1 = curve[i];
                if (time1 >= beginTime)
                {
                    double value1 = curve[i + 1];
                    double time2 = curve[i + 2];
                    double value2 = curve[i + 3];
                    double deltaT = time2 - time1;

                    integral += (value1 * deltaT);
                    range += deltaT;
                }
            }

            if (range == 0)
                return Double.NaN;

            return (integral / range);
        }
    }
}
