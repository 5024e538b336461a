using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;

namespace CodePlex.WebParts.Example
{
	/// <summary>
	/// Does SharePoint's part and no more: a page with a server header, the WebPartManager and the
	/// given parts. Mono's WebPart can't render its own frame, so each part's child controls are
	/// rendered in its place.
	/// </summary>
	public class PartPage : Page
	{
		private readonly WebPart[] parts;

		public PartPage(params WebPart[] parts)
		{
			this.parts = parts;
			Controls.Add(new HtmlHead());
			Controls.Add(new WebPartManager());
			foreach (WebPart part in parts)
				Controls.Add(part);
		}

		/// <summary>
		/// Runs the page's request and returns the page it printed.
		/// </summary>
		public string Run()
		{
			StringWriter output = new StringWriter();
			ProcessRequest(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(output)));
			return output.ToString();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.WriteLine("<html>");
			Header.RenderControl(writer);
			writer.WriteLine("<body>");
			foreach (WebPart part in parts)
				foreach (Control control in part.Controls)
					control.RenderControl(writer);
			writer.WriteLine("</body></html>");
		}
	}

	public static class Program
	{
		/// <summary>
		/// Arguments: the web's URL, then the URLs of the media files in its "Video" library.
		/// </summary>
		public static void Main(string[] args)
		{
			SPWeb web = new SPWeb { Url = args[0] };
			AddLibrary(web, "Video", args.Skip(1).ToArray());
			SPContext.Current = new SPContext { Web = web, Site = new SPSite { RootWeb = web } };

			Console.Write(new PartPage(new VideoPlayerWebPart { ID = "VideoPlayer" }).Run());
		}

		/// <summary>
		/// Adds a document library to the web with an item for each media URL.
		/// </summary>
		public static void AddLibrary(SPWeb web, string title, params string[] urls)
		{
			SPListItemCollection items = web.Lists.Add(title).Items;
			foreach (string url in urls)
				items.Add()["ows_EncodedAbsUrl"] = url;
		}
	}
}
