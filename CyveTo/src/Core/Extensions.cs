/*
 * Extension helpers that wrap any sequence in an ObservableCollection, turn a DateTime into Unix
 * seconds, render elapsed time as a short Dutch phrase, and format a double in en-US form. Each
 * nullable overload passes a present value on to the non-nullable one.
 */
using System;
using System.Collections.Generic;
using CyveTo.Core.BL;
using System.Globalization;
using CyveTo.Core.BL.Sections; using Section = CyveTo.Core.BL.Sections.Section;
using CyveTo.Core.Controllers;
using System.Collections.ObjectModel;

namespace CyveTo.Core
{
    public static class Extensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>( this IEnumerable<T> items )
        {
            return new ObservableCollection<T>( items );
        }

        public static long ToUnixTime( this DateTime date )
        {
            var epoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            // DateTime subtraction ignores Kind, so the date is treated as UTC. Convert.ToInt64
            // rounds the fractional seconds to the nearest whole second, so 90.6 s after the epoch
            // gives 91.
            return Convert.ToInt64( ( date - epoch ).TotalSeconds );
        }

        public static long ToUnixTime( this DateTime? date )
        {
            if( !date.HasValue )
                return new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).ToUnixTime( );
            return date?.ToUnixTime( ) ?? 0;
        }

		public static string DiffForHumans( this DateTime date )
		{
            // Return '0 sec' if the date is in the future.
			if ( date.ToLocalTime( ) > DateTime.Now )
				return "0 sec";

			var dif = DateTime.Now.Subtract( date.ToLocalTime( ) );

			// Checks whole days first: 8 or more days shows the date, 2–7 gives "N dagen", and
			// exactly 1 gives "1 dag" even at 1 day 23 h. Under a day it falls through to hours,
			// then minutes, then seconds.
			if ( dif.Days > 7 )
				return date.ToLocalTime( ).ToString( "dd/MM/yy HH:mm" );
			if ( dif.Days > 1 )
				return $"{dif.Days} dagen";
			if ( dif.Days == 1 )
				return $"{dif.Days} dag";
			if ( dif.Hours > 0 )
				return $"{dif.Hours} uur";
			if ( dif.Minutes > 0 )
				return $"{dif.Minutes} min";

			return $"{dif.Seconds} sec";
		}

        public static String DiffForHumans( this DateTime? date )
        {
            if ( !date.HasValue ) return string.Empty;
            
            return date?.DiffForHumans( ) ?? string.Empty;
        }

        public static string ParseAsString( this double value )
        {
            // Zero yields null. en-US always uses '.' as the decimal separator, so 1.5 gives
            // "1.5".
            return value == 0 ? null : value.ToString( new CultureInfo( "en-US" ) );
        }
    }
}
