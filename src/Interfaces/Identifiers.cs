using System.Globalization;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Identifies a person. Equal values identify the same person.
    /// </summary>
    public record struct PersonID(int Value)
    {
        public int Value { get; } = Value;

        public static explicit operator PersonID(int value) => new PersonID(value);
    }

    /// <summary>
    /// Identifies a fact, by a number or by a GUID string. The default value is not valid.
    /// </summary>
    public record struct FactID(string Value)
    {
        public string Value { get; } = Value;

        public bool IsValid => !string.IsNullOrEmpty(Value);

        public static explicit operator FactID(int value) => new FactID(value.ToString(CultureInfo.InvariantCulture));
        public static explicit operator FactID(string value) => new FactID(value);
    }

    public record struct NoteID(int Value)
    {
        public int Value { get; } = Value;

        public static explicit operator NoteID(int value) => new NoteID(value);
        public static explicit operator int(NoteID id) => id.Value;
    }

    /// <summary>
    /// Identifies a source or a citation. Only positive values are valid.
    /// </summary>
    public record struct SourceID(int Value)
    {
        public int Value { get; } = Value;

        public bool IsValid => Value > 0;

        public static explicit operator SourceID(int value) => new SourceID(value);
    }

    public record struct MediaID(int Value)
    {
        public int Value { get; } = Value;

        public static explicit operator MediaID(int value) => new MediaID(value);
    }

    /// <summary>
    /// Identifies a relationship. Only positive values are valid; it prints as its number.
    /// </summary>
    public record struct RelationshipID(int Value)
    {
        public int Value { get; } = Value;

        public bool IsValid => Value > 0;

        public static explicit operator RelationshipID(int value) => new RelationshipID(value);

        public override string ToString() => Value.ToString(CultureInfo.CurrentCulture);
    }

    public record struct RepositoryID(int Value)
    {
        public int Value { get; } = Value;

        public static explicit operator RepositoryID(int value) => new RepositoryID(value);
    }
}
