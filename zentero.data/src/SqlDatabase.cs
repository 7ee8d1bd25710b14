/*
 * Keeps the app's local data in one SQLite database file through the sqlite-net library, behind
 * static methods that share a single connection. openDatabase must run before anything else: it
 * opens the file and brings the schema up to date from a list of tables with versions kept in the
 * zenteroTables table. A table whose stored version is lower than the listed one is dropped and
 * created again, so its rows are lost, except pushTags rows, which are read out first and written
 * back. Most other methods lock the shared connection and run one insert, update, delete or query
 * for a single entity type, usually filtered by the municipality number Gnr. Several add methods
 * first delete the row stored under the same key, which keeps one row per key. Settings are stored
 * as strings converted with the de-DE culture.
 */
using zentero.data.json;
using zentero.data.sql;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace zentero.data
{
	/// <summary>
	/// class to handle sqlite3 database
	/// </summary>
	public class SqlDatabase
	{
		/// <summary>
		/// Path holder filled by openDatabase and read only once there to open the connection.
		/// </summary>
		private static SqlPlattformData SqlPlattform;
		/// <summary>
		/// The one connection shared by all methods, also used as their lock object. It stays null
		/// until openDatabase runs, and locking a null reference throws ArgumentNullException, so
		/// any locking accessor called earlier fails.
		/// </summary>
		private static SQLiteConnection SqlConnection;

		/// <summary>
		/// Wraps the database file path that openDatabase received.
		/// </summary>
		private class SqlPlattformData
		{
			public string DatabasePathFile { get; set; }
		}

		/// <summary>
		/// Compares registry rows by TableName only and ignores TableVersion. Except in
		/// openDatabase uses it, so a listed table counts as registered whatever version is stored
		/// for it.
		/// </summary>
		private class TableTypeComparer : IEqualityComparer<zenteroTables>
		{
			public bool Equals(zenteroTables x, zenteroTables y)
			{
				// A null never compares equal, not even to another null, so null entries are never
				// matched.
				return x != null && y != null && x.TableName == y.TableName;
			}

			public int GetHashCode(zenteroTables obj)
			{
				// Null items and items without a name hash to -1. They still compare unequal under
				// Equals.
				return obj?.TableName != null ? obj.TableName.GetHashCode() : -1;
			}
		}

		/// <summary>
		/// check if sqlite connection opened
		/// </summary>
		/// <returns></returns>
		public static bool IsInitialized()
		{
			// Becomes true once openDatabase has assigned the connection. Nothing here sets it
			// back to null.
			return SqlConnection != null;
		}

		/// <summary>
		/// open sqlite database
		/// </summary>
		/// <param name="dbPathName">path and name of sqlite database file</param>
		/// <param name="create">NOT USED! if true flags to create the database</param>
		public static void openDatabase(string dbPathName, bool create = false)
		{
			// The path is only kept here. Nothing else in the class reads it.
			SqlPlattform = new SqlPlattformData() { DatabasePathFile = dbPathName };
			// Assigns the new connection and locks it for the whole setup. Create makes the file
			// if it is missing, ReadWrite allows changes, and FullMutex opens SQLite in serialized
			// threading mode. The last argument is sqlite-net's storeDateTimeAsTicks, so DateTime
			// columns hold ticks. The array that follows lists each table type with the schema
			// version the code expects; raising a number makes the next open drop and recreate
			// that table.
			lock (SqlConnection = new SQLiteConnection(SqlPlattform.DatabasePathFile, SQLiteOpenFlags.Create |
							SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, true))
			{
				//create tables
				//note: Version nr supported if the tables exsists not delted by migartion
				zenteroTables[] defaultTables = new zenteroTables[]
				{
					//version -> new type
                    //version 1
					new zenteroTables(){ TableType = typeof(pushStrassenSaveItem), TableVersion = 1 },
					new zenteroTables(){ TableType = typeof(pushInteressenItem), TableVersion = 1 },
					new zenteroTables(){ TableType = typeof(gemeindeFavorite), TableVersion = 4 },//favorite to ensure primary key! 
					new zenteroTables(){ TableType = typeof(gemeindeStartTopItem), TableVersion = 4 },//for news to ensure primary key!
					new zenteroTables(){ TableType = typeof(gemeindeListItem), TableVersion = 8 },//for gemeinde main List
					new zenteroTables(){ TableType = typeof(gemeindeKonfig), TableVersion = 35 },
					new zenteroTables(){ TableType = typeof(menuItem), TableVersion = 15 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(menuGroup), TableVersion = 9 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(pushTags), TableVersion = 7 },//to ensure primary key!
					//version 2
					new zenteroTables(){ TableType = typeof(userSetting), TableVersion = 4 },
                    new zenteroTables(){ TableType = typeof(schnitzeljagdUserPunkteItem), TableVersion = 8 },
					//version 3
					new zenteroTables(){ TableType = typeof(awardItem), TableVersion = 1 },
					//version 4
					new zenteroTables(){ TableType = typeof(userLoging), TableVersion = 4 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(newMenuItem), TableVersion = 8 },//to ensure primary key!
                    new zenteroTables(){ TableType = typeof(pushmsg), TableVersion = 2 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(transaktionen), TableVersion = 2 },//to ensure primary key!
					//version 5
					new zenteroTables(){ TableType = typeof(pushSettings), TableVersion = 1 },
					//version 6
					new zenteroTables(){ TableType = typeof(gemeindeKonfigBonus), TableVersion = 1 },
					new zenteroTables(){ TableType = typeof(menuItemBonus), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(menuGroupBonus), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(favoritObjektItem), TableVersion = 2 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(userBonus), TableVersion = 1 },
					//version 8
					new zenteroTables(){ TableType = typeof(bonusTicketEingeloestItem), TableVersion = 2 },
					//version 13
					new zenteroTables(){ TableType = typeof(gemeindeKonfigTalberex), TableVersion = 1 },
					//version 14
					new zenteroTables(){ TableType = typeof(menuItemTalberex), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(menuGroupTalberex), TableVersion = 1 },//to ensure primary key!
					//version 15
					new zenteroTables(){ TableType = typeof(pushMsgRead), TableVersion = 2 },
					//version 19
					new zenteroTables(){ TableType = typeof(gemeindeKonfigGemeindeKarte), TableVersion = 1 },
					//version 20
					new zenteroTables(){ TableType = typeof(menuItemGemeindekarte), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(menuGroupGemeindekarte), TableVersion = 1 },//to ensure primary key!
					
					new zenteroTables(){ TableType = typeof(neighboursBonus), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(neighboursBonusGemeinde), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(gemeindeKonfigGemCard), TableVersion = 1 },
					//version 24
					new zenteroTables(){ TableType = typeof(menuItemGemCard), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(menuGroupGemCard), TableVersion = 1 },//to ensure primary key!
					new zenteroTables(){ TableType = typeof(languageItem), TableVersion = 1 },
					new zenteroTables(){ TableType = typeof(gelbeseiteItem), TableVersion = 1 },
				};

				//create table structure to remember database sturcture and version if not exists
				if (SqlConnection.ExecuteScalar<string>(@"SELECT name FROM sqlite_master WHERE type='table' AND name='zenteroTables';") == null)
				{
					// Runs when the registry table is missing, which covers a new file or a file
					// from before the registry existed. Each listed type is recorded with version
					// 0, so the migration loop below treats all of them as outdated and recreates
					// them. For example, gemeindeKonfig is seeded with 0; since 0 < 35 it is
					// dropped if present, created, and stored as 35.
					SqlConnection.CreateTable<zenteroTables>();
					//create all tables in cache with version 0
					foreach (var dt in defaultTables)
					{
						// Only the type is given. Version 0 is lower than every listed version,
						// which forces the first migration.
						SqlConnection.Insert(new zenteroTables() { TableVersion = 0, TableType = dt.TableType });
					}
				}
				//migrate database structure
				foreach (var dt in SqlConnection.Table<zenteroTables>())
				{
					// Looks up the stored row's name in the list with a linear search. The first
					// entry with that name wins.
					var t = defaultTables.Where(x => x.TableName == dt.TableName).FirstOrDefault();
					if (t == null)
					{
						// Removes only the registry row for a name that is no longer listed. The
						// data table with that name is left in the file.
						SqlConnection.Delete(dt);//dont know this table
					}
					else if (dt.TableVersion < t.TableVersion)
					{
						// Starts empty, so the re-insert loop below does nothing for every table
						// except pushTags.
						List<pushTags> tagList = new List<pushTags>();
						// pushTags rows are the only data kept across a version change. They are
						// read before the drop and inserted again afterwards. Version 0 is skipped
						// because the row was just seeded and the table may not exist yet, and
						// reading a missing table would fail.
						if (dt.TableName == "pushTags" && dt.TableVersion != 0)
						{
							// getAllPushTags takes the same lock again. C# locks are reentrant on
							// the same thread, so this call does not deadlock.
							tagList = getAllPushTags();
						}
						// The drop is guarded by a sqlite_master lookup, because a seeded table
						// may not exist. The name is passed as a query parameter.
						if (SqlConnection.ExecuteScalar<string>(@"SELECT name FROM sqlite_master WHERE type='table' AND name=?;", dt.TableName) != null)
						{
							// Quotes the name as an SQL identifier, doubling any embedded double
							// quote. Every row in this table is discarded here.
							SqlConnection.Execute("DROP TABLE \"" + dt.TableName.Replace("\"", "\"\"") + "\"");
						}
						// Builds the table from the type's current mapping, so new columns and
						// primary keys come from the class definition.
						SqlConnection.CreateTable(t.TableType);
						foreach (var push in tagList)
						{
							// Writes the saved tags back through the normal add method, which also
							// re-enters the lock.
							gemeindePushTagAdd(push);
						}

						// Records the new version so later opens leave this table alone. Update
						// finds the registry row by its primary key.
						dt.TableVersion = t.TableVersion;
						SqlConnection.Update(dt);
					}
				}
				//add not exinsting Tabeles and add to zenteroTables
				var comparer = new TableTypeComparer(); // Verwenden Sie den benutzerdefinierten Vergleicher
				// Except with the name comparer yields listed tables that have no registry row,
				// and it also drops repeated names within the list. Example: a type newly added to
				// the list with version 1 gets its table created here and is recorded with version
				// 1, with no drop.
				foreach (var dt in defaultTables.Except(SqlConnection.Table<zenteroTables>(), comparer))
				{
					// Runs for tables listed after the registry was first seeded.
					SqlConnection.CreateTable(dt.TableType);//create missing tables
					// Stores the list entry itself, so the registry gets the listed version
					// directly rather than 0.
					SqlConnection.Insert(dt);
				}
			}
		}

		/// <summary>
		/// get current list of gemeinden
		/// </summary>
		/// <returns></returns>
		public static List<gemeindeListItem> gemeindeListItemGetList()
		{
			// Every accessor follows this pattern: it locks the shared connection so that only one
			// thread at a time uses it from this class.
			lock (SqlConnection)
			{
				// ToList reads the rows while the lock is still held. A lazy query returned from
				// here would run after the lock was released.
				return SqlConnection.Table<gemeindeListItem>().ToList();
			}
		}

		/// <summary>
		/// check for existing gemeinde
		/// </summary>
		/// <returns>true/false</returns>
		public static bool hasGemeindeList()
		{
			lock (SqlConnection)
			{
				// Asks only whether at least one row exists. It is false for an empty table.
				return SqlConnection.Table<gemeindeListItem>().Any();
			}
		}

		/// <summary>
		/// add a gemeinde to list
		/// </summary>
		/// <param name="item">gemeindeListItem to add</param>
		/// <returns></returns>
		public static bool gemeindeListItemAdd(gemeindeListItem item)
		{
			lock (SqlConnection)
			{
				// sqlite-net Insert returns the number of rows added, so true means one row was
				// written. A key clash raises an exception rather than returning false.
				return SqlConnection.Insert(item) > 0;
			}
		}

		/// <summary>
		/// add list of gemeinden, replace existing list in database with this list
		/// </summary>
		/// <param name="items">List of gemeindeListItems</param>
		/// <returns></returns>
		public static bool gemeindeListItemBulkUpdate(List<gemeindeListItem> items)
		{
			lock (SqlConnection)
			{
				//clear
				SqlConnection.DeleteAll<gemeindeListItem>();
				// Clears the table before inserting. Only the insert runs in a transaction, so a
				// failing insert leaves the table empty. An empty list also clears the table and
				// returns false, because 0 rows were inserted.
				return SqlConnection.InsertAll(items, runInTransaction: true) > 0;
			}
		}

		public static bool gemeindeListItemUpdate(gemeindeListItem item)
		{
			lock (SqlConnection)
			{
				// Update matches the row by the item's primary key. If no stored row has that key,
				// 0 rows change and the method returns false.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeListItemDel(gemeindeListItem item)
		{
			lock (SqlConnection)
			{
				// Delete also goes by primary key. An item that is not stored gives 0 and false.
				return SqlConnection.Delete(item) > 0;
			}
		}

		/// <summary>
		/// get current list of favorites
		/// </summary>
		/// <returns></returns>
		public static List<gemeindeFavorite> gemeindeFavoriteGetList()
		{
			lock (SqlConnection)
			{
				// Returns all favorites regardless of municipality.
				return SqlConnection.Table<gemeindeFavorite>().ToList();
			}
		}

		/// <summary>
		/// Add gemeinde as favorite
		/// </summary>
		/// <param name="favorite">user gemeindeFavorite item</param>
		/// <returns></returns>
		public static bool gemeindeFavoriteAddFavorite(gemeindeFavorite favorite)
		{
			lock (SqlConnection)
			{
				// Adds a row without checking for an existing favorite of the same municipality.
				return SqlConnection.Insert(favorite) > 0;
			}
		}

		public static bool gemeindeFavoriteUpdate(gemeindeFavorite favorite)
		{
			lock (SqlConnection)
			{
				return SqlConnection.Update(favorite) > 0;
			}
		}
		public static List<pushTags> getAllPushTags()
		{
			lock (SqlConnection)
			{
				// Also called by openDatabase during migration, to save tags before the pushTags
				// table is recreated.
				return SqlConnection.Table<pushTags>().ToList();
			}
		}
		/// <summary>
		/// Delete gemeinde from favorite
		/// </summary>
		/// <param name="favorite">Favorite Entry</param>
		/// <returns></returns>
		public static bool gemeindeFavoriteDelFavorite(gemeindeFavorite favorite)
		{
			lock (SqlConnection)
			{
				// Removes the favorite by its primary key. An entry that is not stored returns
				// false.
				return SqlConnection.Delete(favorite) > 0;
			}
		}

		/// <summary>
		/// add language of a city
		/// </summary>
		/// <param name="language">User language item</param>
		/// <returns></returns>
		public static bool languageAdd(languageItem language)
		{
			lock (SqlConnection)
			{
				// Plain insert with no replace step, unlike several other add methods here.
				return SqlConnection.Insert(language) > 0;
			}
		}

		/// <summary>
		/// update language of a city
		/// </summary>
		/// <param name="language">User language item</param>
		/// <returns></returns>
		public static bool languageUpdate(languageItem language)
		{
			lock (SqlConnection)
			{
				// Needs the item's primary key to be set to find the row.
				return SqlConnection.Update(language) > 0;
			}
		}

		/// <summary>
		/// get list of tiles a city defined
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns>List of menu items</returns>
		public static List<menuItem> gemeindeKachelGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// sqlite-net turns the Where predicate into an SQL WHERE on Gnr. A municipality
				// without tiles yields an empty list, not null.
				return SqlConnection.Table<menuItem>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		/// <summary>
		/// store item to database
		/// </summary>
		/// <param name="item">city menu item to store</param>
		/// <returns></returns>
		public static bool gemeindeKachelAdd(menuItem item)
		{
			lock (SqlConnection)
			{
				// Plain insert. Replacing an existing tile needs gemeindeKachelUpdate.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelUpdate(menuItem item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored tile has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelDel(menuItem item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}

		/// <summary>
		/// get list of tiles a city defined
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns>List of newmenu items</returns>
		public static List<newMenuItem> gemeindeKachelGetListNew(int gnr)
		{
			lock (SqlConnection)
			{
				// Same Gnr filter as the older tile list, read from the newMenuItem table.
				return SqlConnection.Table<newMenuItem>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		/// <summary>
		/// store newmenuitem to database. if exists replace with new value
		/// </summary>
		/// <param name="item">city newmenuitem item to store</param>
		/// <returns></returns>
		public static bool gemeindeKachelAddNew(newMenuItem item)
		{
			lock (SqlConnection)
			{
				// Looks for a stored tile with the same Gnr and KachelGid. The lookup takes the
				// lock again, which is allowed on the same thread.
				var k = gemeindeKachelNewGet(item);
				if (k != null)
				{
					// Removing the match turns this add into a replace keyed on Gnr and KachelGid.
					SqlConnection.Delete(k);
				}
				// The delete and the insert do not share a transaction. An insert that fails after
				// the delete leaves no row for that pair.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelDelNew(newMenuItem item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}
		public static newMenuItem gemeindeKachelNewGet(newMenuItem item)
		{
			lock (SqlConnection)
			{
				// Returns the first tile with the item's Gnr and KachelGid, or null. If several
				// rows share that pair, only one is returned and only that one is replaced by
				// gemeindeKachelAddNew.
				return SqlConnection.Table<newMenuItem>().Where(x => x.Gnr == item.Gnr && x.KachelGid == item.KachelGid).FirstOrDefault();
			}
		}

		/// <summary>
		/// get list of tile Groups a city defined
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns></returns>
		public static List<menuGroup> gemeindeKachelGruppeGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns an empty list when the municipality has no groups.
				return SqlConnection.Table<menuGroup>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGruppeAdd(menuGroup item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a tile group.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeUpdate(menuGroup item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored group has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeDel(menuGroup item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}

		/// <summary>
		/// get stored city configuration
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns>if exists return gemeindeKonfig</returns>
		public static gemeindeKonfig gemeindeKonfigGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns null when no configuration is stored for gnr. If several exist, which
				// one comes back is not defined.
				return SqlConnection.Table<gemeindeKonfig>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool gemeindeKonfigAdd(gemeindeKonfig konfig)
		{
			lock (SqlConnection)
			{
				// No replace step. Callers that want one configuration per gnr check
				// gemeindeKonfigGet first.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		public static bool gemeindeKonfigUpdate(gemeindeKonfig konfig)
		{
			// Unlike the add and delete methods, any exception from the update, such as a database
			// error, is swallowed and reported as false.
			try
			{
				lock (SqlConnection)
				{
					return SqlConnection.Update(konfig) > 0;
				}
			}
			catch (Exception)
			{
				// The exception is discarded, so the caller only sees false, the same as when no
				// row matched.
				return false;
			}
		}

		public static bool gemeindeKonfigDel(gemeindeKonfig konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}

		/// <summary>
		/// store/update gemeinde strasse push item
		/// </summary>
		/// <param name="konfig">pushStrassenSaveItem</param>
		/// <returns></returns>
		public static bool gemeindeStrassenItemSet(pushStrassenSaveItem konfig)
		{
			// The lookup below takes the same lock again on this thread.
			lock (SqlConnection)
			{
				//replace exisiting item
				var k = gemeindeStrassenItemGet(konfig.Gnr);
				// Keeps at most one street item per gnr: a stored one is deleted before the new
				// one is inserted. The two steps are not in one transaction.
				if (k != null)
				{
					SqlConnection.Delete(k);
				}
				// The new item is inserted whether or not an old item was found.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		/// <summary>
		/// get alread gemeinde push strasse for given gemeinde.nr (only one item per gemeinde)
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns></returns>
		public static pushStrassenSaveItem gemeindeStrassenItemGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns the first stored item for gnr, or null when there is none.
				return SqlConnection.Table<pushStrassenSaveItem>().Where(x => x.Gnr == gnr).FirstOrDefault();
			}
		}

		/// <summary>
		/// delete gemeinde push strasse item
		/// </summary>
		/// <param name="konfig">pushStrassenSaveItem</param>
		/// <returns></returns>
		public static bool gemeindeStrassenItemDelete(pushStrassenSaveItem konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}

		/// <summary>
		/// add gemeinde push interessen item
		/// </summary>
		/// <param name="konfig">pushInteressenItem</param>
		/// <returns></returns>
		public static bool gemeindeStrassenInteressenItemAdd(pushInteressenItem konfig)
		{
			lock (SqlConnection)
			{
				// Unlike street items, interest items are only added, so one gnr can hold many.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		/// <summary>
		/// get list of gemeinde push interessen for given gemeinde.nr
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns></returns>
		public static List<pushInteressenItem> gemeindeStrassenInteressenItemsGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Empty list when the municipality has no stored interests.
				return SqlConnection.Table<pushInteressenItem>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		/// <summary>
		/// get list of gemeindeStartTopItem, containing news
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns></returns>
		public static List<gemeindeStartTopItem> gemeindeTopNewsGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns all stored news entries of the municipality, in the order the query
				// yields them.
				return SqlConnection.Table<gemeindeStartTopItem>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeTopNewsAdd(gemeindeStartTopItem konfig)
		{
			lock (SqlConnection)
			{
				// Plain insert of one news entry.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		public static bool gemeindeTopNewsUpdate(gemeindeStartTopItem konfig)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored entry has the item's key.
				return SqlConnection.Update(konfig) > 0;
			}
		}

		public static bool gemeindeTopNewsDel(gemeindeStartTopItem konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}

		/// <summary>
		/// get list of push tags for gemeinde
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <returns></returns>
		public static List<pushTags> gemeindePushList(int gnr)
		{ 
			lock (SqlConnection)
			{
				// Only the tags of one municipality. getAllPushTags returns the tags of all of
				// them.
				return SqlConnection.Table<pushTags>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		/// <summary>
		/// add push tag for gemeinde
		/// </summary>
		/// <param name="push">pushTags</param>
		/// <returns></returns>
		public static bool gemeindePushTagAdd(pushTags push)
		{
			lock (SqlConnection)
			{
				// Also used by openDatabase to put saved tags back after the table is recreated.
				return SqlConnection.Insert(push) > 0;
			}
		}
		public static bool gemeindePushTagDel(pushTags push)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(push) > 0;
			}
		}

		public static List<schnitzeljagdUserPunkteItem> SchnitzelJagdList(int gnr, string nickname = "", string email = "")
		{
			lock (SqlConnection)
			{
				// Returns every non-quiz row of the municipality, plus only those quiz rows whose
				// nickname and email both equal the arguments. With the default empty strings,
				// only quiz rows stored with an empty nickname and an empty email match. For
				// example, nickname "a" and email "b" add quiz rows saved under exactly that pair.
				return SqlConnection.Table<schnitzeljagdUserPunkteItem>().Where(x => x.Gnr == gnr && ((x.isQuiz && x.nickname == nickname && x.email == email) || x.isQuiz == false)).ToList();
			}
		}
		public static bool SchnitzelJagdAdd(schnitzeljagdUserPunkteItem schnitzeljagd)
		{
			lock (SqlConnection)
			{
				// Plain insert of a score row.
				return SqlConnection.Insert(schnitzeljagd) > 0;
			}
		}
		public static bool SchnitzelJagdUpdate(schnitzeljagdUserPunkteItem schnitzeljagd)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored row has the item's key.
				return SqlConnection.Update(schnitzeljagd) > 0;
			}
		}
		public static bool SchnitzelJagdDel(schnitzeljagdUserPunkteItem schnitzeljagd)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(schnitzeljagd) > 0;
			}
		}
		public static List<awardItem> AwardList(int gnr)
		{
			lock (SqlConnection)
			{
				// Awards are filtered by municipality only.
				return SqlConnection.Table<awardItem>().Where(x => x.Gnr == gnr).ToList();
			}
		}
		public static bool AwardAdd(awardItem award)
		{
			lock (SqlConnection)
			{
				// Plain insert of an award.
				return SqlConnection.Insert(award) > 0;
			}
		}
		public static bool AwardUpdate(awardItem award)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored award has the item's key.
				return SqlConnection.Update(award) > 0;
			}
		}
		public static bool AwardDel(awardItem award)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(award) > 0;
			}
		}

		/// <summary>
		/// get setting for user
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <param name="type">userSetting.SettingType</param>
		/// <param name="defaultValue">default value if not set</param>
		/// <returns></returns>
		public static T getSetting<T>(int gnr, userSetting.SettingType type, T defaultValue = default)
		{
			// The default is returned when no row exists for gnr and type, and also when the
			// stored text cannot be converted.
			T ret = defaultValue;
			lock (SqlConnection)
			{
				// At most one row per gnr and setting type is expected; setSetting keeps it that
				// way by updating the found row.
				var item = SqlConnection.Table<userSetting>().FirstOrDefault(x => x.Gnr == gnr && x.Setting == type);
				if (item != null)
				{
					try
					{
						// Parses with the de-DE culture, which uses a comma as decimal separator.
						// That matches setSetting: 1.5 is stored as "1,5" and read back as 1.5.
						// Converting to a type without IConvertible support throws and ends in the
						// catch.
						return (T)Convert.ChangeType(item.Value, typeof(T), new CultureInfo("de-DE"));
					}
					catch (Exception)
					{
						//handle error
						return ret;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// get a setting of the app (gnr 0) stored as json, by the name of its SettingType
		/// </summary>
		/// <param name="name">name of a userSetting.SettingType member</param>
		/// <returns>the stored value, or default when it is not set</returns>
		public static T getSetting<T>(string name)
		{
			// The name must match a SettingType member exactly. TryParse is called without
			// ignoreCase, so a different spelling or case gives default(T).
			if (!Enum.TryParse(name, out userSetting.SettingType type))
			{
				return default(T);
			}
			// gnr 0 holds the app-wide settings. The value is read as the raw stored string.
			string json = getSetting<string>(0, type);
			// Null or empty text gives default(T). Otherwise Newtonsoft.Json deserializes it, and
			// malformed JSON throws to the caller, since nothing here catches it.
			return string.IsNullOrEmpty(json) ? default(T) : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
		}

		/// <summary>
		/// set setting for user
		/// </summary>
		/// <param name="gnr">gemeinde.Nr</param>
		/// <param name="type">userSetting.SettingType</param>
		/// <param name="value">value to store</param>
		/// <returns></returns>
		public static bool setSetting<T>(int gnr, userSetting.SettingType type, T value)
		{
			// The conversion to text happens before the lock and uses the same de-DE culture as
			// getSetting. It throws for values that cannot be converted to string.
			var v = (string)Convert.ChangeType(value, typeof(string), new CultureInfo("de-DE"));
			lock (SqlConnection)
			{
				// Finds the existing row for gnr and type so the value is overwritten rather than
				// duplicated.
				var item = SqlConnection.Table<userSetting>().FirstOrDefault(x => x.Gnr == gnr && x.Setting == type);
				if (item == null)
				{
					item = new userSetting() { Gnr = gnr, Setting = type };
				}
				item.Value = v;
				// A loaded row has id > 0 and is updated. A new object still has id 0 and is
				// inserted, so the result is an upsert keyed on Gnr and Setting.
				return (item.id > 0 ? SqlConnection.Update(item) : SqlConnection.Insert(item)) > 0;
			}
		}

		public static T getPushSetting<T>(int gnr, string key, pushSettings.PushSettingType type, T defaultValue = default)
		{
			T ret = defaultValue;
			lock (SqlConnection)
			{
				// Push settings have a third key, the string key, besides gnr and type. Conversion
				// follows getSetting, including the de-DE culture and the fallback to the default.
				var item = SqlConnection.Table<pushSettings>().FirstOrDefault(x => x.Gnr == gnr && x.Setting == type && x.Key == key);
				if (item != null)
				{
					try
					{
						// A failed conversion falls through to the catch and returns the default.
						return (T)Convert.ChangeType(item.Value, typeof(T), new CultureInfo("de-DE"));
					}
					catch (Exception)
					{
						//handle error
						return ret;
					}
				}
			}
			return ret;
		}

		public static bool setPushSetting<T>(int gnr, string key, pushSettings.PushSettingType type, T value)
		{
			// Converted to text with de-DE, the same as the value read back by getPushSetting.
			var v = (string)Convert.ChangeType(value, typeof(string), new CultureInfo("de-DE"));
			lock (SqlConnection)
			{
				// Finds the row for gnr, type and key. If there is none, a new one is built below.
				var item = SqlConnection.Table<pushSettings>().FirstOrDefault(x => x.Gnr == gnr && x.Setting == type && x.Key == key);
				if (item == null)
				{
					item = new pushSettings() { Gnr = gnr, Setting = type, Key = key };
				}
				item.Value = v;
				// Same upsert rule as setSetting: id > 0 means update, otherwise insert.
				return (item.id > 0 ? SqlConnection.Update(item) : SqlConnection.Insert(item)) > 0;
			}
		}
		public static List<pushmsg> GetPushMsgList()
		{
			lock (SqlConnection)
			{
				// Returns all stored push messages, without filtering by municipality.
				return SqlConnection.Table<pushmsg>().ToList();
			}
		}

        public static bool  DelPushMsgList(pushmsg item)
        {
            lock (SqlConnection)
            {
				// Deletes one message by primary key, despite the list in the name.
				return SqlConnection.Delete(item) > 0;
            }
        }

		public static bool setPushMsgIds(pushmsg pushmsg)
		{
            lock (SqlConnection)
            {
				// Only inserts one message and does not look for an existing one.
				return SqlConnection.Insert(pushmsg) > 0;
            }
		}

		public static userLoging userLoginGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Null when no login is stored for gnr.
				return SqlConnection.Table<userLoging>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool userLoginAdd(userLoging userlogin)
		{
			lock (SqlConnection)
			{
				// Deleting first keeps at most one login per gnr. userLoginDel re-enters the lock,
				// and its result is ignored here.
				userLoginDel(userlogin.Gnr);
				return SqlConnection.Insert(userlogin) > 0;
			}
		}

		public static bool userLoginDel(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns true when there is nothing to delete, so a missing login counts as
				// success.
				var search = SqlConnection.Table<userLoging>().FirstOrDefault(x => x.Gnr == gnr);
				if (search != null)
					return SqlConnection.Delete(search) > 0;
				else
					return true;
			}
		}

		#region gemeinde transaktionen
		public static transaktionen transaktionGet(int gnr, int useronr)
		{
			lock (SqlConnection)
			{
				// Looks up by the pair Gnr and UserOnr. Returns null when none is stored.
				return SqlConnection.Table<transaktionen>().FirstOrDefault(x => x.Gnr == gnr && x.UserOnr == useronr);
			}
		}

		public static bool transaktionAdd(transaktionen transaktion)
		{
			lock (SqlConnection)
			{
				// Clears the stored transaction for the same Gnr and UserOnr first, which leaves
				// one row per pair.
				transaktionDel(transaktion.Gnr, transaktion.UserOnr);
				return SqlConnection.Insert(transaktion) > 0;
			}
		}

		public static bool transaktionDel(int gnr, int useronr)
		{
			lock (SqlConnection)
			{
				// Finds at most one row for the pair. When none is found the method still returns
				// true.
				var search = SqlConnection.Table<transaktionen>().FirstOrDefault(x => x.Gnr == gnr && x.UserOnr == useronr);
				if (search != null)
					return SqlConnection.Delete(search) > 0;
				else
					return true;
			}
		}
		#endregion

		#region gemeindeKonfigBonusPunkteCheck
		public static gemeindeKonfigBonus gemeindeKonfigBonusGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Null when the municipality has no bonus configuration.
				return SqlConnection.Table<gemeindeKonfigBonus>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool gemeindeKonfigBonusAdd(gemeindeKonfigBonus konfig)
		{
			lock (SqlConnection)
			{
				// Plain insert with no check for an existing configuration.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		public static bool gemeindeKonfigBonusUpdate(gemeindeKonfigBonus konfig)
		{
			// As in gemeindeKonfigUpdate, exceptions are caught and turned into false.
			try
			{
				lock (SqlConnection)
				{
					return SqlConnection.Update(konfig) > 0;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool gemeindeKonfigBonusDel(gemeindeKonfigBonus konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}
		#endregion

		#region menu bonus
		public static List<menuItemBonus> gemeindeKachelBonusGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Bonus tiles come from their own table, separate from menuItem.
				return SqlConnection.Table<menuItemBonus>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelBonusAdd(menuItemBonus item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a bonus tile.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelBonusUpdate(menuItemBonus item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored tile has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelBonusDel(menuItemBonus item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}

		public static List<menuGroupBonus> gemeindeKachelGruppeBonusGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Bonus tile groups for one municipality. Returns an empty list when there are
				// none.
				return SqlConnection.Table<menuGroupBonus>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGruppeBonusAdd(menuGroupBonus item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a bonus tile group.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeBonusUpdate(menuGroupBonus item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored group has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeBonusDel(menuGroupBonus item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}
		#endregion

		#region Favoriten Bonus
		public static List<favoritObjektItem> favoritObjektGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns all favorite objects of one municipality.
				return SqlConnection.Table<favoritObjektItem>().Where(x => x.Gnr == gnr).ToList();
			}
		}
		public static favoritObjektItem favoritObjektGet(string onr, string onrgnr, int gnr)
		{
			lock (SqlConnection)
			{
				// An object is identified by onr, onrgnr and Gnr together. Returns null if that
				// combination is not stored.
				return SqlConnection.Table<favoritObjektItem>().FirstOrDefault(x => x.Gnr == gnr && x.onrgnr == onrgnr && x.onr == onr);
			}
		}

		public static bool favoritObjektAdd(favoritObjektItem favoritObjekt)
		{
			lock (SqlConnection)
			{
				// Removes a stored object with the same three key values before inserting, so
				// adding again replaces the entry.
				favoritObjektDel(favoritObjekt.onr, favoritObjekt.onrgnr, favoritObjekt.Gnr);
				return SqlConnection.Insert(favoritObjekt) > 0;
			}
		}

		public static bool favoritObjektDel(string onr, string onrgnr, int gnr)
		{
			lock (SqlConnection)
			{
				// Finds the row by the three-part key. Returns true when it is absent, so deleting
				// a missing object counts as success.
				var fav = SqlConnection.Table<favoritObjektItem>().FirstOrDefault(x => x.Gnr == gnr && x.onrgnr == onrgnr && x.onr == onr);
				if (fav != null)
					return SqlConnection.Delete(fav) > 0;
				else
					return true;
			}
		}

		public static bool favoritObjektAddAll(IEnumerable<favoritObjektItem> favobjekts)
		{
			lock (SqlConnection)
			{
				// Inserts all items in one transaction, so a failure adds none of them. No earlier
				// rows are removed first, unlike favoritObjektAdd. An empty sequence returns
				// false.
				return SqlConnection.InsertAll(favobjekts, runInTransaction: true) > 0;
			}
		}
		#endregion

		/// <summary>
		/// Checks whether the three-part key is stored by reusing favoritObjektGet, which does the
		/// locking.
		/// </summary>
		public static bool favoritObjektExist(string onr, string onrgnr, int gnr, Gem2GoHttpConnection connection)
		{
			return favoritObjektGet(onr, onrgnr, gnr) != null;
		}

		#region gelbeseite
		public static gelbeseiteItem gelbeseiteGet(string onr, string onrgnr, int gnr)
		{
			lock (SqlConnection)
			{
				// Same three-part key as the favorite objects, read from the gelbeseiteItem table.
				return SqlConnection.Table<gelbeseiteItem>().FirstOrDefault(x => x.Gnr == gnr && x.onrgnr == onrgnr && x.onr == onr);
			}
		}

		/// <summary>
		/// store a business entry for gemeinde gnr, replacing the one stored under the same onr and onrgnr
		/// </summary>
		public static bool gelbeseiteWrite(int gnr, gelbeseiteItem item)
		{
			lock (SqlConnection)
			{
				// The passed gnr overrides whatever Gnr the item carried. The lookup and the
				// insert below use that gnr.
				item.Gnr = gnr;
				// Re-enters the lock to find the entry stored under the same onr, onrgnr and gnr.
				var old = gelbeseiteGet(item.onr, item.onrgnr, gnr);
				if (old != null)
				{
					// Deleting the old row turns the write into a replace. Delete and insert are
					// not in one transaction.
					SqlConnection.Delete(old);
				}
				return SqlConnection.Insert(item) > 0;
			}
		}
		#endregion

		#region app menu
		/// <summary>
		/// kind of a tile that shows current news (menuItem.Kachel_Art)
		/// </summary>
		public const string tileAktuel = "aktuell";

		/// <summary>
		/// get all municipalities of the local list
		/// </summary>
		public static List<gemeindeListItem> gemeindeGet()
		{
			// Same result as gemeindeListItemGetList, which does the locking.
			return gemeindeListItemGetList();
		}

		/// <summary>
		/// the app's own menu pages kept on the device (setting localMobileMenu)
		/// </summary>
		public static List<jsonMenu> loadLocalMobileMenu()
		{
			// Reads the app-wide localMobileMenu JSON setting through the name-based getSetting.
			// When nothing is stored, the result is null and is replaced by an empty list, so
			// callers never receive null. Malformed JSON still throws.
			return getSetting<List<jsonMenu>>(nameof(userSetting.SettingType.localMobileMenu)) ?? new List<jsonMenu>();
		}
		#endregion

		#region user bonus
		public static userBonus userBonusGet(int gnr, int userOnr)
		{
			lock (SqlConnection)
			{
				// A user bonus is keyed by Gnr and BenutzerOnr. Returns null when none is stored.
				return SqlConnection.Table<userBonus>().FirstOrDefault(x => x.Gnr == gnr && x.BenutzerOnr == userOnr);
			}
		}

		public static bool userBonusAdd(userBonus userbonus)
		{
			lock (SqlConnection)
			{
				// Deleting first keeps one bonus row per municipality and user. The delete result
				// is ignored.
				userBonusDel(userbonus.Gnr, userbonus.BenutzerOnr);
				return SqlConnection.Insert(userbonus) > 0;
			}
		}

		public static bool userBonusDel(int gnr, int userOnr)
		{
			lock (SqlConnection)
			{
				// Returns true when no row matches, so a missing bonus counts as success.
				var search = SqlConnection.Table<userBonus>().FirstOrDefault(x => x.Gnr == gnr && x.BenutzerOnr == userOnr);
				if (search != null)
					return SqlConnection.Delete(search) > 0;
				else
					return true;
			}
		}
		#endregion

		#region ticketStatus
		public static bonusTicketEingeloestItem ticketEingeloestGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns the first redeemed-ticket row for gnr, or null.
				return SqlConnection.Table<bonusTicketEingeloestItem>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool ticketEingeloestAdd(bonusTicketEingeloestItem item)
		{
			lock (SqlConnection)
			{
				// Clears the stored row for the same gnr first, so at most one row per
				// municipality is expected.
				ticketEingeloestDel(item.Gnr);
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool ticketEingeloestDel(int gnr)
		{
			lock (SqlConnection)
			{
				// Finds the row for gnr. A missing row still yields true.
				var search = SqlConnection.Table<bonusTicketEingeloestItem>().FirstOrDefault(x => x.Gnr == gnr);
				if (search != null)
					return SqlConnection.Delete(search) > 0;
				else
					return true;
			}
		}
		#endregion

		#region talberex karte
		public static gemeindeKonfigTalberex gemeindeKonfigTalberexGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Null when no configuration is stored for gnr.
				return SqlConnection.Table<gemeindeKonfigTalberex>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool gemeindeKonfigTalberexAdd(gemeindeKonfigTalberex konfig)
		{
			lock (SqlConnection)
			{
				// Plain insert with no replace step.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		public static bool gemeindeKonfigTalberexUpdate(gemeindeKonfigTalberex konfig)
		{
			// Exceptions are caught and returned as false, as in the other configuration updates.
			try
			{
				lock (SqlConnection)
				{
					return SqlConnection.Update(konfig) > 0;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool gemeindeKonfigTalberexDel(gemeindeKonfigTalberex konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}
		#endregion

		#region menu Talberex
		public static List<menuItemTalberex> gemeindeKachelTalberexGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Tiles from the menuItemTalberex table for one municipality.
				return SqlConnection.Table<menuItemTalberex>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelTalberexAdd(menuItemTalberex item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a tile.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelTalberexUpdate(menuItemTalberex item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored tile has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelTalberexDel(menuItemTalberex item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}

		public static List<menuGroupTalberex> gemeindeKachelGruppeTalberexGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Tile groups from the menuGroupTalberex table. Returns an empty list when there
				// are none.
				return SqlConnection.Table<menuGroupTalberex>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGruppeTalberexAdd(menuGroupTalberex item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a tile group.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeTalberexUpdate(menuGroupTalberex item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored group has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeTalberexDel(menuGroupTalberex item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}
		#endregion

		public static List<pushMsgRead> GetPushMsgRead(int gnr)
		{
			lock (SqlConnection)
			{
				// Returns the read markers stored for one municipality.
				return SqlConnection.Table<pushMsgRead>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool pushMsgReadAdd(pushMsgRead push)
		{
			lock (SqlConnection)
			{
				// Inserts without checking for an existing marker, so the same message can be
				// marked more than once.
				return SqlConnection.Insert(push) > 0;
			}
		}
		public static bool pushMsgReadDel(pushMsgRead push)
		{
			lock (SqlConnection)
			{
				// Deletes one marker by primary key.
				return SqlConnection.Delete(push) > 0;
			}
		}

		#region gemeindekarte
		public static gemeindeKonfigGemeindeKarte gemeindeKonfigGemeindekarteGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Null when the municipality has no map configuration.
				return SqlConnection.Table<gemeindeKonfigGemeindeKarte>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool gemeindeKonfigGemeindekarteAdd(gemeindeKonfigGemeindeKarte konfig)
		{
			lock (SqlConnection)
			{
				// Plain insert with no replace step.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		public static bool gemeindeKonfigGemeindekarteUpdate(gemeindeKonfigGemeindeKarte konfig)
		{
			// Exceptions are caught and returned as false.
			try
			{
				lock (SqlConnection)
				{
					return SqlConnection.Update(konfig) > 0;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool gemeindeKonfigGemeindekarteDel(gemeindeKonfigGemeindeKarte konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}
		#endregion

		#region menu gemeindekarte
		public static List<menuItemGemeindekarte> gemeindeKachelGemeindekarteGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Map tiles for one municipality. Returns an empty list when there are none.
				return SqlConnection.Table<menuItemGemeindekarte>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGemeindekarteAdd(menuItemGemeindekarte item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a map tile.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGemeindekarteUpdate(menuItemGemeindekarte item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored tile has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGemeindekarteDel(menuItemGemeindekarte item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}

		public static List<menuGroupGemeindekarte> gemeindeKachelGruppeGemeindekarteGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Map tile groups for one municipality.
				return SqlConnection.Table<menuGroupGemeindekarte>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGruppeGemeindekarteAdd(menuGroupGemeindekarte item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a map tile group.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeGemeindekarteUpdate(menuGroupGemeindekarte item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored group has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeGemeindekarteDel(menuGroupGemeindekarte item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}
        #endregion

        #region NeighboursBonus
		public static List<neighboursBonus> gemeindeNeighboursBonusGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Neighbour bonus rows filtered by gnr.
				return SqlConnection.Table<neighboursBonus>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeNeighboursBonusAdd(neighboursBonus item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a neighbour bonus row.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeNeighboursBonusUpdate(neighboursBonus item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored row has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeNeighboursBonusDel(neighboursBonus item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}
		public static List<neighboursBonusGemeinde> neighboursBonusGemeindeGetList()
		{
			lock (SqlConnection)
			{
				// Returns all rows of this table with no municipality filter.
				return SqlConnection.Table<neighboursBonusGemeinde>().ToList();
			}
		}

		public static bool neighboursBonusGemeindeAdd(neighboursBonusGemeinde item)
		{
			lock (SqlConnection)
			{
				// Plain insert of one row.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool neighboursBonusGemeindeDel(neighboursBonusGemeinde item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}
		#endregion

		#region gemeinde Konfiguration GemCard
		public static gemeindeKonfigGemCard gemeindeKonfigGemCardGet(int gnr)
		{
			lock (SqlConnection)
			{
				// Null when no card configuration is stored for gnr.
				return SqlConnection.Table<gemeindeKonfigGemCard>().FirstOrDefault(x => x.Gnr == gnr);
			}
		}

		public static bool gemeindeKonfigGemCardAdd(gemeindeKonfigGemCard konfig)
		{
			lock (SqlConnection)
			{
				// Plain insert with no replace step.
				return SqlConnection.Insert(konfig) > 0;
			}
		}

		public static bool gemeindeKonfigGemCardUpdate(gemeindeKonfigGemCard konfig)
		{
			// Exceptions are caught and returned as false, as in the other configuration updates.
			try
			{
				lock (SqlConnection)
				{
					return SqlConnection.Update(konfig) > 0;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool gemeindeKonfigGemCardDel(gemeindeKonfigGemCard konfig)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(konfig) > 0;
			}
		}
		#endregion

		#region menu GemCard
		public static List<menuItemGemCard> gemeindeKachelGemCardGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Card tiles for one municipality. Returns an empty list when there are none.
				return SqlConnection.Table<menuItemGemCard>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGemCardAdd(menuItemGemCard item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a card tile.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGemCardUpdate(menuItemGemCard item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored tile has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGemCardDel(menuItemGemCard item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key.
				return SqlConnection.Delete(item) > 0;
			}
		}

		public static List<menuGroupGemCard> gemeindeKachelGruppeGemCardGetList(int gnr)
		{
			lock (SqlConnection)
			{
				// Card tile groups for one municipality.
				return SqlConnection.Table<menuGroupGemCard>().Where(x => x.Gnr == gnr).ToList();
			}
		}

		public static bool gemeindeKachelGruppeGemCardAdd(menuGroupGemCard item)
		{
			lock (SqlConnection)
			{
				// Plain insert of a card tile group.
				return SqlConnection.Insert(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeGemCardUpdate(menuGroupGemCard item)
		{
			lock (SqlConnection)
			{
				// Returns false when no stored group has the item's key.
				return SqlConnection.Update(item) > 0;
			}
		}

		public static bool gemeindeKachelGruppeGemCardDel(menuGroupGemCard item)
		{
			lock (SqlConnection)
			{
				// Deletes by primary key. An item that is not stored gives false.
				return SqlConnection.Delete(item) > 0;
			}
		}
		#endregion
	}
}
