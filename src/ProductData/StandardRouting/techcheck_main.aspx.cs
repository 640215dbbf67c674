/*
 * Lists manufactured items (购制 = 'M') from 物料档案_基本档案 whose routing rows in 工艺路线_工艺文件 lack a
 * process type. The top and middle frames write Session["Event"], and optionally
 * Session["GXtypes_check"], then submit this page; Page_Load dispatches on Event during postback.
 * The Init handler rebuilds the grid columns from Session["ShowFields"] on every request.
 * ShowCheckResult attaches a row handler that tags the 物料编号 cell before ShowAll binds, and Output
 * and Print rely on that binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techcheck_main 的摘要说明。
	/// </summary>
	public class techcheck_main : System.Web.UI.Page
	{	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Cell index of the 物料编号 column read by the row handlers; being static, one value is
		/// shared by every instance of this page in the application.
		/// </summary>
		private static int ii = 0;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binds straight from the open reader, which ShowAll closes only after DataBind returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string[] sFields;
			int i;
			SqlDataReader dreader;
			SqlCommand cmd = new SqlCommand();
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			sFields = (string[])Session["ShowFields"];
			cmd.CommandText = "select " + sFields[0];
			for (i = 1; i <= sFields.GetUpperBound(0); i++)
			{
				cmd.CommandText = cmd.CommandText + "," + sFields[i];
			}
			string sWhere = "";
			// With a type chosen, sWhere keeps only routing rows of that type, so the final OR
			// picks items lacking it. Without one, sWhere keeps items having M, S and P rows, so
			// the OR picks items missing any of the three.
			if (Session["GXtypes_check"] != null)
			{
				sWhere += " where 工序类型=@GXType ";
				cmd.Parameters.Add(new SqlParameter("@GXType", Session["GXtypes_check"].ToString().Substring(0, 1)));
			}
			else
			{
				sWhere += " where 物料编号 in (select 物料编号 from 工艺路线_工艺文件 where 工序类型='M') and  物料编号 in (select 物料编号 from 工艺路线_工艺文件 where 工序类型='S') and  物料编号 in (select 物料编号 from 工艺路线_工艺文件 where 工序类型='P') ";
			}
			// AND binds tighter than OR inside the parentheses, so an item qualifies when it is
			// manufactured and either the first two conditions both hold or the last one does.
			cmd.CommandText += " from 物料档案_基本档案 where 购制='M' and (";
			cmd.CommandText += " 物料编号 not  in  ( select  distinct 物料编号  from 工艺路线_工艺文件 where 工序类型='M' or 工序类型='S' or 工序类型='P' or 工序类型 IS NULL )";
			cmd.CommandText += " and  物料编号 in (select 物料编号 from 物料档案_基本档案) ";
			cmd.CommandText += string.Format(" or  物料编号 not in (select 物料编号 from 工艺路线_工艺文件 {0})) ", sWhere);
			sqlConnection1.Open();
			cmd.Connection = sqlConnection1;
			dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Header and footer items have ItemIndex -1, and empty cells render as "&amp;nbsp;"; both
		/// are skipped, and any other cell gets the message appended to its trimmed text.
		/// </summary>
		private void DataGridPro1_ItemDataBound1(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex != -1 && e.Item.Cells[ii].Text != "&nbsp;")
			{
				e.Item.Cells[ii].Text = e.Item.Cells[ii].Text.ToString().Trim() + "无M(制造)类型！";
			}
		}

		private void DataGridPro1_ItemDataBound2(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex != -1 && e.Item.Cells[ii].Text != "&nbsp;")
			{
				e.Item.Cells[ii].Text = e.Item.Cells[ii].Text.ToString().Trim() + "无S(准备)类型！";
			}
		}

		private void DataGridPro1_ItemDataBound3(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex != -1 && e.Item.Cells[ii].Text != "&nbsp;")
			{
				e.Item.Cells[ii].Text = e.Item.Cells[ii].Text.ToString().Trim() + "无P(计划)类型！";
			}
		}

		private void DataGridPro1_ItemDataBound4(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex != -1 && e.Item.Cells[ii].Text != "&nbsp;")
			{
				e.Item.Cells[ii].Text = e.Item.Cells[ii].Text.ToString().Trim() + "不同时具有P,M,S类型！";
			}
		}

		/// <summary>
		/// The scan stops at the last index without comparing it, so a missing 物料编号 leaves ii on
		/// the last column; for {物料名称, 物料编号, 库存} it ends with ii = 1.
		/// </summary>
		private void ShowCheckResult()
		{
			string[] sFields = (string[])Session["ShowFields"];
			ii = 0;
			while (ii < sFields.GetUpperBound(0))
			{
				if (sFields[ii] == "物料编号")
				{
					break;
				}
				ii++;
			}
			// The handler must be attached before ShowAll binds, since ItemDataBound fires during
			// DataBind; a first character other than M, S or P attaches none.
			if (Session["GXtypes_check"] != null)
			{
				if (Session["GXtypes_check"].ToString()[0] == 'M')
				{
					DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound1);
				}
				else if (Session["GXtypes_check"].ToString()[0] == 'S')
				{
					DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound2);
				}
				else if (Session["GXtypes_check"].ToString()[0] == 'P')
				{
					DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound3);
				}
			}
			else
			{
				DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound4);
			}
			ShowAll();
		}

		/// <summary>
		/// Puts the grid's rows into Session["dtOutputSrc"] as a table, then writes a script that
		/// opens Output.aspx inside Frame.aspx as a modal dialog.
		/// </summary>
		private void Output()
		{
			// The grid must already be bound by ShowAll, which ShowCheckResult runs first.
			DataTable dtOutput = DataGridPro1.GenSourceTable();
			dtOutput.TableName = "工艺完整性检查";
			Session["dtOutputSrc"] = dtOutput;
			string sScript = "<script language=javascript>";
			sScript = sScript + "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript += "</script>";
			Response.Write(sScript);
		}

		/// <summary>
		/// Builds one quoted &lt;col&gt; fragment per visible column and joins them with "+", so
		/// columns A and B give SetColWidth="&lt;col colKey='A' .../&gt;"+"&lt;col colKey='B'
		/// .../&gt;". sCols is sized for all columns, and Join takes only the first nCount.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string sScript = "<script language=javascript>";
			DataGridColumn column;
			string[] sCols = new string[theDataGrid.Columns.Count];
			int nCount = 0;
			int i;
			for (i = 0; i < theDataGrid.Columns.Count; i++)
			{
				column = theDataGrid.Columns[i];
				if (column.Visible)
				{
					sCols[nCount++] = "\"<col colKey='" + column.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			string sColWidth = string.Join("+", sCols, 0, nCount);
			sScript = sScript + "SetColWidth=" + sColWidth + ";\n";
			sScript += "title1=\"工艺完整性检查\";\n";
			sScript += "Print(\"工艺完整性检查\");";
			sScript += "</script>";
			RegisterStartupScript("_print", sScript);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				ii = 0;
				Session["Event"] = null;
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 362);
				return;
			}
			// Event is cleared after each case, so a later postback without a new event binds
			// nothing. Check, Output and Print also clear GXtypes_check, so the next check without
			// a selection falls back to the all-three test.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Check":
						ShowCheckResult();
						Session["GXtypes_check"] = null;
						Session["Event"] = null;
						break;
					case "Output":
						ShowCheckResult();
						this.Output();
						Session["GXtypes_check"] = null;
						Session["Event"] = null;
						break;
					case "Print":
						ShowCheckResult();
						this.Print(DataGridPro1.theDataGrid);
						Session["GXtypes_check"] = null;
						Session["Event"] = null;
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init; otherwise
		/// techcheck_main_Init would not be attached in time to build the columns.
		/// </summary>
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
			this.Init += new System.EventHandler(this.techcheck_main_Init);
		}
		#endregion

		/// <summary>
		/// On first load it seeds ShowFields and AllFields with the same 16 names, KeyField with
		/// 物料编号 and NoOrderFields with an empty string. It then adds one column per ShowFields
		/// entry on every request, so fields saved by the setup frame appear on the next submit.
		/// </summary>
		private void techcheck_main_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				Session["Event"] = null;
			}
			BoundColumn column;
			string[] sFields;
			if (!IsPostBack)
			{
				Session["ShowFields"] = null;
				Session["KeyField"] = null;
				Session["AllFields"] = null;
				sFields = new string[16];
				sFields[0] = "物料编号";
				sFields[1] = "物料名称";
				sFields[2] = "物料规格";
				sFields[3] = "物料序号";
				sFields[4] = "物料分类";
				sFields[5] = "商品代码";
				sFields[6] = "库存";
				sFields[7] = "控制";
				sFields[8] = "购制";
				sFields[9] = "低位代码";
				sFields[10] = "帐本号";
				sFields[11] = "帐页号";
				sFields[12] = "计划员";
				sFields[13] = "采购员";
				sFields[14] = "保管员";
				sFields[15] = "基本备注";
				Session.Add("ShowFields", sFields);
				Session.Add("AllFields", sFields);
				Session.Add("KeyField", sFields[0]);
				Session.Add("NoOrderFields", "");
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			sFields = (string[])Session["ShowFields"];
			for (int i = 0; i <= sFields.GetUpperBound(0); i++)
			{
				column = new BoundColumn();
				column.HeaderText = sFields[i];
				column.DataField = sFields[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.PageSize = 100000;
		}
	}
}
