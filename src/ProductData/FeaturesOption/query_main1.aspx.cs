/*
 * Shows rows of 特征选项_选项关系 in a grid, with the query chosen by Session["Event"], which another
 * frame sets before submitting this page; each event is handled once and then cleared. Three
 * checkboxes, copied into ViewState on each load, pick through ShowKind which 选项关系 values are
 * included, and every query method appends to that FROM clause. While the grid binds, the first
 * two columns get the matching option names appended and the third is shown as a word. A
 * code-length rule read from 系统数据_参数规则 fixes how many leading characters of an option code make up
 * its first segment, and range queries use that segment.
 */
namespace brametra.ProductData.FeaturesOption
{
	using System;
	using System.Data;
	using System.Configuration;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Mail;
	using System.Data.SqlClient;

	public class query_main1 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled by GetEncodeRule_FLBH: entry 0 is [0,0] and entry i holds segment i's length and
		/// the running total of lengths up to it.
		/// </summary>
		protected int[][] arrEncodeRule;
		/// <summary>
		/// Separate connections on the same connection string let lookups run while a reader on
		/// another connection is still open during binding.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection3 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection4 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Copied into ViewState on each load: cbOR selects rows where 选项关系 is null, cbNot those
		/// with '0', cbAnd those with '1'.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cbOR;
		protected System.Web.UI.WebControls.CheckBox cbNot;
		protected System.Web.UI.WebControls.CheckBox cbAnd;

