/*
 * Renders the detail frame for a menu. Page_Load reads nParentMenuID and nSelectedMenuID from the
 * request into fields that the three Display methods then read, so those fields must be set before
 * the methods run. It fills the header button mibParentMenu with the parent menu's icon and name.
 * It then shows either the selected menu's name, description and guidance links, or the parent
 * menu's description and guidance with the tip label visible.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
namespace brametra
{
	public class DisplayDetail : brametra.Page_Brametra
	{
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Image Image2;
		protected System.Web.UI.WebControls.Label lblTip;
		protected System.Web.UI.WebControls.Label lblMenuName;
		protected System.Web.UI.WebControls.Label lblGuidance;
		protected System.Web.UI.WebControls.Label lblTipOfGuidance;
		protected System.Web.UI.WebControls.Label lblDetail;
		protected int nParentMenuID;
		protected int nSelectedMenuID;
		protected bool bDisplayDetail=false;
		protected brametra.CustomControl.MenuImageButton mibParentMenu;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// 在此处放置用户代码以初始化页面
			Response.Cache.SetExpires(DateTime.MaxValue);
            // Output is cached publicly with no expiry and varies on every parameter, so each
            // distinct query string is rendered once and then served from the cache. For example,
            // nParentMenuID=3 and nParentMenuID=3&nSelectedMenuID=7 are cached separately.
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            Response.Cache.VaryByParams["*"]=true;
			mibParentMenu.x=16;
			mibParentMenu.y=10;
			mibParentMenu.ImageLabelSpace=40;
			mibParentMenu.LabelFontSize=14;
			mibParentMenu.IsReactable=false;
            mibParentMenu.Bold=true;

			// A missing or empty nParentMenuID means the root (0). Any other value must parse as
			// an int, or int.Parse throws.
			if(Request["nParentMenuID"]==null || Request["nParentMenuID"]=="")
				nParentMenuID=0;
			else
				nParentMenuID=int.Parse(Request["nParentMenuID"]);
			
			// Unlike nParentMenuID, only null is checked here, so the detail view is chosen
			// whenever the key is present and its value goes straight to int.Parse.
			if(Request["nSelectedMenuID"]==null)
				bDisplayDetail=false;
			else
			{
				bDisplayDetail=true;
				nSelectedMenuID=int.Parse(Request["nSelectedMenuID"]);
			}

			// The header is filled in both branches, so the parent menu appears above either
			// detail view.
			DisplayInfoForParentMenu();
			
			if(bDisplayDetail)
				DisplayDetailForSelectedMenu();
			else
			{
				lblTip.Visible=true;
				DisplayDetailForParentMenu();
			}
		}
		/// <summary>
		/// The root (0) gets a fixed icon and a default title, which the 设置值 of system parameter
		/// 142 replaces when that row exists. Any other ID takes its icon and name from its menu
		/// row, which must exist because Rows[0] is read without a count check.
		/// </summary>
		private void DisplayInfoForParentMenu()
		{
			if(nParentMenuID==0)
			{
				mibParentMenu.ImageUrl=ImagePath+"/tree__.png";
				mibParentMenu.Text="和谐制造业管理软件";
				DataTable dataTable=DBUtil.GetSystemParameter(142);
				if(dataTable.Rows.Count>0)
				{
					mibParentMenu.Text=dataTable.Rows[0]["设置值"].ToString();
				}
			}
			else
			{
				DataTable dataTable=DBUtil.GetMenuInformationByMenuID(nParentMenuID);
				mibParentMenu.ImageUrl=ApplicationPath+"/"+UIUtil.AddDoubleUnderlineForFileName((string)dataTable.Rows[0]["图标名称"]);
				mibParentMenu.Text=(string)dataTable.Rows[0]["菜单名称"];
			}
		}
		/// <summary>
		/// The menu-name label is hidden here. For the root, both the description and the guidance
		/// hint are hidden, while lblGuidance stays visible without being filled. For other IDs, a
		/// blank description hides lblDetail, and having no guidance rows hides both guidance
		/// labels.
		/// </summary>
		private void DisplayDetailForParentMenu()
		{
			lblMenuName.Visible=false;
			lblDetail.Visible=true;
			lblGuidance.Visible=true;

			if(nParentMenuID==0)
			{
				lblTipOfGuidance.Visible=false;
				lblDetail.Visible=false;
			}
			else
			{
				DataTable dataTable=DBUtil.GetMenuInformationByMenuID(nParentMenuID);
				lblDetail.Text=dataTable.Rows[0]["菜单说明"].ToString();
				if(lblDetail.Text.Trim().Length==0)
				{
					lblDetail.Visible=false;
				}

				dataTable=DBUtil.GetGuidanceInformationByMenuID(nParentMenuID);
                lblGuidance.Text="";
				if(dataTable.Rows.Count==0)
				{
					lblGuidance.Visible=false;
					lblTipOfGuidance.Visible=false;
				}else
				{
					// Each guidance row appends a paragraph with a link to 向导文件 that opens in a
					// new window, labelled with 向导名称. For example, two rows give two entries in
					// row order.
					for(int i=0;i<dataTable.Rows.Count;i++)
					{					
						lblGuidance.Text=lblGuidance.Text+
							"<p><a href="+dataTable.Rows[i]["向导文件"].ToString()+" target=_blank>"+
							(string)dataTable.Rows[i]["向导名称"] +	"</a>";
					}
				}
			}
		}

		/// <summary>
		/// Repeats the non-root part of DisplayDetailForParentMenu for nSelectedMenuID, but also
		/// shows lblMenuName and hides lblTip. With no guidance rows, only lblTipOfGuidance is
		/// hidden, so lblGuidance stays visible with empty text.
		/// </summary>
		private void DisplayDetailForSelectedMenu()
		{
			lblTip.Visible=false;
			lblMenuName.Visible=true;
			lblDetail.Visible=true;
			lblGuidance.Visible=true;

			DataTable dataTable=DBUtil.GetMenuInformationByMenuID(nSelectedMenuID);
			lblMenuName.Text=(string)dataTable.Rows[0]["菜单名称"];
			lblDetail.Text=dataTable.Rows[0]["菜单说明"].ToString();
			if(lblDetail.Text.Trim().Length==0)
			{
				lblDetail.Visible=false;
			}

			dataTable=DBUtil.GetGuidanceInformationByMenuID(nSelectedMenuID);
            lblGuidance.Text="";
			if(dataTable.Rows.Count==0)
			{
				lblTipOfGuidance.Visible=false;
			}else
			{
				for(int i=0;i<dataTable.Rows.Count;i++)
				{
					lblGuidance.Text=lblGuidance.Text+
						"<p><a href="+dataTable.Rows[i]["向导文件"].ToString()+" target=_blank>"+
						(string)dataTable.Rows[i]["向导名称"] +	"</a>";
				}
			}
		}

		#region Web Form Designer generated code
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
	}
}
