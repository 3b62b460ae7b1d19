using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The kinds of facts; Unknown is 0 and the others follow in order.
    /// </summary>
    public enum FactTypeID
    {
        Unknown,
        BirthEvent,
        BirthNoTime,
        MarriageEvent,
        WithoutSurviving,
        Christened,
        MarriageBanns,
        Engaged,
        WithSurviving,
        ResidenceEvent,
        DeathNoDate,
        DeathNoPlace,
        DivorceEvent,
        DeathEvent,
        Custom,
        ProductionOfDocuments,
        FamilyHistoryDetail
    }

    /// <summary>
    /// What a fact type holds, and whether it may be changed.
    /// </summary>
    [Flags]
    public enum FactTypeInfo
    {
        HasPlace = 0x01,
        HasDate = 0x02,
        HasDescription = 0x04,
        Locked = 0x08
    }

    /// <summary>
    /// The parts of a citation that its reference notes include.
    /// </summary>
    [Flags]
    public enum CitationInfo
    {
        IncludeCitationText = 0x01,
        IncludeWebLink = 0x02
    }

    public enum RelationshipNature
    {
        Unknown
    }

    public enum RelationshipStatus
    {
        Unknown
    }

    public enum RelationshipInfo
    {
        Unknown
    }

    public enum FileTypeEnum
    {
        Unknown
    }

    /// <summary>
    /// What a cache flush drops.
    /// </summary>
    public enum FlushOption
    {
        All
    }
}
