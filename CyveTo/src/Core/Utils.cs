/*
 * Builds HTML from embedded resource templates by filling their placeholders, then points the font
 * placeholders at Android assets and runs the library tag cleanup.
 */
using System;
using Zaldenia.Core.Common;
using System.Reflection;

namespace CyveTo.Core
{
	public static class Utils
	{
		public static string HtmlReplaceOS( string html )
		{
			var fontPath = "";
			var fontExt = "";
            
            fontPath = "file:///android_asset/";
            fontExt = ".ttf";

            // Removes only this exact inline style string; any other spacing or order of the same
            // style stays in place.
            html = html.Replace( "color: rgb(0, 0, 0); font-family: &quot;Open Sans&quot;, Arial, sans-serif; font-size: 14px;", "" );

			html = html.Replace( "[#FONTPATH#]", fontPath );
			html = html.Replace( "[#FONTEXT#]", fontExt );
			return html;
		}

        public static string GenerateHtml( string resourceFile, string title, string htmlString, bool padding = true )
		{
			// padding is reset here, so [#PADDING#] always becomes "0" whatever the caller passes.
			padding = false;
            string html = ModulesUtils.GetEmbeddedResource( resourceFile, typeof( Utils ).Assembly.FullName );
			// A null or empty template is returned unchanged. Empty content or an empty title
			// leaves its placeholder in the output.
			if ( !string.IsNullOrEmpty( html ) )
			{
                if ( !string.IsNullOrEmpty( htmlString ) )
                {
                    html = html.Replace( "[#CONTENT#]", htmlString );
                }

                if( !string.IsNullOrEmpty( title ) ) {
                    html = html.Replace( "[#TITLE#]", title );
                }

                html = html.Replace( "[#PADDING#]", padding ? "16" : "0" );
                html = HtmlReplaceOS( html );
                html = Zaldenia.Core.Common.Utils.CleanTags( html );
            }
			return html;
		}
	}
}
