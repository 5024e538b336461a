/*
 * Renders VideoPlayerWebPart in a PartPage against a stub SharePoint web and checks the printed
 * page with substring and regex matches. Each test first calls useWeb to replace the static
 * context, then fills libraries with Program.AddLibrary, and only then runs the page, so that the
 * part sees that web.
 */
using System.Linq;
using System.Text.RegularExpressions;
using CodePlex.WebParts.Example;
using Microsoft.SharePoint;
using Xunit;

namespace CodePlex.WebParts.Tests
{
	/// <summary>
	/// One class, so that no two tests set the static SPContext.Current at once.
	/// </summary>
	public class VideoPlayerWebPartTests
	{
		/// <summary>
		/// The root web and the current web get different URLs so that the asserts can tell which
		/// one each emitted URL was built from.
		/// </summary>
		private const string rootUrl = "http://sp.test";
		private const string webUrl = "http://sp.test/sites/media";

		/// <summary>
		/// Adds nothing, so any difference in output comes only from the part's exact runtime type.
		/// </summary>
		private class SubclassedPlayer : VideoPlayerWebPart
		{
		}

		private static SPWeb useWeb()
		{
			SPWeb web = new SPWeb { Url = webUrl };
			SPContext.Current = new SPContext { Web = web, Site = new SPSite { RootWeb = new SPWeb { Url = rootUrl } } };
			return web;
		}

		private static string[] matches(string page, string pattern)
		{
			// Returns the first capture group of each match in page order; a pattern without a
			// group yields empty strings.
			return Regex.Matches(page, pattern).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void ShowsThePlayerOfTheVideoLibrary()
		{
			Program.AddLibrary(useWeb(), "Video", "http://media.test/a b.wmv", "http://media.test/it's.wmv");

			string page = new PartPage(new VideoPlayerWebPart { ID = "Player" }).Run();

			string[] scripts = { "MicrosoftAjax", "Silverlight", "SilverlightControl", "SilverlightMedia", "ExpressionPlayer", "PlayerStrings", "VideoPlayer", "StartPlayer" };
			// Only the head is searched, and Assert.Equal compares sequences, so the scripts must
			// appear there in exactly this order.
			string head = page.Substring(0, page.IndexOf("</head>"));
			Assert.Equal(scripts.Select(s => webUrl + "/_layouts/CodePlex/VideoPlayerWebPart/" + s + ".js"), matches(head, @"<script type=""text/javascript"" src=""([^""]*)""></script>"));
			Assert.Contains(@"<div id=""divxamlHost0"" style='width:640px; height: 400px;'></div>", page);
			Assert.Contains(@"var playlistString_0 = 'this._playlist=['+'{""mediaSource"":""http://media.test/a\\u0020b.wmv"",'+ '""placeholderSource"":"""",'+ '""chapters"":'+'['+']}'+',' +'{""mediaSource"":""http://media.test/it\\u0027s.wmv"",'+ '""placeholderSource"":"""",'+ '""chapters"":'+'['+']}'+'];';", page);
			// The XAML source is built from the root web's URL, while the scripts above come from
			// the current web's URL.
			Assert.Contains("var source_0 = '" + rootUrl + "/_layouts/CodePlex/VideoPlayerWebPart/VideoPlayer.xaml';", page);
			Assert.Contains("var player_0 = new StartPlayer_0();", page);
		}

		[Fact]
		public void SettingsChooseTheLibraryAndTheSize()
		{
			SPWeb web = useWeb();
			Program.AddLibrary(web, "Video", "http://media.test/video.wmv");
			Program.AddLibrary(web, "Clips", "http://media.test/clip.wmv");

			string page = new PartPage(new VideoPlayerWebPart { ID = "Player", LibraryName = "Clips", PlayerWidth = 320, PlayerHeight = 240 }).Run();

			Assert.Contains(@"<div id=""divxamlHost0"" style='width:320px; height: 240px;'></div>", page);
			Assert.Equal(new[] { "http://media.test/clip.wmv" }, matches(page, @"""mediaSource"":""([^""]*)"""));
		}

		[Fact]
		public void NumbersOnlyThePartsOfExactlyThisType()
		{
			Program.AddLibrary(useWeb(), "Video");

			string page = new PartPage(new VideoPlayerWebPart { ID = "First" }, new SubclassedPlayer { ID = "Subclassed" }, new VideoPlayerWebPart { ID = "Second" }).Run();

			string[] divs = matches(page, @"id=""divxamlHost(\d+)""");
			string[] players = matches(page, @"new StartPlayer_(\d+)\(\)");
			// The subclass sits between the two plain parts, yet the plain parts still number 0
			// and 1.
			Assert.Equal(new[] { "0", "1" }, new[] { divs.First(), divs.Last() });
			Assert.Equal(new[] { "0", "1" }, new[] { players.First(), players.Last() });
		}

		[Theory]
		[InlineData("Missing")]
		[InlineData("Video")]
		public void WritesThePlayerWithoutEntriesWhenTheLibraryIsMissingOrEmpty(string libraryName)
		{
			// "Missing" names no list, so the stub's indexer throws ArgumentException for it.
			Program.AddLibrary(useWeb(), "Video");

			string page = new PartPage(new VideoPlayerWebPart { ID = "Player", LibraryName = libraryName }).Run();

			Assert.Contains(@"<div id=""divxamlHost0"" style='width:640px; height: 400px;'></div>", page);
			// The trailing NewLine makes sure nothing follows the empty playlist on that line.
			Assert.Contains("var playlistString_0 = 'this._playlist=['+'];';" + System.Environment.NewLine, page);
			Assert.Contains("var player_0 = new StartPlayer_0();", page);
		}
	}
}
