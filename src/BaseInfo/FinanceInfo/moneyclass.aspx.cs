/*
 * Builds the icon menu for this page the same way as FinanceInfo.aspx.cs. After the session login
 * check it loads the sub-menus of group 25 for the user and places one MenuImageButton per entry,
 * four per row, into the control whose ID is moneyclass. The entry with group id 29 is pointed at
 * moneyclass_dialog.aspx.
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
	/// moneyclass 的摘要说明。
	/// </summary>
	public class moneyclass : System.Web.UI.Page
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
		protected int nRowImageNum=4;

		//页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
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
				
			// Entries whose image is images.gif are skipped; the rest sit at x = col*80 +
			// (col+1)*30 and y = row*100 + (row+1)*30, so i = 3 lands at x = 240 + 120 = 360, y =
			// 30.
			for (int i=0;i<m_PreGroupId;i++)
			{
				if(m_PostImages[i]!="images.gif")
				{
					MenuImageButton wUC=(MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					wUC.ID="MenuImageButton" + string.Format("{0}",i);
					wUC.ImageUrl="../"+m_PostImages[i];
					wUC.NavigateUrl=Path.GetFileName(m_PostNames[i]).Replace(".","_dialog.")+"?MenuName="+Server.UrlEncode(subMenuName[i]);
					wUC.Text=subMenuName[i];
					wUC.x=i%nRowImageNum*80+(i%nRowImageNum+1)*nHorizonImageSpace;
					wUC.y=i/nRowImageNum*100+(i/nRowImageNum+1)*nVerticalImageSpace;
					wUC.RelatedTableName=subMenuName[i];
					// For the entry with group id 29, the derived _dialog URL is replaced by
					// moneyclass_dialog.aspx with the same MenuName, and Invoked is set on the
					// button.
					if(m_PostGroupIds[i]==29)
					{
						wUC.NavigateUrl="moneyclass_dialog.aspx?MenuName="+Server.UrlEncode(subMenuName[i]);
						wUC.Invoked=true;
					}
					this.FindControl("moneyclass").Controls.Add(wUC);
				}

			}
		}
	}
}
