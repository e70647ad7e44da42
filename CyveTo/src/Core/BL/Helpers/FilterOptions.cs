/*
 * Turns the chosen filter settings into a name-to-value parameter dictionary; each flag adds its
 * keys only when it is set.
 */
using System;
using System.Collections.Generic;
using Zaldenia.Core.Common;
using CyveTo.Core.SAL;

namespace CyveTo.Core.BL.Helpers
{
    /// <summary>
    /// Helper class for the filter options to parse it to the backend
    /// </summary>
    public class FilterOptions
    {
        public bool FilterSpecie { get; set; }
        public Specie SelectedSpecie { get; set; }

        public bool FilterCustomSpecies { get; set; }

        public bool FilterPeriod { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public bool FilterWithImage { get; set; }

        public Dictionary<string, object> ToParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // A selected species takes precedence; the custom-species key is sent only when no
            // species filter applies, either because the flag is off or because no species is
            // chosen.
            if (FilterSpecie && SelectedSpecie != null)
            {
                parameters.Add("species", SelectedSpecie.Id);
            }
            else if (FilterCustomSpecies)
            {
                parameters.Add("hascustomspecies", true);
            }

            // With the period filter on, both start and end are always sent; a missing start falls
            // back to 1 January 2000 UTC and a missing end to now plus one day, so an open range
            // still has bounds.
            if (FilterPeriod)
            {
                if (StartDate != null)
                {
                    parameters.Add("start", StartDate?.ToUniversalTime().ToUnixTime());
                }
                else
                {
                    parameters.Add("start", (new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc)).ToUnixTime());
                }

                if (EndDate != null)
                {
                    // One day is added so the whole end day is included: an end at midnight on the
                    // 10th becomes midnight on the 11th.
                    parameters.Add("end", EndDate?.AddDays(1).ToUniversalTime().ToUnixTime());
                }
                else
                {
                    parameters.Add("end", DateTime.UtcNow.AddDays(1).ToUniversalTime().ToUnixTime());
                }
            }

            if (FilterWithImage)
            {
                parameters.Add("haspicture", true);
            }

            return parameters;
        }
    }
}
