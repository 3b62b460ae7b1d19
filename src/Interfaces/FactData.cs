namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The stored values of a fact.
    /// </summary>
    public class FactData
    {
        public FactData()
        {
        }

        /// <summary>
        /// Copies the values of fact, its type's included.
        /// </summary>
        public FactData(IFact fact)
        {
            ID = fact.ID;
            Type = new FactTypeData(fact.Type);
            Text = fact.Text == null ? null : new TextData { Text = fact.Text };
            Date = fact.Date;
            Place = fact.Place;
        }

        public FactID ID { get; set; }
        public FactTypeData Type { get; set; }
        public TextData Text { get; set; }
        public IDate Date { get; set; }
        public IPlace Place { get; set; }
    }

    /// <summary>
    /// The stored text of a fact.
    /// </summary>
    public class TextData
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// The stored values of a fact type.
    /// </summary>
    public class FactTypeData
    {
        public FactTypeData()
        {
        }

        public FactTypeData(IFactType type)
        {
            ID = type.ID;
            Name = type.Name;
            Label = type.Label;
            Info = type.Info;
            ShortLabel = type.ShortLabel;
            AbbreviatedLabel = type.AbbreviatedLabel;
            DefaultSentence = type.SentenceFormat;
        }

        public FactTypeID ID { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public FactTypeInfo Info { get; set; }
        public string ShortLabel { get; set; }
        public string AbbreviatedLabel { get; set; }
        public string DefaultSentence { get; set; }
    }
}
