/// <summary>
/// Flags for the requests of a backend sync that failed. MenuSyncDatabases ORs them into one code,
/// where 0 means every request succeeded.
/// </summary>
[System.Flags]
public enum eSyncErrors
{
    SYNC_PROFILE = 1,
    SYNC_PURCH = 2,
    SYNC_AIRCRAFT = 4,
    SYNC_MSNS = 8,
}
