using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.inventory.Query
{
	/// <summary>
	/// 数量联查输入条件
	/// </summary>
	public class number_top : System.Web.UI.Page
    {
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label Label_Kind;			
		protected System.Web.UI.WebControls.TextBox txtStandard;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtGoods;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.Label Label_Depot;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList DDLKind;

		private void Page_Load(object sender, System.EventArgs e)
        {
			this.DDLKind.SelectedIndexChanged+=new System.EventHandler(this.DDLKind_SelectedIndexChanged);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
				txtYear.Text = DateTime.Now.Year.ToString();
				txtMonth.Text = DateTime.Now.Month.ToString();
				this.txtGoods.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('物料编号')");
				this.txtDepot.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('仓库编号')");
			}

			if(Session["thingNumber"]!=null && ViewState["KindCommon"]!=null)			//如果是从选择页面返回
            {			
				switch(ViewState["KindCommon"].ToString())
				{
					case "物料编号":
						this.txtGoods.Text = Session["thingNumber"].ToString();
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						this.txtGoods_TextChanged(null,null);		//运行方法，运行单个
						break;
					case "仓库编号":
						string[]  arrList = (string[])Session["thingNumber"];
						txtDepot.Text = arrList[0];
						txtDepot_TextChanged(null,null);		//运行方法，运行单个
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					default:
						break;

				}
				return;
			}
			else
			{
				if((Request["HiddenCommon"]!=null)&&(Request["HiddenCommon"].ToString()=="物料编号"))
				{	
					Session["strWhere"] = "  物料档案_基本档案.库存='S'  and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
					JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"number_top");
					ViewState["KindCommon"]=Request["HiddenCommon"];		
				}
				if((Request["HiddenCommon"]!=null)&&(Request["HiddenCommon"].ToString()=="仓库编号"))
				{			
					ViewState["KindCommon"]=Request["HiddenCommon"];		//输入控件名
					JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"number_top");
				}
			}

		}
		
		private string check_Where()		//查询条件的组合函数
        {
			if(txtGoods.Text.Trim()=="")
            {
				JSUtil.Alert(this,"物料编号不能为空！");
				return "";
			}
			if(txtYear.Text.Trim()=="")
			{
				JSUtil.Alert(this,"年份不能为空！");
				return "";
			}
			try
			{
				int.Parse(txtYear.Text);
			}
			catch
			{
				txtYear.Text="";
				JSUtil.Alert(this,"年份类型出错！");
				return "";
			}
			if(txtMonth.Text.Trim()=="")
			{
				JSUtil.Alert(this,"月份不能为空！");
				return "";
			}
			int month = 0;
			try
			{
				month = int.Parse(txtMonth.Text);			
			}
			catch
			{
				txtMonth.Text="";
				JSUtil.Alert(this,"月份类型出借！");
				return "";
			}
			if(month <1 || month > 12)
			{
				txtMonth.Text="";
				JSUtil.Alert(this,"月份不正确！");
				return "";
			}
			if(this.DDLKind.SelectedIndex==1)				//按仓库查询
			{
				if(txtDepot.Text.Trim()=="")
				{
					JSUtil.Alert(this,"仓库编号不能为空！");
					return "";
				}
				return string.Format("  物料编号='{0}' and 仓库编号= '{1}' and  年={2} and  月={3}  ",txtGoods.Text.Replace("'","''"),txtDepot.Text.Replace("'","''"),txtYear.Text,txtMonth.Text);
			}
			else											//按账套查询
				return string.Format("  物料编号='{0}'  and  年={1} and  月={2}  ",txtGoods.Text.Replace("'","''"),txtYear.Text,txtMonth.Text);

		}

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtGoods.TextChanged += new System.EventHandler(this.txtGoods_TextChanged);
			this.txtDepot.TextChanged += new System.EventHandler(this.txtDepot_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender +=new EventHandler(number_top_PreRender);

		}
		#endregion

		private void txtGoods_TextChanged(object sender, System.EventArgs e)
		{

			this.txtGroup.Text="0.00";
			this.txtName.Text="";
			this.txtStandard.Text="";
			this.txtUnit.Text="";
			if(this.txtGoods.Text.Trim()=="")
				return;
			string  strSql = "select 物料名称,物料规格,库存单位 from  物料档案_基本档案,物料档案_数量档案  where    物料档案_基本档案.物料编号=物料档案_数量档案.物料编号  and 物料档案_基本档案.物料编号 = '"+txtGoods.Text.Replace("'","''")+"'" ;
			DBZenberia myDB = new DBZenberia();
			if(myDB.ExecuteSelectCommand(strSql,"物料档案_基本档案")>0)
			{
				this.txtName.Text = myDB.theDataSet.Tables["物料档案_基本档案"].Rows[0]["物料名称"].ToString();
				this.txtUnit.Text = myDB.theDataSet.Tables["物料档案_基本档案"].Rows[0]["库存单位"].ToString();
				this.txtStandard.Text = myDB.theDataSet.Tables["物料档案_基本档案"].Rows[0]["物料规格"].ToString();
			}
			if(txtYear.Text.Trim()=="" || txtMonth.Text.Trim()==""||this.txtDepot.Text.Trim()=="")
				return;
			string str = this.check_Where();
			if(str == "")
				return;
			else
			{
				Session["strWhere"] = str;
				if(this.DDLKind.SelectedIndex==0)			//按账套
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"number_mainA.aspx?Show=Yes\"");
				else									//按仓库
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"number_mainB.aspx?Show=Yes\"");
			}

		}

		private void DDLKind_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			if(this.DDLKind.SelectedIndex ==0)			//账套查询
			{
				this.txtDepot.Visible = false;
				this.Label_Depot.Visible = false;
				this.txtDepot.Text = "";
			}
			else
			{
				this.txtDepot.Visible = true;
				this.Label_Depot.Visible = true;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
			if(sender.ToString()=="ToolbarButton - btnExit")		//关闭
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnQuery")		//查询
            {
				string str = this.check_Where();
				if(str == "")
					return;
				else
				{
					Session["strWhere"] = str;
					if(this.DDLKind.SelectedIndex==0)			//按账套
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"number_mainA.aspx?Show=Yes\"");
					else									//按仓库
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"number_mainB.aspx?Show=Yes\"");
				}
			}	
			if(sender.ToString()=="ToolbarButton - btnHelp")		//帮助
			{
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\inventory\\Query\\number.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Query/number.htm",250);
				}

				else
					if(DBUtil.IsHelpExists("inventory/Query/number.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Query/number.aspx",250);
				else
					JSUtil.Alert(this,"帮助不存在！");
			}		
		}

		private void number_top_PreRender(object sender, EventArgs e)
        {
			RegisterHiddenField("HiddenCommon","");
		}

		private void txtDepot_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtDepot.Text.Trim()=="")
				return;
			string  strSql = "select  仓库编号  from 仓储库存_仓库编号  where  仓库编号 = '"+txtDepot.Text.Replace("'","''")+"'";
			DBZenberia myDB = new DBZenberia();
			if(myDB.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
			{
				txtDepot.Text="";
				JSUtil.Alert(this,"仓库编号不存在！");
				return;
			}
		}
		
	}
}
