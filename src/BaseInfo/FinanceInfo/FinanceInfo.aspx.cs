/*
 * Builds the finance section's icon menu. It first sends anyone without a uid in the session to
 * the login page. It then asks ZenberiaDataBase for the sub-menus of group 25 for that user and
 * adds one MenuImageButton per entry to the control whose ID is FinanceInfo, laid out in a grid
 * four icons wide.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using brametra.CustomControl;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// FinanceInfo 的摘要说明。
	/// </summary>
	public class FinanceInfo : System.Web.UI.Page
	{

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		protected int nHorizonImageSpace = 30;
		protected int nVerticalImageSpace = 30;
		/// <summary>
		/// Icons per grid row; together with the two spacing fields it fixes each button's pixel
		/// position.
		/// </summary>
		protected int nRowImageNum=4;

		//页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{			
			//判断是否登录成功
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{ 
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//加载上一级菜单组下的菜单
			int m_PreGroupId;
			int[] m_PostGroupIds;
			string[] m_PostNames,m_PostImages;
			string[] subMenuName=db.GetSubMenuForCurUser(25, Session["uid"].ToString(), out m_PreGroupId, out m_PostGroupIds,out m_PostNames,out m_PostImages);
				
			// The loop bound is the count returned in the first out value, and i indexes the name,
			// image and sub-menu arrays in step; entries whose image is images.gif get no button.
			for (int i=0;i<m_PreGroupId;i++)
			{
				if(m_PostImages[i]!="images.gif")
				{
					MenuImageButton wUC=(MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					wUC.ID="MenuImageButton" + string.Format("{0}",i);
					wUC.ImageUrl="../"+m_PostImages[i];
					// A menu path such as x/exchangerate.aspx becomes
					// exchangerate_dialog.aspx?MenuName=...; Replace acts on every dot in the file
					// name, not only the extension's.
					wUC.NavigateUrl=Path.GetFileName(m_PostNames[i]).Replace(".","_dialog.")+"?MenuName="+Server.UrlEncode(subMenuName[i]);
					wUC.Text=subMenuName[i];
					// For i = 5, column 1 gives x = 80 + 2*30 = 140 and row 1 gives y = 100 + 2*30
					// = 160.
					wUC.x=i%nRowImageNum*80+(i%nRowImageNum+1)*nHorizonImageSpace;
					wUC.y=i/nRowImageNum*100+(i/nRowImageNum+1)*nVerticalImageSpace;
					wUC.RelatedTableName=subMenuName[i];
					this.FindControl("FinanceInfo").Controls.Add(wUC);
				}

			}
		}
	}
}
