/*
 * Holds one config entry consisting of a public list of integers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    public class PKGameRemveJson
    {
        public List<int> gameList;
    }
}
