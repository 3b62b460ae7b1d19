using System;
using System.IO;
using Augmentation.Authorities.PlaceAuthority;

namespace PlaceExample
{
    /// <summary>
    /// Writes a small raw place file, builds the place index from it, and prints a lookup, a
    /// prefix query and a parse.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string rawFile = Path.GetTempFileName();
            string indexFile = rawFile + ".db";
            RawPlaceFile.Sample().Write(rawFile, RawPlaceFile.Password);
            PlaceAuthorityIndexBuilder.CreateDatabase(rawFile, indexFile, RawPlaceFile.Password,
                (message, count) => Console.WriteLine("{0}: {1}", message, count));

            using (var index = new PlaceAuthorityIndex(indexFile, RawPlaceFile.Password))
            {
                PlaceNode node;
                if (index.TryGetValue("Springfield", out node))
                    Console.WriteLine("Springfield: place {0}", node.Places[0].PlaceId);
                foreach (var place in index.LikeQuery("Salt*", null, PlaceLevel.MaxValue, 0, TimeSpan.Zero, false))
                    Console.WriteLine("Salt*: {0} ({1})", place.Name, place.PlaceId);
                foreach (var place in index.ParseRightToLeft("Chicago, Cook, Illinois, United States", index.CreateParser()))
                    Console.WriteLine("Chicago, Cook, Illinois, United States: {0} ({1})", place.Name, place.PlaceId);
            }
            File.Delete(rawFile);
            File.Delete(indexFile);
        }
    }
}
