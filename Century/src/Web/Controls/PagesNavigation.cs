/*
 * Web control whose design-time rendering comes from PagesNavigationDesigner; it holds only the
 * NoDataAlert text, in a plain field.
 */
using System.ComponentModel;
using System.Web.UI.WebControls;
using Century.Web.Controls.Design;

namespace Century.Web.Controls
{
	/// <summary>
	/// 分页控件
	/// </summary>
	[Designer(typeof(PagesNavigationDesigner))]
	public class PagesNavigation : WebControl
	{
		private string noDataAlert;

		/// <summary>
		/// 没有数据时显示的提示
		/// </summary>
		public string NoDataAlert
		{
			get {return noDataAlert;}
			set {noDataAlert = value;}
		}
	}
}
