/*
 * Holds the navigation parameters passed between pages: tile identifiers, titles, a model item,
 * detail numbers and a list of extra key-value pairs.
 */
using zentero.data.sql;
using MvvmHelpers;
using System;
using System.Collections.Generic;

namespace Gem2Go.ViewModels.Navigation
{
    public class QueryParams
    {
        public Guid KachelGuid { get; set; }
        public int KachelId { get; set; }
        public int TypoId { get; set; }
        public string Title { get; set; }
        public string DetailTitle { get; set; }
        public itemBase Model { get; set; }
        public int DetailOnr { get; set; }
        public int DetailOnrGnr { get; set; }

        public List<KeyValuePair<string, string>> ParamsList { get; set; }

    }
}
