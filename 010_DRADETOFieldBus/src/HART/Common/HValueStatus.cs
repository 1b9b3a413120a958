namespace DRADETO.FieldBus.HART.Common
{
    /// <summary>
    /// State of a cached device value (the names the drivers use).
    /// </summary>
    public enum HValueStatus
    {
        UnInitialized,
        Good,
        Valid,
        IsGood,
        UpdateSucceed,
        NotGood,
        Bad,
        Invalid,
        Invaild,
        Uncertain,
        IsDirty,
        Reading,
        Writing,
        Updating,
        Waiting,
        Busy,
        WriteOnly
    }
}
