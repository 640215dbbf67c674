/*
 * Shows address book entries from 协同办公_通讯记录 in a DataGridPro: a 编号 column for 人员编号, followed by
 * the fields requested through the strGroup query string. Init chooses the shown fields and builds
 * the columns. On the first request, Load picks a filter, keyword search or full listing from the
 * Event query value and then clears EventArg. Later postbacks handle only the Output and Print
 * events from the session. Selecting rows passes their 人员编号 values to the top frame's script.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using brametra.CustomControl;

//////////////////////////////////////////////////////////////////////////////////////////////////////////////
///  文件名：address_main.aspx.cs
///  文件功能描述：通讯簿列表（address_top 的 frame_main；strGroup 为设置窗口选定的显示字段）
////////////////////////////////////////////////////////////////////////////////////////////////////////////

namespace brametra.office.assistant
{
	public class address_main : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		//可显示的字段（与工具条筛选窗口所列相同）
		private const string AllFields = "姓名,昵称,性别,出生日期,职务,配偶,子女,单位名称,单位地址,单位邮编,单位电话,单位传真,家庭住址,家庭邮编,家庭电话,手机,寻呼机,电子邮件,OICQ_号码,ICQ_号码,备注";
		/// <summary>
		/// Used when strGroup is missing or none of its names appear in AllFields.
		/// </summary>
		private const string DefaultFields = "姓名,性别,职务,单位名称,单位电话,手机,电子邮件";
		protected string[] strShowFields;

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
				string strEvent = Request.QueryString["Event"];
				// Filter and Search both need EventArg in the session, otherwise the full list is
				// shown. For ShowResult, a null clause means build it from the filter and an empty
				// string means no where.
				if (strEvent == "Filter" && Session["EventArg"] != null)
					ShowResult(null, null);
				else if (strEvent == "Search" && Session["EventArg"] != null)
					ShowResult(SearchClause(), Session["EventArg"].ToString());
				else
					ShowResult("", null);
				// EventArg is used up here, so loading the same URL again without a new dialog
				// result lists everything.
				Session["EventArg"] = null;
				if (Session["Event"] != null && Session["Event"].ToString() == "ShowAll")
					Session["Event"] = null;
			}
			else if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Output":
						Session["Event"] = null;
						Output();
						break;
					case "Print":
						Session["Event"] = null;
						Print();
						break;
				}
			}
		}

		//搜索：关键字出现在任一显示字段中
		private string SearchClause()
		{
			string strWhere = " where ";
			// One like @key test per shown field, joined by or; for 姓名 and 手机 this gives where 姓名
			// like @key or 手机 like @key.
			for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
			{
				if (i > 0)
					strWhere += " or ";
				strWhere += strShowFields[i] + " like @key";
			}
			return strWhere;
		}

		private void ShowResult(string strWhere, string strKey)
		{
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataAdapter da = new SqlDataAdapter("", conn);
			if (strWhere == null)	// 筛选: the dialog's clause, its values as parameters
				strWhere = " where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), da.SelectCommand);
			// 人员编号 always comes first, so cell 0 of each row holds the key the selection handler
			// reads; rows are sorted by 姓名.
			da.SelectCommand.CommandText = "select 人员编号," + string.Join(",", strShowFields) + " from 协同办公_通讯记录" + strWhere + " order by 姓名";
			if (strKey != null)
				da.SelectCommand.Parameters.Add("@key", "%" + strKey + "%");
			DataTable dt = new DataTable("协同办公_通讯记录");
			try
			{
				// Fill opens and closes the connection itself; if it fails, the message depends on
				// whether a search key was given, and the grid is not rebound.
				da.Fill(dt);
			}
			catch
			{
				JSUtil.Alert(this, strKey == null ? "筛选字符串格式错误！" : "搜索字符串格式错误！");
				return;
			}
			DataGridPro1.DataSource = new DataView(dt);
			DataGridPro1.DataBind();
		}

		private void Output()
		{
			DataTable dtOutputSrc = DataGridPro1.GenSourceTable();
			dtOutputSrc.TableName = "通讯录";
			Session["dtOutputSrc"] = dtOutputSrc;
			JSUtil.OpenDialogWithFrame(this, "数据输出", "/CommonPage/Output.aspx", 500, 300, null, null);
		}

		private void Print()
		{
			string strScript = "<script language=javascript>";
			strScript += "title1=\"通讯录\";\n";
			strScript += "Print(\"通讯录\");";
			strScript += "</script>";
			this.RegisterStartupScript("_print", strScript);
		}

		//选中的人员编号交给工具条页面（设置修改、删除键的状态）
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strKeys = "";
			// Bounded by both lengths in case the selection array and the item count differ. Keys
			// are comma-joined, e.g. rows 0 and 2 with keys 5 and 9 give 5,9, and an empty string
			// means nothing is selected.
			for (int i = 0; i < arr_bSelection.Length && i < theDataGrid.Items.Count; i++)
			{
				if (arr_bSelection[i])
					strKeys += (strKeys == "" ? "" : ",") + DataGridPro1.GetCellValue(theDataGrid.Items[i].Cells[0]);
			}
			// The keys are placed inside a double-quoted JavaScript string argument.
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].DataGridPro1_Selected(\"" + strKeys + "\");");
		}

		private void address_main_Init(object sender, System.EventArgs e)
		{
			//只取可显示字段中的名字
			string strGroup = Request.QueryString["strGroup"];
			string strFields = "";
			if (strGroup != null)
			{
				foreach (string strField in strGroup.Split(','))
				{
					// A requested name is kept only if it matches a whole AllFields entry;
					// wrapping both sides in commas stops partial matches, so 单位 alone is not
					// found even though 单位名称 is listed.
					if (strField.Trim() != "" && ("," + AllFields + ",").IndexOf("," + strField.Trim() + ",") >= 0)
						strFields += (strFields == "" ? "" : ",") + strField.Trim();
				}
			}
			strShowFields = (strFields == "" ? DefaultFields : strFields).Split(',');

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			BoundColumn colKey = new BoundColumn();
			colKey.HeaderText = "编号";
			colKey.DataField = "人员编号";
			DataGridPro1.theDataGrid.Columns.Add(colKey);
			for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
			{
				BoundColumn boundCol = new BoundColumn();
				boundCol.HeaderText = strShowFields[i];
				boundCol.DataField = strShowFields[i];
				// 出生日期 is formatted as a date without the time.
				if (strShowFields[i] == "出生日期")
					boundCol.DataFormatString = "{0:yyyy-MM-dd}";
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Init += new System.EventHandler(this.address_main_Init);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
