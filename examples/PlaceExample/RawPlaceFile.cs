/*
 * Builds the sample place file in memory and writes it for the index builder. AddPlace and AddName
 * each append a finished row to their own buffer and count it. Write then emits each count ahead
 * of its buffer, so every row must be added before Write is called.
 */
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Augmentation.Authorities.PlaceAuthority;
using Augmentation.Shared.Utility;

namespace PlaceExample
{
    /// <summary>
    /// Writes a raw place file in the form PlaceAuthorityIndexBuilder reads: TripleDES, keyed by
    /// the password's first 24 characters with the last 8 as IV, over GZip, over the place count,
    /// the place rows, the name count and the localized names.
    /// </summary>
    public class RawPlaceFile
    {
        /// <summary>
        /// The password must hold at least 24 ASCII characters. The first 24 become the TripleDES
        /// key and the rest become the IV, which TripleDES needs to be 8 bytes, so 32 in all.
        /// </summary>
        public const string Password = "PlaceAuthorityKey24Chars!IVof8ch";

        /// <summary>
        /// Write copies these buffers out with no length, so only the row counts mark where each
        /// block ends.
        /// </summary>
        private readonly MemoryStream _placeRows = new MemoryStream();
        private readonly MemoryStream _nameRows = new MemoryStream();
        private int _placeCount;
        private int _nameCount;

        /// <summary>
        /// Places of the United States, with IDs 35, 2162 and 11129 for the state, county and city
        /// of New York, and German and French names of the country.
        /// </summary>
        public static RawPlaceFile Sample()
        {
            var file = new RawPlaceFile();
            file.AddPlace(1, PlaceLevel.Country, "United States");
            file.AddPlace(35, PlaceLevel.State, "New York", 1);
            file.AddPlace(2162, PlaceLevel.County, "New York", 35, 1);
            // Ancestors run from the parent up: county 2162, state 35, country 1. Three places
            // share the key "new york".
            file.AddPlace(11129, PlaceLevel.City, "New York", 2162, 35, 1);
            file.AddPlace(2163, PlaceLevel.County, "Albany", 35, 1);
            file.AddPlace(11130, PlaceLevel.City, "Albany", 2163, 35, 1);
            file.AddPlace(36, PlaceLevel.State, "Illinois", 1);
            file.AddPlace(2200, PlaceLevel.County, "Cook", 36, 1);
            file.AddPlace(12000, PlaceLevel.City, "Chicago", 2200, 36, 1);
            file.AddPlace(2201, PlaceLevel.County, "Sangamon", 36, 1);
            file.AddPlace(12001, PlaceLevel.City, "Springfield", 2201, 36, 1);
            file.AddPlace(37, PlaceLevel.State, "Utah", 1);
            file.AddPlace(2300, PlaceLevel.County, "Salt Lake", 37, 1);
            file.AddPlace(13000, PlaceLevel.City, "Salt Lake City", 2300, 37, 1);
            file.AddPlace(50000, PlaceLevel.LDSTemple, "Salt Lake Temple", 13000, 2300, 37, 1);
            file.AddPlace(50001, PlaceLevel.LDSAncestralFileName, "Salt Lake AF", 13000, 2300, 37, 1);
            file.AddName(7, 1, "Vereinigte Staaten");
            file.AddName(12, 1, "États-Unis");
            return file;
        }

        /// <summary>
        /// Adds a place under the name key of its name; ancestorIds run from the parent up.
        /// </summary>
        public void AddPlace(int placeId, PlaceLevel level, string name, params int[] ancestorIds)
        {
            var data = new MemoryStream();
            // The blob is laid out exactly as Place's constructor reads it, and BinaryWriter
            // prefixes the name with its byte length.
            using (var writer = new BinaryWriter(data, Encoding.UTF8))
            {
                writer.Write(placeId);
                writer.Write((int)level);
                writer.Write(name);
                writer.Write(ancestorIds.Length);
                foreach (int id in ancestorIds)
                    writer.Write(id);
            }
            // The row writer is flushed, not disposed, because disposing it would close the shared
            // _placeRows buffer.
            var row = new RawWriter(_placeRows);
            row.Write(GlobalStringComparer.Instance.Normalize(name));
            row.WriteCount(placeId);
            // The parent is the first ancestor, and a top-level place such as the country gets 0.
            row.WriteCount(ancestorIds.Length > 0 ? ancestorIds[0] : 0);
            // MemoryStream.ToArray still works after the using block has closed data.
            var bytes = data.ToArray();
            row.WriteCount(bytes.Length);
            row.Write(bytes);
            row.Flush();
            _placeCount++;
        }

        public void AddName(int cultureId, int placeId, string displayName)
        {
            var row = new RawWriter(_nameRows);
            row.WriteCount(cultureId);
            row.WriteCount(placeId);
            row.Write(displayName);
            row.Flush();
            _nameCount++;
        }

        public void Write(string fileName, string password)
        {
            var cryptoProvider = new TripleDESCryptoServiceProvider();
            cryptoProvider.Key = Encoding.ASCII.GetBytes(password.Substring(0, 24));
            cryptoProvider.IV = Encoding.ASCII.GetBytes(password.Substring(24));
            // Bytes pass from the writer to GZip, then to encryption, then to the file, so data is
            // compressed before it is encrypted. Disposing the writer closes that chain in order,
            // which flushes the compressed tail and the final encrypted block.
            using (var writer = new RawWriter(new GZipStream(new CryptoStream(File.Create(fileName), cryptoProvider.CreateEncryptor(), CryptoStreamMode.Write), CompressionMode.Compress)))
            {
                writer.WriteCount(_placeCount);
                writer.Write(_placeRows.ToArray());
                writer.WriteCount(_nameCount);
                writer.Write(_nameRows.ToArray());
            }
        }

        private class RawWriter : BinaryWriter
        {
            public RawWriter(Stream output) : base(output, Encoding.UTF8)
            {
            }

            /// <summary>
            /// Writes seven bits per byte, low bits first, which Binary.Read7BitEncodedInt reads
            /// back. For example, 2162 gives 0xF2 (114 plus the continue bit) and then 0x10 (16),
            /// and 114 + 16×128 = 2162.
            /// </summary>
            public void WriteCount(int value)
            {
                Write7BitEncodedInt(value);
            }
        }
    }
}
