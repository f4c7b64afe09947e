/*
 * Reads and writes a SQLite database of chargers, fleets and per-cycle charge summaries. Every
 * method is static, takes an already-open SQLiteConnection and builds its own commands on it.
 * Fleet membership lives in two places: Fleet rows with a text Checked flag, and a comma-separated
 * FleetName list on each Charger row. The fleet rename and delete methods rewrite that list entry
 * by entry before they change the Fleet table. Imported cycles enter through
 * InsertCycleSummaryIntoDB, which numbers them after the charger's highest CycleId and writes them
 * in batched multi-row INSERT statements. Typed parse helpers and blob encoders supply the
 * parameters for those statements, and the query methods read back the text and blob columns they
 * store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Collections;
using System.IO;
using System.Windows.Forms;


namespace ChargerDataHandler
{
    /// <summary>
    /// The class has no fields, so calls share nothing but the connection the caller passes in.
    /// Each method that opens a reader closes it before it returns normally, so the next call on
    /// the same connection starts with no open reader.
    /// </summary>
    public class SQLiteDatabaseWrapper
    {
        /// <summary>            
        /// Gets and returns the chargers whose charge cycles were added by the last import, each paired with every fleet it is in.                
        /// </summary>
        /// <returns> A List of Tuple(serialNum, fleetName).  fleetname indicating what fleet a charger is in                     
        public static List<Tuple<string, string>> GetLastAddedChargersWithFleet(SQLiteConnection cnn)
        {
            // Each result pairs one serial number with one fleet name, so a charger in two fleets
            // appears twice and a charger whose fleet list is empty does not appear at all.
            List<Tuple<string, string>> returnedList = new List<Tuple<string, string>>();
          
            // The subquery gathers the distinct charger ids of cycles whose LastAdded column holds
            // the text 'True'. Only chargers with such cycles are returned.
            // SetAllChargerCyclesLastAddedFalse clears the flag by writing 'False' to every cycle.
            String commandText = " " +
                "SELECT FleetName, SerialNum " +
                "  FROM Charger " +
                " WHERE Charger.CId IN " +
                "  (" +
                "   SELECT DISTINCT ChargeCycleSummary.chargerId" +
                "  FROM ChargeCycleSummary " +
                "   WHERE ChargeCycleSummary.LastAdded = 'True')";

            SQLiteDataReader reader = new SQLiteCommand(cnn) {CommandText = commandText}.ExecuteReader();
            while (reader.Read())
            {
                string serialNum = reader.GetString(1);
                // FleetName holds a comma-separated list, so one charger row can produce several
                // tuples. For example, SerialNum "S1" with FleetName "A,B" yields ("S1","A") and
                // ("S1","B"). Empty pieces, such as those in "" or ",A", are skipped.
                string[] fleetNames = reader.GetString(0).Split(',');
                foreach(string fleetName in fleetNames){
                   if(fleetName != ""){
                       returnedList.Add(new Tuple<string, string>( serialNum, fleetName));
                   }
                }
            }
            reader.Close();
            return returnedList;
        }


        /// <summary>            
        /// Gets fleets.                
        /// </summary>
        /// <returns> list of fleets in database List<Tuple<string, bool>> , string fleetname, bool checked                  
        public static List<Tuple<string, bool>> GetFleets(SQLiteConnection cnn)
        {
            List<Tuple<string, bool>> fleets = new List<Tuple<string, bool>>();

            String commandText = "SELECT Name, Checked " + " FROM Fleet";
            SQLiteDataReader reader = new SQLiteCommand(cnn) {CommandText = commandText }.ExecuteReader();
            while (reader.Read())
            {
                // Checked is read as text and compared with "True". UpdateFleet(cnn, name, bool)
                // writes it with bool.ToString(), which gives "True" or "False", so the two
                // methods agree. Any other stored text reads as unchecked.
                fleets.Add(new Tuple<string, bool>(reader.GetString(0), reader.GetString(1) == "True"));

            }
            reader.Close();

            return fleets;
        }


        /// <summary>            
        /// Gets the NVS data, COBS flag, syslog, CId and fleet name of every charger in the Database, keyed by serial number            
        /// </summary>            
        public static void GetAllChargerInfo(SQLiteConnection cnn, string SupportFolderPath, out Dictionary<string, byte[]> serialNumToNVSData,
                        out Dictionary<string, bool> serialNumToIsCobs,
                        out Dictionary<string, string> serialNumToSyslog, out Dictionary<string, Dictionary<string, string>> serialNumToChargerCId_Fleet)
        {
            // All four outputs are keyed by serial number and filled from the same row. A serial
            // number that appears on two rows keeps the values of the later row in every
            // dictionary.
            serialNumToNVSData = new Dictionary<string, byte[]>();
            serialNumToIsCobs = new Dictionary<string, bool>();
            serialNumToSyslog = new Dictionary<string, string>();
            serialNumToChargerCId_Fleet = new Dictionary<string, Dictionary<string, string>>();

            string commandText = "SELECT SerialNum, CId, FleetName, NVSData, IsCobs, Syslog " +
                                 "FROM Charger ";

            SQLiteDataReader reader = new SQLiteCommand(cnn) { CommandText = commandText }.ExecuteReader();
            // The loop ends at the first row whose SerialNum is NULL. Rows after it are not read,
            // even if they have serial numbers.
            while (reader.Read() && !reader.IsDBNull(0))
            {
                string serialNum = reader.GetString(0);

                // The inner dictionary carries the CId as a decimal string under "CId" and the raw
                // comma-separated fleet list under "FleetName".
                serialNumToChargerCId_Fleet[serialNum] = new Dictionary<string, string>();
                serialNumToChargerCId_Fleet[serialNum]["CId"] = reader.GetInt32(1).ToString();
                serialNumToChargerCId_Fleet[serialNum]["FleetName"] = reader.GetString(2);

                // A NULL Syslog is stored as an empty string, so every serial number read here
                // also has a syslog entry.
                object nullableSyslog = reader.GetValue(5);
                if (nullableSyslog != DBNull.Value)
                {
                    serialNumToSyslog[serialNum] = (string)nullableSyslog;
                }
                else
                {
                    serialNumToSyslog[serialNum] = "";
                }

                // The NVS blob is read into a fixed scratch buffer and then copied into an array
                // sized to the bytes GetBytes reported. At most ourBuffer.Length bytes are taken.
                // A stored blob of 2048 bytes comes back as a 2048-byte array, and an empty blob
                // comes back as a zero-length array.
                byte[] ourBuffer = new byte[16777216];
                long bytesRead = reader.GetBytes(3, 0, ourBuffer, 0, ourBuffer.Length);
                byte[] rightSizedByteArray = new byte[bytesRead];
                Array.Copy(ourBuffer, rightSizedByteArray, bytesRead);
                serialNumToNVSData[serialNum] = rightSizedByteArray;

                // IsCobs is read back with GetBoolean; UpdateCharger writes it from a bool.
                serialNumToIsCobs[serialNum] = reader.GetBoolean(4);
            }
            reader.Close();
        }

        /// <summary>            
        /// Checks whether any of the latest cycles of a charger has an alarm or a fault           
        /// </summary>
        public static void GetAlarmFaultColumn(SQLiteConnection cnn, int ChargerId, int limit, out bool alarm, out bool fault)
        {
            alarm = false;
            fault = false;
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            // Cycles are sorted newest first by CycleId so that an appended LIMIT keeps the most
            // recent ones. ChargerId is an int, so concatenating it adds only digits and an
            // optional minus sign to the SQL text.
            InputCommand.CommandText = " " +
                "SELECT AlarmIdCurve, FaultIdCurve, CycleId " +
                " FROM ChargeCycleSummary " +
                " WHERE ChargerId = " + ChargerId + " " +
                "ORDER BY CycleId DESC ";

            // A limit of -1 adds no LIMIT clause, so every cycle of the charger is examined. A
            // limit of 5 examines only the five highest CycleIds.
            if (limit != -1)
            {
                InputCommand.CommandText += " LIMIT " + limit;
            }
            using (SQLiteDataReader reader = InputCommand.ExecuteReader())
            {
                while (reader.Read())
                {

                    // Each flag becomes true once any examined row has non-null, non-whitespace
                    // text in that column, and nothing resets it. The result is therefore an OR
                    // over the rows; the !alarm and !fault tests only avoid setting a flag twice.
                    if (!reader.IsDBNull(0) &&
                        !String.IsNullOrWhiteSpace(reader.GetString(0)) &&
                        !alarm)
                    {
                        alarm = true;
                    }

                    if (!reader.IsDBNull(1) &&
                        !String.IsNullOrWhiteSpace(reader.GetString(1)) &&
                        !fault)
                    {
                        fault = true;
                    }
                }
                reader.Close();
            }
        }

        public static int GetChargerId(SQLiteConnection cnn, string serialNum)
        {
            string commandText = "SELECT CId FROM Charger WHERE SerialNum = @SerialNum";
            SQLiteCommand selectCommand = new SQLiteCommand(cnn) { CommandText = commandText };
            selectCommand.Parameters.Add("@SerialNum", DbType.String).Value = serialNum;
            SQLiteDataReader reader = selectCommand.ExecuteReader();
            // Returns -1 when no charger has this serial number. If several rows matched, the CId
            // of the last row read would be returned.
            int chargerNum = -1;
            while (reader.Read())
            {
                chargerNum = reader.GetInt32(0);
            }
            reader.Close();
            return chargerNum;
        }

        /// <summary>
        /// Works like GetAlarmFaultColumn for any single ChargeCycleSummary column. rowValue is
        /// true if any of the latest limit cycles (all cycles when limit is -1) has a non-null,
        /// non-blank value in columnName. The column name is placed in the SQL text, not bound as a
        /// parameter.
        /// </summary>
        public static void GetColumnByChargerId(SQLiteConnection cnn, string columnName,int chargerCId, int limit, out bool rowValue)
        {
            rowValue = false;
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            InputCommand.CommandText = " " +
                "SELECT " + columnName + ", CycleId " +
                " FROM ChargeCycleSummary " +
                " WHERE ChargerId = " + chargerCId + " " +
                "ORDER BY CycleId DESC ";

            if (limit != -1)
            {
                InputCommand.CommandText += " LIMIT " + limit;
            }
            using (SQLiteDataReader reader = InputCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0) && 
                        !String.IsNullOrWhiteSpace(reader.GetString(0)))
                    {
                        rowValue = true;
                    }
                }
                reader.Close();
            }
        }

        public static void SetAllChargerCyclesLastAddedFalse(SQLiteConnection cnn)
        {
            DbCommand InputCommand = new SQLiteCommand(cnn);
            // Clears the LastAdded flag on every cycle of every charger. After this call
            // GetLastAddedChargersWithFleet returns nothing until some cycles hold 'True' again.
            InputCommand.CommandText = "UPDATE ChargeCycleSummary SET LastAdded = 'False'";
            InputCommand.ExecuteNonQuery();
        }

        public static void InsertCharger(SQLiteConnection cnn, string serialNum)
        {
            DbCommand InputCommand = new SQLiteCommand(cnn);
            // Inserts a charger with only its serial number; no other column is set by this
            // statement.
            InputCommand.CommandText = "INSERT INTO Charger(SerialNum) " + "VALUES (@SerialNum)";
            InputCommand.Parameters.Add(new SQLiteParameter("@SerialNum", serialNum));
            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Insert a charger in the database.
        /// </summary>
        /// <param name="serialNum">the serial number of the charger.</param>
        public static void InsertCharger(SQLiteConnection cnn, string serialNum, string fleetName)
        {
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            // The fleet argument is stored as given. It becomes the comma-separated list that
            // GetLastAddedChargersWithFleet splits and TransferChargersFromFleet edits, so several
            // fleets are passed joined by commas.
            InputCommand.CommandText = "INSERT INTO Charger(SerialNum, FleetName) " + "VALUES (@SerialNum, @FleetName)";
            InputCommand.Parameters.Add("@SerialNum", DbType.String).Value = serialNum;
            InputCommand.Parameters.Add("@FleetName", DbType.String).Value = fleetName;
            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Insert a new fleet in the database.
        /// </summary>
        /// <param name="fleetName">the fleet name.</param>
        public static void InsertFleet( SQLiteConnection cnn, string fleetName)
        {
            //Check to see if fleet already exist - if so break out of procedure
            string commandText = "SELECT * " +
                                 "  FROM Fleet " +
                                 "  WHERE Name = @Name";
            SQLiteCommand selectCommand = new SQLiteCommand(cnn) {CommandText = commandText};
            selectCommand.Parameters.Add("@Name", DbType.String).Value = fleetName;
            SQLiteDataReader reader = selectCommand.ExecuteReader();
            // reader.Read() is true only when a row came back, so the method returns without
            // inserting when a fleet of that name already exists. A second call with the same name
            // therefore adds no row.
            if (reader.Read() && reader.HasRows==true){
                reader.Close();
                return;
            }
            
            reader.Close();
            //Fleetname does not exist - insert fleet in database
            var InputCommand = new SQLiteCommand(cnn);
            // Only Name is written. GetFleets treats the new fleet as checked only if its Checked
            // column ends up holding the text "True".
            InputCommand.CommandText = "INSERT INTO Fleet(Name) " + "  VALUES (@Name)";
            InputCommand.Parameters.Add("@Name", DbType.String).Value = fleetName;
            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Updates a charger in Database with given NVS data and whether the NVS is a COBS NVS or not
        /// </summary>
        public static void UpdateCharger(SQLiteConnection cnn, string serialNum, byte[] NVSData, bool isCobs, string syslog)
        {
            SQLiteCommand InputCommand = new SQLiteCommand(cnn)
            {
                CommandText = "UPDATE Charger " +
                              "SET NVSData = @NVSData, " +
                              "    IsCobs = @IsCobs, " +
                              "    Syslog = @Syslog " +
                              "WHERE SerialNum = @SerialNum "
            };
            // Replaces the NVS blob, the COBS flag and the syslog of the row with this serial
            // number. If no row has that serial number, the UPDATE matches nothing and no error is
            // raised.
            InputCommand.Parameters.Add("@NVSData", DbType.Binary).Value = NVSData;
            InputCommand.Parameters.Add("@IsCobs", DbType.Byte).Value = isCobs;
            InputCommand.Parameters.Add("@Syslog", DbType.String).Value = syslog;
            InputCommand.Parameters.Add("@SerialNum", DbType.String).Value = serialNum;

            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Update a charger with its fleet name.
        /// </summary>
        /// <param name="serialNum">serial number of charger.</param>
        /// <param name="fleetName">name of fleet.</param>
        public static void UpdateCharger(SQLiteConnection cnn, string serialNum, string fleetName)
        {
            SQLiteCommand InputCommand = new SQLiteCommand(cnn)
            {
                CommandText = "UPDATE Charger " +
                            "SET FleetName = @FleetName " +
                            "WHERE SerialNum = @SerialNum "
            };

            // Overwrites the charger's whole comma-separated FleetName list, unlike
            // TransferChargersFromFleet, which edits a single entry in it.
            InputCommand.Parameters.Add("@FleetName", DbType.String).Value = fleetName;
            InputCommand.Parameters.Add("@SerialNum", DbType.String).Value = serialNum;
            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Update the checked state of a fleet stored in database.
        /// </summary>
        public static void UpdateFleet( SQLiteConnection cnn, string fleetName, bool isChecked)
        {
            
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            // isChecked.ToString() yields "True" or "False", the text GetFleets compares against.
            // Only the fleet name is bound as a parameter; the flag text goes into the SQL
            // directly.
            InputCommand.CommandText = "UPDATE Fleet " +
                                       "  SET Checked = '" + isChecked.ToString() + "' " +
                                       "  WHERE Name = @Name";
            InputCommand.Parameters.Add("@Name", DbType.String).Value = fleetName;
            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Renames a fleet by moving its chargers first and then either merging it into an existing
        /// fleet or renaming its Fleet row. Merging drops the old row. Renaming changes the row's
        /// Name in place.
        /// </summary>
        public static void UpdateFleet(SQLiteConnection cnn, string oldFleetName, string newFleetName)
        {
            //Check to see if newFleet name exist in DB
            string commandText = "SELECT rowid " +
                                 "  FROM Fleet " +
                                 "  WHERE Name = @Name";
            SQLiteCommand selectCommand = new SQLiteCommand(cnn) { CommandText = commandText };
            selectCommand.Parameters.Add("@Name", DbType.String).Value = newFleetName;
            // The rowid lookup only decides whether a fleet named newFleetName already exists.
            // newFleetId stays -1 when it does not.
            SQLiteDataReader reader = selectCommand.ExecuteReader();
            int newFleetId = -1;
            if (reader.Read() && reader.HasRows == true)
            {
                newFleetId = reader.GetInt32(0);
                reader.Close();
            }
            reader.Close();
        
           
            //Move all chargers from OldFleet to the new Fleet
            bool newFleetExist = (newFleetId != -1);
            // Chargers are moved before the Fleet table changes, so their lists are rewritten
            // whichever branch follows. If "B" exists, renaming "A" to "B" deletes the "A" row. If
            // "C" does not exist, renaming "A" to "C" renames the row. Renaming "A" to "A" renames
            // the row to itself, which leaves the Fleet table unchanged.
            TransferChargersFromFleet(cnn,oldFleetName,newFleetName);
            
            
            //Remove oldFleetName from database if new and old fleetName are different
            if (newFleetExist && oldFleetName != newFleetName)
            {
                //Remove rows with old fleet name in the Fleet table
                UncleanDeleteFleet(cnn, oldFleetName);
            }
            else
            {
                //rename the row
                UncleanUpdateFleetName(cnn, oldFleetName, newFleetName);
            }

        }

        
        /// <summary>
        /// Edits the comma-separated FleetName list of every charger that contains oldFleetName.
        /// Only that entry is replaced; the other names in the list are left in their positions.
        /// </summary>
        public static void TransferChargersFromFleet(SQLiteConnection cnn, string oldFleetName,string newFleetName)
        {

            // Each list is wrapped in commas so that every entry, including the first and last,
            // matches as ",name,". The WHERE clause uses the same wrapping, so old name "A" does
            // not match inside "AB". Example: "A,B" with old "A" and new "C" becomes ",A,B,", then
            // ",C,B,", and after trimming commas, "C,B".
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            //Move all chargers from OldFleet to the new Fleet; in a comma-separated list of fleets
            //only that entry changes; a charger already in a different new Fleet just leaves OldFleet
            InputCommand.CommandText = "Update Charger " +
                          "  SET FleetName = trim(replace(',' || FleetName || ',', ',' || @OldFleetName || ',', " +
                          "    CASE WHEN @NewFleetName <> @OldFleetName AND instr(',' || FleetName || ',', ',' || @NewFleetName || ',') > 0 THEN ',' ELSE ',' || @NewFleetName || ',' END), ',') " +
                          "  WHERE instr(',' || FleetName || ',', ',' || @OldFleetName || ',') > 0  ";
            // If the charger already lists the new fleet and the names differ, the old entry is
            // replaced by a bare comma so the new name is not listed twice. For example, "A,B"
            // with old "A" and new "B" becomes ",B," and then "B". When old and new are equal, the
            // list is rewritten unchanged apart from trimmed edge commas.
            InputCommand.Parameters.Add("@NewFleetName", DbType.String).Value = newFleetName;
            InputCommand.Parameters.Add("@OldFleetName", DbType.String).Value = oldFleetName;

            InputCommand.ExecuteNonQuery();
        }
            /// <summary>
            /// Moves the fleet's chargers into "Unsorted" under the same merge rule, so a charger
            /// already in "Unsorted" just loses the deleted entry. Then it removes the Fleet row.
            /// No "Unsorted" Fleet row is created here.
            /// </summary>
            public static void DeleteFleet(SQLiteConnection cnn, string oldFleetName)
        {
            TransferChargersFromFleet(cnn, oldFleetName, "Unsorted"); //Move all chargers from OldFleet to "Unsorted"
            UncleanDeleteFleet(cnn, oldFleetName); //Remove rows with old fleet name in the Fleet table
        }


        /// <summary>
        /// Delete all charge cycle summaries of a charger from database.
        /// </summary>
        public static void DeleteChargeCycleSummary(SQLiteConnection cnn, string chargerId)
        {
            DbCommand InputCommand = new SQLiteCommand(cnn);
            // Removes every cycle summary of the charger. The id arrives as a string but is bound
            // as Int64, and the int overload below forwards through ToString. Afterwards
            // QueryForMaxCycleId returns 0 for this charger, so a later InsertCycleSummaryIntoDB
            // numbers its cycles from 1 again.
            InputCommand.CommandText = "Delete FROM ChargeCycleSummary " + "WHERE ChargerId = @ChargerId";
            InputCommand.Parameters.Add(new SQLiteParameter("@ChargerId", DbType.Int64) { Value = chargerId });
            InputCommand.ExecuteNonQuery();
        }

        public static void DeleteChargeCycleSummary(SQLiteConnection cnn, int chargerId)
        {
            DeleteChargeCycleSummary(cnn, chargerId.ToString());
        }

        /// <summary>
        /// Delete a charger from database.
        /// </summary>
        public static void DeleteCharger(SQLiteConnection cnn, string chargerId)
        {
            DbCommand InputCommand = new SQLiteCommand(cnn);
            // Removes only the Charger row with this CId; this statement does not touch
            // ChargeCycleSummary, which DeleteChargeCycleSummary clears.
            InputCommand.CommandText = "Delete FROM Charger " + "WHERE CId = @CId";
            InputCommand.Parameters.Add(new SQLiteParameter("@CId", DbType.Int64) { Value = chargerId });
            InputCommand.ExecuteNonQuery();
        }

        public static void DeleteCharger(SQLiteConnection cnn, int chargerId)
        {
            DeleteCharger(cnn, chargerId.ToString());
        }

        /// <summary>
        /// Retrieve a numeric column for the given serial numbers and creates a histogram
        /// of its values, counted per bin of width histogramDivision
        /// </summary>
        public static SortedDictionary<float, int> GetNumTallyGraph(SQLiteConnection cnn, string columnName, 
            List<string> serialNumList, double histogramDivision)
        {
            // Keys are the lower edges of the bins. SortedDictionary keeps them ascending, so the
            // returned bins are in order. A bin that no value falls into gets no key rather than a
            // zero count.
            SortedDictionary<float, int> dictKeyToCount = new SortedDictionary<float, int>();
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            // Only cycles with a non-null BattTmpMax and a serial number in the list are counted.
            // columnName is inserted into the SQL text, and the serial numbers are inlined by
            // SerialNumsToCommaSeparatedString.
            InputCommand.CommandText = "select ChargeCycleSummary.CId, " + columnName + 
                " from ChargeCycleSummary " +
                "Inner join Charger on Charger.CId = ChargeCycleSummary.ChargerId " +
                "where BattTmpMax is not null AND Charger.SerialNum in (" +  SerialNumsToCommaSeparatedString(serialNumList) + ")";
            
            SQLiteDataReader reader = InputCommand.ExecuteReader();
            while (reader.Read())
            {
                reader.GetInt32(0);
                float cycleSummaryTimeValue = reader.GetFloat(1);
                // ChDur alone is divided by 3600 before binning, so a stored 9000 becomes 2.5.
                // Other columns are binned as stored.
                if (columnName == "ChDur")
                {
                    cycleSummaryTimeValue = cycleSummaryTimeValue / 3600;
                }
                // The value is floored to a multiple of histogramDivision. For example, 7.3 with
                // division 2.5 gives floor(2.92) = 2, and 2 × 2.5 = 5.0. A ChDur of 9000 with
                // division 1 scales to 2.5 and lands in bin 2. Negative values go downward: -0.5
                // with division 1 lands in bin -1.
                float computedBinNum =
                    Convert.ToSingle(Math.Floor(cycleSummaryTimeValue / histogramDivision) *
                    histogramDivision);

                // The first value in a bin creates its key with count 1, and each later value
                // increments that count.
                if (dictKeyToCount.ContainsKey(computedBinNum))
                {
                    dictKeyToCount[computedBinNum]++;
                }
                else
                {
                    dictKeyToCount[computedBinNum] = 1;
                }
                
            }
            reader.Close();

            return dictKeyToCount;
        }

        /// <summary>
        /// Retrieve the cycle summary id, the value of the given column and the termination status
        /// of every cycle for the given serial numbers
        /// </summary>
        public static List<Tuple<int,float, string>> GetTallyCountValues(SQLiteConnection cnn, string columnName, 
                                      List<string> serialNumList)
        {
            // Unlike GetNumTallyGraph, this returns every cycle unbinned. Each tuple holds the
            // cycle's ChargeCycleSummary CId, the column value and its TermStatus text, and uses
            // the same BattTmpMax and serial-number filter.
            List<Tuple<int, float, string>> returnedList = new List<Tuple<int, float, string>>();
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            InputCommand.CommandText = "select ChargeCycleSummary.CId, " + columnName +
                "," + " TermStatus " +
                "from ChargeCycleSummary " +
                "Inner join Charger on Charger.CId = ChargeCycleSummary.ChargerId " +
                "where BattTmpMax is not null AND Charger.SerialNum in (" + SerialNumsToCommaSeparatedString(serialNumList) + ")";
            
            SQLiteDataReader reader = InputCommand.ExecuteReader();
            while (reader.Read())
            {
                float cycleSummaryTimeValue = reader.GetFloat(1);
                // Applies the same ChDur scaling as GetNumTallyGraph, so both methods report ChDur
                // on the same scale: 7200 becomes 2.
                if (columnName == "ChDur")
                {
                    cycleSummaryTimeValue = cycleSummaryTimeValue / 3600;
                }

                returnedList.Add(new Tuple<int,float, string>(reader.GetInt32(0),cycleSummaryTimeValue,reader.GetString(2)));
                
            }
            reader.Close();
            return returnedList;
        }

        /// <summary>
        /// Retrieve the value pairs of two columns of every cycle for the given serial numbers
        /// </summary>
        public static List<Tuple<float,float>> GetColumnTimeValues(SQLiteConnection cnn, List<string> serialNums, 
            string column1, string column2)
        {
            List<Tuple<float, float>> returnedList = new List<Tuple<float, float>>();
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            // Both column names are inserted into the SQL text. The result pairs column1 and
            // column2 per cycle, with the same BattTmpMax filter as the tally methods.
            InputCommand.CommandText = "select " + column1 + ", " + column2 +
                " from ChargeCycleSummary " + 
                "Inner join Charger on Charger.CId = ChargeCycleSummary.ChargerId " +
                "where BattTmpMax is not null " +
                    "AND Charger.SerialNum in (" + SerialNumsToCommaSeparatedString(serialNums) + ")";
            
            SQLiteDataReader reader = InputCommand.ExecuteReader();
            while (reader.Read())
            {
                float cycleSummaryTimeValue = reader.GetFloat(0);
                // Only column1 is rescaled, and only when it is TimeBetweenCharges: 7200 becomes
                // 2. column2 is returned as stored, and ChDur is not rescaled in this method.
                if (column1 == "TimeBetweenCharges")
                {
                    cycleSummaryTimeValue = cycleSummaryTimeValue / 3600;
                }
                returnedList.Add(new Tuple<float, float>(cycleSummaryTimeValue, reader.GetFloat(1)));
            }
            reader.Close();
            return returnedList;
        }

        /// <summary>
        /// Retrieve the charge cycle summaries of the given serial numbers, one object array per cycle
        /// </summary>
        public static List<object[]> GetChargerCycleSummaries(SQLiteConnection cnn, List<string> serialNums)
        {
            // Each returned object[] holds the columns in the order they are appended below.
            // Adding, removing or reordering a column shifts every later index that a reader of
            // these arrays uses.
            StringBuilder commandText = new StringBuilder();

            commandText.Append("SELECT ");
            commandText.Append("ChargeCycleSummary.CId, ");
            commandText.Append("Charger.SerialNum, ");
            commandText.Append("ChargeCycleSummary.CycleId,");
            commandText.Append("ChargeCycleSummary.SftMajor || '.' || " +
                "ChargeCycleSummary.SftMinor || '.' || ChargeCycleSummary.SftBuild || '.' || " +
                "ChargeCycleSummary.SftVariant, ");
            commandText.Append("ChargeCycleSummary.AlgId,");
            commandText.Append("ChargeCycleSummary.AlgVerMaj || '.' || ChargeCycleSummary.AlgVerMin, ");
            commandText.Append("ChargeCycleSummary.ChargeCycleCount,");
            // TermStatus text "Normal Finish" is shown as "Complete". Other TermStatus values pass
            // through unchanged.
            commandText.Append("REPLACE(ChargeCycleSummary.TermStatus, 'Normal Finish', 'Complete'),");
            commandText.Append("ChargeCycleSummary.TermReason, ");
            // The StatusCumulative tokens are renamed in sequence, so "LT80,GT80,FIN,COMPL" reads
            // "Bulk,Abs,Fin,Compl".
            commandText.Append(
                "REPLACE(REPLACE(REPLACE(REPLACE(ChargeCycleSummary.StatusCumulative, 'LT80', 'Bulk'), 'GT80', 'Abs'), 'FIN', 'Fin'), 'COMPL', 'Compl'), "
                );
            // The first CASE gives 'Temp. Derate' when PowerDerateStatusCurve contains any of the
            // MCU or T1 to T4 high-active markers. The second gives 'AC Derate' when it contains
            // AcActive. Both fall back to 'None', including for a NULL curve, because LIKE on NULL
            // is not true.
            commandText.Append("CASE ");
            commandText.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%McuHighActive%' THEN 'Temp. Derate' ");
            commandText.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T1HighActive%' THEN 'Temp. Derate' ");
            commandText.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T2HighActive%' THEN 'Temp. Derate' ");
            commandText.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T3HighActive%' THEN 'Temp. Derate' ");
            commandText.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T4HighActive%' THEN 'Temp. Derate' ");
            commandText.Append("    ELSE 'None'");
            commandText.Append("  END, ");
            commandText.Append("CASE ");
            commandText.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%AcActive%' THEN 'AC Derate' ");
            commandText.Append("    ELSE 'None'");
            commandText.Append("  END, ");
            commandText.Append("CASE ");
            // Empty fault and alarm texts are shown as 'None'. A NULL text stays NULL: NULL = ''
            // is not true, so the ELSE branch returns the column itself.
            commandText.Append("  WHEN ChargeCycleSummary.FaultIdCurve = '' THEN 'None' ");
            commandText.Append("    ELSE ChargeCycleSummary.FaultIdCurve");
            commandText.Append("  END, ");
            commandText.Append("CASE ");
            commandText.Append("  WHEN ChargeCycleSummary.AlarmIdCurve = '' THEN 'None' ");
            commandText.Append("    ELSE ChargeCycleSummary.AlarmIdCurve");
            commandText.Append("  END, ");
            commandText.Append("ChargeCycleSummary.BattVoStart,");
            commandText.Append("ChargeCycleSummary.BattVoMax,");
            commandText.Append("ChargeCycleSummary.ChDur,");
            commandText.Append("ChargeCycleSummary.AmpHrs,");
            commandText.Append("ChargeCycleSummary.fanHours,");
            commandText.Append("ChargeCycleSummary.FanEqFullVoltHrs,");
            commandText.Append("ChargeCycleSummary.McuTmpMin,");
            commandText.Append("ChargeCycleSummary.McuTmpMax,");
            // Each min/max pair is also given as a rounded summary string. McuTmpMin 24.6 and
            // McuTmpMax 41.2 give "(25|41)". If either side is NULL, the whole string is NULL.
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.McuTmpMin,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.McuTmpMax,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.IntTmp1Min,");
            commandText.Append("ChargeCycleSummary.IntTmp1Max,");
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.IntTmp1Min,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.IntTmp1Max,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.IntTmp2Min,");
            commandText.Append("ChargeCycleSummary.IntTmp2Max,");
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.IntTmp2Min,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.IntTmp2Max,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.IntTmp3Min,");
            commandText.Append("ChargeCycleSummary.IntTmp3Max,");
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.IntTmp3Min,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.IntTmp3Max,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.IntTmp4Min,");
            commandText.Append("ChargeCycleSummary.IntTmp4Max,");
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.IntTmp4Min,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.IntTmp4Max,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.BattTmpMin,");
            commandText.Append("ChargeCycleSummary.BattTmpMax,");
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.BattTmpMin,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.BattTmpMax,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.MinAcVolt,");
            commandText.Append("ChargeCycleSummary.MaxAcVolt,");
            commandText.Append("'(' || CAST(ROUND(ChargeCycleSummary.MinAcVolt,0) AS INT) || " +
                "'|' || CAST(ROUND(ChargeCycleSummary.MaxAcVolt,0) AS INT) || ')', ");
            commandText.Append("ChargeCycleSummary.ChargeCycleType,");
            commandText.Append("ChargeCycleSummary.IndicatingGreater80PctEndBattCurrent,");
            commandText.Append("ChargeCycleSummary.IndicatingGreater80PctEndBattTemp,");
            commandText.Append("ChargeCycleSummary.IndicatingGreater80PctElapsedTime,");
            commandText.Append("ChargeCycleSummary.EnergyReturnedWhenIndicatingGreater80Pct,");
            commandText.Append("ChargeCycleSummary.IndicatingFinishElapsedTime,");
            commandText.Append("ChargeCycleSummary.EnergyReturnedInIndicatedFinish,");
            commandText.Append("ChargeCycleSummary.EndOfChargeACVoltage,");
            commandText.Append("ChargeCycleSummary.EndOfChargeBattVoltage,");
            commandText.Append("ChargeCycleSummary.EndOfChargeBattCurrent,");
            commandText.Append("ChargeCycleSummary.EndOfChargeBatteryTemp,");
            commandText.Append("ChargeCycleSummary.EnergyReturned,");
            commandText.Append("ChargeCycleSummary.ExternalAHReturnTarget,");
            commandText.Append("ChargeCycleSummary.NumMaintenanceChargesInStorage,");
            commandText.Append("ChargeCycleSummary.AveEnergyReturned,");
            commandText.Append("ChargeCycleSummary.AveChargeTemperature,");
            commandText.Append("ChargeCycleSummary.TimeBetweenCharges, ");
            commandText.Append("ChargeCycleSummary.ImportDate, ");
            // The three actual time stamps are rounded to integers and joined with ", ", with '-'
            // wherever a stamp is NULL. For example, 100.4, NULL and 250.6 give "100, -, 251".
            commandText.Append("COALESCE (CAST (ROUND (ChargeCycleSummary.ActualStartTimeStamp, 0) AS INT), '-') || ', ' || "
                + "COALESCE( CAST (ROUND (ChargeCycleSummary.ActualChargeBeginTime, 0) AS INT), '-') || ', ' || "
                + "COALESCE( CAST (ROUND (ChargeCycleSummary.ActualEndTimeStamp, 0) AS INT), '-'), ");
            commandText.Append("ChargeCycleSummary.chargeBeginTime, ");
            commandText.Append("ChargeCycleSummary.EndTimeStamp, ");
            commandText.Append("ChargeCycleSummary.LastAdded ");

            commandText.Append("   FROM   ChargeCycleSummary ");
            commandText.Append("      INNER JOIN Charger ON Charger.CId = ChargerId ");
            // The serial numbers are quoted and inlined rather than bound. Rows come sorted by
            // serial number and, within each charger, newest CycleId first.
            commandText.Append("   WHERE Charger.SerialNum IN (");
            commandText.Append(SerialNumsToCommaSeparatedString(serialNums));
            commandText.Append(") ORDER BY SerialNum, CycleId DESC");
            SQLiteDataReader reader = new SQLiteCommand(cnn) { CommandText = commandText.ToString() }.ExecuteReader();

            List<object[]> results = new List<object[]>();
            while (reader.Read())
            {
                // GetValues fills the array with the row's raw values, DBNull.Value for NULL
                // columns, so no per-column conversion happens here.
                object[] rowAsObjects = new object[reader.FieldCount];
                reader.GetValues(rowAsObjects);
                results.Add(rowAsObjects);
            }
            reader.Close();
            return results;
        }

        /// <summary>
        /// Get a Column value from ChargeCycleSummary for given cycle summary and extracts values based on a string key.
        /// </summary>
        /// <param name="getIdle">whether the idle portion before the charge begin time is included.</param>
        /// <param name="actualColumnName">the name of the column.</param>
        /// <param name="cycleSummaryCid">the id of the cycle summary.</param>
        /// <param name="signalToCurve">the dictionary into which the signal:value pairs are stored.</param>

        public static double GetColumnSignalToCurve(SQLiteConnection cnn, bool getIdle, String actualColumnName, 
            String actualSignalName, String cycleSummaryCid, out Dictionary<string, string> signalToCurve)
        {
            // Returns the cycle's ChargeBeginTime when getIdle is false and the time is not NULL;
            // otherwise it returns 0. signalToCurve is created before reading, so the caller gets
            // an empty dictionary when no cycle has this Cid or the column is NULL.
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            InputCommand.CommandText = "";
            // The column name is placed in the SQL text; the cycle id arrives as a string and is
            // bound as Int64.
            InputCommand.CommandText =    "SELECT " + 
                    "ChargeCycleSummary."+ actualColumnName+", " +
                             "ChargeCycleSummary.ChargeBeginTime " +
                  "  FROM ChargeCycleSummary" +
                  "  WHERE ChargeCycleSummary.Cid = @Cid  ";
            InputCommand.Parameters.Add("@Cid", DbType.Int64).Value = cycleSummaryCid;


            SQLiteDataReader reader = InputCommand.ExecuteReader();
            
            signalToCurve = new Dictionary<string, string>();
            double chargeBeginTime = 0;
            while (reader.Read())
            {
                //Skip the idle portion by starting at the charge begin time
                if (!getIdle && !reader.IsDBNull(1))
                {
                    // ChargeBeginTime is read as a string and parsed to a double, so the column
                    // must hold numeric text. InsertCycleSummaryIntoDB binds this column as a
                    // string.
                    chargeBeginTime = Convert.ToDouble(reader.GetString(1));
                }

                if (!reader.IsDBNull(0))
                {
                    // The column holds "name:value" pieces separated by '|'. For example,
                    // "Volt:12|Amp:3|" gives {Volt:"12", Amp:"3"}, and the empty piece after the
                    // last bar is skipped. A repeated name keeps its last value, and only the
                    // first ':' splits, so "T:1:2" maps T to "1:2". A piece without ':' makes
                    // IndexOf return -1, and Substring then throws.
                    string[] signalValuePairs = reader.GetString(0).Split('|');
                    foreach (string signalValuePair in signalValuePairs)
                    {


                        if (signalValuePair != "")
                        {
                            string signal = signalValuePair.Substring(0, signalValuePair.IndexOf(":"));
                            string value = signalValuePair.Substring(signalValuePair.IndexOf(":") + 1);
                            signalToCurve[signal] = value;
                        }

                    }
                }
            }
            reader.Close();
            return chargeBeginTime;
        }

        /// <summary>
        /// Get column values from ChargeCycleSummary by parsing "[timestamp,value]" pairs - specifically for CHGAlgState,CHGWarnings,CHGSFaults.
        /// </summary>
        /// <param name="getIdle">whether the idle portion before the charge begin time is included.</param>
        /// <param name="columnName">the name of the column.</param>
        /// <param name="cycleSummaryCid">the id of the cycle summary.</param>
        /// <param name="returnedGraph">the list into which the returned values are stored.</param>
        public static double getNonNumericalChargerCurvesFromDB(SQLiteConnection cnn, bool getIdle, String columnName,
            String cycleSummaryCid, List<Tuple<double, string>> returnedGraph)
        {
            // Parses a "[time,text][time,text]..." column into points and appends them to the
            // caller's list rather than a new one, so two calls with the same list concatenate.
            // The return value follows the same rule as GetColumnSignalToCurve: ChargeBeginTime
            // unless getIdle or NULL, otherwise 0.
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            InputCommand.CommandText = "SELECT "+ 
                 "ChargeCycleSummary."+columnName+", " +
                 "ChargeCycleSummary.ChargeBeginTime " +
                 "FROM ChargeCycleSummary " +
                 "WHERE ChargeCycleSummary.Cid = @Cid  ";
            InputCommand.Parameters.Add("@Cid", DbType.Int64).Value = cycleSummaryCid;

            SQLiteDataReader reader = InputCommand.ExecuteReader();
            double chargeBeginTime = 0;
            
                while (reader.Read())
                {
                    //Skip the idle portion by starting at the charge begin time
                    if (!getIdle && !reader.IsDBNull(1))
                    {
                        chargeBeginTime = Convert.ToDouble(reader.GetString(1));
                    }

                    if (!reader.IsDBNull(0))
                    {
                        // Splitting on both brackets turns "[0,Idle][5,Pre][12,Run]" into "",
                        // "0,Idle", "", "5,Pre", "", "12,Run", "", and the empty pieces are
                        // skipped. Only the first two comma fields of a piece are used, so "3,a,b"
                        // becomes (3,"a").
                        string[] PerSecondNonNumericalPairs = reader.GetString(0).Split('[', ']');
                        string PrevPerSecondNonNumericalPair = "";
                        for (int i = 0; i < PerSecondNonNumericalPairs.Length; i++)
                        {
                            string perSecondNonNumericalPair = PerSecondNonNumericalPairs[i];


                            if (perSecondNonNumericalPair != "")
                            {
                                string timestampInSec = perSecondNonNumericalPair.Split(',')[0];
                                string nonNumeric = perSecondNonNumericalPair.Split(',')[1];

                                // Points before chargeBeginTime are dropped but remembered as the
                                // previous point. With chargeBeginTime 10, the points at 0 and 5
                                // are dropped and 12 is kept. Because the previous point (5) lies
                                // before 10, (10,"Pre") is added first, giving
                                // [(10,"Pre"),(12,"Run")]. The curve therefore starts at the
                                // charge begin time with the state in effect then. When getIdle is
                                // true, chargeBeginTime stays 0 and every non-negative point is
                                // kept.
                                if (chargeBeginTime <= Convert.ToDouble(timestampInSec))
                                {
                                    if (PrevPerSecondNonNumericalPair != "")
                                    {
                                    string prevTimestampInSec = PrevPerSecondNonNumericalPair.Split(',')[0];
                                    string prevNonNumeric = PrevPerSecondNonNumericalPair.Split(',')[1];

                                    if (chargeBeginTime > Convert.ToDouble(prevTimestampInSec))
                                        {
                                            Tuple<double, string>
                                                chargeBeginCurvesTuple =
                                                    new Tuple<double, string>(chargeBeginTime, prevNonNumeric);
                                            returnedGraph.Add(chargeBeginCurvesTuple);
                                        }
                                    }

                                    Tuple<double, string>
                                        curvesTuple =
                                            new Tuple<double, string>(Convert.ToDouble(timestampInSec), nonNumeric);
                                   returnedGraph.Add(curvesTuple);

                                }

                                // The previous point is updated for every non-empty pair, whether
                                // dropped or kept, so the extra point uses the pair just before
                                // the first kept one. With ascending timestamps, each later kept
                                // pair has a previous time at or after chargeBeginTime, so no
                                // further extra points are added.
                                PrevPerSecondNonNumericalPair = perSecondNonNumericalPair;
                            }
                        }
                    }
                }
                reader.Close();

            
            return chargeBeginTime;
        }

        /// <summary>
        /// Get the blob of a curve column from ChargeCycleSummary together with the start and end time stamps of the cycle.
        /// </summary>
        /// <param name="getIdle">whether the idle portion before the charge begin time is included.</param>
        /// <param name="columnName">the name of the column.</param>
        /// <param name="cycleSummaryCid">the id of the cycle summary.</param>
        /// <param name="outBuffer">the array of bytes (i.e, blob) into which the returned data are stored.</param>
        public static Tuple<double, double> getColumnChargeCurvesFromDB(SQLiteConnection currCNN, bool getIdle,  bool curveValFilter,
            string columnName,String cycleSummaryCid, out byte[] outBuffer)
        {
            // outBuffer starts empty and stays empty when no cycle has this Cid or the curve
            // column is NULL. The returned pair is (start, end). Start is ChargeBeginTime when
            // getIdle is false, otherwise 0. End is EndTimeStamp, or 0 when it is NULL.
            outBuffer = new byte[0];
            SQLiteCommand InputCommand = new SQLiteCommand(currCNN);
            InputCommand.CommandText = "";
            InputCommand.CommandText = "SELECT " + 
                 "ChargeCycleSummary." + columnName+", " +
                 "ChargeCycleSummary.ChargeBeginTime," +
                 "ChargeCycleSummary.EndTimeStamp " +
                 "FROM ChargeCycleSummary" 
                 + "  WHERE ChargeCycleSummary.Cid = @Cid  ";
            InputCommand.Parameters.Add("@Cid", DbType.Int64).Value = cycleSummaryCid;

            SQLiteDataReader reader = InputCommand.ExecuteReader();
            double startTimeStamp = 0;
            double endTimeStamp = 0;
            while (reader.Read())
            {
                // The blob is read in chunks of buffer.Length bytes at increasing offsets until
                // GetBytes returns 0. A 700000-byte blob is read as 327680, 327680 and 44640
                // bytes, and the loop then stops. The MemoryStream grows as needed, so the blob
                // size is not limited by the chunk size.
                byte[] buffer = new byte[327680];
                double chargeBeginTime = 0;
                 //Read the charge begin time
                 if (!reader.IsDBNull(1))
                 {
                     // ChargeBeginTime is parsed from text, while EndTimeStamp is read with
                     // GetDouble. Both default to 0 when NULL.
                     chargeBeginTime = Convert.ToDouble(reader.GetString(1));
                 }
                //Grab the end of the chargeCycle
                if (!reader.IsDBNull(2))
                {
                    endTimeStamp = reader.GetDouble(2);
                }

                if (!getIdle) //getNonIdle - where idle is the portion of the charge curve before chargingBeginTime occurs
                {
                    startTimeStamp = chargeBeginTime;
                }


                long startIndex = 0;
                long retval;
                using (var memStream = new MemoryStream())
                {
                    // A NULL column, a curve the cycle lacks, gives an empty buffer.
                    while (!reader.IsDBNull(0) && (retval = reader.GetBytes(0, startIndex, buffer, 0,
                                                          buffer.Length)) > 0)
                    {
                        memStream.Write(buffer, 0, (int)retval);
                        startIndex +=retval;
                    }
                    // For curves written by getBlobSQLParameter, outBuffer holds 8 bytes per
                    // double in BitConverter order, so its length divided by 8 is the sample
                    // count. Columns written by getBlobSQLParameterFromNonNumerical hold one byte
                    // per character instead.
                    outBuffer = memStream.ToArray();
                }
             }

            //Close data reader
            reader.Close();

            return new Tuple<double, double>(startTimeStamp, endTimeStamp);
        }

    
        /// <summary>
        /// Insert a cycle summary into the database for a specific charger.
        /// </summary>
        /// <param name="chargerCId"></param>
        /// <param name="ChargeCycleCountToCycleSummary"></param>
        public static void InsertCycleSummaryIntoDB(SQLiteConnection cnn, int chargerCId, SortedDictionary<long, Hashtable> ChargeCycleCountToCycleSummary)
        {
            //Establish cycle id of selected/import charger
            var cycleId = QueryForMaxCycleId(cnn, chargerCId) + 1;
            // SortedDictionary enumerates keys in ascending order, so CycleIds follow
            // ChargeCycleCount order. If the charger's highest CycleId is 7 and the counts are {5,
            // 3}, count 3 gets CycleId 8 and count 5 gets 9.
            foreach (long chargeCycleCount in ChargeCycleCountToCycleSummary.Keys)
            {
                // The summaries are modified in place. Hashtable.Add throws ArgumentException if a
                // summary already has a "CycleId" key, so each must arrive without one.
                ChargeCycleCountToCycleSummary[chargeCycleCount].Add("CycleId", cycleId++);
            }


            // Values come out in key order, so list positions follow the CycleIds just assigned.
            List<Hashtable> cycleSummaryList = ChargeCycleCountToCycleSummary.Values.ToList();

            // Every name here is both an INSERT column and a parameter prefix.
            // BuildSQLCommandParameterFromCycleSummary must add a parameter for each name under
            // the same prefix, and a column added here needs a matching line there.
            string[] columnNames = new string[]
                {"ChargerId", "CycleId", "ChargeCycleCount", "SftMajor",
                    "SftMinor", "SftBuild","SftVariant", "AlgId", "AlgVerMaj", "AlgVerMin", "BattVoStart", "BattVoMax",
                    "ChDur", "AmpHrs", "McuTmpMin", "McuTmpMax", "IntTmp1Min", "IntTmp1Max", "IntTmp2Min", "IntTmp2Max",
                    "BattTmpMin", "BattTmpMax", "MinAcVolt", "MaxAcVolt", "ChargeCycleType", "ACDerateElapsedTime",
                    "TempDerateElapsedTime", "IndicatingGreater80PctEndBattCurrent", "IndicatingGreater80PctEndBattTemp",
                    "IndicatingGreater80PctElapsedTime", "EnergyReturnedWhenIndicatingGreater80Pct",
                    "IndicatingFinishElapsedTime", "EnergyReturnedInIndicatedFinish",  "EndOfChargeACVoltage",
                    "EndOfChargeBattVoltage", "EndOfChargeBattCurrent", "EndOfChargeBatteryTemp",
                    "EnergyReturned", "ExternalAHReturnTarget", "NumMaintenanceChargesInStorage",
                    "AveEnergyReturned", "AveChargeTemperature", "TermStatus", "TermReason",
                    "AlgStateCurve", "AlarmIdCurve", "FaultIdCurve", "CurrentCurve",
                    "VcorrCurve", "VfiltCurve", "BatTempCurve", "dVdtCurve", "dIdtCurve", "AhCumulCurve",
                    "CHGKWhCumulCurve", "SystemStateCurve", "PowerElectronicsStateCurve", "PowerDerateStatusCurve",
                    "DerateCurrentCurve", "InternalTemperatureForDerateCurve", "InternalTemperatureSourceCurve", "ACVCurve",
                    "MaintenanceTimeToRechargeCurve", "IndicationStateCurve", "StartTimeStamp",
                    "ActualStartTimeStamp", "EndTimeStamp", "ActualEndTimeStamp", "StatusCumulative", "FaultsCumulative",
                    "TimeBetweenCharges", "ImportDate", "ChargeBeginTime", "ActualChargeBeginTime", "DioControlMaskCurve",
                    "HVccCurve", "PfcVoltCurve",
                    "InStageTempSensor1Curve", "OutStageTempSensor2Curve", "OutStageTempSensor3Curve", "OutStageTempSensor4Curve",
                    "fanHours", "FanEqFullVoltHrs", "IntTmp3Min", "IntTmp3Max", "IntTmp4Min", "IntTmp4Max", "FanCurrCurve", "FanTachCurve", "FanOutVCurve",
                    "PwrCmdCurve","RecordIDCurve", "AuxDCDCVCurve", "AuxDCDCICurve", "AuxDcDcStReasonCurve", "AuxDcDcSpReasonCurve", "AuxDcDcElapsedTmCurve", "AuxDcDcAccumWhCurve",
                     "IntCurrCurve", "IntVoltCurve", "CANErrActCnt","CANErrPsvCnt","CANErrBusOffCnt","CANErrOvrFlwCnt","CANErrRxOvrFlwCnt","CANErrTxOvrFlwCnt"
                };

            SQLiteCommand myCommand = new SQLiteCommand(cnn);

            // Limit the number of rows per INSERT statement so the bind parameters stay within SQLite's limit
            int maxNumberRowsInsertedPerStatement = (999 / columnNames.Length); // 999 is max SQL bind parameters allowed
            StringBuilder commandTextInsertPart = new StringBuilder();

            for (int i = 0; i < cycleSummaryList.Count; i++)
            {
                // A new statement header begins at rows 0, k, 2k and so on, where k is
                // maxNumberRowsInsertedPerStatement.
                if (i % maxNumberRowsInsertedPerStatement == 0)
                {
                    commandTextInsertPart.Clear();
                    commandTextInsertPart.Append("INSERT INTO ChargeCycleSummary (");
                    foreach (string column in columnNames)
                    {
                        commandTextInsertPart.Append(column + ",");
                    }
                    commandTextInsertPart.Length -= 1;
                    commandTextInsertPart.Append(") SELECT ");
                }

                foreach (string columnName in columnNames)
                {
                    // Placeholders carry the row's position inside the current statement, 0 to
                    // k-1. This matches the index BuildSQLCommandParameterFromCycleSummary gives
                    // to the rows of the range it receives. Rows are joined with UNION SELECT.
                    // UNION drops duplicate rows, and the distinct CycleIds assigned above keep
                    // any two rows from being identical.
                    commandTextInsertPart.Append('@').Append(columnName).Append(i % maxNumberRowsInsertedPerStatement).Append(',');
                }

                commandTextInsertPart.Length -= 1;
                commandTextInsertPart.Append(" UNION SELECT ");

                // A statement is finished after every k-th row or at the last row. With k = 9 and
                // 20 rows, statements are finished at i = 8 (rows 0 to 8), i = 17 (rows 9 to 17)
                // and i = 19 (rows 18 and 19).
                if ((i + 1) % maxNumberRowsInsertedPerStatement == 0 || i >= cycleSummaryList.Count - 1) // i >= summaryList.Count - 1 is used to get the last bit of rows since they won't meet a modulo value
                {
                    // Removes the trailing " UNION SELECT " left by the row just appended, so the
                    // statement ends with that row's placeholders.
                    commandTextInsertPart.Length -= " UNION SELECT ".Length;
                    myCommand.CommandText = commandTextInsertPart.ToString();

                    if ((i + 1) % maxNumberRowsInsertedPerStatement == 0)
                    {
                        // A full chunk ends at i, so it starts at i - k + 1. With k = 9 and i =
                        // 17, the range is rows 9 to 17.
                        BuildSQLCommandParameterFromCycleSummary(myCommand, cycleSummaryList.GetRange(i - maxNumberRowsInsertedPerStatement + 1,
                            maxNumberRowsInsertedPerStatement));
                    }
                    else
                    // Case when there are some stragglers at the end. i >= summaryList.Count - 1 is used to get the last bit of rows since they
                    // won't meet a modulo value
                    {
                        // The final partial chunk starts at Count - Count % k and holds Count % k
                        // rows; with 20 rows and k = 9 that is rows 18 and 19. When Count is a
                        // multiple of k, the last row takes the branch above, so this branch never
                        // gets a zero-length range.
                        BuildSQLCommandParameterFromCycleSummary(myCommand,
                            cycleSummaryList.GetRange(cycleSummaryList.Count - (cycleSummaryList.Count % maxNumberRowsInsertedPerStatement),
                            cycleSummaryList.Count % maxNumberRowsInsertedPerStatement));
                    }
                    // One statement runs per chunk. An empty summary list runs no statement.
                    myCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Query for the max cycle id of a given charger.
        /// </summary>
        /// <param name="chargerID">the charger to get max cycled id.</param>
        /// <returns>the max cycle id as a long, 0 if the charger has no cycles.</returns>
        private static long QueryForMaxCycleId(SQLiteConnection cnn, int chargerID)
        {
            var InputCommand = new SQLiteCommand(cnn) {
                CommandText = @"SELECT Max(CycleId) FROM ChargeCycleSummary WHERE ChargerId = @ChargerId "
            };
            // MAX over no matching rows returns a single NULL row, so a charger without cycles
            // gives 0 and its first imported cycle gets CycleId 1. -1 remains only if the reader
            // returns no row at all.
            long cycleId = -1;
            InputCommand.Parameters.Add("@ChargerId", DbType.Int64).Value = chargerID;

            SQLiteDataReader reader = InputCommand.ExecuteReader();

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
        /// helper function to return a comma delimited string of the given seriallist, each quoted as an SQL string literal.              
        /// </summary>               
        private static string SerialNumsToCommaSeparatedString(List<string> serialNums)
        {
            // Each serial number is wrapped in single quotes with inner quotes doubled, and null
            // counts as "". For example, ["A1","B'2"] aggregates to "','A1','B''2"; Substring(3)
            // drops the leading "','", and the wrapping yields "'A1','B''2'". An empty list
            // returns "", leaving the callers' IN list empty.
            if (serialNums.Count == 0)
                return "";
            else
                return "'" + serialNums.Aggregate("", (curr, next) => curr + "','" + (next ?? "").Replace("'", "''")).Substring(3) + "'";
        }

        /// <summary>
        /// Update a fleet information for those stored in database.
        /// FleetName shouldnt exist in the database
        /// </summary>
        private static void UncleanUpdateFleetName(SQLiteConnection cnn, string oldFleetName, string newFleetName)
        {
            // Renames only the Fleet row; charger lists are rewritten separately by
            // TransferChargersFromFleet. UpdateFleet calls this only when no other fleet already
            // has the new name, or when both names are equal.
            SQLiteCommand InputCommand = new SQLiteCommand(cnn);
            InputCommand.CommandText = "Update Fleet " +
                          "  SET Name = @NewFleetName " +
                          "  WHERE Name = @OldFleetName  ";
            InputCommand.Parameters.Add("@NewFleetName", DbType.String).Value = newFleetName;
            InputCommand.Parameters.Add("@OldFleetName", DbType.String).Value = oldFleetName;

            InputCommand.ExecuteNonQuery();
        }
        /// <summary>
        /// Delete a fleet that was created but became obsolete as a result of fleet name change.
        /// </summary>
        private static void UncleanDeleteFleet(SQLiteConnection cnn, string fleetName)
        {
            DbCommand InputCommand = new SQLiteCommand(cnn);
            // Deletes every Fleet row with this name and leaves charger lists alone. That is why
            // both callers run TransferChargersFromFleet first.
            InputCommand.CommandText = "DELETE FROM Fleet " +
                          "  WHERE Name = @Name  ";
            InputCommand.Parameters.Add(new SQLiteParameter("@Name", fleetName));

            InputCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Build the parameters of the sql command for inserting
        /// </summary>
        private static void BuildSQLCommandParameterFromCycleSummary(SQLiteCommand sqliteCommand, List<Hashtable> cycleSummaryList)
        {
            for (int i = 0; i < cycleSummaryList.Count; i++)
            {
                // The suffix i is the row's position in the list passed in, counted from 0,
                // matching the placeholders built for the current statement. Each summary must
                // hold every key read below, because a missing key yields null and the parse
                // helpers call ToString on it. Text that does not parse as the column's type is
                // bound as DBNull, so that column is stored as NULL.
                sqliteCommand.Parameters.Add("@ChargerId" + i, DbType.Int32).Value = getInt32(cycleSummaryList[i]["ChargerId"]);
                sqliteCommand.Parameters.Add("@CycleId" + i, DbType.Int64).Value = getInt64(cycleSummaryList[i]["CycleId"]);
                sqliteCommand.Parameters.Add("@ChargeCycleCount" + i, DbType.Int64).Value = getInt64(cycleSummaryList[i]["ChargeCycleCount"]);
                sqliteCommand.Parameters.Add("@SftMajor" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftMajor"]);
                sqliteCommand.Parameters.Add("@SftMinor" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftMinor"]);
                sqliteCommand.Parameters.Add("@SftBuild" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftBuild"]);
                sqliteCommand.Parameters.Add("@SftVariant" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["SftVariant"]);
                sqliteCommand.Parameters.Add("@AlgId" + i, DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["AlgId"]);
                sqliteCommand.Parameters.Add("@AlgVerMaj" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["AlgVerMaj"]);
                sqliteCommand.Parameters.Add("@AlgVerMin" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["AlgVerMin"]);
                sqliteCommand.Parameters.Add("@BattVoStart" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["BattVoStart"]);
                sqliteCommand.Parameters.Add("@BattVoMax" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["BattVoMax"]);
                sqliteCommand.Parameters.Add("@ChDur" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["ChDur"]);
                sqliteCommand.Parameters.Add("@AmpHrs" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["AmpHrs"]);
                sqliteCommand.Parameters.Add("@McuTmpMin" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["McuTmpMin"]);
                sqliteCommand.Parameters.Add("@McuTmpMax" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["McuTmpMax"]);
                sqliteCommand.Parameters.Add("@IntTmp1Min" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp1Min"]);
                sqliteCommand.Parameters.Add("@IntTmp1Max" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp1Max"]);
                sqliteCommand.Parameters.Add("@IntTmp2Min" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp2Min"]);
                sqliteCommand.Parameters.Add("@IntTmp2Max" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp2Max"]);
                sqliteCommand.Parameters.Add("@BattTmpMin" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["BattTmpMin"]);
                sqliteCommand.Parameters.Add("@BattTmpMax" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["BattTmpMax"]);
                sqliteCommand.Parameters.Add("@MinAcVolt" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["MinAcVolt"]);
                sqliteCommand.Parameters.Add("@MaxAcVolt" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["MaxAcVolt"]);
                sqliteCommand.Parameters.Add("@ChargeCycleType" + i, DbType.String).Value = getString(cycleSummaryList[i]["ChargeCycleType"]);
                sqliteCommand.Parameters.Add("@ACDerateElapsedTime" + i, DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["ACDerateElapsedTime"]);
                sqliteCommand.Parameters.Add("@TempDerateElapsedTime" + i, DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["TempDerateElapsedTime"]);
                sqliteCommand.Parameters.Add("@IndicatingGreater80PctEndBattCurrent" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IndicatingGreater80PctEndBattCurrent"]);
                sqliteCommand.Parameters.Add("@IndicatingGreater80PctEndBattTemp" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IndicatingGreater80PctEndBattTemp"]);
                sqliteCommand.Parameters.Add("@IndicatingGreater80PctElapsedTime" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IndicatingGreater80PctElapsedTime"]);
                sqliteCommand.Parameters.Add("@EnergyReturnedWhenIndicatingGreater80Pct" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["EnergyReturnedWhenIndicatingGreater80Pct"]);
                sqliteCommand.Parameters.Add("@IndicatingFinishElapsedTime" + i, DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["IndicatingFinishElapsedTime"]);
                sqliteCommand.Parameters.Add("@EnergyReturnedInIndicatedFinish" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["EnergyReturnedInIndicatedFinish"]);
                sqliteCommand.Parameters.Add("@EndOfChargeACVoltage" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeACVoltage"]);
                sqliteCommand.Parameters.Add("@EndOfChargeBattVoltage" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeBattVoltage"]);
                sqliteCommand.Parameters.Add("@EndOfChargeBattCurrent" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeBattCurrent"]);
                sqliteCommand.Parameters.Add("@EndOfChargeBatteryTemp" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["EndOfChargeBatteryTemp"]);
                sqliteCommand.Parameters.Add("@EnergyReturned" + i, DbType.UInt16).Value = getUInt16(cycleSummaryList[i]["EnergyReturned"]);
                sqliteCommand.Parameters.Add("@ExternalAHReturnTarget" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["ExternalAHReturnTarget"]);
                sqliteCommand.Parameters.Add("@NumMaintenanceChargesInStorage" + i, DbType.Int16).Value = getInt16(cycleSummaryList[i]["NumMaintenanceChargesInStorage"]);
                sqliteCommand.Parameters.Add("@AveEnergyReturned" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["AveEnergyReturned"]);
                sqliteCommand.Parameters.Add("@AveChargeTemperature" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["AveChargeTemperature"]);
                sqliteCommand.Parameters.Add("@AlarmIdCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["AlarmIdCurve"]);
                sqliteCommand.Parameters.Add("@FaultIdCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["FaultIdCurve"]);
                sqliteCommand.Parameters.Add("@AlgStateCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["AlgStateCurve"]);
                // Numeric curve columns go through getBlobSQLParameter, which expects each value
                // to be a double[] and stores it as 8 bytes per element.
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["CurrentCurve"], "@CurrentCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["VcorrCurve"], "@VcorrCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["VfiltCurve"], "@VfiltCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["BatTempCurve"], "@BatTempCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["dVdtCurve"], "@dVdtCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["dIdtCurve"], "@dIdtCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AhCumulCurve"], "@AhCumulCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["CHGKWhCumulCurve"], "@CHGKWhCumulCurve" + i));
                sqliteCommand.Parameters.Add("@SystemStateCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["SystemStateCurve"]);
                sqliteCommand.Parameters.Add("@PowerElectronicsStateCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["PowerElectronicsStateCurve"]);
                sqliteCommand.Parameters.Add("@PowerDerateStatusCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["PowerDerateStatusCurve"]);
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["DerateCurrentCurve"], "@DerateCurrentCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["InternalTemperatureForDerateCurve"], "@InternalTemperatureForDerateCurve" + i));
                sqliteCommand.Parameters.Add("@InternalTemperatureSourceCurve" + i, DbType.String).Value = cycleSummaryList[i]["InternalTemperatureSourceCurve"];
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["ACVCurve"], "@ACVCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["MaintenanceTimeToRechargeCurve"], "@MaintenanceTimeToRechargeCurve" + i));
                sqliteCommand.Parameters.Add("@IndicationStateCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["IndicationStateCurve"]);
                sqliteCommand.Parameters.Add("@TermStatus" + i, DbType.String).Value = getString(cycleSummaryList[i]["TermStatus"]);
                sqliteCommand.Parameters.Add("@TermReason" + i, DbType.String).Value = getString(cycleSummaryList[i]["TermReason"]);
                sqliteCommand.Parameters.Add("@StartTimeStamp" + i, DbType.String).Value = getString(cycleSummaryList[i]["StartTimeStamp"]);
                sqliteCommand.Parameters.Add("@ActualStartTimeStamp" + i, DbType.String).Value = getString(cycleSummaryList[i]["ActualStartTimeStamp"]);
                sqliteCommand.Parameters.Add("@EndTimeStamp" + i, DbType.String).Value = getString(cycleSummaryList[i]["EndTimeStamp"]);
                sqliteCommand.Parameters.Add("@ActualEndTimeStamp" + i, DbType.String).Value = getString(cycleSummaryList[i]["ActualEndTimeStamp"]);
                sqliteCommand.Parameters.Add("@StatusCumulative" + i, DbType.String).Value = getString(cycleSummaryList[i]["StatusCumulative"]);
                sqliteCommand.Parameters.Add("@FaultsCumulative" + i, DbType.String).Value = getString(cycleSummaryList[i]["FaultsCumulative"]);
                sqliteCommand.Parameters.Add("@TimeBetweenCharges" + i, DbType.Double).Value = getString(cycleSummaryList[i]["TimeBetweenCharges"]);
                sqliteCommand.Parameters.Add("@ImportDate" + i, DbType.DateTime).Value = getDateTime(cycleSummaryList[i]["ImportDate"]);
                sqliteCommand.Parameters.Add("@ChargeBeginTime" + i, DbType.String).Value = getString(cycleSummaryList[i]["ChargeBeginTime"]);
                sqliteCommand.Parameters.Add("@ActualChargeBeginTime" + i, DbType.String).Value = getString(cycleSummaryList[i]["ActualChargeBeginTime"]);
                sqliteCommand.Parameters.Add("@DioControlMaskCurve" + i, DbType.String).Value = getString(cycleSummaryList[i]["DioControlMaskCurve"]);
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["HVccCurve"], "@HVccCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["PfcVoltCurve"], "@PfcVoltCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["InStageTempSensor1Curve"], "@InStageTempSensor1Curve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["OutStageTempSensor2Curve"], "@OutStageTempSensor2Curve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["OutStageTempSensor3Curve"], "@OutStageTempSensor3Curve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["OutStageTempSensor4Curve"], "@OutStageTempSensor4Curve" + i));
                sqliteCommand.Parameters.Add("@fanHours" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["fanHours"]);
                sqliteCommand.Parameters.Add("@FanEqFullVoltHrs" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["FanEqFullVoltHrs"]);
                sqliteCommand.Parameters.Add("@IntTmp3Min" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp3Min"]);
                sqliteCommand.Parameters.Add("@IntTmp3Max" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp3Max"]);
                sqliteCommand.Parameters.Add("@IntTmp4Min" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp4Min"]);
                sqliteCommand.Parameters.Add("@IntTmp4Max" + i, DbType.Single).Value = getSingle(cycleSummaryList[i]["IntTmp4Max"]);
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["FanCurrCurve"], "@FanCurrCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["FanTachCurve"], "@FanTachCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["FanOutVCurve"], "@FanOutVCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["PwrCmdCurve"], "@PwrCmdCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["RecordIDCurve"], "@RecordIDCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDCDCVCurve"], "@AuxDCDCVCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDCDCICurve"], "@AuxDCDCICurve" + i));
                // These two reason curves are text and go through
                // getBlobSQLParameterFromNonNumerical, which stores one byte per character.
                sqliteCommand.Parameters.Add(getBlobSQLParameterFromNonNumerical(cycleSummaryList[i]["AuxDcDcStReasonCurve"], "@AuxDcDcStReasonCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameterFromNonNumerical(cycleSummaryList[i]["AuxDcDcSpReasonCurve"], "@AuxDcDcSpReasonCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDcDcElapsedTmCurve"], "@AuxDcDcElapsedTmCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["AuxDcDcAccumWhCurve"], "@AuxDcDcAccumWhCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["IntCurrCurve"], "@IntCurrCurve" + i));
                sqliteCommand.Parameters.Add(getBlobSQLParameter(cycleSummaryList[i]["IntVoltCurve"], "@IntVoltCurve" + i));
                sqliteCommand.Parameters.Add("@CANErrActCnt" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrActCnt"]);
                sqliteCommand.Parameters.Add("@CANErrPsvCnt" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrPsvCnt"]);
                sqliteCommand.Parameters.Add("@CANErrBusOffCnt" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrBusOffCnt"]);
                sqliteCommand.Parameters.Add("@CANErrOvrFlwCnt" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrOvrFlwCnt"]);
                sqliteCommand.Parameters.Add("@CANErrRxOvrFlwCnt" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrRxOvrFlwCnt"]);
                sqliteCommand.Parameters.Add("@CANErrTxOvrFlwCnt" + i, DbType.UInt32).Value = getUInt32(cycleSummaryList[i]["CANErrTxOvrFlwCnt"]);
            }
        }

        /// <summary>
        /// Parses object to UInt32. Returns DBNull.Value if the object 
        /// could not be parsed.
        /// </summary>
        /// <param name="value">the value to be parsed.</param>
        /// <returns>a UInt32 or DBNull.Value</returns>
        private static object getUInt32(object value)
        {
            uint result;
            // The value is parsed from its ToString text, so both a boxed uint and the string "42"
            // give 42. "-1", "4.5" and "" give DBNull.Value. A null value throws when ToString is
            // called.
            if (uint.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Parses object to Int32. Returns DBNull.Value if the object 
        /// could not be parsed.
        /// </summary>
        /// <param name="value">the value to be parsed.</param>
        /// <returns>a Int32 or DBNull.Value</returns>
        private static object getInt32(object value)
        {
            int result;
            // Same rule as getUInt32, but signed and 32-bit: "-7" gives -7, while "3000000000"
            // overflows the range and gives DBNull.Value.
            if (Int32.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Parses object to Int64. Returns DBNull.Value if the object 
        /// could not be parsed.
        /// </summary>
        /// <param name="value">the value to be parsed.</param>
        /// <returns>a Int64 or DBNull.Value</returns>
        private static object getInt64(object value)
        {
            long result;
            // The boxed long CycleId assigned in InsertCycleSummaryIntoDB round-trips through
            // ToString and parses back to the same value.
            if (Int64.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Parses object to UInt16. Returns DBNull.Value if the object 
        /// could not be parsed.
        /// </summary>
        /// <param name="value">the value to be parsed.</param>
        /// <returns>a UInt16 or DBNull.Value</returns>
        private static object getUInt16(object value)
        {
            ushort result;
            // Accepts 0 to 65535; "70000" or "-1" gives DBNull.Value, so such a column is stored
            // as NULL.
            if (UInt16.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Parses object to Int16. Returns DBNull.Value if the object 
        /// could not be parsed.
        /// </summary>
        /// <param name="value">the value to be parsed.</param>
        /// <returns>a Int16 or DBNull.Value</returns>
        private static object getInt16(object value)
        {
            short result;
            // Accepts -32768 to 32767; text outside that range or not an integer gives
            // DBNull.Value.
            if (Int16.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Parses object to Single. Returns DBNull.Value if the object 
        /// could not be parsed.
        /// </summary>
        /// <param name="value">the value to be parsed.</param>
        /// <returns>a Single or DBNull.Value</returns>
        private static object getSingle(object value)
        {
            float result;
            // "12.5" gives 12.5f and "" gives DBNull.Value. A boxed double is converted through
            // its ToString text.
            if (float.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Returns the string value if the object is a string. Returns DBNull.Value 
        /// if the object is null or empty.
        /// </summary>
        /// <param name="value">the value to be cast to string.</param>
        /// <returns>a String or DBNull.Value</returns>
        private static object getString(object value)
        {
            // The cast requires the value to be a string; a non-empty value of another type throws
            // InvalidCastException. An empty string is bound as DBNull.Value, so the column is
            // stored as NULL rather than ''.
            if (value != null && value.ToString() != "")
            {
                return (string)value;
            }
            return DBNull.Value;
        }
        /// <summary>
        /// Returns the object cast to DateTime. Returns DBNull.Value 
        /// if the object is null or empty.
        /// </summary>
        /// <param name="value">the value to be cast to DateTime.</param>
        /// <returns>a DateTime or DBNull.Value</returns>
        private static object getDateTime(object value)
        {
            if (value != null && value.ToString() != "")
            {
                // The cast requires a boxed DateTime; a non-empty string or other type throws
                // InvalidCastException.
                return (DateTime)value;
            }
            return DBNull.Value;
        }


        /// <summary>
        /// Create a param object for a string of chars representing an array of bytes, actually contained within the string.
        /// used
        /// by parameterized queries to handle upload to SQL
        /// </summary>
        /// <param name="blob">a string whose chars are stored as bytes.</param>
        /// <returns>returns a new BLOB SQLiteParameter object containing blob (array of bytes) from string of chars as argument</returns>
        private static SQLiteParameter getBlobSQLParameterFromNonNumerical(object blob, string name)
        {
            // Each character becomes one byte, so "AB" gives {65, 66}. Convert.ToByte throws
            // OverflowException for a character above 255. A null or empty value produces a binary
            // parameter holding DBNull.Value with size 0.
            if (blob != null && blob.ToString() != "")
            {
                string str = Convert.ToString(blob);
                byte[] byteArray = new byte[str.Length];
                char[] charArray = str.ToCharArray();
                for (int i = 0; i < str.Length; i++)
                {
                    byteArray[i] = Convert.ToByte(charArray[i]);
                }
                return new SQLiteParameter(
                           name,
                           DbType.Binary,
                           str.Length,
                           ParameterDirection.Input,
                           true, 0,
                           0,
                           null,
                           DataRowVersion.Current,
                           byteArray);
            }
            return new SQLiteParameter(
                name,
                DbType.Binary,
                0,
                ParameterDirection.Input,
                true,
                0,
                0,
                null,
                DataRowVersion.Current,
                DBNull.Value);
        }

        /// <summary>
        /// Create a param object for a array of bytes (i.e, blob) representing an array of doubles.
        /// used by parameterized queries to handle upload to SQL
        /// </summary>
        /// <param name="blob">a double[] containing the curve values.</param>
        /// <returns>returns a new BLOB SQLiteParameter object containing the blob (byte array) version of doubles array.</returns>
        private static SQLiteParameter getBlobSQLParameter(object blob, string name)
        {
            object byteArray;
            int count;
            // The check uses ToString, which for a non-null array returns its type name, so any
            // double[], even an empty one, takes the first branch. An empty array becomes a
            // zero-length blob rather than NULL. A value that is not a double[] throws on the
            // cast.
            if (blob != null && blob.ToString() != "")
            {
                byte[] curr = ToByteArray((double[])blob);
                byteArray = curr;
                count = curr.Length;
            }
            else
            {
                byteArray = DBNull.Value;
                count = 0;
            }
            return new SQLiteParameter(
                name,
                DbType.Binary,
                count,
                ParameterDirection.Input,
                true,
                0,
                0,
                null,
                DataRowVersion.Current,
                byteArray);
        }

        private static byte[] ToByteArray(double[] inputArray)
        {
            // Each double takes 8 bytes from BitConverter in the machine's byte order, written at
            // offset 8 × index. [1.0, 2.0] gives 16 bytes, with the second value starting at
            // offset 8.
            byte[] outputBytes = new byte[inputArray.Length * 8];
            int i = 0;
            foreach (var value in inputArray)
            {
                Array.Copy(BitConverter.GetBytes(value), 0, outputBytes, i, 8);
                i += 8;
            }

            return outputBytes;
        }
    }
}
