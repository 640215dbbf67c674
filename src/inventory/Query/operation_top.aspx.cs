/*
 * Criteria form that drives operation_main in the sibling frame "frame_main". The user types an
 * item code and a warehouse code, or picks them by double-click, and enters a year and month. Each
 * code is checked against the database when it changes. Once all four fields are present and
 * valid, the opening quantity is shown and the criteria are stored in Session["strMatter"] before
 * the main frame reloads. Picker dialogs work through a round trip. The HiddenCommon field names
 * the box that asked, ViewState["KindCommon"] remembers it across the dialog, and
 * Session["thingNumber"] carries the chosen value back.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;

namespace brametra.inventory.Query
{
	/// <summary>
	/// 物料流水账明细查询操作界面
	/// </summary>
	public class operation_top : System.Web.UI.Page
	{
	
		/// <summary>
		/// Shows the item name found by txtGoods_TextChanged; it is cleared when the code is not
		/// found.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtName;
	
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtGoods;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label6;
		/// <summary>
		/// Receives 期初数量 for the chosen item, warehouse, year and month; it keeps its previous text
		/// when no row matches.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtFirstNumber;
		protected System.Web.UI.WebControls.TextBox txtDepot;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{     
			// A missing or empty uid redirects to the login page, and Response.End stops further
			// processing.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!Page.IsPostBack)
			{
				// Defaults the year and month to the server's current date, only on the first
				// load.
				txtYear.Text = System.DateTime.Now.Year.ToString();
				txtMonth.Text = System.DateTime.Now.Month.ToString();
				// A double-click passes a kind name to a client function; that name comes back in
				// HiddenCommon on the next post and selects the branch below.
				txtGoods.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('物料编号')");
				txtDepot.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('仓库编号')");
			}

			//从知识库中得到相应的信息
			
			//判断从知识库中传输的信息条件
			if(Session["thingNumber"] != null && ViewState["KindCommon"] != null)
			{
				//获得选择的物料信息
				switch(ViewState["KindCommon"].ToString())
				{
					// The item picker returns a plain string. The TextChanged handler is called
					// directly to look up the name and, if possible, refresh the grid.
					case "物料编号":
						txtGoods.Text = Session["thingNumber"].ToString(); //得到返回的值
						txtGoods_TextChanged(null,null);
						
						// Clearing both keys ends the round trip, so later postbacks do not apply
						// the same pick again.
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null; 
						break;
					case "仓库编号":
						// The warehouse picker returns a string array whose first element is the
						// code.
						txtDepot.Text=((string [])(Session["thingNumber"]))[0];
						txtDepot_TextChanged(null,null);

						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null; 
						break;
				}
			}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				//选择物料信息
				switch(Request["HiddenCommon"])
				{
					case "物料编号":
						// Filter for the picker page, read from Session by that page, limiting
						// which items it lists.
						Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						//调用物料单据选择界面
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"operation_top");
						// KindCommon is saved on the same request that opens the dialog, so the
						// post after the dialog knows which box to fill.
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "仓库编号":
						ViewState["KindCommon"] = Request["HiddenCommon"];
						//调用仓库档案
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"operation_top");
						break;
				}
			}
		}

		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// 检查其中数据的合法性，在加载数据的时候会用到
		/// </summary>
		private string check_Where()
		{
			// Each check shows an alert and returns "" on the first failure. Callers treat "" as
			// failure and only test for emptiness.
			if(this.txtGoods.Text.Trim() == "")
			{
				JSUtil.Alert(this,"物料编号不能为空！");
				return "";
			}
			if(this.txtDepot.Text.Trim() == "")
			{
				JSUtil.Alert(this,"仓库编号不能空！");
				return "";
			}
			if(txtYear.Text.Trim() == "")
			{
				JSUtil.Alert(this,"年份不能为空！");
				return "";
			}
			try
			{
				// The year only has to parse as an int; there is no range check.
				int.Parse(txtYear.Text);
			}
			catch
			{
				txtYear.Text = "";
				JSUtil.Alert(this,"年份类型出错！");
				return "";
			}
			if(txtMonth.Text.Trim() == "")
			{
				JSUtil.Alert(this,"月份不能为空！");
				return "";
			}

			int intMonth = 0; 
			try
			{
				intMonth = int.Parse(txtMonth.Text) ;
			}
			catch
			{
				txtMonth.Text = "";
				JSUtil.Alert(this,"月份类型出借！");
				return "";
			}
			// The month must be 1..12; for example, "13" is cleared and rejected.
			if(intMonth < 1 || intMonth >12)
			{
				txtMonth.Text = "";
				JSUtil.Alert(this,"月份不正确！");
				return "";
			}
			return (txtGoods.Text + "①" + txtGoods.Text + "①" +  txtYear.Text + "①" +  txtMonth.Text);
		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so the ids btnExit,
			// btnQuery and btnHelp must match these strings.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				
				if(check_Where() == "")
					return;
				// The order item, warehouse, year, month matches the indexes
				// operation_main.ShowContent reads.
				string[] strMatter = new string[4]{txtGoods.Text,txtDepot.Text,txtYear.Text,txtMonth.Text};
				Session["strMatter"] = strMatter; 
				// Pointing the sibling frame at operation_main makes it read and clear
				// Session["strMatter"].
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location = \"operation_main.aspx\"");
			}
			//显示帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{

				// Help is looked up first as a static file under the application, then as a page
				// registered through DBUtil; if neither exists, an alert is shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Query\\operation.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Query/operation.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("inventory/Query/operation.aspx"))
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/Query/operation.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtGoods.TextChanged += new System.EventHandler(this.txtGoods_TextChanged);
			this.txtDepot.TextChanged += new System.EventHandler(this.txtDepot_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.operation_top_PreRender);
		}
		#endregion

		private void operation_top_PreRender(object sender, System.EventArgs e)
		{
			// Registers HiddenCommon with an empty value on every render, so a post carries a kind
			// name only when client script has set it.
			RegisterHiddenField("HiddenCommon","");
		}

		private void txtGoods_TextChanged(object sender, System.EventArgs e)
		{
			if(txtGoods.Text.Trim() == "")
				return;
			string strSql = "Select  物料名称  from  物料档案_基本档案 where  物料编号 = '" + SqlText(txtGoods.Text) + "'";
			DBZenberia dbZenberia = new DBZenberia();
			// A positive row count means the code exists and row 0 holds the name; otherwise the
			// code and name are cleared and the handler stops.
			if(dbZenberia.ExecuteSelectCommand(strSql,"物料档案_基本档案") >0)
			{
				txtName.Text=dbZenberia.theDataSet.Tables["物料档案_基本档案"].Rows[0][0].ToString();
			}
			else
			{
				txtGoods.Text="";
				txtName.Text="";
				JSUtil.Alert(this,"物料编号不存在！");
				return;
			}
			// When a warehouse is already entered, its handler runs again so the grid refresh
			// reflects the new item.
			if(txtDepot.Text.Trim() != "")
				txtDepot_TextChanged(null,null);
		}

		private void txtDepot_TextChanged(object sender, System.EventArgs e)
		{
			if(txtDepot.Text.Trim() == "")
				return;
			string strSql = "select  仓库编号  from 仓储库存_仓库编号  where  仓库编号 = '" + SqlText(txtDepot.Text) + "'";
			DBZenberia dbZenberia = new DBZenberia();
			// An unknown warehouse code is cleared, and no refresh follows.
			if(dbZenberia.ExecuteSelectCommand(strSql,"仓储库存_仓库编号") <1)
			{
				txtDepot.Text = "";
				JSUtil.Alert(this,"仓库编号不存在！");
				return;
			}
			// The automatic refresh happens only once item, year and month are all filled in.
			if(txtGoods.Text.Trim()== "" || txtYear.Text.Trim() == "" || txtMonth.Text.Trim() == "")
				return;
			//执行检查函数，检查相关信息
			string request = check_Where();
			if(request == "")
				return;
			//初始化窗口数据
			strSql = string.Format("select  期初数量  from  仓储库存_期初仓库  where  物料编号 = '{0}' and  仓库编号 = '{1}' and 年 = {2} and  月 = {3}",SqlText(txtGoods.Text),SqlText(txtDepot.Text),txtYear.Text,txtMonth.Text);
			// The same DBZenberia instance is reused; the opening quantity is shown only when a
			// row exists.
			if(dbZenberia.ExecuteSelectCommand(strSql,"仓储库存_期初仓库")>0)
			{
				txtFirstNumber.Text=dbZenberia.theDataSet.Tables["仓储库存_期初仓库"].Rows[0][0].ToString();
			}
			// The same hand-off as the Query button.
			string[] strMatter = new string[4]{txtGoods.Text,txtDepot.Text,txtYear.Text,txtMonth.Text};
			Session["strMatter"] = strMatter; 
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location = \"operation_main.aspx\"");
		}


	}
}
