using System;

namespace Bralerio.Shared.VMGold
{
    /// <summary>
    /// VMGold applications; the number is the stored ApplID.
    /// </summary>
    public enum ApplicationName
    {
        Power = 1
    }

    /// <summary>
    /// Schedule frequencies; the number is the stored FreqTypeID.
    /// </summary>
    public enum FrequencyType
    {
        Once = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        Yearly = 5
    }

    /// <summary>
    /// The resources served by the CommonGUI DAL.
    /// </summary>
    public enum VMGoldCommonGUI
    {
        MailLogS
    }
}

namespace Bralerio.Shared.VMGold.Common
{
    /// <summary>
    /// Database types a DataLib can name.
    /// </summary>
    public enum DatabaseType
    {
        PostgreSQL,
        Oracle
    }
}

namespace Bralerio.Shared.CommonLibrary
{
    /// <summary>
    /// The resources served by the consolidated DAL.
    /// </summary>
    public enum VMGoldCommonConsolidated
    {
        None
    }
}
