using System;

namespace GalviVex.Models.Enum
{
    /// <summary>
    /// Invalid is 0, so a default AuditingType reads as Invalid, not Auditing.
    /// </summary>
    public enum AuditingType
    {
        /// <summary>
        /// 未审核
        /// </summary>
        Auditing = 1,

        /// <summary>
        /// 无效
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// 有效
        /// </summary>
        Valid = 2
    }
}
