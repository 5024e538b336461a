/*
 * Declares a web part base class that adds nothing beyond the WebPart defaults.
 */
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace CodePlex.WebParts
{
	[NonVisualControl()]
	public class AdvancedWebPart : WebPart
	{

		public AdvancedWebPart()
		{
		}

	}

}
