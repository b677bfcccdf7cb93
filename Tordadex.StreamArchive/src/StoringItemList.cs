/*
 * Names two list types: StoringItemList holds items to store on an EventDefinedList base, and
 * AdditionalHeaderList is a plain list of strings.
 */
using System.Collections.Generic;
using Tordadex.Collections;

namespace Tordadex.StreamArchive
{
    public class StoringItemList : EventDefinedList<IStoringItemInformation>
    {
        public StoringItemList() : base()
        {
        }
    }

    public class AdditionalHeaderList : List<string>
    {
        public AdditionalHeaderList() : base()
        {
        }
    }
}
