/*
 * Design-time view of the paging control: shows a fixed label followed by the control's
 * NoDataAlert text.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Century.Web.Controls.Design
{
	/// <summary>
	/// PagesNavigation 的设计器类
	/// </summary>
	public class PagesNavigationDesigner : ControlDesigner
	{
		public PagesNavigationDesigner()
		{
		}

		public override string GetDesignTimeHtml()
		{
			// The cast throws if this designer is attached to any other component type.
			PagesNavigation pagesNavigation = (PagesNavigation) this.Component;

			return "<span>世纪分页控件:" + pagesNavigation.NoDataAlert + "</span>";
		}
	}
}
