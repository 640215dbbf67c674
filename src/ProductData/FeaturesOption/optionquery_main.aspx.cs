/*
 * Shows rows of the 特征选项_选项编号 table in a DataGridPro grid, driven by values that other frames
 * leave in Session. On each postback Page_Load reads Session["Event"], runs the matching step
 * (show all, search, filter, range query, print or export) and then clears the event. Every query
 * builder turns Session["ShowFields"] into its select list; optionquery_main_Init seeds that list
 * on the first request. Range queries read their bounds from Session keys TB1 to TB4 and load a
 * per-level code length rule into arrEncodeRule through GetEncodeRule_FLBH. They then choose
 * matching top-level codes in a first pass on sqlConnection2 and fetch the rows under those codes
 * by prefix on sqlConnection1.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using JSUtil =brametra.JSUtil;
using UIUtil =brametra.UIUtil;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// optionquery_main 的摘要说明。

	/// </summary>
	public class optionquery_main : System.Web.UI.Page
	{
		/// <summary>
		/// Grid that every result set is bound to through ShowDataGrid; its columns are rebuilt on
		/// each bind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used for result queries and for GetEncodeRule_FLBH. It is opened and closed around each
		/// use, so the rule must be loaded before this connection is opened for a result query.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Separate connection used for the first-pass code scans in Check, FourCondition and
		/// FromMiddle.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Rebuilds the grid columns from the reader's field names, so the grid always matches the
		/// select list that was built, then binds and normalises the 默认关系 column. The caller owns
		/// the reader and connection and closes both after this returns.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// Clears the columns that optionquery_main_Init or an earlier bind added; without this
			// each bind would append a second set, for example ten columns instead of five.
			DataGridPro1.theDataGrid.Columns.Clear();
			for(int i = 0 ; i < dreader.FieldCount ; i++)
			{
				System.Web.UI.WebControls.BoundColumn myBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				myBoundColumn.HeaderText = dreader.GetName(i);
				myBoundColumn.DataField = dreader.GetName(i);
				myBoundColumn.Visible = true;
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();

			// An empty result shows an alert and skips the cell pass below.
			if(DataGridPro1.theDataGrid.Items.Count == 0)
			{
                JSUtil.Alert(this, "在您的查询范围内没有特征选项。");
				return;
			}

			// Matches columns by header text, so the conversion applies only when 默认关系 is among
			// the selected fields. A bound bit value rendered as "True" becomes "1", and "False"
			// becomes "0"; any other text is left unchanged.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0; j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(this.DataGridPro1.theDataGrid.Columns[j].HeaderText == "默认关系")
					{
						if(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text == "False")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "0";
						}
						else if(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text == "True")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "1";
						}
					}
				}
			}

		}

		/// <summary>
		/// Selects every shown field with no where clause, ordered by Session["OrderField"] when it
		/// is set. For example, {"选项编号","选项名称"} gives "select 选项编号,选项名称 from 特征选项_选项编号".
		/// </summary>
		private void ShowAll()
		{
			string[] ShowFields;
			int i;
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
			if(Session["ShowFields"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			ShowFields = (string[])Session["ShowFields"];
			myCommand.CommandText = "select " + ShowFields[0];
			
			// GetUpperBound(0) is the last index, so this appends fields 1 through n-1 after field
			// 0. ShowFields must hold at least one name because element 0 is read unconditionally.
			for(i = 1;i <= ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText = myCommand.CommandText + "," + ShowFields[i];
			}
			myCommand.CommandText = myCommand.CommandText + " from 特征选项_选项编号";
			if(Session["OrderField"] != null)
			{
				// The order field text is appended to the SQL exactly as stored in Session.
				myCommand.CommandText = myCommand.CommandText + " order by " + Session["OrderField"].ToString();
			}
			// The connection must stay open while DataBind streams from the reader, so it is
			// closed only after ShowDataGrid returns.
			this.sqlConnection1.Open();
			myCommand.Connection = this.sqlConnection1;
			System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();
			this.ShowDataGrid(myReader);
			myReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// Copies the grid's data into a DataTable named after the source table and stores it in
		/// Session["dtOutputSrc"] for the export page. It then writes a script that opens the
		/// common Frame.aspx as a modal dialog hosting Output.aspx.
		/// </summary>
		private void Output()
		{
			System.Data.DataTable myTable = this.DataGridPro1.GenSourceTable();
			myTable.TableName = "特征选项_选项编号";
			Session["dtOutputSrc"] = myTable;
			
			string s1 ="<script language=javascript>";
			// The dialog title is URL-encoded because it travels in the query string.
			string s2 ="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";

			s2+="</script>";
			Response.Write(s1+s2);
		}

		/// <summary>
		/// Builds a client script that sets SetColWidth to a "+"-joined string of col elements, one
		/// per visible column with width 100, sets title1 and calls the client-side Print. It is
		/// registered as a startup script under the key "_print", so it runs after the page loads
		/// and is added only once per request.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string s ="<script language=javascript>";
			
			System.Web.UI.WebControls.DataGridColumn myColumn;
			// The array is sized for all columns, but only the first nVisibleColumnCount slots are
			// filled. The Join overload with start and count skips the empty slots; for example,
			// five columns with two hidden give three joined entries.
			string[] ss = new string[theDataGrid.Columns.Count];
			int nVisibleColumnCount=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				myColumn   =   theDataGrid.Columns[i];

				if(myColumn.Visible)
				{
					ss[nVisibleColumnCount++]   =   "\"<col colKey='"   +   myColumn.HeaderText   +   "' colWidth='100' colSelect='block'/>\"";
				}
			}

			string s1   =   String.Join("+" ,   ss   ,   0 ,   nVisibleColumnCount);

			s   +=   "SetColWidth="   +   s1   +   ";\n";
			s   +=   "title1=\"特征选项_选项编号\";\n";
			s   +=   "Print(\"特征选项_选项编号\");";
			s+="</script>";
			RegisterStartupScript("_print",s);
		}

		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			if(Session["ShowFields"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] ShowFields = (string[])Session["ShowFields"];
			sqlCommand1.CommandText = "select " + ShowFields[0];
			for(int i = 1;i <= ShowFields.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + ShowFields[i];
			}
			sqlCommand1.CommandText = sqlCommand1.CommandText + " from 特征选项_选项编号 ";
			// Session["EventArg"] must be set before a Search event, since ToString is called on
			// it without a null check.
			sqlCommand1.Parameters.Add("@EventArg", "%" + Session["EventArg"].ToString() + "%");
			sqlCommand1.CommandText = sqlCommand1.CommandText + "where " + ShowFields[0] + " like @EventArg ";
			for(int i = 1;i <= ShowFields.GetUpperBound(0);i++)
				sqlCommand1.CommandText = sqlCommand1.CommandText + "or " + ShowFields[i] + " like @EventArg ";
			if(Session["OrderField"] != null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myReader = sqlCommand1.ExecuteReader();
			this.ShowDataGrid(myReader);
			myReader.Close();
			this.sqlConnection1.Close();
			
		}

		/// <summary>
		/// The where clause comes from DBUtil.ParameterizeFilter, which receives both the filter
		/// text and the command it builds into. An execution failure shows an alert, closes the
		/// connection and returns without binding.
		/// </summary>
		private void ShowFilterResult()
		{
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			if(Session["ShowFields"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] ShowFields = (string[])Session["ShowFields"];
			sqlCommand1.CommandText = "select " + ShowFields[0];
			for(int i = 1;i <= ShowFields.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + ShowFields[i];
			}
			sqlCommand1.CommandText = sqlCommand1.CommandText + " from 特征选项_选项编号 ";
			sqlCommand1.CommandText = sqlCommand1.CommandText + "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlCommand1);
			if(Session["OrderField"] != null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myReader;
			// Only ExecuteReader is inside the try, so errors from a malformed filter are caught
			// here, but errors raised during binding are not.
			try
			{
				myReader = sqlCommand1.ExecuteReader();
			}
			catch
			{
                JSUtil.Alert(this, "筛选字符串格式错误！");
				this.sqlConnection1.Close();
				return;
			}
			this.ShowDataGrid(myReader);
			myReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// Ignores e and walks every item currently in the grid, rewriting 默认关系 cells from "False"
		/// and "True" to "0" and "1", the same pass ShowDataGrid runs. Page_Load attaches it only
		/// on postbacks.
		/// </summary>
		private void DataGridEX1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0; j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(this.DataGridPro1.theDataGrid.Columns[j].HeaderText == "默认关系")
					{
						if(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text == "False")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "0";
						}
						else if(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text == "True")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "1";
						}
					}
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			// A null uid and an empty uid both count as not logged in.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				// Ending the response stops the request, so none of the setup or event dispatch
				// below runs for a visitor without a uid.
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				this.DataGridPro1.bAllowSelection = false;
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 65);
			}
			else
			{
				// Attached only on postbacks, the only requests on which this page binds data.
				DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridEX1_ItemDataBound);;
				if(Session["Event"] != null)
				{
					// Each handled event is set to null so that a later postback without a new
					// event does not repeat it. An unrecognised value is left in Session.
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();
							Session["Event"] = null;
							break;
						case "Search":
							ShowSearchResult();
							Session["Event"] = null;
							break;
						case "Filter":
							ShowFilterResult();
							Session["Event"] = null;
							break;
						case "Print":
							Session["Event"] = null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"] = null;
							break;
						case "Query":
							Check();
							Session["Event"] = null;
							break;
						default:
							break;
					}
				}
			}
		}
		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent wires the Load and Init handlers before base.OnInit raises Init, so
		/// optionquery_main_Init runs inside that call.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.optionquery_main_Init);
		}
		#endregion

		/// <summary>
		/// Range query over codes. TB1/TB2 form one range and TB3/TB4 another; at least one
		/// complete pair is required. Each pair is padded to equal length and checked against the
		/// first-level code length. When both pairs are present the work passes to FourCondition.
		/// Otherwise the bounds are cut to first-level length, matching first-level codes are
		/// collected, and every row whose first field starts with one of them is shown.
		/// </summary>
		private void Check()
		{
			bool flagrange = false;
            string Finarg = null;
			string Toarg = null;
			string Fin = null;
			string To = null;
			string dianFin = null;
			string dianTo = null;
			string FinDian = null;
			string ToTo = null;
			// A pair counts only when both of its keys are present.
			if(Session["TB1"] != null && Session["TB2"] != null)
			{
				flagrange = true;
				Finarg = Session["TB1"].ToString();
				Toarg = Session["TB2"].ToString();
			}
			if(Session["TB3"] != null && Session["TB4"] != null)
			{
				flagrange = true;
				FinDian = Session["TB3"].ToString();
				ToTo = Session["TB4"].ToString();
			}
			// With no pair, the TB keys are cleared, ReMiddle is set and the form in the middle
			// frame is resubmitted.
			if(flagrange == false)
			{
                JSUtil.Alert(this, "查询条件不可为空！！");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
				return;
			}
			if(Finarg != null)
			{
				// Pads the shorter bound with "0" so both copies have equal length; dianFin holds
				// the lower bound and Fin the upper. For TB1 "12" and TB2 "3", dianFin is "12" and
				// Fin is "30".
				if(Finarg.Length >= Toarg.Length)
				{
					Fin = Toarg.ToString().Trim();
					dianFin = Finarg.ToString().Trim();
					for(int i=0;i<Finarg.Length - Toarg.Length;i++)
					{
						Fin = Fin + "0".Trim();
					}
				}
				if(Finarg.Length < Toarg.Length)
				{
					dianFin = Finarg.ToString().Trim();
					Fin = Toarg.ToString().Trim();
					for(int i=0;i<Toarg.Length - Finarg.Length;i++)
					{
						dianFin = dianFin + "0".Trim();
					}
				}
				// Reloads the rule here, since arrEncodeRule[1][0] (the first-level digit count)
				// is needed for the length check. The check uses the untrimmed Session strings.
				GetEncodeRule_FLBH();
				if(Finarg.Length < this.arrEncodeRule[1][0] || Toarg.Length < this.arrEncodeRule[1][0])
				{
                    JSUtil.Alert(this, "查询范围出错，请双击文本框重新确定查询范围。");
					Session.Remove("TB1");
					Session.Remove("TB2");
					Session.Remove("TB3");
					Session.Remove("TB4");
					Session.Add("ReMiddle","OK");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
					return;
				}
			}
			
			if(FinDian != null)
			{
				if(FinDian.Length >= ToTo.Length)
				{
					To = ToTo.ToString().Trim();
					dianTo = FinDian.ToString().Trim();
					for(int i=0;i<FinDian.Length - ToTo.Length;i++)
					{
						To = To + "0".Trim();
					}
				}
				if(FinDian.Length < ToTo.Length)
				{
					dianTo = FinDian.ToString().Trim();
					To = ToTo.ToString().Trim();
					for(int i=0;i<ToTo.Length - FinDian.Length;i++)
					{
						dianTo = dianTo + "0".Trim();
					}
				}
				GetEncodeRule_FLBH();
				if(FinDian.Length < this.arrEncodeRule[1][0] || ToTo.Length < this.arrEncodeRule[1][0])
				{
                    JSUtil.Alert(this, "查询范围出错，请双击文本框重新确定查询范围。");
					Session.Remove("TB1");
					Session.Remove("TB2");
					Session.Remove("TB3");
					Session.Remove("TB4");
					Session.Add("ReMiddle","OK");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
					return;
				}
			}
			// With both pairs present, each pair's lower bound must not exceed its upper bound
			// before FourCondition runs.
			if(Finarg != null && FinDian != null)
			{
				int kk = String.Compare(dianFin,Fin);
				int kj = String.Compare(dianTo,To);
				if(kk > 0 || kj > 0)
				{
                    JSUtil.Alert(this, "查询范围出错，请双击文本框重新确定查询范围！！");
					Session.Remove("TB1");
					Session.Remove("TB2");
					Session.Remove("TB3");
					Session.Remove("TB4");
					Session.Add("ReMiddle","OK");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
					return;
				}
				else
				{
					FourCondition(Finarg,Toarg,FinDian,ToTo);
					return;
				}
			}

			// For a pair that was not supplied, both strings are null and String.Compare returns
			// 0, so only the supplied pair can fail this test.
			int k1 = String.Compare(dianFin,Fin);
			int k2 = String.Compare(dianTo,To);
			if(k1 > 0 || k2 > 0)
			{
                JSUtil.Alert(this, "查询范围出错，请双击文本框重新确定查询范围！！");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
				return;
			}
			GetEncodeRule_FLBH();
			if(Finarg != null)
			{
				// Cuts the bounds to the first-level prefix; for example, "1205" with a
				// first-level length of 2 becomes "12". The length checks above guarantee that
				// Substring has enough characters.
				Finarg = Finarg.Substring(0,this.arrEncodeRule[1][0]);
				Toarg = Toarg.Substring(0,this.arrEncodeRule[1][0]);
			}
			if(FinDian != null)
			{
				FinDian = FinDian.Substring(0,this.arrEncodeRule[1][0]);
				ToTo = ToTo.Substring(0,this.arrEncodeRule[1][0]);
			}
			if(Session["ShowFields"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] ShowFields = (string[])Session["ShowFields"];

			ArrayList al = new ArrayList();
			System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand();
			sqlCommand.Connection = this.sqlConnection2;
			// The first pass reads only the first shown field, which is 选项编号 under the defaults
			// seeded in optionquery_main_Init.
			sqlCommand.CommandText = "select " + ShowFields[0] + " from 特征选项_选项编号";
			sqlConnection2.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader2 = sqlCommand.ExecuteReader(); 
			while(sqlDataReader2.Read())
			{
				// Keeps only codes whose trimmed length equals the first-level length.
				// String.Compare then places equal-length digit strings in numeric order, so the
				// test is an inclusive range check.
				if(sqlDataReader2[0].ToString().Trim().Length == this.arrEncodeRule[1][0])
				{
					if(Finarg != null && String.Compare(sqlDataReader2[0].ToString().Trim(),Finarg)>=0 && String.Compare(sqlDataReader2[0].ToString().Trim(),Toarg)<=0)
					{
						
						al.Add(sqlDataReader2[0].ToString().Trim());
					}
					if(FinDian != null && String.Compare(sqlDataReader2[0].ToString().Trim(),FinDian)>=0 && String.Compare(sqlDataReader2[0].ToString().Trim(),ToTo)<=0)
					{
						al.Add(sqlDataReader2[0].ToString().Trim());
					}
				}
			}
			sqlDataReader2.Close();
			this.sqlConnection2.Close();
			// An empty match list alerts and resets the middle frame instead of querying.
			int m = al.Count;
			if(m != 0)
			{
				System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection = this.sqlConnection1;
				sqlCommand1.CommandText = "select " + ShowFields[0];
				for(int k = 1;k <= ShowFields.GetUpperBound(0);k++)
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + "," + ShowFields[k];
				}
				sqlCommand1.CommandText = sqlCommand1.CommandText + " from 特征选项_选项编号 ";
				// Each collected code becomes a prefix match, so every deeper code under it is
				// returned as well. The list {"12","13"} gives "like '12%' or ... like '13%'".
				sqlCommand1.CommandText = sqlCommand1.CommandText + "where " + ShowFields[0] + " like '" + al[0].ToString().Trim() + "%' ";
				for(int k = 1;k < m;k++)
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + "or " + ShowFields[0] + " like '" + al[k].ToString().Trim() + "%' ";
				}
				this.sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader myReader = sqlCommand1.ExecuteReader();
				this.ShowDataGrid(myReader);
				myReader.Close();
				this.sqlConnection1.Close();
			}
			else
			{
                JSUtil.Alert(this, "此查询范围为空！请双击文本框重新确定查询范围！！");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
			}
			// Clears the bounds on every path that reaches the end, so the next Query starts from
			// fresh input.
			Session.Remove("TB1");
			Session.Remove("TB2");
			Session.Remove("TB3");
			Session.Remove("TB4");
		}

		/// <summary>
		/// Handles both ranges at once. F1 and T1 are the first-level bounds; F2 and T2 bound codes
		/// whose length equals the cumulative length in arrEncodeRule[Length-2][1]. The result
		/// returns exact rows for the matching first-level codes plus every row prefixed by a
		/// matching deeper code.
		/// </summary>
		private void FourCondition(string F1,string T1,string F2,string T2)
		{
			// Proceeds only when F1 and T1 are not below the prefixes of F2 and T2 of the same
			// length. F2 and T2 must be at least as long as the trimmed F1 and T1 for Substring to
			// succeed.
			if(String.Compare(F1,F2.Substring(0,F1.Trim().Length)) >= 0 && String.Compare(T1,T2.Substring(0,T1.Trim().Length)) >= 0)
			{
				GetEncodeRule_FLBH();
				if(Session["ShowFields"] == null)
				{
                    JSUtil.Alert(this, "显示字段为空！");
					return;
				}
				string[] ShowFields = (string[])Session["ShowFields"];

				ArrayList al = new ArrayList();
				System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand();
				sqlCommand.Connection = this.sqlConnection2;
				sqlCommand.CommandText = "select " + ShowFields[0] + " from 特征选项_选项编号";
				sqlConnection2.Open();
				System.Data.SqlClient.SqlDataReader sqlDataReader2 = sqlCommand.ExecuteReader(); 
				while(sqlDataReader2.Read())
				{
					if(sqlDataReader2[0].ToString().Trim().Length == this.arrEncodeRule[1][0] && String.Compare(sqlDataReader2[0].ToString().Trim(),F1)>=0 && String.Compare(sqlDataReader2[0].ToString().Trim(),T1) <= 0)
					{
						al.Add(sqlDataReader2[0].ToString().Trim());
					}
				}
				sqlDataReader2.Close();
				this.sqlConnection2.Close();
				ArrayList al1 = new ArrayList();
				sqlCommand.Connection = this.sqlConnection2;
				// For the rule "224", arrEncodeRule has four rows and row 2 holds a cumulative
				// length of 4, so this selects four-character codes. The filter uses the column
				// name 选项编号 directly, while the select uses ShowFields[0].
				sqlCommand.CommandText = "select " + ShowFields[0] + " from 特征选项_选项编号 where len(选项编号)=" + this.arrEncodeRule[arrEncodeRule.Length - 2][1];
				sqlConnection2.Open();
				sqlDataReader2 = sqlCommand.ExecuteReader(); 
				while(sqlDataReader2.Read())
				{
						if(String.Compare(sqlDataReader2[0].ToString().Trim(),F2)>=0 && String.Compare(sqlDataReader2[0].ToString().Trim(),T2)<=0)
						{
							al1.Add(sqlDataReader2[0].ToString().Trim());
						}
				}
				sqlDataReader2.Close();
				this.sqlConnection2.Close();
				int ni = al.Count;
				int nj = al1.Count;
				// The result query is built only when first-level matches exist.
				if(ni != 0)
				{
					System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
					sqlCommand1.Connection = this.sqlConnection1;
					sqlCommand1.CommandText = "select " + ShowFields[0];
					for(int i = 1;i <= ShowFields.GetUpperBound(0);i++)
					{
						sqlCommand1.CommandText = sqlCommand1.CommandText + "," + ShowFields[i];
					}
					sqlCommand1.CommandText = sqlCommand1.CommandText + " from 特征选项_选项编号 ";
					// With al1 {"1201"} and al {"12","13"}, the clause becomes "like '1201%' or =
					// '12' or = '13'", an exact match for each first-level code.
					sqlCommand1.CommandText = sqlCommand1.CommandText + "where " + ShowFields[0] + " like '" + al1[0].ToString().Trim() + "%' ";
					for(int i = 1;i < nj;i++)
					{
						sqlCommand1.CommandText = sqlCommand1.CommandText + "or " + ShowFields[0] + " like '" + al1[i].ToString().Trim() + "%' ";
					}
					for(int i = 0;i < ni;i++)
					{
						sqlCommand1.CommandText = sqlCommand1.CommandText + " or "  + ShowFields[0] + " = '" + al[i].ToString().Trim() + "' ";
					}
					this.sqlConnection1.Open();
					System.Data.SqlClient.SqlDataReader myReader = sqlCommand1.ExecuteReader();
					this.ShowDataGrid(myReader);
					myReader.Close();
					this.sqlConnection1.Close();
				}
			}
			else
			{
                // This branch sets ReMiddle without clearing the TB keys first; the removals at
                // the end still run afterwards.
                JSUtil.Alert(this, "此查询范围出错！请双击文本框重新确定查询范围。");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
			}
			Session.Remove("TB1");
			Session.Remove("TB2");
			Session.Remove("TB3");
			Session.Remove("TB4");
		}

		/// <summary>
		/// Single-range variant of Check. It takes TB1/TB2 when both are set, otherwise TB3/TB4,
		/// and follows the same steps of padding, length check, ordering check, truncation to
		/// first-level length, first-pass scan and prefix query.
		/// </summary>
		private void FromMiddle()
		{
            string Finarg = null;
			string Toarg = null;
			string Fin = null;
			string To = null;
			if(Session["TB1"] != null && Session["TB2"] != null)
			{
				Finarg = Session["TB1"].ToString();
				Toarg = Session["TB2"].ToString();
			}
			else if(Session["TB3"] != null && Session["TB4"] != null)
			{
				Finarg = Session["TB3"].ToString();
				Toarg = Session["TB4"].ToString();
			}
			else
			{
                JSUtil.Alert(this, "查询条件不可为空！！");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
				return;
			}
			// Here Fin holds the lower bound and To the upper. For "12" and "3", Fin is "12" and
			// To is "30", so String.Compare returns a negative value and the range passes.
			if(Finarg.Length >= Toarg.Length)
			{
				To = Toarg.ToString().Trim();
				Fin = Finarg.ToString().Trim();
				for(int i=0;i<Finarg.Length - Toarg.Length;i++)
				{
					To = To + "0".Trim();
				}
			}
			if(Finarg.Length < Toarg.Length)
			{
				Fin = Finarg.ToString().Trim();
				To = Toarg.ToString().Trim();
				for(int i=0;i<Toarg.Length - Finarg.Length;i++)
				{
					Fin = Fin + "0".Trim();
				}
			}
			GetEncodeRule_FLBH();
			if(Finarg.Length < this.arrEncodeRule[1][0] || Toarg.Length < this.arrEncodeRule[1][0])
			{
                JSUtil.Alert(this, "查询范围出错，请双击文本框重新确定查询范围。");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
				return;
			}
			int k1 = String.Compare(Fin,To);
			if(k1 > 0)
			{
                JSUtil.Alert(this, "查询范围出错，请双击文本框重新确定查询范围！！");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
				return;
			}
			GetEncodeRule_FLBH();
			Finarg = Finarg.Substring(0,this.arrEncodeRule[1][0]);
			Toarg = Toarg.Substring(0,this.arrEncodeRule[1][0]);
			if(Session["ShowFields"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] ShowFields = (string[])Session["ShowFields"];

			ArrayList al = new ArrayList();
			System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand();
			sqlCommand.Connection = this.sqlConnection2;
			sqlCommand.CommandText = "select " + ShowFields[0] + " from 特征选项_选项编号";
			sqlConnection2.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader2 = sqlCommand.ExecuteReader(); 
			while(sqlDataReader2.Read())
			{
				if(sqlDataReader2[0].ToString().Trim().Length == this.arrEncodeRule[1][0] && String.Compare(sqlDataReader2[0].ToString().Trim(),Finarg)>=0 && String.Compare(sqlDataReader2[0].ToString().Trim(),Toarg) <= 0)
				{
					al.Add(sqlDataReader2[0].ToString().Trim());
				}
			}
			sqlDataReader2.Close();
			this.sqlConnection2.Close();
			
			int m = al.Count;
			if(m != 0)
			{
				System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection = this.sqlConnection1;
				sqlCommand1.CommandText = "select " + ShowFields[0];
				for(int i = 1;i <= ShowFields.GetUpperBound(0);i++)
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + "," + ShowFields[i];
				}
				sqlCommand1.CommandText = sqlCommand1.CommandText + " from 特征选项_选项编号 ";
				sqlCommand1.CommandText = sqlCommand1.CommandText + "where " + ShowFields[0] + " like '" + al[0].ToString().Trim() + "%' ";
				for(int i = 1;i < m;i++)
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + "or " + ShowFields[0] + " like '" + al[i].ToString().Trim() + "%' ";
				}
				this.sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader myReader = sqlCommand1.ExecuteReader();
				this.ShowDataGrid(myReader);
				myReader.Close();
				this.sqlConnection1.Close();
			}
			else
			{
                JSUtil.Alert(this, "此查询范围为空！请双击文本框重新确定查询范围！！");
				Session.Remove("TB1");
				Session.Remove("TB2");
				Session.Remove("TB3");
				Session.Remove("TB4");
				Session.Add("ReMiddle","OK");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].optionquery_middle");
			}
			Session.Remove("TB1");
			Session.Remove("TB2");
			Session.Remove("TB3");
			Session.Remove("TB4");
		}


		/// <summary>
		/// Row i holds the digit count of code level i in column 0 and the cumulative code length
		/// through level i in column 1; row 0 is all zeros. It is null until GetEncodeRule_FLBH
		/// runs.
		/// </summary>
		protected int[][] arrEncodeRule;

		/// <summary>
		/// Reads the 设置值 of the parameter row '234' as a string of digits, one per level. Callers
		/// read row 1, so the setting must contain at least one digit; with no row the string stays
		/// "" and only row 0 exists.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string FLBHRule = "";
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			myCommand.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myDataReader = myCommand.ExecuteReader();
			if(myDataReader.Read())
			{
				FLBHRule = myDataReader[0].ToString();
			}
			this.arrEncodeRule = new int[FLBHRule.Length+1][];
			for(int i=0; i<FLBHRule.Length+1;i++)
			{
				this.arrEncodeRule[i] = new int[2];
			}
			this.arrEncodeRule[0][0] = 0;
			this.arrEncodeRule[0][1] = 0;
			for(int i=1; i<FLBHRule.Length+1;i++)
			{
				// Subtracting 48 turns a digit character into its value. For the rule "224" the
				// rows become [0,0], [2,2], [2,4] and [4,8].
				this.arrEncodeRule[i][0] = FLBHRule[i-1] - 48;
				this.arrEncodeRule[i][1] = this.arrEncodeRule[i-1][1] + this.arrEncodeRule[i][0];
			}
			myDataReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// On the first request, resets the Session keys the grid pages share, seeds AllFields and
		/// ShowFields with five default fields and sets the key field to the first one. On every
		/// request it then adds one BoundColumn per shown field, so the grid has columns before
		/// Load (which Print relies on); ShowDataGrid clears them when it binds.
		/// </summary>
		private void optionquery_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				// The same array instance is stored under both AllFields and ShowFields.
				string[] ShowFields = {"选项编号","选项名称", "默认关系","选项集合","备注"};
				Session.Add("AllFields",ShowFields);
				Session.Add("ShowFields",ShowFields);
				Session.Add("KeyField",ShowFields[0]);
				Session.Add("NoOrderFields","");
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			// On postbacks ShowFields holds whatever list is currently stored in Session; a null
			// entry adds no columns.
			string[] ShowFields1 = (string[])Session["ShowFields"];
			if(ShowFields1 != null)
			for(int i = 0;i <= ShowFields1.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn myBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				myBoundColumn.HeaderText = ShowFields1[i];
				myBoundColumn.DataField = ShowFields1[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
