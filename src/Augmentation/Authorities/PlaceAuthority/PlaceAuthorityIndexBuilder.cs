/*
 * Builds the encrypted SQLite place index from a raw data file inside one transaction. It creates
 * the Places and PlacesCultures tables, then streams records from the raw file through decryption
 * and decompression. It inserts each record with prepared commands, builds two indexes after the
 * bulk load, and commits. Progress is reported through the optional callback.
 */
using System;
using System.Text;

using System.Data.SQLite;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.PlaceAuthority
{
    public static class PlaceAuthorityIndexBuilder
    {
		/// <summary>
		/// Builds the index file from the raw data.
		/// </summary>
		/// <param name="rawFile">The path and file name of the raw database from which the index will be created.</param>
		/// <param name="outputFile">The path and file name of the new index file.</param>
		/// <param name="password">The password required to create the output database.</param>
		public static void CreateDatabase(string rawFile, string outputFile, string password, PlaceAuthorityIndexBuilderDelegate callback)
		{
			int count, added;

			using SQLiteConnection connection = new SQLiteConnection(String.Concat("Cache Size=8192; Page Size=2048; Journal Mode=Off; Data Source=", outputFile, "; Password=", password));
			connection.Open();

			using SQLiteTransaction transaction = connection.BeginTransaction();

			using DbCommand command = new SQLiteCommand("CREATE TABLE Places(NameKey nvarchar(100) NOT NULL COLLATE NOCASE, PlaceID int NOT NULL, ParentID int NOT NULL, PlaceData varbinary(8192) NOT NULL, PRIMARY KEY (NameKey, PlaceID))", connection);
			// Places uses (NameKey, PlaceID) as its primary key, with case-insensitive NameKey
			// comparison. A place can therefore appear under several name keys, but never twice
			// under the same key.
			command.ExecuteNonQuery();
			// DisplayName is part of the key, so one place may have several names in the same
			// culture.
			command.CommandText = "CREATE TABLE PlacesCultures(CultureID int NOT NULL, PlaceID int NOT NULL, DisplayName nvarchar(100) NOT NULL COLLATE NOCASE, PRIMARY KEY (CultureID, PlaceID, DisplayName))";
			command.ExecuteNonQuery();


			using SQLiteCommand placesInsertCommand = new SQLiteCommand("INSERT INTO Places (NameKey, PlaceID, ParentID, PlaceData) VALUES (@NameKey, @PlaceID, @ParentID, @PlaceData)", connection);
			// Parameters are created without values and reassigned for every row, so each insert
			// command is built once.
			placesInsertCommand.Parameters.Add(new SQLiteParameter("@NameKey"));
			placesInsertCommand.Parameters.Add(new SQLiteParameter("@PlaceID"));
			placesInsertCommand.Parameters.Add(new SQLiteParameter("@ParentID"));
			placesInsertCommand.Parameters.Add(new SQLiteParameter("@PlaceData"));

			using SQLiteCommand cultureNamesInsertCommand = new SQLiteCommand("INSERT INTO PlacesCultures (CultureID, PlaceID, DisplayName) VALUES (@CultureID, @PlaceID, @DisplayName)", connection);
			cultureNamesInsertCommand.Parameters.Add(new SQLiteParameter("@CultureID"));
			cultureNamesInsertCommand.Parameters.Add(new SQLiteParameter("@PlaceID"));
			cultureNamesInsertCommand.Parameters.Add(new SQLiteParameter("@DisplayName"));

			// The first 24 password characters become the TripleDES key and the rest become the
			// IV. A password shorter than 24 characters makes Substring throw.
			var cryptoProvider = new TripleDESCryptoServiceProvider();
			cryptoProvider.Key = Encoding.ASCII.GetBytes(password.Substring(0, 24));
			cryptoProvider.IV = Encoding.ASCII.GetBytes(password.Substring(24));

			// The file is decrypted first and decompressed second, so the raw data must have been
			// compressed before it was encrypted.
			using (var reader = new BinaryReader(new GZipStream(new CryptoStream(File.OpenRead(rawFile), cryptoProvider.CreateDecryptor(), CryptoStreamMode.Read), CompressionMode.Decompress), Encoding.UTF8))
			{
				added = 0;
				// The raw data begins with a 7-bit-encoded record count, and the loop reads
				// exactly that many place records.
				count = Binary.Read7BitEncodedInt(reader);
				if (callback != null)
					callback("Total", count);
				// Places
				while (added != count)
				{
					// Each place record reads, in order: name key string, place ID, parent ID,
					// then a length-prefixed byte block for PlaceData.
					placesInsertCommand.Parameters[0].Value = reader.ReadString();
					placesInsertCommand.Parameters[1].Value = Binary.Read7BitEncodedInt(reader);
					placesInsertCommand.Parameters[2].Value = Binary.Read7BitEncodedInt(reader);
					placesInsertCommand.Parameters[3].Value = reader.ReadBytes(Binary.Read7BitEncodedInt(reader));
					placesInsertCommand.ExecuteNonQuery();
					added++;
					// Reports every 10,000 rows, plus a final report with the exact total after
					// the loop.
					if (callback != null && (added % 10000) == 0)
						callback("Places added", added);
				}
				if (callback != null)
					callback("Places added", added);
				added = 0;
				// A second count follows the places. Each culture record then reads culture ID,
				// place ID and display name, in that order.
				count = Binary.Read7BitEncodedInt(reader);
				// Names
				while (added != count)
				{
					cultureNamesInsertCommand.Parameters[0].Value = Binary.Read7BitEncodedInt(reader);
					cultureNamesInsertCommand.Parameters[1].Value = Binary.Read7BitEncodedInt(reader);
					cultureNamesInsertCommand.Parameters[2].Value = reader.ReadString();
					cultureNamesInsertCommand.ExecuteNonQuery();
					added++;
					if (callback != null && (added % 10000) == 0)
						callback("Localizations added", added);
				}
				if (callback != null)
					callback("Localizations added", added);
			}

			// Indexes
			if (callback != null)
				callback("Creating index #1", 0);

			// Indexes are built after the bulk insert, so each insert does not have to maintain
			// them. The second index covers the ParentID and NameKey lookups used by
			// parent-restricted searches.
			command.CommandText = "CREATE UNIQUE INDEX IndexPlacesPlaceIDNameKey ON Places (PlaceID, NameKey)";
			command.ExecuteNonQuery();

			if (callback != null)
				callback("Creating index #2", 0);

			command.CommandText = "CREATE UNIQUE INDEX IndexPlacesParentIDNameKey ON Places (ParentID, NameKey, PlaceID)";
			command.ExecuteNonQuery();

			// All tables, rows and indexes are committed together at this point.
			transaction.Commit();
			transaction.Dispose();

			connection.Close();
			if (callback != null)
				callback("Done", 0);
		}
    }
}
