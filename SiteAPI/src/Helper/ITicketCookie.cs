/*
 * Describes a cookie ticket with a key, a data payload, a persistence flag, an expiration time and
 * a read-only user flag.
 */
using System;

namespace SiteAPI.Helper
{
    public interface ITicketCookie
    {
        string Key { get; set; }
        string Data { get; set; }
        bool IsPersistent { get; set; }
        DateTime Expiration { get; set; }
        bool IsUser { get; }
    }
}
