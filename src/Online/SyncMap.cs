/*
 * Pairs an internal record ID with the ID of its matching foreign object.
 */
using System;

namespace FO.Online
{
    public class SyncMap
    {
        public int InternalId;
        public int FooId; //Foreign Object Id

    }
}
