/*
 * Runs the place authority end to end on temporary files. It encrypts the sample rows to a
 * temporary path, builds an index file beside it, queries the open index, and deletes both files
 * after the index is disposed. It then builds a fact and a citation straight from their data
 * objects and prints each through its formatter.
 */
using System;
using System.IO;
using Augmentation.Authorities.PlaceAuthority;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace PlaceExample
{
    /// <summary>
    /// Writes a small raw place file, builds the place index from it, and prints a lookup, a
    /// prefix query and a parse; then prints a fact's sentence and a citation's full reference
    /// note.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // GetTempFileName creates the empty raw file, and the index goes beside it under the
            // same name plus ".db".
            string rawFile = Path.GetTempFileName();
            string indexFile = rawFile + ".db";
            // The same password is passed to writing, building and opening.
            RawPlaceFile.Sample().Write(rawFile, RawPlaceFile.Password);
            PlaceAuthorityIndexBuilder.CreateDatabase(rawFile, indexFile, RawPlaceFile.Password,
                (message, count) => Console.WriteLine("{0}: {1}", message, count));

            // The using block disposes the index before both files are deleted below.
            using (var index = new PlaceAuthorityIndex(indexFile, RawPlaceFile.Password))
            {
                PlaceNode node;
                if (index.TryGetValue("Springfield", out node))
                    Console.WriteLine("Springfield: place {0}", node.Places[0].PlaceId);
                foreach (var place in index.LikeQuery("Salt*", null, PlaceLevel.MaxValue, 0, TimeSpan.Zero, false))
                    Console.WriteLine("Salt*: {0} ({1})", place.Name, place.PlaceId);
                // Under PlaceParser's right-to-left rule, the sample matches United States (1),
                // then Illinois (36), Cook (2200) and Chicago (12000).
                foreach (var place in index.ParseRightToLeft("Chicago, Cook, Illinois, United States", index.CreateParser()))
                    Console.WriteLine("Chicago, Cook, Illinois, United States: {0} ({1})", place.Name, place.PlaceId);
            }
            File.Delete(rawFile);
            File.Delete(indexFile);

            // No text is set, so the template's last bracketed part, which holds {0:t}, comes out
            // empty and is dropped.
            var birth = new Fact(null, new FactData
            {
                Type = new FactTypeData { ID = FactTypeID.BirthEvent, Label = "Birth", DefaultSentence = "{0:lf}:[ {0:d}][ in {0:p}][ ({0:t})]" },
                Date = new Date(new DateTime(1900, 1, 1)),
                Place = new TaldaTor.Shared.Data.Place("Chicago"),
            });
            Console.WriteLine("Fact: {0}", birth);

            var citation = new SourceCitation(new CitationData
            {
                Master = new Source(new MasterSourceData { Title = "1900 Census" }),
                Location = "p. 4",
                CitationText = "Smith household",
                Info = CitationInfo.IncludeCitationText,
            });
            Console.WriteLine("Citation: {0}", citation);
        }
    }
}
