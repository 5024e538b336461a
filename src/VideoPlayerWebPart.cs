/*
 * Renders a Silverlight video player into a SharePoint page, with a playlist built from a named
 * document library. During OnInit the part adds eight script tags to the page header and finds its
 * index among the player parts on the page. It then writes a sized host div and an inline script
 * whose variable names end in that index, so several players on one page do not collide.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebPartPages;
using System.Xml.Serialization;

namespace CodePlex.WebParts
{
	[Guid("70F71E61-A88B-4644-AC89-2C036E34C3CE")]
	[XmlRoot(Namespace="CodePlex.WebParts")]
	public class VideoPlayerWebPart : AdvancedWebPart
	{

		#region Fields

		private const string libraryNameDefault="Video";
		private const int widthDefault=640;
		private const int heightDefault=400;

		/// <summary>
		/// A new part reads the "Video" library at 640 by 400 pixels until these values are edited.
		/// </summary>
		private string libraryName = VideoPlayerWebPart.libraryNameDefault;
		private int width = VideoPlayerWebPart.widthDefault;
		private int height = VideoPlayerWebPart.heightDefault;

		#endregion Fields

		#region Settings

		[SPWebCategoryName("Video Player")]
		[Personalizable(PersonalizationScope.Shared)]
		[WebBrowsable(true)]
		[WebDisplayName("Library Name")]
		[WebDescription("Name of document library.")]
		public string LibraryName
		{
			get { return libraryName; }
			set { libraryName = value; }
		}

		[SPWebCategoryName("Video Player")]
		[Personalizable(PersonalizationScope.Shared)]
		[WebBrowsable(true)]
		[WebDisplayName("Player Width")]
		[WebDescription("")]
		public int PlayerWidth
		{
			get { return width; }
			set { width = value; }
		}

		[SPWebCategoryName("Video Player")]
		[Personalizable(PersonalizationScope.Shared)]
		[WebBrowsable(true)]
		[WebDisplayName("Player Height")]
		[WebDescription("")]
		public int PlayerHeight
		{
			get { return height; }
			set { height = value; }
		}

		#endregion

		#region Constructor

		public VideoPlayerWebPart()
		{
			// Export writes every property, not only those marked non-sensitive.
			this.ExportMode = WebPartExportMode.All;
		}

		#endregion Constructor

		#region Methods
		protected override void CreateChildControls()
		{
			base.CreateChildControls();
		}

		/// <summary>
		/// Holds the player markup; OnInit creates it and adds it to Controls so base.Render writes
		/// it out.
		/// </summary>
		LiteralControl div = null;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			div = new LiteralControl();
			this.Controls.Add(div);

            createJSLinks();

			// Suffix for the div id and the script variables, for example "1" for the second
			// player.
			string playerNumber = getPlayerNumber();
			// The XAML path comes from the site collection's root web, while the script files use
			// the current web's URL.
			string vidUrl = SPContext.Current.Site.RootWeb.Url + "/_layouts/CodePlex/VideoPlayerWebPart/VideoPlayer.xaml";

			div.Text = @"<div id=""divxamlHost" + playerNumber + @""" style='width:" + width + "px; height: " + height + @"px;'></div>" + Environment.NewLine;
			div.Text += @"<script type=""text/javascript""> " + Environment.NewLine;
			// createVideoJs returns a JavaScript expression rather than a quoted value, so it goes
			// after the equals sign as it is.
			div.Text += @"   var playlistString_" + playerNumber + " = " + createVideoJs() + @";" + Environment.NewLine;
			div.Text += @"   var source_" + playerNumber + " = '" + vidUrl + @"';" + Environment.NewLine;
			div.Text += @"   var player_" + playerNumber + " = new StartPlayer_" + playerNumber + @"(); " + Environment.NewLine;
			div.Text += @"</script>" + Environment.NewLine;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
        }
        #endregion

        #region helpers

        private void createJSLinks()
        {
            SPWeb web = SPContext.Current.Web;

            string msAjax = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/MicrosoftAjax.js";
            createJSLink(msAjax);

            string silverlight = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/Silverlight.js";
            createJSLink(silverlight);

            string silverlightControl = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/SilverlightControl.js";
            createJSLink(silverlightControl);

            string silverlightMedia = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/SilverlightMedia.js";
            createJSLink(silverlightMedia);

            string expressionPlayer = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/ExpressionPlayer.js";
            createJSLink(expressionPlayer);

            string playerStrings = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/PlayerStrings.js";
            createJSLink(playerStrings);

            string videoPlayer = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/VideoPlayer.js";
            createJSLink(videoPlayer);

            string startPlayer = web.Url + "/_layouts/CodePlex/VideoPlayerWebPart/StartPlayer.js";
            createJSLink(startPlayer);
        }

        private void createJSLink(string js)
        {
            LiteralControl link = new LiteralControl();
            link.Text = @"<script type=""text/javascript"" src=""" + js + @"""></script>" + Environment.NewLine;

            // Without a page header the script tag is skipped and no error is raised.
            if (this.Page.Header != null)
            {
                this.Page.Header.Controls.Add(link);
            }
        }

        /// <summary>
        /// Counts parts of exactly this type, in WebPartManager order, until it meets the part with
        /// this ID; subclasses are not counted. With three players, the third gets "2".
        /// </summary>
        protected string getPlayerNumber()
        {
            int playerNumber = 0;

            foreach (WebPart wp in this.WebPartManager.WebParts)
            {
                if (wp.GetType() == typeof(VideoPlayerWebPart))
                {
                    if (wp.ID != this.ID)
                        playerNumber++;
                    else
                        break;
                }
            }

            return playerNumber.ToString();
        }

		/// <summary>
		/// Builds joined single-quoted JavaScript literals that evaluate to
		/// "this._playlist=[...];", with one object per item holding its encoded URL as
		/// mediaSource.
		/// </summary>
		private string createVideoJs()
		{
            SPWeb web = SPContext.Current.Web;

            string vidJs = string.Empty;

            try
            {
                if (web.Lists[libraryName].Items.Count == 0)
                    return "'this._playlist=['+'];'";

                vidJs = "'this._playlist=['+";

                int i = 1;

                foreach (SPListItem item in web.Lists[libraryName].Items)
                {
                    vidJs = vidJs + "'{\"mediaSource\":\"" + encodePlaylistValue(item["ows_EncodedAbsUrl"]) + "\",'+ '\"placeholderSource\":\"\",'+ '\"chapters\":'+'['+']}'+";

                    // A comma follows each item whose 1-based position is below ItemCount, so the
                    // last item gets none.
                    if (i < web.Lists[libraryName].ItemCount)
                    {
                        vidJs += "',' +";
                    }

                    i++;
                }
            }
            catch
            {
                // Any failure, such as no list with that name, drops the partial output and leaves
                // an empty playlist.
                vidJs = "'this._playlist=['+";
            }

            vidJs += "'];'";

            return vidJs;
        }

        private static string encodePlaylistValue(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            StringBuilder sb = new StringBuilder(text.Length);

            foreach (char c in text)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.:/%?=&#~+,;@!$*()".IndexOf(c) >= 0)
                    sb.Append(c);
                else
                    sb.Append("\\\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }

        #endregion
    }
}