		void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();
			// The row count is checked after DataBind, so the alert reflects what the reader
			// actually returned.
			if (DataGridPro1.theDataGrid.Items.Count==0)
			{
				JSUtil.Alert(this,"在您查询的范围内没有选项关系。");
			}
		}
		private void GetRelation()
		{
			string SelectedColumnValue=null;
			string RelateColumnValue=null;
			GetEncodeRule_FLBH();
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
					if(j==0)
					{
						// Keeps only the first arrEncodeRule[last][1] characters, the full coded
						// length; Substring throws if the cell text is shorter.
						SelectedColumnValue=DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim().Substring(0,arrEncodeRule[arrEncodeRule.Length-1][1]);
					}
					else if(j==1)
					{
						RelateColumnValue=DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim().Substring(0,arrEncodeRule[arrEncodeRule.Length-1][1]);
					}
					else if(j==2)
					{
						// Column 2's text is replaced by a word read from the stored relation for
						// the pair taken from columns 0 and 1 of the same row.
						SqlCommand cmd3=new SqlCommand();
						cmd3.Connection=sqlConnection4;
						cmd3.CommandText="SELECT  选项关系  FROM  特征选项_选项关系 WHERE 选中选项=@selected  AND  相关选项=@related";
						cmd3.Parameters.Add(new SqlParameter("@selected",SelectedColumnValue));
						cmd3.Parameters.Add(new SqlParameter("@related",RelateColumnValue));
						sqlConnection4.Open();
						SqlDataReader dr=cmd3.ExecuteReader();
						if(dr.Read())
						{	
							if(dr[0].ToString()=="True")
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text="必选";
							}
							if(dr[0].ToString()=="False")
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text="不选";
							}
							if (dr[0].ToString()=="")
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text="可选";

							}
					
						}
						dr.Close();
						sqlConnection4.Close();
					}
	
		}
		private void ShowAll()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields=(string[])Session["ShowFields"];
			// With ShowFields {选中选项,相关选项,选项关系} this becomes "select 选中选项,相关选项,选项关系" before
			// ShowKind adds the FROM part.
			cmd.CommandText="select "+ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+ShowFields[i];
			}
			cmd.CommandText=cmd.CommandText+ShowKind();
			
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns a FROM clause with a WHERE on 选项关系 for the checked boxes, e.g. OR plus AND gives
		/// "is null or ='1'". With all three checked there is no WHERE, and with none checked only
		/// values other than null, '0' and '1' match. Callers compare the result to the exact
		/// no-WHERE string to choose between adding " WHERE " or " and ", so its spacing must stay
		/// as it is. The ViewState casts need Page_Load to have stored all three flags first.
		/// </summary>
		private string ShowKind()
		{
			if(((bool)ViewState["OR"])&&((bool)ViewState["NOT"])&&((bool)ViewState["AND"]))
			{
				string sqlstring="  from 特征选项_选项关系  ";
				return sqlstring;
			}
			else if(((bool)ViewState["OR"])&&((bool)ViewState["NOT"]))
			{
				string sqlstring="  from 特征选项_选项关系  where (选项关系 is null or  选项关系='0') ";
				return sqlstring;
			}
			else if(((bool)ViewState["OR"])&&((bool)ViewState["AND"]))
			{
				string sqlstring="  from 特征选项_选项关系  where (选项关系 is null or  选项关系='1') ";
				return sqlstring;
			}
			else if(((bool)ViewState["NOT"])&&((bool)ViewState["AND"]))
			{
				string sqlstring="  from 特征选项_选项关系    where (选项关系='0' or  选项关系='1') ";
				return sqlstring;
			}
			else if(((bool)ViewState["OR"]))
			{
				string sqlstring="  from 特征选项_选项关系  where (选项关系 is null) ";
				return sqlstring;
			}
			else if(((bool)ViewState["NOT"]))
			{
				string sqlstring="  from 特征选项_选项关系  where (选项关系='0') ";
				return sqlstring;
			}
			else if(((bool)ViewState["AND"]))
			{
				string sqlstring="  from 特征选项_选项关系 where (选项关系='1') ";
				return sqlstring;
			}
			else
			{
				string sqlstring="  from 特征选项_选项关系 where  (选项关系 is not null and  选项关系!='0' and  选项关系!='1') ";
				return sqlstring;
			}
		}
		
		private void ShowSearchResult()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="SELECT   选中选项,相关选项,选项关系 ";
			string sqlstring=ShowKind();
			if(sqlstring=="  from 特征选项_选项关系  ")
			{
				cmd.CommandText=cmd.CommandText+sqlstring+" WHERE  "+"(特征选项_选项关系.选中选项 LIKE @pattern OR 相关选项 LIKE @pattern OR  选项关系  LIKE  @pattern)";
			}
			else
			{
				cmd.CommandText=cmd.CommandText+sqlstring;
				cmd.CommandText=cmd.CommandText+" and  "+"(特征选项_选项关系.选中选项 LIKE @pattern OR 相关选项 LIKE @pattern OR  选项关系  LIKE  @pattern)";
			}
			// The same parameter is used in all three LIKE tests; an EventArg of 01 becomes %01%.
			cmd.Parameters.Add(new SqlParameter("@pattern","%"+Session["EventArg"].ToString()+"%"));
			
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="SELECT  选中选项,相关选项,选项关系 ";


			string sqlstring=ShowKind();
			if(sqlstring=="  from 特征选项_选项关系  ")
			{
				cmd.CommandText=cmd.CommandText+sqlstring+" WHERE  "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd);
			}
			else
			{
				cmd.CommandText=cmd.CommandText+sqlstring;
				// Parentheses keep an OR inside the filter from escaping the ShowKind condition.
				cmd.CommandText=cmd.CommandText+" and  ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd)+")";
			}
			
			sqlConnection1.Open();
			SqlDataReader dreader=null;
			try
			{
				dreader=cmd.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void DataGridEX1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{	int i=0;
			if (e.Item.ItemType != ListItemType.Header)
			{
				// The counter i gives the column position, since only the first three columns are
				// converted.
				foreach (TableCell cell  in ((TableRow)e.Item).Cells)
				{
					i++;
					if (i==1)
					{	
						SqlCommand cmd=new SqlCommand();
						// A connection other than sqlConnection1 is needed because this runs
						// during DataBind while sqlConnection1's reader is still open.
						cmd.Connection=sqlConnection3;
						cmd.CommandText="select 选项名称  from  特征选项_选项编号  where  选项编号=@code";
						cmd.Parameters.Add(new SqlParameter("@code",cell.Text));
						sqlConnection3.Open();
						SqlDataReader dr=cmd.ExecuteReader();
						if (dr.Read())
						{
							cell.Text=cell.Text.ToString()+"，"+dr[0].ToString();				
						}
						dr.Close();
						sqlConnection3.Close();

					}
					if (i==2)
					{
						SqlCommand cmd=new SqlCommand();
						cmd.Connection=sqlConnection2;
						cmd.CommandText="select 选项名称  from  特征选项_选项编号  where  选项编号=@code";
						cmd.Parameters.Add(new SqlParameter("@code",cell.Text));
						sqlConnection2.Open();
						SqlDataReader dr=cmd.ExecuteReader();
						if (dr.Read())
						{
							cell.Text=cell.Text.ToString()+"，"+dr[0].ToString();				
						}
						dr.Close();
						sqlConnection2.Close();
					}
					if (i==3)
					{
						// The relation value arrives as True or False text; anything else,
						// including an empty cell, is shown as 可选.
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="必选";
						}
						else if (cell.Text.ToLower()=="false")
						{
							cell.Text="不选";
						}
						else
						{
							cell.Text="可选";
						}
					}
				}
			}
		}
		
	
		private void Output()
		{
			DataTable dtSrc=DataGridPro1.GenSourceTable();
			dtSrc.TableName="特征选项_选项关系";
			// The table is passed through Session to Output.aspx, which the dialog opened below
			// loads.
			Session["dtOutputSrc"]=dtSrc;
			string Open;
			Open="<script language=javascript>";
			Open+="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			Open+="</script>";
			Response.Write(Open);
		}
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			int CellCount=theDataGrid.Columns.Count;
			string Open="<script language=javascript>";
			
			DataGridColumn rColumn;
			string[] tmpCols=new string[theDataGrid.Columns.Count];
			int j=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				rColumn=theDataGrid.Columns[i];
				// Only visible columns get an entry; j counts them, so the Join below ignores the
				// unused slots of tmpCols.
				if(rColumn.Visible)tmpCols[j++]=("\"<col colKey='"+rColumn.HeaderText+"' colWidth='100' colSelect='block'/>\"");
			}
			// Joining with "+" yields a JavaScript string concatenation of the quoted col
			// elements.
			string js_colws = String.Join("+", tmpCols,0,j);

			Open="<script language=javascript>";
			Open=Open+"SetColWidth="+js_colws+";\n";
			Open=Open+"title1=\""+"特征选项_选项关系"+"\";\n";
			Open=Open+"Print(\"特征选项_选项关系\");";
			Open=Open+"</script>";
			RegisterStartupScript("_print",Open);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			// These flags must be stored before the event switch runs, because ShowKind casts them
			// and is used by every query.
			if (this.cbOR.Checked)
			{
				ViewState.Add("OR",true);
			}
			else
			{
				ViewState.Add("OR",false);
			}
			if (this.cbNot.Checked)
			{
				ViewState.Add("NOT",true);
			}
			else
			{
				ViewState.Add("NOT",false);
			}
			if (this.cbAnd.Checked)
			{
				ViewState.Add("AND",true);
			}
			else
			{
				ViewState.Add("AND",false);
			}
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Handlers are not kept between requests, so it is attached on every load before any
			// DataBind.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridEX1_ItemDataBound);
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 67);
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Query":
						Query();		
						// Clearing the event means a later postback of this frame does not run the
						// same query again.
						Session["Event"]=null;
						break;
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
					case "Print":
						int CellCount=DataGridPro1.theDataGrid.Columns.Count;
						
						Print(DataGridPro1.theDataGrid);
						Session["Event"]=null;
						break;
					case "Output":
						Output();
						Session["Event"]=null;
						break;
				}
			}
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
			this.ID = "query_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.query_main_Init);

		}
		#endregion
		private void Query()
		{
			string tb1_ID=null;
			string tb2_ID=null;
			// Both range ends must be given or both left out; with neither, all rows are shown.
			if (Session["tb1_ID"]!=null && Session["tb2_ID"]!=null)
			{
				tb1_ID=Session["tb1_ID"].ToString();
				tb2_ID=Session["tb2_ID"].ToString();
			}
			else if (Session["tb1_ID"]==null && Session["tb2_ID"]==null)
			{
				ShowAll();
				Session.Remove("tb1_ID");
				Session.Remove("tb2_ID");
				return;
			}
			else
			{
				JSUtil.Alert(this,"查询范围可以为空，但不能一个为空，\n另一个不为空。请双击文本框选择！");
				Session.Remove("tb1_ID");
				Session.Remove("tb2_ID");
				Session.Add("deltxts","OK");
				// Resubmits the query form frame with deltxts set, after the range is dropped from
				// Session.
				JSUtil.SubmitForm(this,"parent.frames[\"query_frame\"].query_top1");
				return;
			}
			GetEncodeRule_FLBH();
			// arrEncodeRule[1][0] is the first segment's length; each range end must be at least
			// that long.
			if(Session["tb1_ID"].ToString().Length<arrEncodeRule[1][0]||Session["tb2_ID"].ToString().Length<arrEncodeRule[1][0])
			{
				JSUtil.Alert(this,"此查询范围不正确，请双击文本框选择。");
				Session.Remove("tb1_ID");
				Session.Remove("tb2_ID");
				Session.Add("deltxts","OK");
				JSUtil.SubmitForm(this,"parent.frames[\"query_frame\"].query_top1");
				return;
			}
			// Ordinal-like string comparison on the full codes; a start after the end is rejected.
			int rs=string.Compare(tb1_ID,tb2_ID);
			if(rs>0)
			{
				JSUtil.Alert(this,"查询范围出错，请重新确定查询范围！！");
				Session.Remove("tb1_ID");
				Session.Remove("tb2_ID");
				Session.Add("deltxts","OK");
				JSUtil.SubmitForm(this,"parent.frames[\"query_frame\"].query_top1");
				return;
			}

			GetEncodeRule_FLBH();
			// With a rule of 2231, ends 0105 and 0302 become 01 and 03.
			tb1_ID=tb1_ID.Substring(0,arrEncodeRule[1][0]);
			tb2_ID=tb2_ID.Substring(0,arrEncodeRule[1][0]);
			ArrayList arr=new ArrayList();
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection4;
			cmd.CommandText="select 选项编号 FROM 特征选项_选项编号";
			sqlConnection4.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			while (dr.Read())
			{
				// Keeps codes whose length equals the first segment and that fall between the
				// ends, so 01, 02 and 03 in the example above.
				if((dr[0].ToString().Trim().Length==arrEncodeRule[1][0])&&(string.Compare(dr[0].ToString().Trim(),tb1_ID)>=0)&&(string.Compare(dr[0].ToString().Trim(),tb2_ID)<=0))
				{
					arr.Add(dr[0].ToString().Trim());
				}
			}
			dr.Close();
			sqlConnection4.Close();
			int j=arr.Count;
			if(j==0)
			{
				JSUtil.Alert(this,"此查询范围内为空！请双击文本框重新确定查询范围。");
				Session.Add("deltxts","OK");
				JSUtil.SubmitForm(this,"parent.frames[\"query_frame\"].query_top1");
			}
			else
			{
				SqlCommand cmd2=new SqlCommand();
				cmd2.Connection=sqlConnection1;
				cmd2.CommandText="SELECT   选中选项,相关选项,选项关系 ";
				string sqlstring=ShowKind();
				if(sqlstring=="  from 特征选项_选项关系  ")
				{
					cmd2.CommandText=cmd2.CommandText+sqlstring+" WHERE   (选中选项  like @p0 ";
				}
				else
				{
					cmd2.CommandText=cmd2.CommandText+sqlstring;
					cmd2.CommandText=cmd2.CommandText+" and   (选中选项  like @p0 ";
				}
				// Each kept code becomes one parameter @p0, @p1, and so on with a trailing %,
				// matching 选中选项 values that start with it.
				cmd2.Parameters.Add(new SqlParameter("@p0",arr[0].ToString().Trim()+"%"));
				for(int i=1;i<j;i++)
				{
					cmd2.CommandText=cmd2.CommandText+"or 选中选项 like @p"+i+" ";
					cmd2.Parameters.Add(new SqlParameter("@p"+i,arr[i].ToString().Trim()+"%"));
				}
				cmd2.CommandText=cmd2.CommandText+")";
				
				sqlConnection1.Open();
				SqlDataReader dreader=cmd2.ExecuteReader();
				ShowDataGrid(dreader);
				dreader.Close();
				sqlConnection1.Close();
			}
			// The range is removed after every completed query, empty result or not.
			Session.Remove("tb1_ID");
			Session.Remove("tb2_ID");
		}


		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule="";
			// Closing first prevents Open from throwing if the connection was left open.
			sqlConnection1.Close();
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			SqlDataReader rd=cmd.ExecuteReader();
			if(rd.Read())
			{
				strEncodeRule=rd[0].ToString();
			}
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for(int i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(int i=1;i<strEncodeRule.Length+1;i++)
			{
				// Subtracting 48 turns each digit character into its number; a rule of 2231 gives
				// [2,2],[2,4],[3,7],[1,8]. With no row read, only entry 0 exists, and reading
				// arrEncodeRule[1] then throws.
				arrEncodeRule[i][0]=strEncodeRule[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			rd.Close();
			sqlConnection1.Close();
		}

		private void query_main_Init(object sender, System.EventArgs e)
		{
			// On the first request the grid's Session settings are reset to the three fixed
			// fields.
			if(!IsPostBack)
			{
				DataGridPro1.Top=22;
				DataGridPro1.Height=0;
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom; 
				
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				string[] ship=new string[]{"选中选项","相关选项","选项关系"};
				Session.Add("AllFields",ship);
				Session.Add("ShowFields",ship);
				Session.Add("KeyField",ship[0]);
				Session.Add("NoOrderFields","");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full; 
			}
			// Columns are rebuilt on every request from Session["ShowFields"], so changing that
			// list changes the grid.
			string[] strHeaders=(string[])Session["ShowFields"];
			for(int i=0;i<=strHeaders.GetUpperBound(0);i++)
			{
				BoundColumn col=new BoundColumn();
				col.HeaderText=strHeaders[i];
				col.DataField=strHeaders[i];
				this.DataGridPro1.theDataGrid.Columns.Add(col);
			}
		}
	}
}
