/*
 * Looks up places in a read-only, password-protected SQLite database that holds a Places table and
 * a PlacesCultures table. The constructor opens one connection, keeps it for the object's
 * lifetime, and loads every localized display name into memory. Each lookup reads serialized place
 * blobs and turns them into Place objects through GetPlace. GetPlace attaches the names for the
 * current UI culture, or for the nearest parent culture that has names. TryGetValue does exact or
 * trailing-star wildcard matches, optionally limited to a parent's children and grandchildren,
 * while LikeQuery does prefix searches with count and time limits. Dispose closes the connection.
 */
using System;
using System.Threading;
using System.Text;
using System.Data.Common;
using System.Data.SQLite;
using System.Data;
using System.Text.RegularExpressions;

using Augmentation.Shared.Utility;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Globalization;


namespace Augmentation.Authorities.PlaceAuthority
{
	public class PlaceAuthorityIndex : IPlaceLookup, IDisposable
	{
		/// <summary>
		/// Upper bound on the length of name keys sent to the database; Truncate caps every search
		/// key at this many characters.
		/// </summary>
		public const int MaxLength = 100;
		private SQLiteConnection origConn;
		/// <summary>
		/// Outer key is the culture LCID and inner key is the place ID, mapping to a display name;
		/// the constructor fills it once.
		/// </summary>
		Dictionary<int, Dictionary<int, string>> localizedNamesDictionary;


		/// <summary>
		/// Keeps length - 1 characters and appends an ellipsis, so the result is exactly length
		/// characters: a 105-character key with length 100 becomes 99 characters plus the ellipsis.
		/// </summary>
		static string Truncate(string text, int length)
		{
			if (text.Length > length)
				return text.Substring(0, length - 1) + "\u2026";
			return text;
		}

		/// <summary>
		/// Walks from the current UI culture through its parents, stopping before the invariant
		/// culture, and takes the first culture that has names: with fr-CA and no fr-CA rows, the
		/// fr names are used. If no culture in the chain has names, Place receives null.
		/// </summary>
		Place GetPlace(byte[] bytes)
		{
			var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes), Encoding.UTF8);
			var culture = Thread.CurrentThread.CurrentUICulture;
			Dictionary<int, string> localizedNames = null;

