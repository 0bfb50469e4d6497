/*
 * Users.GetUser keeps CachedUser entries in a shared table and compares Created against a
 * 30-second window.
 */
using System;

namespace DorraRo.Components
{
    internal struct CachedOnline
    {
        public DateTime Created;
        public int BoardID;
        public Online Online;
    }

    internal struct CachedUser
    {
        public DateTime Created;
        public User User;
    }
}
