/*
 * Checks the model layer: comparers that order strings, facts, fact types and people; the stores
 * that hold people, repositories, sources, citations, notes, media and relationships; and the
 * Fact, Clan, Media, Source, citation reference, ID and fact type classes. Make builds small model
 * objects for these tests and for the formatting tests. Most tests build objects from their *Data
 * records, act through setters or store calls, and then assert values, object identity or order.
 * Small private classes implement project interfaces so a test controls exactly what a comparer or
 * container sees.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace TaldaTor.Tests
{
    /// <summary>
    /// Makes model objects with the project's own classes.
    /// </summary>
    internal static class Make
    {
        /// <summary>
        /// The default sentence for Make.Type fills the label, date, place and text terms with
        /// fixed words between them.
        /// </summary>
        public const string Sentence = "{0:lf}: {0:d} in {0:p} ({0:t})";

        /// <summary>
        /// Name is the enum member's name, and Label defaults to "Birth" whatever the ID, so tests
        /// that depend on the label pass their own.
        /// </summary>
        public static FactTypeData Type(FactTypeID id, string label = "Birth", string sentence = Sentence)
        {
            return new FactTypeData { ID = id, Name = id.ToString(), Label = label, DefaultSentence = sentence };
        }

        /// <summary>
        /// Each null argument leaves that part of the fact null, a year becomes 1 January of that
        /// year, and the fact has no owner.
        /// </summary>
        public static Fact Fact(FactTypeID type, int? year = null, string place = null, string text = null)
        {
            return new Fact(null, new FactData
            {
                Type = Type(type),
                Date = year == null ? null : new Date(new DateTime(year.Value, 1, 1)),
                Place = place == null ? null : new Place(place),
                Text = text == null ? null : new TextData { Text = text },
            });
        }

        public static Person Person(int id)
        {
            return new Person(new PersonData { ID = (PersonID)id });
        }

        public static SourceCitation Citation(int id, string title = null)
        {
            // With no title the citation has no master source.
            return new SourceCitation(new CitationData { ID = (SourceID)id, Master = title == null ? null : new Source(new MasterSourceData { Title = title }) });
        }
    }

    public class StringComparerTests
    {
        [Fact]
        public void DigitRunsOrderByValueSpacesAreIgnoredAndNullsComeFirst()
        {
            // The inputs test several rules at once: digit runs compare as numbers, so 9 comes
            // before 10; the space in "page 1" is ignored; a trailing letter after an equal number
            // sorts later; and null sorts first.
            var input = new[] { "page10", "page9", null, "page 1", "page9a" };
            // Both comparers are expected to give the same order.
            foreach (var comparer in new IComparer<string>[] { new AlphaNumericComparer(), new NaturalSortComparer() })
            {
                var sorted = input.OrderBy(s => s, comparer).ToArray();
                Assert.Equal(new[] { null, "page 1", "page9", "page9a", "page10" }, sorted);
            }
        }
    }

    public class CompoundComparerTests
    {
        /// <summary>
        /// Records each cache call by name; Compare always returns 0 because ordering is not what
        /// is checked.
        /// </summary>
        private class CachingComparer : IComparer<string>, ICaching
        {
            public readonly List<string> Calls = new List<string>();
            public int Compare(string x, string y) => 0;
            public void FlushCache(FlushOption option) => Calls.Add("Flush");
            public void EnableCache() => Calls.Add("Enable");
            public void DisableCache() => Calls.Add("Disable");
        }

        [Fact]
        public void AlternatesDecideOnlyTiesInTheirOrder()
        {
            // The order is length first, then first character, then ordinal: "ba" and "bb" tie on
            // length and first letter so ordinal decides, and "ab" comes before "ba" on its first
            // letter.
            var byLength = Comparer<string>.Create((x, y) => x.Length - y.Length);
            var byFirst = Comparer<string>.Create((x, y) => x[0] - y[0]);
            var comparer = new CompoundComparer<string>(byLength, byFirst, StringComparer.Ordinal);
            Assert.Equal(new[] { "a", "ab", "ba", "bb" }, new[] { "bb", "ba", "a", "ab" }.OrderBy(s => s, comparer));
            // A null alternate is accepted and a tie then stays 0; a null primary throws
            // ArgumentNullException.
            Assert.Equal(0, new CompoundComparer<string>(byLength, null).Compare("ab", "cd"));
            Assert.Throws<ArgumentNullException>(() => new CompoundComparer<string>(null));
        }

        [Fact]
        public void CacheCallsReachOnlyACachingPrimary()
        {
            // Both comparers record their calls, so the test can tell which one receives the cache
            // calls.
            var primary = new CachingComparer();
            var alternate = new CachingComparer();
            ICaching comparer = new CachableComparer<string>(primary, alternate);
            comparer.FlushCache(FlushOption.All);
            comparer.EnableCache();
            comparer.DisableCache();
            Assert.Equal(new[] { "Flush", "Enable", "Disable" }, primary.Calls);
            Assert.Empty(alternate.Calls);

            // When the primary does not implement ICaching, the calls reach nothing, and the
            // alternate still records none.
            ICaching plain = new CachableComparer<string>(StringComparer.Ordinal, alternate);
            plain.FlushCache(FlushOption.All);
            Assert.Empty(alternate.Calls);
        }
    }

    public class FactComparerTests
    {
        [Fact]
        public void DatesAndPlacesPutNullsFirstAndTurnRoundWhenReversed()
        {
            // Facts 0 and 2 have a year and a place, while fact 1 has neither; the empty fact
            // sorts first, the others by year or place name, and the true argument reverses the
            // whole order so the empty fact is last.
            var facts = new[] { Make.Fact(FactTypeID.Custom, 1900, "Boston"), Make.Fact(FactTypeID.Custom), Make.Fact(FactTypeID.Custom, 1850, "Albany") };
            Assert.Equal(new[] { facts[1], facts[2], facts[0] }, facts.OrderBy(f => f, new FactDateComparer()));
            Assert.Equal(new[] { facts[0], facts[2], facts[1] }, facts.OrderBy(f => f, new FactDateComparer(true)));
            Assert.Equal(new[] { facts[1], facts[2], facts[0] }, facts.OrderBy(f => f, new FactPlaceComparer()));
            Assert.Equal(new[] { facts[0], facts[2], facts[1] }, facts.OrderBy(f => f, new FactPlaceComparer(true)));
            // DateComparer.Default puts a null date before any date.
            Assert.True(DateComparer.Default.Compare(null, facts[0].Date) < 0);
        }

        [Fact]
        public void FactTypesFollowTheLifeSequenceAndTheMergeViewOrder()
        {
            var types = new[] { FactTypeID.Custom, FactTypeID.DeathEvent, FactTypeID.ResidenceEvent, FactTypeID.BirthEvent, FactTypeID.MarriageEvent };
            // The chronological order puts residence between marriage and death, the merge view
            // puts death before residence, and Custom is last in both.
            Assert.Equal(new[] { FactTypeID.BirthEvent, FactTypeID.MarriageEvent, FactTypeID.ResidenceEvent, FactTypeID.DeathEvent, FactTypeID.Custom },
                types.OrderBy(t => t, new ChronologicalFactTypeComparer()).ToArray());
            Assert.Equal(new[] { FactTypeID.BirthEvent, FactTypeID.MarriageEvent, FactTypeID.DeathEvent, FactTypeID.ResidenceEvent, FactTypeID.Custom },
                types.OrderBy(t => t, new MergeViewFactTypeComparer()).ToArray());
            // FactTypeIDToInt maps birth to -4 and leaves Custom at its own enum value.
            Assert.Equal(-4, MergeViewFactTypeComparer.FactTypeIDToInt(FactTypeID.BirthEvent));
            Assert.Equal((int)FactTypeID.Custom, MergeViewFactTypeComparer.FactTypeIDToInt(FactTypeID.Custom));
        }

        [Fact]
        public void ChronologicalFactsPutBirthFirstThenDatesThenTypesAndNullsLast()
        {
            IComparer<IFact> comparer = new ChronologicalFactComparer();
            var death = Make.Fact(FactTypeID.DeathEvent, 1800);
            var birth = Make.Fact(FactTypeID.BirthEvent, 1900);
            var residence = Make.Fact(FactTypeID.ResidenceEvent, 1850);
            var marriage = Make.Fact(FactTypeID.MarriageEvent, 1850);
            var custom = Make.Fact(FactTypeID.Custom, 1820);
            // Birth comes first although its year, 1900, is the latest; the rest follow by date,
            // death 1800 then custom 1820; marriage and residence share 1850, so the type order
            // decides between them; null is last.
            Assert.Equal(new IFact[] { birth, death, custom, marriage, residence, null },
                new IFact[] { null, residence, death, marriage, birth, custom }.OrderBy(f => f, comparer));
        }
    }

    public class StickyNoteComparerTests
    {
        /// <summary>
        /// Implements both interfaces so the comparer can read a note count that the test sets; ID
        /// stays default.
        /// </summary>
        private class StickyPerson : IPerson, IStickyNoteContainer
        {
            public int Notes;
            public PersonID ID => default;
            public int GetStickyNoteCount() => Notes;
        }

        private class StickyNote : IStickyNote
        {
            public int ID { get; set; }
            public bool IsDeleted { get; set; }
            public bool IsLiked { get; set; }
            public int Status { get; set; }
        }

        [Fact]
        public void PeopleWithStickyNotesComeFirst()
        {
            var comparer = new StickyNoteComparer();
            var without = new StickyPerson();
            var with = new StickyPerson { Notes = 2 };
            // Only having notes or not matters, so a person with 2 notes and one with 1 note
            // compare equal.
            Assert.True(comparer.Compare(with, without) < 0);
            Assert.True(comparer.Compare(without, with) > 0);
            Assert.Equal(0, comparer.Compare(with, new StickyPerson { Notes = 1 }));
            Assert.Equal(0, comparer.Compare(with, Make.Person(1)));
        }

        [Fact]
        public void StickyNotesAreEqualWhenAllFourFieldsAre()
        {
            // Notes match only when ID, IsDeleted, IsLiked and Status all match: a difference in
            // IsDeleted alone or IsLiked alone makes them unequal, one null is unequal, and two
            // nulls are equal.
            var comparer = new StickyNoteListComparer();
            var note = new StickyNote { ID = 3, IsLiked = true, Status = 2 };
            var same = new StickyNote { ID = 3, IsLiked = true, Status = 2 };
            Assert.True(comparer.Equals(note, same));
            Assert.Equal(comparer.GetHashCode(note), comparer.GetHashCode(same));
            Assert.False(comparer.Equals(note, new StickyNote { ID = 3, IsLiked = true, Status = 2, IsDeleted = true }));
            Assert.False(comparer.Equals(note, new StickyNote { ID = 3, Status = 2 }));
            Assert.False(comparer.Equals(note, null));
            Assert.True(comparer.Equals(null, null));
        }
    }

    public class RelationshipTests
    {
        [Fact]
        public void ChildrenAreEqualByTheirPersonsIDOnly()
        {
            // Children are compared by their person's ID, so two Child objects wrapping separately
            // made persons with ID 4 are equal and hash alike.
            var comparer = new ChildComparer();
            var child = new Child(Make.Person(4));
            Assert.True(comparer.Equals(child, new Child(Make.Person(4))));
            Assert.Equal(comparer.GetHashCode(child), comparer.GetHashCode(new Child(Make.Person(4))));
            Assert.False(comparer.Equals(child, new Child(Make.Person(5))));
            var nobody = new Child(null);
            Assert.False(comparer.Equals(nobody, nobody));
        }

        [Fact]
        public void ARelationshipTakesItsDataPeopleAndChildren()
        {
            // A relationship made without an ID gets a valid generated one, and the one made next
            // has a lower value.
            var first = new Relationship(new RelationshipData());
            var second = new Relationship(new RelationshipData());
            Assert.True(first.ID.IsValid);
            Assert.True(second.ID.Value < first.ID.Value);
            Assert.Equal((RelationshipID)12, new Relationship(new RelationshipData { ID = (RelationshipID)12 }).ID);

            // The "H" role fills Primary and "W" fills Secondary; the person added under "X" fills
            // neither.
            Person husband = Make.Person(1), wife = Make.Person(2), other = Make.Person(3);
            first.AddPerson("H", husband);
            first.AddPerson("X", other);
            first.AddPerson("W", wife);
            Assert.Same(husband, first.Primary);
            Assert.Same(wife, first.Secondary);

            Person son = Make.Person(4), daughter = Make.Person(5);
            // RemoveChild takes out only the given person, leaving the daughter as the single
            // child.
            first.AddChild(son);
            first.AddChild(daughter);
            first.RemoveChild(son);
            Assert.Same(daughter, first.GetChildren(true).Single().Person);

            // Equality goes by ID: a relationship with the same ID and no people or children is
            // equal.
            Assert.True(first.Equals(new Relationship(new RelationshipID(first.ID.Value), null, null, new List<IChild>())));
            Assert.False(first.Equals(second));
            Assert.False(first.Equals(null));
        }

        [Fact]
        public void ARelationshipHoldsFactsNotesMediaAndCitations()
        {
            var relationship = new Relationship(new RelationshipData { ID = (RelationshipID)7 });
            // Facts created through the relationship are owned by it and can be fetched by ID;
            // Delete returns the fact's data, whose ID matches.
            var fact = (Fact)relationship.Facts.Create(new FactData { Type = Make.Type(FactTypeID.MarriageEvent) });
            Assert.Same(fact, relationship.Facts.Get(fact.ID));
            Assert.Same(relationship, fact.Owner);
            Assert.Equal(fact.ID, relationship.Facts.Delete(fact).ID);
            Assert.Equal(0, relationship.Facts.Count);

            // Notes created through the relationship are owned by it in the same way, media start
            // empty, and a citation added through the container is listed.
            var note = (Note)((INoteContainer)relationship).Notes.Create(new NoteData { Text = "wed in June" });
            Assert.Same(relationship, note.Owner);
            Assert.Equal(0, ((IMediaContainer)relationship).Media.Count);
            ((ICitationContainer)relationship).Citations.Create(new CitationData { ID = (SourceID)1 });
            Assert.Single(((ICitationContainer)relationship).Citations.GetAll());
        }
    }

    public class StoreTests
    {
        /// <summary>
        /// Runs a store that throws on a duplicate ID through create, get, get all, delete,
        /// attach and detach.
        /// </summary>
        private static void CheckStore<T, TID, TData>(ItemManager<T, TID, TData> store, Func<int, TData> data, Func<T, TID> idOf, Func<TData, TID> dataIdOf, Func<T, T> attach, Func<T, T> detach) where T : class
        {
            // data(1) and data(2) fill the store; data(3) is built only to get an ID that was
            // never added.
            T first = store.Create(data(1));
            T second = store.Create(data(2));
            Assert.Equal(2, store.Count);
            Assert.Same(first, store.Get(idOf(first)));
            Assert.Null(store.Get(dataIdOf(data(3))));
            Assert.Equal(new HashSet<T> { first, second }, new HashSet<T>(store.GetAll()));
            // Creating or attaching an item whose ID is already present throws ArgumentException.
            Assert.Throws<ArgumentException>(() => store.Create(data(1)));
            Assert.Throws<ArgumentException>(() => attach(second));

            // Delete returns the item's data, and the deleted object can then be attached again
            // and fetched as the same object.
            Assert.Equal(idOf(first), dataIdOf(store.Delete(first)));
            Assert.Null(store.Get(idOf(first)));
            Assert.Same(first, attach(first));
            Assert.Same(first, store.Get(idOf(first)));
            // Detach returns the item even when it was already detached, so detaching twice is
            // accepted and the count stays at 1.
            Assert.Same(second, detach(second));
            Assert.Same(second, detach(second));
            Assert.Equal(1, store.Count);
        }

        [Fact]
        public void PeopleRepositoriesSourcesAndCitationsKeepTheirItems()
        {
            var people = new GenericPersonManager();
            // Each store goes through the same checks with its own data factory and ID readers.
            CheckStore(people, i => new PersonData { ID = (PersonID)i }, p => p.ID, d => d.ID, people.Attach, people.Detach);
            var repositories = new GenericRepositoryManager();
            CheckStore(repositories, i => new RepositoryData { ID = (RepositoryID)i, Name = "Archive " + i }, r => r.ID, d => d.ID, repositories.Attach, repositories.Detach);
            var sources = new GenericSourceManager();
            CheckStore(sources, i => new MasterSourceData { ID = (SourceID)i, Title = "Census " + i }, s => s.ID, d => d.ID, sources.Attach, sources.Detach);
            var citations = new GenericCitationManager();
            CheckStore(citations, i => new CitationData { ID = (SourceID)i, Location = "p. " + i }, c => c.ID, d => d.ID, citations.Attach, citations.Detach);
            Assert.Equal("Archive 1", repositories.Get((RepositoryID)1).Name);
            Assert.Equal("p. 1", citations.Get((SourceID)1).Location);
        }

        [Fact]
        public void NotesTakeTheNextFreeIDAndTheirOwner()
        {
            // Notes follow a different rule: a repeated ID does not throw but takes the next free
            // number, so the second note given ID 5 gets 6.
            var owner = new object();
            var notes = new GenericNoteManager(owner);
            var first = (Note)notes.Create(new NoteData { ID = (NoteID)5, Text = "a" });
            var second = (Note)notes.Create(new NoteData { ID = (NoteID)5, Text = "b" });
            Assert.Equal((NoteID)6, second.ID);
            Assert.Same(owner, second.Owner);
            Assert.Same(second, notes.Get((NoteID)6));
            Assert.Null(notes.Get((NoteID)7));

            // Delete hands back the note's data with its text and its original ID.
            NoteData data = notes.Delete(first);
            Assert.Equal("a", data.Text);
            Assert.Equal((NoteID)5, data.ID);
            // Detach clears the note's owner, and Attach sets it to the store's owner.
            notes.Detach(second);
            Assert.Null(second.Owner);
            var stranger = new Note(null, new NoteData { ID = (NoteID)9 });
            notes.Attach(stranger);
            Assert.Same(owner, stranger.Owner);
            stranger.Owner = "other";
            notes.Detach(second);
            // After the deletion, the detach and the attach, only the attached note is left.
            Assert.Equal(1, notes.Count);
        }

        [Fact]
        public void MediaIgnoreADuplicateAttachAndAreFoundByPID()
        {
            // Media carry two IDs: Get looks up ID, FindMedia looks up PID, and FindMedia does not
            // match on ID.
            var media = new GenericMediaManager();
            var photo = media.Create(new MediaData { ID = (MediaID)1, PID = (MediaID)10, Caption = "Photo" });
            media.Create(new MediaData { ID = (MediaID)2, PID = (MediaID)20 });
            var twin = new Media(new MediaData { ID = (MediaID)1, Caption = "Twin" });
            // Attaching another media with an existing ID returns the new object but leaves the
            // stored one in place.
            Assert.Same(twin, media.Attach(twin));
            Assert.Same(photo, media.Get((MediaID)1));
            Assert.Same(photo, media.FindMedia((MediaID)10));
            Assert.Null(media.FindMedia((MediaID)1));
            Assert.Null(media.Get((MediaID)3));
            Assert.Equal("Photo", media.Delete(photo).Caption);
            Assert.Single(media.GetAll());
            // Create with a duplicate ID still throws ArgumentException.
            Assert.Throws<ArgumentException>(() => media.Create(new MediaData { ID = (MediaID)2 }));
        }

        [Fact]
        public void RelationshipsAreFoundByTheirTwoPeopleInEitherOrder()
        {
            var store = new GenericRelationshipManager();
            Person a = Make.Person(1), b = Make.Person(2), c = Make.Person(3);
            var couple = store.Create(new RelationshipData { ID = (RelationshipID)1, Primary = a, Secondary = b });
            store.Create(new RelationshipData { ID = (RelationshipID)2, Primary = a, Secondary = c });
            // A relationship is found by its two people's IDs in either order, or by its own ID.
            Assert.Same(couple, store.Get(b.ID, a.ID));
            Assert.Same(couple, store.Get(a.ID, b.ID));
            Assert.Null(store.Get(b.ID, c.ID));
            Assert.Same(couple, store.Get((RelationshipID)1));
            Assert.Throws<ArgumentException>(() => store.Create(new RelationshipData { ID = (RelationshipID)1 }));
            Assert.Same(b, store.Delete(couple).Secondary);
            Assert.Single(store.GetAll());
        }
    }

    public class FactTests
    {
        [Fact]
        public void AFactTakesItsDataAndCopiesItsPlace()
        {
            var place = new Place("Boston");
            var data = new FactData { ID = (FactID)"f-1", Type = Make.Type(FactTypeID.BirthEvent, "Born"), Text = new TextData { Text = "at home" }, Place = place, Date = new Date(new DateTime(1900, 5, 1)) };
            var fact = new Fact("owner", data);
            Assert.Equal((FactID)"f-1", fact.ID);
            Assert.Equal("Born", fact.Type.Label);
            Assert.Equal("at home", fact.Text);
            Assert.Same(data.Date, fact.Date);
            // The fact keeps the same Date object but holds its own Place object carrying the same
            // name.
            Assert.NotSame(place, fact.Place);
            Assert.Equal("Boston", fact.Place.Name);
            Assert.Equal("owner", fact.Owner);

            // Without an ID, each fact gets a valid generated one that differs from the next;
            // missing text and place read as null.
            var unnumbered = new Fact(null, new FactData { Type = Make.Type(FactTypeID.BirthEvent) });
            Assert.True(unnumbered.ID.IsValid);
            Assert.NotEqual(unnumbered.ID, new Fact(null, new FactData { Type = Make.Type(FactTypeID.BirthEvent) }).ID);
            Assert.Null(unnumbered.Text);
            Assert.Null(unnumbered.Place);

            fact.Text = "in the barn";
            fact.Place = null;
            fact.Date = null;
            fact.IsPrivate = true;
            Assert.Equal("in the barn", fact.Text);
            Assert.Null(fact.Place);
            Assert.Null(fact.Date);
            Assert.True(fact.IsPrivate);
        }

        [Fact]
        public void FactsAreEqualByID()
        {
            var fact = new Fact(null, new FactData { ID = (FactID)3, Type = Make.Type(FactTypeID.Custom) });
            // Facts compare by ID only, so the owner and the type may differ.
            Assert.True(fact.Equals(new Fact("other", new FactData { ID = (FactID)3, Type = Make.Type(FactTypeID.DeathEvent) })));
            Assert.False(fact.Equals(new Fact(null, new FactData { ID = (FactID)4, Type = Make.Type(FactTypeID.Custom) })));
            Assert.False(fact.Equals(null));
        }

        [Fact]
        public void AFactsDeepMediaIncludeItsCitationsMedia()
        {
            // The fact holds one media item directly and one through a citation; GetAll(false)
            // lists the direct one, and GetAll(true) lists both.
            var fact = Make.Fact(FactTypeID.Custom);
            ((IMediaContainer)fact).Media.Create(new MediaData { ID = (MediaID)1 });
            var citation = (SourceCitation)fact.Citations.Create(new CitationData { ID = (SourceID)1 });
            citation.Media.Create(new MediaData { ID = (MediaID)2 });
            ((INoteContainer)fact).Notes.Create(new NoteData { Text = "note" });

            Assert.Single(((IMediaContainer)fact).Media.GetAll(false));
            Assert.Equal(new[] { 1, 2 }, ((IMediaContainer)fact).Media.GetAll(true).Select(m => m.ID.Value).OrderBy(i => i));
            Assert.Same(fact, ((Note)((INoteContainer)fact).Notes.GetAll().Single()).Owner);
        }
    }

    public class ClanTests
    {
        [Fact]
        public void MembersAreAddedOnceFoundByPersonAndHandedOutAsACopy()
        {
            var clan = new Clan();
            var husband = new ClanMember("H", (PersonID)1);
            clan.AddMember(husband);
            // Adding the same member twice keeps one entry.
            clan.AddMember(husband);
            clan.AddMember(new ClanMember("W", (PersonID)2));
            Assert.Equal(2, clan.Members.Length);
            Assert.Same(husband, clan.FindMember((PersonID)1));
            Assert.Null(clan.FindMember((PersonID)3));
            // Members hands out a copy, so writing into the returned array leaves the clan
            // unchanged.
            clan.Members[0] = null;
            Assert.Same(husband, clan.Members[0]);
            // A clan made later has a higher ID.
            Assert.True(new Clan().ID > clan.ID);
        }

        [Fact]
        public void ClanFactsGetIDsCountingDownAndGiveTheirDataBackOnDelete()
        {
            var clan = new Clan();
            var first = (Fact)clan.Facts.Create(new FactData { Type = Make.Type(FactTypeID.ResidenceEvent), Text = new TextData { Text = "farm" } });
            var second = clan.Facts.Create(new FactData { Type = Make.Type(FactTypeID.ResidenceEvent) });
            var kept = clan.Facts.Create(new FactData { ID = (FactID)"kept", Type = Make.Type(FactTypeID.Custom) });
            // Facts created without an ID get numeric IDs that drop by one each time; a fact given
            // an ID keeps it.
            Assert.Equal(int.Parse(first.ID.Value) - 1, int.Parse(second.ID.Value));
            Assert.Equal((FactID)"kept", kept.ID);
            Assert.Same(clan, first.Owner);
            Assert.Equal(3, clan.Facts.GetAll().Count);

            // Delete returns the fact's data, clears its owner and removes it from the store.
            FactData data = clan.Facts.Delete(first);
            Assert.Equal(first.ID, data.ID);
            Assert.Equal("farm", data.Text.Text);
            Assert.Equal(FactTypeID.ResidenceEvent, data.Type.ID);
            Assert.Null(first.Owner);
            Assert.Null(clan.Facts.Get(first.ID));
            Assert.Equal(2, clan.Facts.Count);
        }
    }

    public class MediaTests
    {
        [Fact]
        public void MediaShowTheirCaptionElseTheirFileName()
        {
            var data = new MediaData { Filename = "pictures/grandma.jpg" };
            var media = new Media(data);
            // Until Caption is set on the media itself, the text is the file name without its
            // folder; changing the data record after construction does not show.
            Assert.Equal("grandma.jpg", media.ToString());
            data.Caption = "Grandma";
            Assert.Equal("grandma.jpg", media.ToString());
            media.Caption = "Grandma at 80";
            Assert.Equal("Grandma at 80", media.ToString());
        }

        [Fact]
        public void ThumbnailsGoWithAMissingOrChangedFileUnlessShownAnyway()
        {
            // A real temporary file is used because the thumbnail check looks at the file system.
            string file = Path.GetTempFileName();
            var thumbnail = new Bitmap(1, 1);
            var media = new Media(new MediaData { Filename = file, Thumbnail = thumbnail });
            Assert.Same(thumbnail, media.Thumbnail);
            // With ShowThumbnailsNotOnFileSystem on, a missing file keeps the thumbnail; turning
            // it off drops it.
            media.ShowThumbnailsNotOnFileSystem = true;
            media.Filename = file + ".missing";
            Assert.Same(thumbnail, media.Thumbnail);
            media.ShowThumbnailsNotOnFileSystem = false;
            Assert.Null(media.Thumbnail);
            // Setting Filename clears the thumbnail even when the new file exists.
            media.Thumbnail = thumbnail;
            media.Filename = file;
            Assert.Null(media.Thumbnail);
            File.Delete(file);
        }

        [Fact]
        public void ParentCategoriesAndOrderLiveOnTheMedia()
        {
            var media = new Media(new MediaData { ParentMediaData = new MediaData { Caption = "Album" } });
            Assert.Equal("Album", media.Parent.ToString());
            // Parent builds a new Media from ParentMediaData on each read, so two reads are not
            // the same object; with no parent data it is null.
            Assert.NotSame(media.Parent, media.Parent);
            Assert.Null(new Media(new MediaData()).Parent);
            media.Categories.Add("Portrait");
            media.Order = 3;
            Assert.Equal("Portrait", ((ICategorized<string>)media).Categories.Single());
            Assert.Equal(3, ((IOrdered)media).Order);
        }
    }

    public class SourceTests
    {
        /// <summary>
        /// A second IRepository implementation with a fixed ID of 8, used to check equality across
        /// types and conversion on assignment.
        /// </summary>
        private class ForeignRepository : IRepository
        {
            public RepositoryID ID => (RepositoryID)8;
            public string Name { get; set; }
            public string Address { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
        }

        [Fact]
        public void RepositoriesAreEqualByIDAndTextAndShowTheirName()
        {
            var repository = new Repository(new RepositoryData { ID = (RepositoryID)1, Name = "Archive", Email = "a@b" });
            // Repositories are equal only with the same ID and the same text fields; a missing
            // email or a different class makes them unequal.
            Assert.True(repository.Equals(new Repository(new RepositoryData { ID = (RepositoryID)1, Name = "Archive", Email = "a@b" })));
            Assert.False(repository.Equals(new Repository(new RepositoryData { ID = (RepositoryID)1, Name = "Archive" })));
            Assert.False(repository.Equals(new ForeignRepository { Name = "Archive", Email = "a@b" }));
            Assert.Equal("Archive", repository.ToString());
            // A repository with no data shows its class's full name.
            Assert.Equal(typeof(Repository).FullName, new Repository().ToString());
        }

        [Fact]
        public void ASourceWrapsAForeignRepositoryAndPassesItsTemplateThrough()
        {
            // The source copies the title at construction, so later edits to the data object do
            // not reach it; the template ID and data pass through ITemplatized.
            var data = new TemplatizedSourceData(4, new object[] { "x" }, new MasterSourceData { ID = (SourceID)1, Title = "Census" });
            var source = new Source(data);
            data.Title = "Changed";
            Assert.Equal("Census", source.Title);
            Assert.Equal(4, ((ITemplatized)source).TemplateId);
            ((ITemplatized)source).Data = new object[] { "y" };
            Assert.Equal("y", ((ITemplatized)source).Data[0]);

            // Assigning a foreign repository stores a Repository with the same name and ID; null
            // clears it.
            source.Repository = new ForeignRepository { Name = "Library" };
            Assert.IsType<Repository>(source.Repository);
            Assert.Equal("Library", source.Repository.Name);
            Assert.Equal((RepositoryID)8, source.Repository.ID);
            source.Repository = null;
            Assert.Null(source.Repository);

            // Media returns the same container on each read.
            var media = ((IMediaContainer)source).Media;
            Assert.Same(media, ((IMediaContainer)source).Media);
        }

        [Fact]
        public void SourcesAreEqualByIDAndTheirSevenTexts()
        {
            var source = new Source(new MasterSourceData { ID = (SourceID)1, Title = "Census", Author = "Bureau" });
            // Name is not compared, while a missing author or a different ID makes sources
            // unequal.
            var same = new Source(new MasterSourceData { ID = (SourceID)1, Title = "Census", Author = "Bureau" }) { Name = "other" };
            Assert.True(source.Equals(same));
            Assert.True(((IEquatable<ISource>)source).Equals(same));
            Assert.False(source.Equals(new Source(new MasterSourceData { ID = (SourceID)1, Title = "Census" })));
            Assert.False(source.Equals(new Source((SourceID)2)));
            Assert.Equal("Census", source.Title);
        }

        [Fact]
        public void ACitationReferenceForwardsToItsCitationAndKeepsItsOwnValidParent()
        {
            var citation = new SourceCitation(new CitationData { ID = (SourceID)2, PID = (SourceID)3, Location = "p. 1" });
            // Setters on the reference write through to the citation, and the reference's ID,
            // media, notes, formatter and text output are the citation's own.
            var reference = new SourceCitationReference(citation);
            reference.Location = "p. 4";
            reference.CitationText = "Smith";
            reference.Info = CitationInfo.IncludeCitationText;
            ((IEvidence)reference).Score = 5;
            ((IEvidence)reference).Direct = true;
            Assert.Equal("p. 4", citation.Location);
            Assert.Equal("Smith", citation.CitationText);
            Assert.Equal(5, citation.Score);
            Assert.True(citation.Direct);
            Assert.Equal((SourceID)2, reference.ID);
            Assert.Same(citation, reference.SourceCitation);
            Assert.Same(citation.Media, reference.Media);
            Assert.Same(citation.Notes, ((INoteContainer)reference).Notes);
            Assert.Same(citation.Formatter, reference.Formatter);
            Assert.Equal(citation.ToString("SRN"), reference.ToString("SRN"));
            Assert.Equal(citation.ToString(), reference.ToString());

            // PID is the one value the reference keeps itself: it starts as the citation's PID, a
            // value set on the reference overrides it, and setting default falls back to the
            // citation's PID.
            Assert.Equal((SourceID)3, reference.PID);
            reference.PID = (SourceID)9;
            Assert.Equal((SourceID)9, reference.PID);
            reference.PID = default;
            Assert.Equal((SourceID)3, reference.PID);

            // Create makes the master source and puts it on the citation.
            var master = reference.Create(new MasterSourceData { Title = "Census" });
            Assert.Same(master, citation.Master);
        }
    }

    public class IdentityTests
    {
        [Fact]
        public void IDGetReadsIdentifiablesNullablesAndBoxedIDs()
        {
            var person = Make.Person(6);
            // ID.Get reads the ID from an identifiable, a nullable, a boxed ID or a boxed
            // identifiable; null, or an object of another type such as a string, gives the default
            // ID.
            Assert.Equal((PersonID)6, ID.Get<PersonID>(person));
            Assert.Equal(default(PersonID), ID.Get<PersonID>((IIdentifiable<PersonID>)null));
            Assert.Equal((PersonID)7, ID.Get<PersonID>((PersonID?)(PersonID)7));
            Assert.Equal(default(PersonID), ID.Get<PersonID>((PersonID?)null));
            Assert.Equal((PersonID)8, ID.Get<PersonID>((object)(PersonID)8));
            Assert.Equal((PersonID)6, ID.Get<PersonID>((object)person));
            Assert.Equal(default(PersonID), ID.Get<PersonID>((object)"8"));
        }

        [Fact]
        public void AFactTypeTakesItsLabelsAndSentenceFromItsData()
        {
            // Each label and the sentence come straight from the data record.
            IFactType type = new FactType(new FactTypeData { ID = FactTypeID.BirthEvent, Name = "BIRT", Label = "Birth", ShortLabel = "Bir", AbbreviatedLabel = "B", Info = FactTypeInfo.HasDate, DefaultSentence = "{0:lf}" });
            Assert.Equal(FactTypeID.BirthEvent, type.ID);
            Assert.Equal(new[] { "BIRT", "Birth", "Bir", "B", "{0:lf}" }, new[] { type.Name, type.Label, type.ShortLabel, type.AbbreviatedLabel, type.SentenceFormat });
            Assert.Equal(FactTypeInfo.HasDate, type.Info);
            type.Label = "Born";
            // Update takes the new data's values, so the label set before is replaced and the
            // sentence becomes null because the new data has none.
            type.Update(new FactTypeData { Label = "Birth" });
            Assert.Equal("Birth", type.Label);
            Assert.Null(type.SentenceFormat);
        }

        [Fact]
        public void AHistoricalFactTypeIsFixed()
        {
            IFactType type = new HistoricalFactType("Baptism");
            // These setters are ignored: Info stays place, date, description and locked, and
            // ShortLabel stays derived from the label.
            type.Info = 0;
            type.ShortLabel = "x";
            Assert.Equal(FactTypeInfo.HasPlace | FactTypeInfo.HasDate | FactTypeInfo.HasDescription | FactTypeInfo.Locked, type.Info);
            Assert.Equal(FactTypeID.Unknown, type.ID);
            Assert.Equal("_HIST", type.Name);
            // ShortLabel is the label's first six characters and AbbreviatedLabel its first two; a
            // shorter label is used whole, and a null label gives null.
            Assert.Equal("Baptis", type.ShortLabel);
            Assert.Equal("Ba", type.AbbreviatedLabel);
            Assert.Null(new HistoricalFactType(null).ShortLabel);
            Assert.Equal("Flood", new HistoricalFactType("Flood").ShortLabel);
            // Update throws NotSupportedException, and setting Formatter to null keeps the current
            // formatter.
            Assert.Throws<NotSupportedException>(() => type.Update(new FactTypeData()));
            var formatter = type.Formatter;
            type.Formatter = null;
            Assert.Same(formatter, type.Formatter);
        }
    }
}
