/*
 * Stores and reads a truck-racing game's persistent state in a local SQLite file: race sessions,
 * each truck's money and nitro refill counts per session, race results, upgrade items and which of
 * them a truck owns or has equipped, and driver names. Every public method is static, opens its
 * own connection from _connString, runs one parameterised statement (or one statement per helper
 * it calls) and closes the connection at the end of its using block. Reads fill a DataSet through
 * SqliteDataAdapter and walk its first table's rows. A session starts with CreateNewSessionId, and
 * every per-truck row is keyed by that session id plus the lower-case truck colour. Failures are
 * caught inside each method, logged with Debug.LogError and kept in _error, and the method then
 * returns the default it started with.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// Has no instance state: the constructor is empty and every data method is static, so callers use
/// Database.Method(...) directly.
/// </summary>
public class Database
{
    public Database(){ }
    /// <summary>
    /// Each caught exception overwrites this with its full text, so it holds only the most recent
    /// failure from any method.
    /// </summary>
    private static string _error = string.Empty;
    /// <summary>
    /// Every method builds a fresh SqliteConnection from this string, so each call opens and closes
    /// the database file on its own.
    /// </summary>
    private static string _connString = "Data Source=mtr.db;Version=3;New=False;Compress=True;";

    /// <summary>
    /// Adds one driver row for a truck colour. The colour is lower-cased before it is passed to
    /// CO.EC, and both values go through CO.EC before being bound.
    /// </summary>
    public static void InsertTruckDriver(TruckColor color, string driverName)
    {
        try
        {
            string insertQuery = @"insert into truckdriver (truckcolor, drivername) values (@truckcolor, @drivername)";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                // The colour enum name is lower-cased here. GetTruckDrivers later feeds the stored
                // truckcolor straight to Utils.GetTruckColorFromString, so that lookup has to
                // accept the form written here.
                command.Parameters.AddWithValue("@truckcolor", CO.EC(color.ToString().ToLower()));
                command.Parameters.AddWithValue("@drivername", CO.EC(driverName));
                command.CommandText = insertQuery;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Removes every session of the given race type, then removes any truck session rows left
    /// without a racesession row.
    /// </summary>
    public static void DeleteAllSessionData(string raceType)
    {
        try
        {
            string query = @"delete from racesession where racetype = @racetype";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@racetype", CO.EC(raceType));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        finally
        {
            // The orphan cleanup sits in finally, so it also runs when the first delete throws. It
            // catches its own exceptions, so a failure here does not hide the first one beyond
            // overwriting _error.
            try
            {
                // The subquery keeps only truck rows whose sessionid still exists in racesession.
                // This clears rows orphaned by the delete above and any orphaned earlier.
                string query = @"delete from trucksessiondata where sessionid not in (select sessionid from racesession)";
                using (SqliteConnection connection = new SqliteConnection(_connString))
                {
                    SqliteCommand command = connection.CreateCommand();
                        command.CommandText = query;
                        connection.Open();
                        command.ExecuteNonQuery();
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.ToString());
                _error = ex.ToString();
            }
        }
    }

    /// <summary>
    /// Starts a new session row and returns its id, which callers pass as the sessionId key to
    /// every other per-session method.
    /// </summary>
    public static string CreateNewSessionId(string raceType, int numberOfRaces)
    {
        // The GUID is generated before the try block, so the id is returned even when the insert
        // fails. In that case no racesession row exists for it.
        string sessionId = System.Guid.NewGuid().ToString();
        try
        {
            string query = @"insert into racesession (sessionid, racetype, currentracenumber, numberofraces) values (@sessionid, @racetype, @currentracenumber, @numberofraces)";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@racetype", CO.EC(raceType));
                // A new session always starts at race 1, matching the default that
                // GetSessionRaceNumber returns when no row is found.
                command.Parameters.AddWithValue("@currentracenumber", CO.EC(@"1"));
                command.Parameters.AddWithValue("@numberofraces", CO.EC(numberOfRaces.ToString()));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return sessionId;
    }

    /// <summary>
    /// Writes currentSessionRaceNumber + 1 as the session's current race number. It does not read
    /// the stored value, so the caller must pass the current number; passing 2, for example, stores
    /// 3.
    /// </summary>
    public static string IncreaseSessionRaceNumber(string sessionId, int currentSessionRaceNumber)
    {
        try
        {
            // Only the local copy of the parameter changes. The caller's variable keeps its old
            // value, and the new number is not returned.
            currentSessionRaceNumber++;
            string query = @"update racesession set currentracenumber = @currentracenumber where sessionid = @sessionid";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@currentracenumber", CO.EC(currentSessionRaceNumber.ToString()));
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        // Returns the unchanged sessionId, not the incremented race number.
        return sessionId;
    }

    /// <summary>
    /// Inserts one truck's starting row for a session. This is the row that the money, nitro and
    /// lookup methods below update or read by colour and session id.
    /// </summary>
    public static void AddTruckSessionData(TruckSessionData truckSessionData)
    {
        try
        {
            // The single @nitrorefills parameter appears three times in the values list, so
            // nitrorefills3L, nitrorefills6L and nitrorefills9L all receive the same bound value.
            string query = @"insert into trucksessiondata (color, sessionid, currentmoney, totalearnings, nitrorefills3L, nitrorefills6L, nitrorefills9L, drivername, playertype) values (@color, @sessionid, @currentmoney, @totalearnings, @nitrorefills, @nitrorefills, @nitrorefills, @drivername, @playertype)";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@color", CO.EC(truckSessionData.TruckColor.ToString().ToLower()));
                command.Parameters.AddWithValue("@sessionid", truckSessionData.SessionId);
                command.Parameters.AddWithValue("@currentmoney", CO.EC(truckSessionData.CurrentMoney.ToString()));
                command.Parameters.AddWithValue("@totalearnings", CO.EC(truckSessionData.TotalEarnings.ToString()));
                command.Parameters.AddWithValue("@nitrorefills", CO.EC(truckSessionData.NitroRefills.ToString()));
                command.Parameters.AddWithValue("@drivername", CO.EC(truckSessionData.DriverName));
                command.Parameters.AddWithValue("@playertype", CO.EC(truckSessionData.PlayerType));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Records one truck's outcome for one race of a session. GetRaceStandings sums the money
    /// column of these rows per colour.
    /// </summary>
    public static void AddRaceResult(RaceResult raceResult)
    {
        try
        {
            string query = @"insert into raceresult (color, sessionid, sessionracenumber, lapprogresstotalscore, position, money, bestlaptimemilliseconds) values (@color, @sessionid, @sessionracenumber, @lapprogresstotalscore, @position, @money, @bestlaptimemilliseconds)";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@color", CO.EC(raceResult.TruckColor.ToString().ToLower()));
                command.Parameters.AddWithValue("@sessionid", raceResult.SessionId);
                command.Parameters.AddWithValue("@sessionracenumber", CO.EC(raceResult.SessionRaceNumber.ToString()));
                command.Parameters.AddWithValue("@lapprogresstotalscore", CO.EC(raceResult.LapProgressTotalScore.ToString()));
                command.Parameters.AddWithValue("@position", CO.EC(raceResult.Position.ToString()));
                command.Parameters.AddWithValue("@money", CO.EC(raceResult.Money.ToString()));
                command.Parameters.AddWithValue("@bestlaptimemilliseconds", CO.EC(raceResult.BestLapTimeMilliseconds.ToString()));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Adds race winnings to both the lifetime total and the spendable balance of one truck in one
    /// session. In the update, the where clause matches on colour and session, so the change lands
    /// on every row with that pair.
    /// </summary>
    public static void AddDriverMoneyFromRaceWinnings(TruckColor truckColor, string sessionId, int money)
    {
        try
        {
            // Both columns use the same @money value in one statement, so they either both change
            // or neither does.
            string query = @"update trucksessiondata set totalearnings = totalearnings + @money, currentmoney = currentmoney + @money where color = @color and sessionid = @sessionid";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@money", CO.EC(money.ToString()));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Changes only the spendable balance, leaving totalearnings alone. Purchases call it with a
    /// negative amount; for example, a cost of 500 passes -500, giving currentmoney = currentmoney
    /// + -500.
    /// </summary>
    public static void AddDriverMoneyTransaction(TruckColor truckColor, string sessionId, int money)
    {
        try
        {
            string query = @"update trucksessiondata set currentmoney = currentmoney + @money where color = @color and sessionid = @sessionid";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@money", CO.EC(money.ToString()));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Returns the category of an item, or the empty string when no row matches or the query fails.
    /// </summary>
    public static string GetTruckUpgradeItemCategory(int itemId)
    {
        string category = string.Empty;
        try
        {
            string sqlCommand = "select category from truckupgradeitem where itemid = @itemid";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@itemid", itemId);
                adapter.Fill(dst);
                // If several rows matched, the loop keeps the last one. With no rows the initial
                // empty string stays.
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    category = row[0].ToString();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return category;
    }

    /// <summary>
    /// Returns the categorytier value of an item, with the same empty default and last-row-wins
    /// loop as GetTruckUpgradeItemCategory.
    /// </summary>
    public static string GetTruckUpgradeItemCategoryTier(int itemId)
    {
        string categorytier = string.Empty;
        try
        {
            string sqlCommand = "select categorytier from truckupgradeitem where itemid = @itemid";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@itemid", itemId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    categorytier = row[0].ToString();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return categorytier;
    }

    /// <summary>
    /// Sets to 'owned' every upgrade row of this truck and session whose item shares both the
    /// category and the category tier of itemId. This includes the row for itemId itself. The
    /// lookups and the update use three separate connections.
    /// </summary>
    private static void ResetTruckSessionUpgradeItemStatusByCategoryTier(TruckColor truckColor, string sessionId, int itemId)
    {
        try
        {
            string category = GetTruckUpgradeItemCategory(itemId);
            string categorytier = GetTruckUpgradeItemCategoryTier(itemId);
            // Both subqueries must hold, so only items matching in category and in tier are
            // demoted. Items in the same category but another tier keep their status.
            string query = @"update trucksessionupgradedata set upgradestatus = 'owned' where color = @color and sessionid = @sessionid and itemid in (select itemid from truckupgradeitem where category = @category) and  itemid in (select itemid from truckupgradeitem where categorytier = @categorytier)";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@category", CO.EC(category));
                command.Parameters.AddWithValue("@categorytier", CO.EC(categorytier));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }
    
    /// <summary>
    /// Records an upgrade for a truck: first demotes same-category, same-tier items to 'owned',
    /// then inserts a row with the given status, then optionally charges the item's cost.
    /// </summary>
    public static void BuyItem(TruckColor truckColor, string sessionId, int itemId, string upgradeStatus, bool deductMoney)
    {
        try
        {
            // reset status of items in the same category (nitrous1, performance1, etc)
            ResetTruckSessionUpgradeItemStatusByCategoryTier(truckColor, sessionId, itemId);
            string query = @"insert into trucksessionupgradedata (color, itemid, sessionid, upgradestatus) values (@color, @itemid, @sessionid, @upgradestatus)";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.Parameters.AddWithValue("@itemid", CO.EC(itemId.ToString()));
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@upgradestatus", CO.EC(upgradeStatus));
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
            // Charging runs only after the insert succeeded. If the insert throws, control jumps
            // to catch and no money is taken. If GetUpgradeItemCost fails it returns 0, so nothing
            // is deducted.
            if (deductMoney)
            {
                AddDriverMoneyTransaction(truckColor, sessionId, -GetUpgradeItemCost(itemId));
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Adds one refill of the size chosen by itemId to a truck's session row, then optionally
    /// charges the item's cost through AddDriverMoneyTransaction.
    /// </summary>
    public static void BuyNitroRefill(TruckColor truckColor, string sessionId, int itemId, bool deductMoney)
    {
        try
        {
            string query = string.Empty;

            // Each of the three accepted item ids selects one refill column; for example, 44
            // increments nitrorefills6L by 1.
            if (itemId == 43)
            {
                query = @"update trucksessiondata set nitrorefills3L = nitrorefills3L + 1 where sessionid = @sessionid and color = @color";
            }
            else if (itemId == 44)
            {
                query = @"update trucksessiondata set nitrorefills6L = nitrorefills6L + 1 where sessionid = @sessionid and color = @color";
            }
            else if (itemId == 45)
            {
                query = @"update trucksessiondata set nitrorefills9L = nitrorefills9L + 1 where sessionid = @sessionid and color = @color";
            }
            
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
            if (deductMoney)
            {
                AddDriverMoneyTransaction(truckColor, sessionId, -GetUpgradeItemCost(itemId));
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Takes one refill away from the column whose name is built from tankSize.
    /// </summary>
    public static void RemoveDriverNitroRefill(TruckColor truckColor, string sessionId, int tankSize)
    {
        try
        {
            // The column name is spliced from the number; for example, tankSize 9 yields "update
            // trucksessiondata set nitrorefills9L = nitrorefills9L - 1 ...". Only 3, 6 and 9 match
            // columns written elsewhere in this class.
            string query = @"update trucksessiondata set nitrorefills" + tankSize.ToString() + "L = nitrorefills" + tankSize.ToString() + "L - 1 where sessionid = @sessionid and color = @color";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Marks an owned item as equipped for one truck in one session. It updates an existing row and
    /// inserts none, so the row must already exist, for example from BuyItem.
    /// </summary>
    public static void EquipItem(TruckColor truckColor, string sessionId, int itemId)
    {
        try
        {
            // reset status of items in the same category (nitrous1, performance1, etc)
            ResetTruckSessionUpgradeItemStatusByCategoryTier(truckColor, sessionId, itemId);
            // This update has to follow the reset. The reset also sets this item's own row to
            // 'owned', and running the reset afterwards would undo the 'equipped' status just
            // written.
            string query = @"update trucksessionupgradedata set upgradestatus = @upgradestatus where color = @color and itemid = @itemid and sessionid = @sessionid";
            using (SqliteConnection connection = new SqliteConnection(_connString))
            {
                SqliteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@upgradestatus", CO.EC("equipped"));
                command.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                command.Parameters.AddWithValue("@itemid", CO.EC(itemId.ToString()));
                command.Parameters.AddWithValue("@sessionid", sessionId);
                command.CommandText = query;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
    }

    /// <summary>
    /// Resolves a driver name from the global truckdriver table, not the per-session data. It loads
    /// every driver and searches the list in memory.
    /// </summary>
    public static string GetTruckDriverName(string truckColor)
    {
        string driverName = string.Empty;
        try
        {
            List<TruckDriver> truckDrivers = GetTruckDrivers();
            // The colour string is converted with the same Utils.GetTruckColorFromString used when
            // the drivers were loaded, so both sides compare TruckColor values.
            driverName = truckDrivers.Find(t => t.TruckColor == Utils.GetTruckColorFromString(truckColor)).DriverName;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return driverName;
    }
    
    /// <summary>
    /// Same as GetTrucksBySession, but SQLite's order by random() returns the rows in a fresh
    /// random order on each call.
    /// </summary>
    public static List<TruckSessionData> GetTrucksBySessionRandom(string sessionId)
    {
        List<TruckSessionData> trucks = new List<TruckSessionData>();
        try
        {
            string sqlCommand = "select * from trucksessiondata where sessionid = @sessionid order by random()";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    // The columns are read by position from select *, so this depends on the
                    // table's physical column order. Every column except row[0] goes through
                    // CO.DC, and the last three are parsed as integers.
                    trucks.Add(new TruckSessionData(row[0].ToString(), Utils.GetTruckColorFromString(CO.DC(row[1].ToString())), CO.DC(row[2].ToString()), CO.DC(row[3].ToString()), System.Convert.ToInt32(CO.DC(row[4].ToString())), System.Convert.ToInt32(CO.DC(row[5].ToString())), System.Convert.ToInt32(CO.DC(row[6].ToString()))));
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return trucks;
    }

    /// <summary>
    /// Returns every truck row of a session in the order the database yields them, or an empty list
    /// on failure.
    /// </summary>
    public static List<TruckSessionData> GetTrucksBySession(string sessionId)
    {
        List<TruckSessionData> trucks = new List<TruckSessionData>();
        try
        {
            string sqlCommand = "select * from trucksessiondata where sessionid = @sessionid ";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    trucks.Add(new TruckSessionData(row[0].ToString(), Utils.GetTruckColorFromString(CO.DC(row[1].ToString())), CO.DC(row[2].ToString()), CO.DC(row[3].ToString()), System.Convert.ToInt32(CO.DC(row[4].ToString())), System.Convert.ToInt32(CO.DC(row[5].ToString())), System.Convert.ToInt32(CO.DC(row[6].ToString()))));
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return trucks;
    }
    
    /// <summary>
    /// Returns only rows whose playertype is exactly 'AI', compared against the stored value, using
    /// the same positional mapping as GetTrucksBySession.
    /// </summary>
    public static List<TruckSessionData> GetTrucksBySessionAI(string sessionId)
    {
        List<TruckSessionData> trucks = new List<TruckSessionData>();
        try
        {
            string sqlCommand = "select * from trucksessiondata where playertype = 'AI' and sessionid = @sessionid ";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    trucks.Add(new TruckSessionData(row[0].ToString(), Utils.GetTruckColorFromString(CO.DC(row[1].ToString())), CO.DC(row[2].ToString()), CO.DC(row[3].ToString()), System.Convert.ToInt32(CO.DC(row[4].ToString())), System.Convert.ToInt32(CO.DC(row[5].ToString())), System.Convert.ToInt32(CO.DC(row[6].ToString()))));
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return trucks;
    }

    /// <summary>
    /// Loads every truck-to-driver pairing, sorted by the stored truckcolor text.
    /// </summary>
    public static List<TruckDriver> GetTruckDrivers()
    {
        List<TruckDriver> truckDrivers = new List<TruckDriver>();
        try
        {
            string sqlCommand = "select truckcolor, drivername from truckdriver order by truckcolor";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    // Unlike the session readers, these values are used as stored, with no CO.DC
                    // step.
                    truckDrivers.Add(new TruckDriver(Utils.GetTruckColorFromString(row[0].ToString()), row[1].ToString()));
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return truckDrivers;
    }

    /// <summary>
    /// Returns the items a truck currently has equipped in a session, joining the item catalogue to
    /// the per-session status rows.
    /// </summary>
    public static List<TruckUpgradeItem> GetTruckSessionUpgradeItems(TruckColor truckColor, string sessionId)
    {
        List<TruckUpgradeItem> truckUpgradeItems = new List<TruckUpgradeItem>();
        try
        {
            // Only rows with status 'equipped' are returned, so items that are bought but merely
            // 'owned' are left out.
            string sqlCommand = "select d.itemid, category, name, effect1property, effect1value, effect2property, effect2value from truckupgradeitem i inner join trucksessionupgradedata d on i.itemid = d.itemid where upgradestatus = 'equipped' and color = @color and sessionid = @sessionid";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(sqlCommand, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    // Cost and effect description are not selected here, so each item is built
                    // with cost 0 and an empty description.
                    truckUpgradeItems.Add(new TruckUpgradeItem(System.Convert.ToInt32(row[0].ToString()), row[1].ToString(), row[2].ToString(), 0, string.Empty, row[3].ToString(), System.Convert.ToInt32(row[4].ToString()), row[5].ToString(), System.Convert.ToInt32(row[6].ToString())));
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return truckUpgradeItems;
    }

    /// <summary>
    /// Picks one random catalogue item the truck can afford, that is not a nitrous refill, and that
    /// has no status row yet for this truck and session.
    /// </summary>
    public static TruckUpgradeItem GetRandomAffordableItem(TruckColor truckColor, string sessionId)
    {
        TruckUpgradeItem item = new TruckUpgradeItem();
        try
        {
            // The cost is compared with the truck's currentmoney inside the same query, so
            // affordability uses the balance at the moment of the call.
            string query = "select itemid, category, name, cost, effectdescription, effect1property, effect1value, effect2property, effect2value  from truckupgradeitem " +
                            "where cost <= (select currentmoney from trucksessiondata where color = @color and sessionid = @sessionid) " +
                            " and effect1property != 'NitrousRefill' " +
                            "and itemid not in (select itemid from trucksessionupgradedata where color = @color and sessionid = @sessionid) " +
                            " order by random() limit 1 ";

            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    // The id is checked to be numeric before any field is converted. A row that
                    // fails the check leaves the item at its default.
                    if (Utils.IsNumeric(row[0].ToString()))
                    {
                        item = new TruckUpgradeItem(System.Convert.ToInt32(row[0].ToString()),
                                                    row[1].ToString(),
                                                    row[2].ToString(), 
                                                    System.Convert.ToInt32(row[3].ToString()), 
                                                    row[4].ToString(),
                                                    row[5].ToString(), 
                                                    System.Convert.ToInt32(row[6].ToString()),
                                                    row[7].ToString(), 
                                                    System.Convert.ToInt32(row[8].ToString()));
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        // With no matching item, or on failure, this is the parameterless TruckUpgradeItem created
        // at the start. Callers have to tell it apart from a real pick.
        return item;
    }

    /// <summary>
    /// Reads the driver name stored in a truck's session row, as opposed to GetTruckDriverName,
    /// which reads the global driver table. Returns the empty string when no row matches.
    /// </summary>
    public static string GetDriverName(string sessionId, TruckColor truckColor)
    {
        string driverName = string.Empty;
        try
        {
            string query = "select drivername from trucksessiondata where sessionid = @sessionid and color = @color ";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.SelectCommand.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    driverName = row[0].ToString();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return driverName;
    }

    /// <summary>
    /// Returns the stored status of an item for a truck in a session.
    /// </summary>
    public static string GetTruckUpgradeItemStatus(string sessionId, TruckColor truckColor, int itemId)
    {
        // "new" is returned when the truck has no row for the item, meaning it was never bought or
        // equipped, or when the query fails.
        string itemStatus = "new";
        try
        {
            string query = "select upgradestatus from trucksessionupgradedata where sessionid = @sessionid and color = @color and itemid = @itemid";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.SelectCommand.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                adapter.SelectCommand.Parameters.AddWithValue("@itemid", itemId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    itemStatus = row[0].ToString();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return itemStatus;
    }

    /// <summary>
    /// Reads a truck's spendable balance for a session. Returns 0 when no row matches or the query
    /// fails.
    /// </summary>
    public static int GetDriverMoney(string sessionId, TruckColor color)
    {
        int money = 0;
        try
        {
            string query = "select currentmoney from trucksessiondata where sessionid = @sessionid and color = @color ";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.SelectCommand.Parameters.AddWithValue("@color", CO.EC(color.ToString()).ToLower());
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    money = System.Convert.ToInt32(row[0]);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return money;
    }

    /// <summary>
    /// Looks up an item's catalogue price. BuyItem and BuyNitroRefill negate it to charge the
    /// buyer.
    /// </summary>
    public static int GetUpgradeItemCost(int itemId)
    {
        int itemCost = 0;
        try
        {
            string query = "select cost from truckupgradeitem where itemid = @itemid";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@itemid", CO.EC(itemId.ToString()));
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    itemCost = System.Convert.ToInt32(row[0]);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return itemCost;
    }
    
    /// <summary>
    /// Reads how many refills of one tank size a truck holds, using the same spliced column name
    /// pattern as RemoveDriverNitroRefill.
    /// </summary>
    public static int GetDriverNitroRefills(string sessionId, TruckColor truckColor, int refillSize)
    {
        // A size of 0 returns 0 at once, without touching the database.
        if (refillSize == 0) return 0;
        int numRefills = 0;
        try
        {
            // For example, refillSize 3 reads column nitrorefills3L.
            string query = "select nitrorefills" + refillSize.ToString() + "L from trucksessiondata where sessionid = @sessionid and color = @color ";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.SelectCommand.Parameters.AddWithValue("@color", CO.EC(truckColor.ToString()).ToLower());
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    numRefills = System.Convert.ToInt32(row[0]);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return numRefills;
    }

    /// <summary>
    /// Reads which race of the session is current.
    /// </summary>
    public static int GetSessionRaceNumber(string sessionId)
    {
        // Defaults to 1, the same starting value CreateNewSessionId writes, so an unknown session
        // reads as being on its first race.
        int sessionRaceNumber = 1;
        try
        {
            string query = "select currentracenumber from racesession where sessionid = @sessionid ";
            using (SqliteConnection dbcon = new SqliteConnection(_connString))
            {
                DataSet dst = new DataSet();
                SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
                adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
                adapter.Fill(dst);
                foreach (DataRow row in dst.Tables[0].Rows)
                {
                    sessionRaceNumber = System.Convert.ToInt32(row[0].ToString());
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            _error = ex.ToString();
        }
        return sessionRaceNumber;
    }

/// <summary>
/// Reads how many races the session was created with. Returns 0 when the session is unknown or the
/// read fails.
/// </summary>
public static int GetSessionNumberOfRaces(string sessionId)
{
    int numberOfRaces = 0;
    try
    {
        string query = "select numberofraces from racesession where sessionid = @sessionid ";
        using (SqliteConnection dbcon = new SqliteConnection(_connString))
        {
            DataSet dst = new DataSet();
            SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
            adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
            adapter.Fill(dst);
            foreach (DataRow row in dst.Tables[0].Rows)
            {
                numberOfRaces = System.Convert.ToInt32(row[0].ToString());
            }
        }
    }
    catch (System.Exception ex)
    {
        Debug.LogError(ex.ToString());
        _error = ex.ToString();
    }
    return numberOfRaces;
}

/// <summary>
/// Loads the whole upgrade catalogue, including cost and effect description, unlike
/// GetTruckSessionUpgradeItems.
/// </summary>
public static List<TruckUpgradeItem> GetUpgradeItems()
{
    List<TruckUpgradeItem> truckUpgradeItems = new List<TruckUpgradeItem>();
    try
    {
        string query = "select itemid, category, name, cost, effectdescription, effect1property, effect1value, effect2property, effect2value from truckupgradeitem";
        using (SqliteConnection dbcon = new SqliteConnection(_connString))
        {
            DataSet dst = new DataSet();
            SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
            adapter.Fill(dst);
            foreach (DataRow row in dst.Tables[0].Rows)
            {
                truckUpgradeItems.Add(new TruckUpgradeItem(System.Convert.ToInt32(row[0].ToString()), row[1].ToString(), row[2].ToString(), System.Convert.ToInt32(row[3]), row[4].ToString(), row[5].ToString(), System.Convert.ToInt32(row[6].ToString()), row[7].ToString(), System.Convert.ToInt32(row[8].ToString())));
            }
        }
    }
    catch (System.Exception ex)
    {
        Debug.LogError(ex.ToString());
        _error = ex.ToString();
    }
    return truckUpgradeItems;
}

/// <summary>
/// Builds the session leaderboard: one entry per truck colour, ordered from most points to fewest.
/// </summary>
public static List<RaceStanding> GetRaceStandings(string sessionId)
{
    List<RaceStanding> raceStandings = new List<RaceStanding>();
    try
    {
        // The join pairs each result with its truck's session row through the session and colour
        // conditions. Points are total race money divided by 1000; with integer sums SQLite
        // truncates, so 2500 plus 1900 gives 4400 and then 4 points.
        string query = "select r.color, d.drivername, (sum(r.money) / 1000) as points from raceresult r " +
                        "inner join trucksessiondata d on r.sessionid = d.sessionid " +
                        "where r.color = d.color " +
                        "and r.sessionid = @sessionid " +
                        "group by r.color order by points desc ";
        using (SqliteConnection dbcon = new SqliteConnection(_connString))
        {
            DataSet dst = new DataSet();
            SqliteDataAdapter adapter = new SqliteDataAdapter(query, dbcon);
            adapter.SelectCommand.Parameters.AddWithValue("@sessionid", sessionId);
            adapter.Fill(dst);
            foreach (DataRow row in dst.Tables[0].Rows)
            {
                // Colour, driver name and points are read by position from the three selected
                // columns, and points are converted to int.
                raceStandings.Add(new RaceStanding(Utils.GetTruckColorFromString(row[0].ToString()), row[1].ToString(), System.Convert.ToInt32(row[2])));
            }
        }
    }
    catch (System.Exception ex)
    {
        Debug.LogError(ex.ToString());
        _error = ex.ToString();
    }
    return raceStandings;
}

void OnGUI()
    {
    }
}
