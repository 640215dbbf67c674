/*
 * Shows and edits the 判定结果 of rows in 质量检验_检验主表 in a frame that the edit_top page drives. edit_top
 * puts a command in Session["Event"] and a filter in Session["strWhere"], passes the range in the
 * PostValue query string, then submits this page. Page_Load runs the matching step and clears the
 * command. Query results are kept in ViewState["DTable"] with one blank row appended, which
 * ShowDataGrid and DataGridPro_sum turn into a totals row. Edit turns column 8 into text inputs,
 * and Save writes their posted values back row by row before querying again.
 */
namespace brametra.Quality.Purchasetask
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Xml.XPath;
	using System.Configuration;

	/// <summary>
	/// edit 的摘要说明。
	/// </summary>
	public class edit_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Current result set. Edit and Save restore it from ViewState, since each request builds a
		/// new page object.
		/// </summary>
		protected DataTable DTable;
		/// <summary>
		/// Column names in display order. Indices 0, 1, 2 and 8 get special formatting and indices
		/// 3 to 7 are summed, so the order set in edit_main_Init matters.
		/// </summary>
		protected string[] strShowFields;

		/// <summary>
		/// Doubles each single quote so the value can sit inside a '...' literal, for example a'b
		/// becomes a''b. A null is returned as null, and concatenating it into the command yields
		/// an empty string.
		/// </summary>
		private static string SqlQuote(string value)
		{
			if (value==null)
				return null;
			return value.Replace("'","''");
		}

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Binds the table, then keeps only the text before the first space in column 0, so a date
		/// with a time part shows just the date. With more than one item, the last item is taken to
		/// be the blank row appended by ShowQueryResult and is labelled as the total. Columns 1, 2
		/// and 8 get a slash there because they hold no sums.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource =DT;
			DataGridPro1.DataBind();
			string temp;
			for (int index=0; index<DataGridPro1.theDataGrid.Items.Count; index++)
			{
				temp = DataGridPro1.theDataGrid.Items[index].Cells[0].Text.Trim();
				DataGridPro1.theDataGrid.Items[index].Cells[0].Text = temp.Split(' ')[0];
			}
			if (DataGridPro1.theDataGrid.Items.Count>1)
			{
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[0].Text = "合 计";
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[1].Text = "/";
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[2].Text = "/";
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[8].Text = "/";
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[1].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[0].BackColor=Color.LightBlue;
				for (int index=0; index <DataGridPro1.theDataGrid.Items.Count; index++)
				{
					DataGridPro1.theDataGrid.Items[index].Cells[0].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[index].Cells[2].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[index].Cells[8].Style.Add("TEXT-ALIGN","center");
				}
			}
		}
	

		/// <summary>
		/// A top 0 select over strShowFields returns no rows but gives a table with those columns,
		/// so the first view shows headers only. Storing this empty table in ViewState means an
		/// Edit before any Query finds zero rows and reports that there is nothing to edit.
		/// </summary>
		private void DataGridPro_Init()
		{
			string strCmdTxt;

			strCmdTxt = "select top 0  "+strShowFields[0];
			for (int index=1; index <=strShowFields.GetUpperBound(0); index++)
			{
			   strCmdTxt += "," +strShowFields[index];
			}
			strCmdTxt += "  from  质量检验_检验主表";
			DBZenberia dbhexie =new DBZenberia();
			dbhexie.ExecuteSelectCommand(strCmdTxt,"质量检验_检验主表");
			DTable = dbhexie.theDataSet.Tables["质量检验_检验主表"];
			ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
		}


		/// <summary>
		/// Fills the last (totals) row with column sums. The column loop runs from Count-6 to
		/// Count-2, which with the nine columns is 3 to 7, and colindex-3 maps these to NF[0] to
		/// NF[4]. Rows stop before the last item so the totals row is not added into itself, and
		/// blank cells rendered as &amp;nbsp; are skipped. For example, values 10 and 5.5 in column
		/// 3 give 15.5.
		/// </summary>
		private void DataGridPro_sum()
		{
			if (DTable.Rows.Count<1)
			{
				return;
			}

			float  [] NF=new float[5];
			float Temp=0;
			for(int colindex=DataGridPro1.theDataGrid.Columns.Count-6; colindex<DataGridPro1.theDataGrid.Columns.Count-1; colindex++)
			{
				for (int rowindex=0; rowindex<DataGridPro1.theDataGrid.Items.Count-1; rowindex++)
				{                        
					if (DataGridPro1.theDataGrid.Items[rowindex].Cells[colindex].Text!=null & DataGridPro1.theDataGrid.Items[rowindex].Cells[colindex].Text != "" & DataGridPro1.theDataGrid.Items[rowindex].Cells[colindex].Text != "&nbsp;") 
					{
						DataGridPro1.theDataGrid.Items[rowindex].Cells[colindex].Style.Add("TEXT-ALIGN", "right");
						// Convert.ToSingle throws on non-numeric text, so these columns must hold
						// numbers or be blank.
						Temp=Convert.ToSingle(DataGridPro1.theDataGrid.Items[rowindex].Cells[colindex].Text);
						NF[colindex-3] = NF[colindex-3] + Temp;
					}
				}
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[colindex].Text = NF[colindex-3].ToString();
				DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1].Cells[colindex].Style.Add("TEXT-ALIGN", "right");
			}
		
		}

		/// <summary>
		/// Builds the select from strWhere and the six PostValue entries saved by Page_Load: start
		/// date, end date, start number, end number, start row, end row. When no PostValue is
		/// stored, the method returns and the grid stays unchanged.
		/// </summary>
		private void ShowQueryResult(string strWhere) 
		{
			string[] PostValue=new string[6];
			PostValue =(string[])this.ViewState["PostValue"];
			if (PostValue==null)
				return;
			String strCmdTxt="SELECT 质量检验_检验主表.厂商类别,质量检验_检验主表.检验单号,质量检验_检验主表.行号,质量检验_检验主表.到货日期,质量检验_检验主表.到货数量,质量检验_检验主表.应检数量,质量检验_检验主表.应合格数量,质量检验_检验主表.可不合格数量,质量检验_检验主表.检验日期,质量检验_检验主表.不合格数量,质量检验_检验主表.合格数量,质量检验_检验主表.验收数量,质量检验_检验主表.退货数量,质量检验_检验主表.判定结果";

			strCmdTxt +=" FROM 质量检验_检验主表 ";
			if (strWhere!="")
			{
				strCmdTxt = strCmdTxt +"  where  "+strWhere;
			}

			// Lower bound on the pair (检验单号, 行号): the number is above the start number, or equal
			// to it with the row at least the start row. An empty start row means any row of at
			// least 0. For example, start A5 row 3 keeps A5/3 and A6/1 but not A5/2.
			if (PostValue[4]==null||PostValue[4].ToString()=="")
				strCmdTxt = strCmdTxt+" and (质量检验_检验主表.检验单号> '"+SqlQuote(PostValue[2]) +"'"+" or "+"(质量检验_检验主表.检验单号='" + SqlQuote(PostValue[2]) + "'" +" and ("+"质量检验_检验主表.行号>=0"+")))";
			else
				strCmdTxt = strCmdTxt+" and (质量检验_检验主表.检验单号>'"+SqlQuote(PostValue[2]) +"'"+" or "+"(质量检验_检验主表.检验单号='"+SqlQuote(PostValue[2]) + "'" +" and ("+"质量检验_检验主表.行号>='"+SqlQuote(PostValue[4])+"')))";

			// Upper bound built the same way with < and <=. With no end row, the second half is
			// 行号>=0, so every row of the end number is kept.
			if (PostValue[5]==null||PostValue[5].ToString()=="")
				strCmdTxt = strCmdTxt+" and (质量检验_检验主表.检验单号<'"+SqlQuote(PostValue[3]) +"'"+" or "+"(质量检验_检验主表.检验单号='" + SqlQuote(PostValue[3]) + "'" +" and ("+"质量检验_检验主表.行号>=0"+")))";
			else
				strCmdTxt = strCmdTxt+" and (质量检验_检验主表.检验单号<'"+SqlQuote(PostValue[3]) +"'"+" or "+"(质量检验_检验主表.检验单号='"+SqlQuote(PostValue[3]) + "'" +" and ("+"质量检验_检验主表.行号<='"+SqlQuote(PostValue[5])+"')))";

			// With no start date, a fixed early date acts as an open lower bound.
			if (PostValue[0]==null||PostValue[0].ToString()=="")
				strCmdTxt += " and (质量检验_检验主表.检验日期>='1900-1-1 0:0:0.000' )";
			else 
				strCmdTxt = strCmdTxt + " and (质量检验_检验主表.检验日期>='"+SqlQuote(PostValue[0])+"')";
	
			// The end date is always applied; edit_top requires it before posting.
			strCmdTxt = strCmdTxt + " and (质量检验_检验主表.检验日期<='" +SqlQuote(PostValue[1]) +"')";
			// Only rows whose 状态 is '3' are listed. They are ordered by date, then number, then
			// row.
			strCmdTxt += " and (质量检验_检验主表.状态='3')";
			strCmdTxt += " ORDER BY 质量检验_检验主表.检验日期  ASC,质量检验_检验主表.检验单号 ASC,质量检验_检验主表.行号 ASC";

			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strCmdTxt,"质量检验_检验主表");	

			DTable=dbhexie.theDataSet.Tables["质量检验_检验主表"];
			// An empty result gets an alert and no extra row, so a later Edit finds zero rows.
			// Otherwise a blank row is appended to become the totals row.
			if(DTable.Rows.Count<1)
			{                
				JSUtil.Alert(this,		" \t 您确认查找范围正确吗？\n 若确认正确，则此时无您查找的任何资料！");
			}
			else
			{
                DTable.Rows.Add(DTable.NewRow());
			}

			ShowDataGrid(DTable);
			// Saved for the later Edit and Save requests, which read rows from here instead of
			// querying again.
			this.ViewState["DTable"]=DTable;

		}

		/// <summary>
		/// For each row except the last (the totals row), reads the posted input Name{j}Row8 made
		/// by DataGrid_EditText and updates the matching record. The match uses the number, row,
		/// strWhere filter, date, 验收数量 and 应检数量 kept in ViewState, so a record whose values changed
		/// since the query is not updated. A non-empty result from ExecuteModifyCommand is shown as
		/// the error and stops the loop, and updates already made stay.
		/// </summary>
		private void ShowSaveResult(string strWhere)
		{
			DTable=(DataTable)this.ViewState["DTable"];
			DBZenberia dbhexie1 =new DBZenberia();
			
			if (strWhere !="")
			{
				string  strCmdTxt,strResult;
				for (int j=0; j<DTable.Rows.Count-1; j++)
				{
					strCmdTxt = "update 质量检验_检验主表 set 判定结果='{0}' where 检验单号='{1}' and 行号='{2}' and  {3} and 检验日期='{4}' and 验收数量='{5}' and 应检数量='{6}'";
					// 不合格 is replaced before 合格 because 合格 is part of it; in the other order 不合格
					// would become 不2. For example, 合格 gives 2 and 特殊可验收 gives 3, while text
					// matching no label is stored unchanged.
					strCmdTxt=string.Format(strCmdTxt,SqlQuote(Request.Form["Name"+j.ToString()+"Row8"].ToString().Replace("不合格","1").Replace("合格","2").Replace("特殊可验收","3")),SqlQuote(DTable.Rows[j]["检验单号"].ToString()),SqlQuote(DTable.Rows[j]["行号"].ToString()),strWhere,SqlQuote(DTable.Rows[j]["检验日期"].ToString()),SqlQuote(DTable.Rows[j]["验收数量"].ToString()),SqlQuote(DTable.Rows[j]["应检数量"].ToString()));
					strResult=dbhexie1.ExecuteModifyCommand(strCmdTxt); 
					if(strResult !="")
					{
						JSUtil.Alert(this,		"更改数据库出错，出错原应为"+strResult.ToString());
						return;
					}
				}
			}
		}

		/// <summary>
		/// Uses the grid items from the last query and turns column 8 of each data row into a text
		/// input named Name{row}Row8, which ShowSaveResult reads back. The top frame's form is then
		/// resubmitted, with strTemp=EditSuccess when there are rows or Temp=EditFault when there
		/// are none. edit_top uses these flags to decide what Edit, Save and Query may do next.
		/// </summary>
		private void DataGrid_EditText()
		{
			DTable=(DataTable)this.ViewState["DTable"];
			if (DTable.Rows.Count<1)
			{
				JSUtil.Alert(this,		"此时无任何资料可供修改！");
				JSUtil.ExecuteBlock(this,@"parent.frames[""frame_top""].edit_top.action=""edit_top.aspx?Temp=EditFault""");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].edit_top");
			}
			else
			{
				String strText = "";
				//替代数据栅格
				for (int intCols = 0;intCols<DataGridPro1.theDataGrid.Items.Count-1;intCols++)
				{
					for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
					{
						strText="Name"+intCols.ToString()+"Row"+j.ToString();
						if ((j== 8))
						{
							DataGridPro1.theDataGrid.Items[intCols].Cells[8].Style.Add("TEXT-ALIGN", "center");
							// The value is the stored code turned back into its label and
							// HTML-encoded. The row index matches the DTable row, since both loops
							// leave out only the last totals row.
							DataGridPro1.theDataGrid.Items[intCols].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue; FONT_SIZE:9pt; \" value=\"{1}\"  type=\"text\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\">",strText,HttpUtility.HtmlEncode(DTable.Rows[intCols]["判定结果"].ToString().Replace("1","不合格").Replace("2","合格").Replace("3","特殊可验收")),strText);
						}
					}		
				}
			
				JSUtil.ExecuteBlock(this,@"parent.frames[""frame_top""].edit_top.action=""edit_top.aspx?strTemp=EditSuccess""");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].edit_top");

			    
			}
		}

		/// <summary>
		/// Runs for each item during DataBind and shows codes 1, 2 and 3 in column 8 as their
		/// labels. Any other text is left as it is.
		/// </summary>
		private void DataGridPro1_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			if(e.Item.Cells[8].Text.Trim().ToUpper()=="1")
				e.Item.Cells[8].Text = "不合格";
			if(e.Item.Cells[8].Text.Trim().ToUpper()=="2")
				e.Item.Cells[8].Text = "合格";
			if(e.Item.Cells[8].Text.Trim().ToUpper()=="3")
				e.Item.Cells[8].Text = "特殊可验收";
		}

		/// <summary>
		/// The ItemDataBound handler is attached on every request, before any binding below,
		/// because event wiring is not kept between requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			// PostValue arrives as six ';'-separated fields, and {*null*} clears the stored range
			// so that ShowQueryResult does nothing. The client action is then reset so later
			// submits of this frame do not send the parameter again.
			if (Request.QueryString["PostValue"]!=null && Request.QueryString["PostValue"].ToString() !="")
			{
				this.ViewState["PostValue"]= Request.QueryString["PostValue"].ToString().Split(';');
				if (Request.QueryString["PostValue"].ToString()=="{*null*}")
					this.ViewState["PostValue"]=null;
				JSUtil.ExecuteBlock(this,@"parent.frames[""frame_main""].edit_main.action=""edit_main.aspx""");
			}
			if (!Page.IsPostBack)
			{
				DataGridPro_Init();
			}
			else
			{
				// The filter set by edit_top's radio buttons reaches this page through Session and
				// is copied into ViewState. A missing filter becomes an empty one.
				if ( Session["strWhere"]!=null)
				    this.ViewState["strWhere"] = Session["strWhere"]; 
				else
					this.ViewState["strWhere"] ="";
			}
			// edit_top sets Session["Event"] before it submits this frame. Clearing it after
			// handling keeps a later postback from repeating the step. Save queries again so the
			// grid shows the stored values, and every branch recomputes the totals row.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Query":
						ShowQueryResult(this.ViewState["strWhere"].ToString());
						DataGridPro_sum();
						Session["Event"]=null;
						break;
					case "Save":
						ShowSaveResult(this.ViewState["strWhere"].ToString());
						ShowQueryResult(this.ViewState["strWhere"].ToString());
						DataGridPro_sum();
						Session["Event"]=null;
						break;
					case "Edit":
						DataGrid_EditText();
						DataGridPro_sum();
						Session["Event"]=null;
						break;
				}
			}

		}		

		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.edit_main_Init);

		}
	
		#endregion

		/// <summary>
		/// Runs during Init so the bound columns exist before ViewState and Load. Each of the nine
		/// names serves as both header and data field, and their positions are the column indices
		/// used by the other methods.
		/// </summary>
		private void edit_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection =false;
			DataGridPro1.bAllowSelection =false;
			DataGridPro1.PageSize =10000;
			strShowFields = new string[9];
			strShowFields[0]="检验日期";
			strShowFields[1]="检验单号";
			strShowFields[2]="行号";
			strShowFields[3]="应检数量";
			strShowFields[4]="应合格数量";
			strShowFields[5]="可不合格数量";
			strShowFields[6]="不合格数量";
			strShowFields[7]="合格数量";
			strShowFields[8]="判定结果";
			for (int i=0; i <= strShowFields.GetUpperBound(0); i++)
			{
				BoundColumn Column=new BoundColumn();
				Column.HeaderText =strShowFields[i]; 
				Column.DataField =strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(Column);
			}			
		}
	}
}
