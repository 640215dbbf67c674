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
	/// Main frame of the work report (工作报表), the frame_main that workreport_middle submits: with a
	/// work-centre range (FilterCondition "WorkCenter") it lists the routing operations done at those
	/// work centres with their tools, gauges and dies; with a material range ("MaterielNumber") the work
	/// centres the materials' routings pass through. The columns are the ones workreport_middle puts in
	/// ShowFields_workreport; the filter narrows the range in the query (work centres, or materials), search,
	/// output and print act on the rows shown, as techcheck_main's.
	/// </summary>
	public class workreport_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>Rows of the chosen range, with the columns of ShowFields_workreport.</summary>
		private DataTable Query()
		{
			string[] sFields = (string[])Session["ShowFields_workreport"];
			SqlDataAdapter da = new SqlDataAdapter("", sqlConnection1);
			string sCols = "";
			bool bWorkCenter = Session["FilterCondition"].ToString() == "WorkCenter";
			// 筛选: the dialog's clause (on 工作中心 fields for a work-centre range, on 物料 fields for a material range), its values as parameters
			string sFilter = Session["Event"].ToString() == "Filter" && Session["EventArg"] != null ? DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), da.SelectCommand) : "";
			for (int i = 0; i <= sFields.GetUpperBound(0); i++)
			{
				if (sFields[i] != "工具" && sFields[i] != "量具" && sFields[i] != "模具")
				{
					sCols += "," + sFields[i];
				}
			}
			if (bWorkCenter)
			{
				da.SelectCommand.CommandText = "select 自动编号" + sCols + " from 工艺路线_工艺文件 where (@From='' or 工作中心编号>=@From) and (@To='' or 工作中心编号<=@To)" + (sFilter == "" ? "" : " and 工作中心编号 in (select 工作中心编号 from 基础信息_工作中心 where " + sFilter + ")") + " order by 工作中心编号,物料编号,工序号";
				da.SelectCommand.Parameters.Add(new SqlParameter("@From", Session["WorkCenterFrom"].ToString()));
				da.SelectCommand.Parameters.Add(new SqlParameter("@To", Session["WorkCenterTo"].ToString()));
			}
			else
			{
				da.SelectCommand.CommandText = "select " + sCols.Substring(1) + " from 基础信息_工作中心 where 工作中心编号 in (select 工作中心编号 from 工艺路线_工艺文件 where (@From='' or 物料编号>=@From) and (@To='' or 物料编号<=@To)" + (sFilter == "" ? "" : " and 物料编号 in (select 物料编号 from 物料档案_基本档案 where " + sFilter + ")") + ") order by 工作中心编号";
				da.SelectCommand.Parameters.Add(new SqlParameter("@From", Session["MaterielNumberForm"].ToString()));
				da.SelectCommand.Parameters.Add(new SqlParameter("@To", Session["MaterielNumberTo"].ToString()));
			}
			DataTable dt = new DataTable();
			da.Fill(dt);
			if (bWorkCenter)
			{
				// 工具、量具、模具: the numbers of the operation's rows in 工艺路线_工序工具/量具/模具
				string[,] sParts = {{"工具","工具编号","工艺路线_工序工具"},{"量具","量具编号","工艺路线_工序量具"},{"模具","模具编号","工艺路线_工序模具"}};
				for (int k = 0; k < 3; k++)
				{
					if (Array.IndexOf(sFields, sParts[k,0]) < 0)
						continue;
					dt.Columns.Add(sParts[k,0], typeof(string));
					SqlCommand cmd = new SqlCommand("select " + sParts[k,1] + " from " + sParts[k,2] + " where 相关工序=@ID order by 顺序编号", sqlConnection1);
					cmd.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
					sqlConnection1.Open();
					foreach (DataRow row in dt.Rows)
					{
						cmd.Parameters["@ID"].Value = row["自动编号"];
						SqlDataReader dr = cmd.ExecuteReader();
						string sList = "";
						while (dr.Read())
						{
							sList += (sList == "" ? "" : ",") + dr[0].ToString().Trim();
						}
						dr.Close();
						row[sParts[k,0]] = sList;
					}
					sqlConnection1.Close();
				}
			}
			return dt;
		}

		private void Show()
		{
			if (Session["FilterCondition"] == null || Session["ShowFields_workreport"] == null)
			{
				JSUtil.Alert(this, "请您先选择查询范围！");
				return;
			}
			DataView dv = new DataView(Query());
			DataGridPro1.DataSource = dv;
			DataGridPro1.DataBind();
			if (Session["Event"].ToString() == "Search" && Session["EventArg"] != null)
			{
				// 搜索：只显示有一格含搜索内容的行
				string sArg = Session["EventArg"].ToString().Trim();
				for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
				{
					bool bFound = false;
					for (int j = 0; j < DataGridPro1.theDataGrid.Items[i].Cells.Count; j++)
					{
						if (DataGridPro1.theDataGrid.Items[i].Cells[j].Text.IndexOf(sArg) >= 0)
						{
							bFound = true;
						}
					}
					DataGridPro1.theDataGrid.Items[i].Visible = bFound;
				}
			}
		}

		private void Output()
		{
			DataTable dtOutput = DataGridPro1.GenSourceTable();
			dtOutput.TableName = "工作报表";
			Session["dtOutputSrc"] = dtOutput;
			JSUtil.OpenDialog(this, Request.ApplicationPath + "/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx", 500, 300);
		}

		private void Print(DataGrid theDataGrid)
		{
			string sScript = "<script language=javascript>";
			string[] sCols = new string[theDataGrid.Columns.Count];
			int nCount = 0;
			for (int i = 0; i < theDataGrid.Columns.Count; i++)
			{
				if (theDataGrid.Columns[i].Visible)
				{
					sCols[nCount++] = "\"<col colKey='" + theDataGrid.Columns[i].HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			sScript += "SetColWidth=" + string.Join("+", sCols, 0, nCount) + ";\n";
			sScript += "title1=\"工作报表\";\n";
			sScript += "Print(\"工作报表\");";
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
			if (!IsPostBack || Session["Event"] == null)
			{
				return;
			}
			switch (Session["Event"].ToString())
			{
				case "Query":
				case "Search":
				case "Filter":
				case "ShowAll":
				case "Setup":
					Show();
					break;
				case "Output":
					Show();
					Output();
					break;
				case "Print":
					Show();
					Print(DataGridPro1.theDataGrid);
					break;
			}
			Session["Event"] = null;
			Session["EventArg"] = null;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.workreport_main_Init);
		}
		#endregion

		/// <summary>The grid's columns are the fields workreport_middle chose for the range.</summary>
		private void workreport_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.PageSize = 100000;
			if (Session["ShowFields_workreport"] == null)
			{
				return;
			}
			string[] sFields = (string[])Session["ShowFields_workreport"];
			for (int i = 0; i <= sFields.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = sFields[i];
				column.DataField = sFields[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