			//  Walking up to the parent cultures ensures that the place name will have its correct localization if it is available.
			while (culture != null && culture != CultureInfo.InvariantCulture)
			{
				if (localizedNamesDictionary.TryGetValue(culture.LCID, out localizedNames) && localizedNames.Count > 0)
					break;
				culture = culture.Parent;
			}
			return new Place(reader, localizedNames);
		}

		SQLiteConnection GetConnection()
		{
			return origConn;
		}

		/// <summary>
		/// Opens the connection read-only, unpooled, in single-thread mode and with synchronous
		/// writes off; the password is passed to the provider with an "aes128:" prefix.
		/// </summary>
		public PlaceAuthorityIndex(string fileName, string password)
		{
			var connectionString = new SQLiteConnectionStringBuilder()
			{
				DataSource = fileName,
				SyncMode = SynchronizationModes.Off,
				Pooling = false,
				SingleThreadMode = true,
				Password = "aes128:" + password,
				DateTimeKind = DateTimeKind.Utc,
				CacheSize = 8192,
				ReadOnly = true,
			};
			origConn = new SQLiteConnection(connectionString.ConnectionString);
			origConn.Open();
			localizedNamesDictionary = new Dictionary<int, Dictionary<int, string>>();
			// get the localized names; a failed first query closes the connection before it throws
			try
			{
				GetLocalizedNames(localizedNamesDictionary);
			}
			catch
			{
				// Closes the already-open connection so a failed load does not leave the file
				// open, then rethrows the original exception.
				Dispose();
				throw;
			}
		}

		/// <summary>
		/// Clears the dictionary and rebuilds it from every PlacesCultures row. The table's key
		/// includes DisplayName, so one place can have several names per culture; the row read last
		/// wins.
		/// </summary>
		public void GetLocalizedNames(Dictionary<int, Dictionary<int, string>> dictionary)
		{
			DataSet data = new DataSet();
			var connection = GetConnection();
			SQLiteDataAdapter localizedAdapter = new SQLiteDataAdapter("SELECT CultureID, PlaceID, DisplayName FROM PlacesCultures", connection);
			dictionary.Clear();
			localizedAdapter.Fill(data);
			foreach (DataRow row in data.Tables[0].Rows)
			{
				int cultureID = (int)row[0];
				int placeID = (int)row[1];
				string displayName = (string)row[2];
				Dictionary<int, string> culturesDictionary;

				if (!dictionary.TryGetValue(cultureID, out culturesDictionary))
				{
					culturesDictionary = new Dictionary<int, string>();
					dictionary.Add(cultureID, culturesDictionary);
				}
				culturesDictionary[placeID] = displayName;
			}
		}

		public void Dispose()
		{
			if (origConn != null)
			{
				origConn.Close();
				origConn = null;
			}
		}

		/// <summary>
		/// Searches all places at every level, with no parent restriction.
		/// </summary>
		public bool TryGetValue(string key, out PlaceNode value)
		{
			return TryGetValue(key, null, PlaceLevel.MaxValue, out value);
		}

		/// <summary>
		/// The key is passed by reference but is never reassigned; this behaves the same as the
		/// by-value overload.
		/// </summary>
		public bool TryGetValue(ref string key, out PlaceNode value)
		{
			return TryGetValue(key, null, PlaceLevel.MaxValue, out value);
		}

		/// <summary>
		/// A trailing "*" switches from an equality match to LIKE, with "%" appended to the
		/// normalized key. Matching rows are deduplicated by place ID and filtered by level, and
		/// the survivors are sorted into the returned PlaceNode. Returns false with a null value
		/// when nothing matches.
		/// </summary>
		public bool TryGetValue(string key, Place parent, PlaceLevel level, out PlaceNode value)
		{
			var wildcard = key.EndsWith("*");
			string normalizedKey = GlobalStringComparer.Instance.Normalize(key);
			if (wildcard)
				normalizedKey += "%";
			normalizedKey = Truncate(normalizedKey, MaxLength);
			var results = new PlaceNode();
			int placeId;
			int lastPlaceId = -1;
			var query = new StringBuilder();
			var predicate = wildcard ? "NameKey LIKE @NameKey" : "NameKey = @NameKey";
			var cmd = GetConnection().CreateCommand();
			try
			{
				cmd.Parameters.Add(new SQLiteParameter("@NameKey", normalizedKey));
				// Without a parent, every place with the key is searched.
				if (parent == null)
				{
					query.Append("SELECT PlaceID, PlaceData FROM Places WHERE ");
					query.Append(predicate);
					query.Append(" ORDER BY PlaceID");	// need to force ordering for the duplicate elimination to work
				}
				else // parent != null
				{
					// With a parent, the UNION ALL covers direct children and grandchildren of the
					// parent. The same place ID can come back from both halves, which is why the
					// rows are ordered by PlaceID.
					query.Capacity = 164;
					cmd.Parameters.Add(new SQLiteParameter("@ParentID", parent.PlaceId));
					query.Append("SELECT PlaceID, PlaceData FROM Places WHERE ParentID = @ParentID AND ");
					query.Append(predicate);
					query.Append(" UNION ALL SELECT p2.PlaceID, p2.PlaceData ");
					query.Append("FROM Places p1, Places p2 WHERE p1.ParentID = @ParentID AND ");
					query.Append("p1.PlaceID = p2.ParentID AND p2.");
					query.Append(predicate);
					query.Append(" ORDER BY PlaceID");	// need to force ordering for the duplicate elimination to work
				}
				cmd.CommandText = query.ToString();
				using (var reader = cmd.ExecuteReader())
				{
					if (reader.Read())
					{
						int matchingPlaces = 0;
						// Starts with room for 64 places and doubles when full: the 64th match
						// grows the array to 128. It is trimmed to the exact count before sorting.
						results.SetCapacity(64);
						do
						{
							// Converts through Int64 so the cast works for whichever integer type
							// the reader returns.
							placeId = (int)Convert.ToInt64(reader[0]);
							// Because rows are ordered by PlaceID, duplicates are adjacent, and
							// comparing with the previous ID alone is enough to skip them.
							if (placeId != lastPlaceId)
							{
								lastPlaceId = placeId;
								var place = GetPlace(reader[1] as byte[]);
								if (place.IsLevel(level))
								{
									results.Add(place, matchingPlaces++);
									if (results.Places.Length == matchingPlaces)
										results.SetCapacity(results.Places.Length * 2);
								}
							}
						} while (reader.Read());
						results.SetCapacity(matchingPlaces);
						Array.Sort(results.Places);
					}
				}
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			if (results.Places.Length == 0)
			{
				value = null;
				return false;
			}
			value = results;
			return true;
		}

		/// <summary>
		/// Given a wildcard search string, return place names that match the search string
		/// </summary>
		/// <param name="wildcard">The wildcard string</param>
		/// <param name="parent">the parent to search under. Pass null to search all places.</param>
		/// <param name="level">the level of places to return.</param>
		/// <param name="maxCount">The maximum number of results to return.</param>
		/// <param name="timeout">The maximum time to search before returning. Pass TimeSpan.Zero for no timeout.</param>
		/// <param name="LDSSupport">if false, remove the LDSTemple & LDSAncestralFileName levels from the levels search</param>
		public List<Place> LikeQuery(string wildcard, Place parent, PlaceLevel level, int maxCount, TimeSpan timeout, bool LDSSupport)
		{
			// Clears the two LDS flags from the requested levels when LDS support is off.
			if (!LDSSupport)
				level &= ~(PlaceLevel.LDSAncestralFileName | PlaceLevel.LDSTemple);
			DateTime startTime = DateTime.Now;
			// Records every place ID already seen. This query has no ORDER BY, so duplicates need
			// not be adjacent.
			HashSet<int> checker = new HashSet<int>();
			List<Place> results = new List<Place>();
			int resultCount = 0;
			string normalizedWildcard = GlobalStringComparer.Instance.Normalize(wildcard);
			// Returns before querying when normalization leaves nothing; otherwise the key would
			// be just "%" and would match every row.
			if (string.IsNullOrEmpty(normalizedWildcard))
				return new List<Place>();

			// Always a prefix match: "%" is appended whether or not the caller used a wildcard.
			wildcard = Truncate(normalizedWildcard + "%", MaxLength);
			var connection = GetConnection();

			var cmd = new SQLiteCommand("SELECT PlaceID, PlaceData FROM Places WHERE NameKey LIKE @NameKey", connection);
			cmd.Parameters.Add(new SQLiteParameter("@NameKey", wildcard));

			try
			{
				using (SQLiteDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						int placeID = (int)reader[0];
						if (checker.Add(placeID))
						{
							Place place = GetPlace(reader[1] as byte[]);
							// Parent and level are filtered in memory after each blob is read,
							// rather than in SQL.
							if (parent == null || place.HasParent(parent))
							{
								if (place.IsLevel(level))
								{
									results.Add(place);
									// Stops once maxCount places are collected. With maxCount 0 or
									// negative, the incremented count never equals it, so there is
									// no limit.
									if (++resultCount == maxCount)
										break;
								}
							}
							// Checked against wall-clock time only after each new place ID; a zero
							// or negative timeout never stops the search.
							if (timeout.Ticks > 0 && DateTime.Now - startTime > timeout) break;
						}
					}
				}
				return results;
			}
			finally
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Returns null when no row has this place ID.
		/// </summary>
		public Place GetPlace(int placeId)
		{
			using (var cmd = GetConnection().CreateCommand())
			{
				cmd.CommandText = "SELECT PlaceData FROM Places WHERE PlaceID = @PlaceID LIMIT 1";
				cmd.Parameters.Add(new SQLiteParameter("@PlaceID", placeId));
				var placeData = cmd.ExecuteScalar() as byte[];
				if (placeData != null)
					return GetPlace(placeData);
			}
			return null;
		}

		public PlaceParser CreateParser()
		{
			return new PlaceParser(this);
		}

		/// <summary>
		/// Text beginning with "New York" (any case) maps to one of three fixed place IDs,
		/// depending on whether the name appears once, twice or three times in comma-separated
		/// form. Any other text is parsed right to left, the hierarchy is added, and the most
		/// specific places are returned.
		/// </summary>
		public List<Place> ParseRightToLeft(string text, PlaceParser parser)
		{
			var result = new List<Place>();
			if (Regex.IsMatch(text, @"^NEW YORK,|^NEW YORK$", RegexOptions.IgnoreCase))
			{
				if (Regex.IsMatch(text, @"^NEW YORK, ?NEW YORK", RegexOptions.IgnoreCase))
				{
					// New York, New York or New York, New York, New York
					if (Regex.IsMatch(text, @"^NEW YORK, ?NEW YORK, ?NEW YORK", RegexOptions.IgnoreCase))
						// New York, New York, New York
						result.Add(GetPlace(11129));
					else
						// New York, New York
						result.Add(GetPlace(2162));
				}
				else // New York
					result.Add(GetPlace(35));
			}
			else
			{
				var matches = parser.ParseRightToLeft(text);
				matches.AddHierarchy();
				foreach (var match in matches.GetMostSpecificPlaces())
					result.Add(match.Place);
			}
			return result;
		}
		#region IPlaceLookup Members

		/// <summary>
		/// Returns null instead of false when nothing matches.
		/// </summary>
		PlaceNode IPlaceLookup.FindPlaces(string key)
		{
			PlaceNode match;
			if (TryGetValue(key, out match))
			{
				return match;
			}
			return null;
		}

		/// <summary>
		/// Wraps a single found place in a PlaceNode, or returns null if the ID is absent.
		/// </summary>
		PlaceNode IPlaceLookup.FindPlaceByPlaceId(int placeId)
		{
			var p = GetPlace(placeId);
			return p == null ? null : new PlaceNode(p);
		}

		#endregion
	}
}
