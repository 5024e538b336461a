// Stand-in for the piece of ASP.NET's Web Parts that Mono's System.Web lacks: the page's
// WebPartManager and WebPart.WebPartManager.
using System.Collections.Generic;

namespace System.Web.UI.WebControls.WebParts
{
	public class WebPartManager : Control
	{
		/// <summary>
		/// The page's web parts, in page order.
		/// </summary>
		public IList<WebPart> WebParts
		{
			get
			{
				List<WebPart> parts = new List<WebPart>();
				collect(Page, parts);
				return parts;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Page.Items[typeof(WebPartManager)] = this;
		}

		private static void collect(Control parent, List<WebPart> parts)
		{
			foreach (Control control in parent.Controls)
			{
				WebPart part = control as WebPart;
				if (part != null)
					parts.Add(part);
				collect(control, parts);
			}
		}
	}

	public static class WebPartExtensions
	{
		extension(WebPart part)
		{
			/// <summary>
			/// The manager of the part's page.
			/// </summary>
			public WebPartManager WebPartManager
			{
				get { return (WebPartManager)part.Page.Items[typeof(WebPartManager)]; }
			}
		}
	}
}
