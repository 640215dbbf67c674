/*
 * Shows a grid of stock movement rows for one item code, one warehouse and one month. The query
 * runs on 仓储库存_调整子表 joined to its header table and to opening balances. Criteria arrive once in
 * Session["strMatter"] as a four-element array (item, warehouse, year, month) set by
 * operation_top; without them an empty result with the same columns is bound. Grid columns are
 * built in the Init handler from strShowFileds before Load binds data, so every name there must
 * match a column alias in both SELECT statements.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Query
{
	/// <summary>
	/// 物料流水账明细查询
	/// </summary>
	public class operation_main : System.Web.UI.Page
	{
		

		/// <summary>
		/// Grid whose BoundColumns are added in operation_main_Init on every request, including
		/// postbacks.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//初始化显示字段
		protected string[] strShowFileds;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page; Response.End stops the
			// page, so no query runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!Page.IsPostBack)
			{
				//显示查询数据
				if(Session["strMatter"] != null)
				{
					// The criteria are read and then cleared, so a later load that operation_top
					// has not set up again shows the empty grid instead of repeating the last
					// query.
					ShowContent((string[]) Session["strMatter"]);
					Session["strMatter"] = null;
				}
				else
					ShowContent(null);
			}
		}

		private static string SqlText(string value)
		{
			// Doubles single quotes so the value can sit inside a '...' SQL literal; null becomes
			// an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		private static string SqlNumber(string value)
		{
			try
			{
				// Parses and reformats the text as an int; non-numeric or null text yields the SQL
				// word null, so the year and month join conditions compare against null instead of
				// failing in C#.
				return int.Parse(value).ToString();
			}
			catch
			{
				return "null";
			}
		}

		private void ShowContent(string[] strMatter)
		{
			string request = "";//查询语句
			if(strMatter != null)
			{
				// Year (index 2) and month (index 3) limit the opening-balance join. 结存量 adds the
				// row quantity to the opening quantity, each coalesced to 0. 交易对象说明 picks one of
				// four lookup tables by the 单据编号 code list it falls in, matching on 业务单位, and is
				// empty otherwise.
				request = string.Format("select   仓储库存_调整子表.单据编号,仓储库存_调整子表.行号,仓储库存_调整主表.验收日期  as  单据日期,仓储库存_调整主表.业务单位,系统数据_业务控制.业务说明  as  单据种类,物料档案_数量档案.库存单位,仓储库存_调整子表.数量  as  交易数量,结存量 =  coalesce(仓储库存_调整子表.数量,0) +  coalesce(仓储库存_期初仓库.期初数量,0),交易对象说明=(case when 仓储库存_调整主表.单据编号 in ('6101','6102','6301','6302','6303','6304') then (select 基础信息_供应商档案.供应商简称 from 基础信息_供应商档案 where 仓储库存_调整主表.业务单位 = 基础信息_供应商档案.供应商编号) when 仓储库存_调整主表.单据编号 in ('7301','7302','7501','7502','7503') then (select 基础信息_外协厂档案.简称 from 基础信息_外协厂档案 where  仓储库存_调整主表.业务单位 = 基础信息_外协厂档案.外协厂编号) when 仓储库存_调整主表.单据编号 in  ('SHP','TSH') then (select 基础信息_客户档案.客户简称 from 基础信息_客户档案 where 仓储库存_调整主表.业务单位 =基础信息_客户档案.客户编号) when 仓储库存_调整主表.单据编号 in ('7101','7102','8101','8102','9101','9102','TFO','ADJI','CHK','TFI','OBS') then (select 基础信息_部门编号.部门名称 from 基础信息_部门编号 where 仓储库存_调整主表.业务单位=基础信息_部门编号.部门编号) else '' end)    from  仓储库存_调整子表 left  outer  join   物料档案_数量档案 on (仓储库存_调整子表.物料编号 = 物料档案_数量档案.物料编号)  left outer join 仓储库存_期初仓库 on (仓储库存_期初仓库.仓库编号 = 仓储库存_调整子表.调入仓库 and 仓储库存_期初仓库.物料编号 = 仓储库存_调整子表.物料编号 and 仓储库存_期初仓库.年 = {0} and  仓储库存_期初仓库.月 ={1} ) ,系统数据_业务控制,仓储库存_调整主表  where   仓储库存_调整子表.业务编号 = 系统数据_业务控制.业务编号  and 仓储库存_调整子表.单据编号 = 仓储库存_调整主表.单据编号  and  仓储库存_调整子表.业务编号 = 仓储库存_调整主表.业务编号 ",SqlNumber(strMatter[2]),SqlNumber(strMatter[3])); 
				// The date window runs from the first day of the month up to, but not including,
				// the first day of the next. For year Y and month 5 it is >= 'Y-5-1' and <
				// 'Y-6-1'; for month 12 the upper bound becomes '(Y+1)-1-1'.
				request += string.Format(" and 仓储库存_调整子表.物料编号 = '{0}' and   仓储库存_调整子表.调入仓库 = '{1}' and  仓储库存_调整主表.验收日期 >= '{2}-1 0:0:0.000' and  仓储库存_调整主表.验收日期 < '{3}-1 0:0:0.000'",SqlText(strMatter[0]),SqlText(strMatter[1]),SqlText(strMatter[2] + "-" + strMatter[3]),strMatter[3] == "12"? Convert.ToString(int.Parse(strMatter[2]) + 1) + "-1": SqlText(strMatter[2]) + "-" + Convert.ToString(int.Parse(strMatter[3]) + 1));
			}
			else
			{
				// top 0 returns no rows but the same column names, so the grid still renders its
				// headers; 交易对象说明 is an empty literal here.
				request = "select  top 0  仓储库存_调整子表.单据编号,仓储库存_调整子表.行号,仓储库存_调整主表.验收日期  as  单据日期,仓储库存_调整主表.业务单位,系统数据_业务控制.业务说明  as  单据种类,物料档案_数量档案.库存单位,仓储库存_调整子表.数量  as  交易数量,结存量 =  coalesce(仓储库存_调整子表.数量,0) +  coalesce(仓储库存_期初仓库.期初数量,0),交易对象说明=''  from  仓储库存_调整子表 , 物料档案_数量档案 ,仓储库存_期初仓库 ,系统数据_业务控制,仓储库存_调整主表";
			}
			
			DBZenberia dbZenberia = new DBZenberia();
			// The result is filled into theDataSet under the table name 仓储库存_业务主表, and the next
			// line reads it back by that exact name.
			dbZenberia.ExecuteSelectCommand(request,"仓储库存_业务主表");
			ShowDataGrid(dbZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}
		
				 
		/// <summary>
		/// 绑定数据
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.operation_main_Init);

		}
		#endregion

		private void operation_main_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Alignment is set only on the first request; the width and column setup below
				// runs every time.
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
				
			}
			
			// Widths are listed only for the first three columns.
			DataGridPro1.szColumnsWidth = "80,80,60" ;
			DataGridPro1.bAllowMultiSelection = false;
			BoundColumn tempBC;
			// Nine field names, in display order; each must equal a column alias produced by
			// ShowContent.
			strShowFileds = new string[9]{"单据编号","行号","单据日期","业务单位","交易对象说明","单据种类","库存单位","交易数量","结存量"};
			// GetUpperBound(0) is 8, so i runs 0..8 and adds one BoundColumn per name, with the
			// header text equal to the data field.
			for(int i = 0; i <= strShowFileds.GetUpperBound(0);i++)
			{
				tempBC = new BoundColumn();
				tempBC.HeaderText = strShowFileds[i];
				tempBC.DataField = strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(tempBC);
			}
		}	
	}
}
