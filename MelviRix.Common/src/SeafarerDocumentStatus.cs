namespace MelviRix.Enums
{
    /// <summary>
    /// A seafarer document's DocumentStatus, as its row labels it: valid, soon to expire, expired,
    /// missing.
    /// </summary>
    public enum SeafarerDocumentStatus
    {
        Valid = 0,
        SoonToExpire = 1,
        Expired = 2,
        Missing = 3
    }
}
