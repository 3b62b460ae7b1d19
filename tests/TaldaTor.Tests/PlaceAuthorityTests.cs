/*
 * Tests for the place authority index, run against one sample index that is built from a
 * password-protected raw place file. PlaceIndexFixture writes the sample raw file, builds the
 * index database from it, records the builder's progress messages and opens the index. xUnit
 * creates the fixture once for the test class, so every test reads the same open index. The tests
 * cover name and prefix lookups with parent and level filters, like-queries with count limits and
 * LDS levels, localized names, right-to-left parsing of comma-separated text, and disposal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Augmentation.Authorities.PlaceAuthority;
using PlaceExample;
using Xunit;

namespace TaldaTor.Tests
{
    /// <summary>
    /// Builds the sample place index once for the tests that read it.
    /// </summary>
    public class PlaceIndexFixture : IDisposable
    {
        /// <summary>
        /// Built once per fixture; DisposeIsSafeTwice also opens this path to get an index of its
        /// own.
        /// </summary>
        public readonly string IndexFile = Path.GetTempFileName() + ".db";
        /// <summary>
        /// Each builder callback is stored as "message count" in call order, so the progress test
        /// can compare the whole sequence.
        /// </summary>
        public readonly List<string> Progress = new List<string>();
        public readonly PlaceAuthorityIndex Index;

        public PlaceIndexFixture()
        {
            // The raw file is needed only while building; it is deleted once CreateDatabase
            // returns, and the index then reads IndexFile alone.
            string rawFile = Path.GetTempFileName();
            RawPlaceFile.Sample().Write(rawFile, RawPlaceFile.Password);
            PlaceAuthorityIndexBuilder.CreateDatabase(rawFile, IndexFile, RawPlaceFile.Password, (message, count) => Progress.Add(message + " " + count));
            File.Delete(rawFile);
            // Opened with the same password that wrote the raw file.
            Index = new PlaceAuthorityIndex(IndexFile, RawPlaceFile.Password);
        }

        public void Dispose()
        {
            // The index is closed before its database file is deleted.
            Index.Dispose();
            File.Delete(IndexFile);
        }
    }

    public class PlaceAuthorityTests : IClassFixture<PlaceIndexFixture>
    {
        private readonly PlaceAuthorityIndex _index;
        private readonly PlaceIndexFixture _fixture;

        public PlaceAuthorityTests(PlaceIndexFixture fixture)
        {
            _fixture = fixture;
            _index = fixture.Index;
        }

        /// <summary>
        /// Sorting the ids lets the tests compare results without depending on the order the index
        /// returns them in.
        /// </summary>
        private static int[] Ids(IEnumerable<Place> places)
        {
            return places.Select(p => p.PlaceId).OrderBy(id => id).ToArray();
        }

        /// <summary>
        /// Returns null when TryGetValue finds nothing, so tests can use Assert.Null;
        /// PlaceLevel.MaxValue is what tests pass when they set no level filter.
        /// </summary>
        private int[] Found(string key, Place parent = null, PlaceLevel level = PlaceLevel.MaxValue)
        {
            PlaceNode node;
            return _index.TryGetValue(key, parent, level, out node) ? Ids(node.Places) : null;
        }

        [Fact]
        public void CreateDatabaseReportsEachStepWithItsCount()
        {
            // The sample holds 16 places and 2 localizations; the index-creation steps and "Done"
            // each report a count of 0.
            Assert.Equal(new[] { "Total 16", "Places added 16", "Localizations added 2", "Creating index #1 0", "Creating index #2 0", "Done 0" }, _fixture.Progress);
        }

        [Fact]
        public void CreateDatabaseTakesANullCallback()
        {
            string rawFile = Path.GetTempFileName();
            string indexFile = rawFile + ".db";
            var raw = new RawPlaceFile();
            raw.AddPlace(70000, PlaceLevel.City, "Lone Pine");
            raw.Write(rawFile, RawPlaceFile.Password);
            // With a null callback the build must still run and produce a readable index.
            PlaceAuthorityIndexBuilder.CreateDatabase(rawFile, indexFile, RawPlaceFile.Password, null);
            using (var index = new PlaceAuthorityIndex(indexFile, RawPlaceFile.Password))
                Assert.Equal("Lone Pine", index.GetPlace(70000).Name);
            File.Delete(rawFile);
            File.Delete(indexFile);
        }

        [Fact]
        public void TryGetValueMatchesExactNamesPrefixesParentsAndLevels()
        {
            // The double space and mixed case still match all three "New York" places.
            Assert.Equal(new[] { 35, 2162, 11129 }, Found("new  YORK"));
            Assert.Equal(new[] { 2300, 13000, 50000, 50001 }, Found("Salt*"));
            // Level flags combine with OR, so County or City keeps 2300 and 13000 and drops 50000
            // and 50001.
            Assert.Equal(new[] { 2300, 13000 }, Found("Salt*", null, PlaceLevel.County | PlaceLevel.City));
            // Under Utah: its county is a child and its city a grandchild; the temple is deeper.
            Assert.Equal(new[] { 2300, 13000 }, Found("Salt*", _index.GetPlace(37)));
            // Albany is found as a City under place 35 but not at all under place 36.
            Assert.Equal(new[] { 11130 }, Found("Albany", _index.GetPlace(35), PlaceLevel.City));
            Assert.Null(Found("Albany", _index.GetPlace(36)));
            Assert.Null(Found("Chicago", null, PlaceLevel.State));

            PlaceNode node;
            // When the overload without parent or level finds nothing, it also sets the out node
            // to null.
            Assert.False(_index.TryGetValue("Atlantis", out node));
            Assert.Null(node);
        }

        [Fact]
        public void LikeQueryMatchesPrefixesOnceUnderAParentUpToMaxCount()
        {
            // A maxCount of 0, and of -1 on the next line, returns every match; a maxCount of 2
            // further down returns exactly two.
            Assert.Equal(new[] { 35, 2162, 11129 }, Ids(_index.LikeQuery("new y", null, PlaceLevel.MaxValue, 0, TimeSpan.Zero, true)));
            Assert.Equal(new[] { 2300, 13000, 50000, 50001 }, Ids(_index.LikeQuery("salt*", _index.GetPlace(1), PlaceLevel.MaxValue, -1, TimeSpan.Zero, true)));
            Assert.Equal(new[] { 12000 }, Ids(_index.LikeQuery("Chi", _index.GetPlace(36), PlaceLevel.MaxValue, 0, TimeSpan.Zero, true)));
            Assert.Empty(_index.LikeQuery("Chi", _index.GetPlace(35), PlaceLevel.MaxValue, 0, TimeSpan.Zero, true));
            Assert.Equal(2, _index.LikeQuery("salt", null, PlaceLevel.MaxValue, 2, TimeSpan.Zero, true).Count);
            // Input made only of separators, spaces and a wildcard matches nothing.
            Assert.Empty(_index.LikeQuery(" ,.-* ", null, PlaceLevel.MaxValue, 0, TimeSpan.Zero, true));
        }

        [Fact]
        public void LikeQueryDropsLdsLevelsWithoutLdsSupport()
        {
            // With the last argument false, 50000 and 50001 are dropped; asking for LDS levels
            // only then gives an empty result.
            Assert.Equal(new[] { 2300, 13000 }, Ids(_index.LikeQuery("salt", null, PlaceLevel.MaxValue, 0, TimeSpan.Zero, false)));
            Assert.Empty(_index.LikeQuery("salt", null, PlaceLevel.LDSTemple | PlaceLevel.LDSAncestralFileName, 0, TimeSpan.Zero, false));
            Assert.Equal(new[] { 50000 }, Ids(_index.LikeQuery("salt", null, PlaceLevel.LDSTemple, 0, TimeSpan.Zero, true)));
        }

        [Fact]
        public void GetPlaceAndThePlaceLookupGiveThePlaceOrNull()
        {
            // The IPlaceLookup methods return null when nothing is found, not an empty node.
            IPlaceLookup lookup = _index;
            Assert.Equal("Chicago", _index.GetPlace(12000).Name);
            Assert.Null(_index.GetPlace(99999));
            Assert.Equal(12000, lookup.FindPlaceByPlaceId(12000).Places.Single().PlaceId);
            Assert.Null(lookup.FindPlaceByPlaceId(99999));
            Assert.Equal(new[] { 12001 }, Ids(lookup.FindPlaces("Springfield").Places));
            Assert.Null(lookup.FindPlaces("Atlantis"));
        }

        [Theory]
        [InlineData("de-DE", "Vereinigte Staaten")]
        [InlineData("fr", "États-Unis")]
        [InlineData("en-US", "United States")]
        public void PlacesShowTheNamesOfTheUICultureOrItsParent(string culture, string name)
        {
            // The UI culture is restored in finally so later tests on this thread keep their
            // culture; "fr" is expected to give the French name.
            var saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                Assert.Equal(name, _index.GetPlace(1).Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Theory]
        [InlineData("Chicago, Cook, Illinois, United States", 12000)]
        [InlineData("Chicago, Illinois, United States", 12000)]
        [InlineData("Nowhere, Cook, Illinois", 2200)]
        [InlineData("Albany, New York", 11130)]
        [InlineData("New York", 35)]
        [InlineData("new york, New York", 2162)]
        [InlineData("New York,New York, New York", 11129)]
        public void ParseRightToLeftGivesTheDeepestPlaceMatched(string text, int placeId)
        {
            // Text is read from the right: "Nowhere, Cook, Illinois" resolves to the Cook place
            // 2200, because the unmatched "Nowhere" adds no deeper match.
            Assert.Equal(new[] { placeId }, Ids(_index.ParseRightToLeft(text, _index.CreateParser())));
        }

        [Fact]
        public void DisposeIsSafeTwice()
        {
            // A separate index on the fixture's file, so disposing it leaves the shared Index
            // open; a second Dispose must not throw, and a lookup after disposal must throw.
            var index = new PlaceAuthorityIndex(_fixture.IndexFile, RawPlaceFile.Password);
            index.Dispose();
            index.Dispose();
            Assert.ThrowsAny<Exception>(() => index.GetPlace(1));
        }
    }
}
