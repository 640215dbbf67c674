/*
 * Shows standard routings: each row of the outer grid holds one material number, and while that
 * row is bound the handler builds two nested grids for it, one with the material's basic record
 * and one with its process steps from 工艺路线_工艺文件. Page_Load acts on the command stored in
 * Session["Event"] (query, search, filter, show all, output, print) and then clears it so a later
 * load does not repeat it. Session also carries the material range, the chosen process types in
 * "OKOKGXFL", the search text in "EventArg" and the field lists stored by the Init handler on
 * first load. Search and filter read back the controls that the ItemDataBound handler inserted, so
 * they only work after QueryResult has bound the grid in the same request.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techquery_main 的摘要说明。
	/// </summary>
	public class techquery_main : Page
	{
		//定义数据库连接，此连接可以从Web.Config文件中读取配置设定
		//数据库连接类型为System.Data.SqlClient.SqlConnection
		//"BrametraSqlConnectionString"为配置项，与Web.Config文件中的设置相对应
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Outer grid; the Init handler gives it the single column 查询结果, and each row's first cell
		/// later receives the two nested grids.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//输出程序
		private void Output()
		{
			//生成数据表
			DataTable theNewTable = DataGridPro1.GenSourceTable();

			theNewTable.TableName = "工艺路线查询";

			// Output.aspx, opened inside the dialog, receives the table only through this session
			// key, so it must run in the same session.
			Session["dtOutputSrc"] = theNewTable;
			String strJS;

			strJS = "<script language=javascript>";

			// Opens the common Frame.aspx as a modal dialog with a url-encoded title and
			// Output.aspx as the inner page.
			strJS +=
				"window.showModalDialog(\"/brametra/CommonPage/Frame.aspx" +
					"?sTitle=" + Server.UrlEncode("数据输出") +
					"&sSrc=Output.aspx\", " +
					"\"dialogArguments\", " +
					"\"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;" +
					"unadorned:yes;resizable:yes;status:no\");";
			strJS+="</script>";

			// Written straight to the response during Load, so the script comes before the page
			// markup.
			Response.Write(strJS);
		}
		
		/// <summary>
		/// Builds a startup script that sets SetColWidth to one col tag per visible column and then
		/// calls the client-side Print function, which must already exist on the page.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<script language=javascript>");

			DataGridColumn dg;

			string[] strAr = new string[theDataGrid.Columns.Count];

			int j=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dg=theDataGrid.Columns[i];
				if(dg.Visible==true)
				{
					strAr[j ++] = "\"<col colKey='" + dg.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}

			// Joining only the first j entries drops the empty slots left by hidden columns; with
			// columns A, B (hidden), C, j ends at 2 and the result is A's tag + C's tag.
			String ss=String.Join("+", strAr,0,j);

			sb.Append("SetColWidth=" + ss + ";\n");

			sb.Append("title1=\"工艺路线查询\";\n");

			sb.Append("Print(\"工艺路线查询\");");

			sb.Append("</script>");

			// The script is registered under the key "_print"; a second registration with the same
			// key in one request is ignored.
			RegisterStartupScript("_print", sb.ToString());
		}

		////绑定数据网格
		private void DataGridPro1_ItemDataBound (Object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) 
		{
			// dg shows the material's basic record and dg1 its process steps; header and footer
			// items (ItemIndex -1) and rows whose first cell renders as &nbsp; get neither.
			DataGrid dg = new DataGrid();
			DataGrid dg1 = new DataGrid();
			
			//判断行是否允许添加子项
			if (e.Item.ItemIndex != -1 && ((TableRow)e.Item).Cells[0].Text!="&nbsp;")
			{
				//物料编号，物料名称
				SqlDataAdapter myCommand = new SqlDataAdapter("Select 物料编号,物料名称,物料规格,物料序号,物料分类 from 物料档案_基本档案 where 物料编号=@MaterialNo ", sqlConnection1);
				myCommand.SelectCommand.Parameters.Add(new SqlParameter("@MaterialNo",((TableRow)e.Item).Cells[0].Text.ToString()));
				DataSet ds = new DataSet();
				myCommand.Fill(ds,"xx");
				ds.Tables[0].Columns.Add("工序类型",typeof(string));

				DataView myDataView = new DataView(ds.Tables[0]);
						
				dg.DataSource = myDataView;
				dg.DataBind();
				string ss="";
				ArrayList processTypes = new ArrayList();
                
				if (dg.Items.Count >0) 
				{
					// With a selection, a clause " and (工序类型=@ProcessType0 ...)" is built; without
					// one, the cell lists all three types and no condition is added, so every step
					// is shown.
					if (Session["OKOKGXFL"]!=null)
					{
						((TableRow)dg.Items[0]).Cells[5].Text =Session["OKOKGXFL"].ToString();

						//修改where条件
						int xx=-1,yy=-1;
			
						ss=ss+" and (工序类型=@ProcessType0 ";
						// Each type is a single character: the first character of the string, then
						// the character after each of the first two commas.
						processTypes.Add(Session["OKOKGXFL"].ToString().Substring(0,1));
			
							// For "M-制造,S-准备", xx is 4 and Substring(5,1) yields "S"; the next
							// search returns -1, so only two parameters are used.
							xx=Session["OKOKGXFL"].ToString().IndexOf(",",0);

							
							
							if (xx!=-1)
							{
								yy=Session["OKOKGXFL"].ToString().IndexOf(",",xx+1);

								ss=ss+" or 工序类型=@ProcessType1 ";
								processTypes.Add(Session["OKOKGXFL"].ToString().Substring(xx+1,1));
							//取第三段
							}

							// A fourth comma-separated segment, if present, is ignored.
							if ( yy!=-1)
							{
								ss=ss+" or 工序类型=@ProcessType2 ";
								processTypes.Add(Session["OKOKGXFL"].ToString().Substring(yy+1,1));
							}

                        ss=ss+")";
					}
					else
					{
                        ((TableRow)dg.Items[0]).Cells[5].Text ="M-制造,S-准备,P-计划";
					}
				}
				dg.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
				dg.ItemStyle.ForeColor = Color.Blue;
				dg.ItemStyle.HorizontalAlign = HorizontalAlign.Center;				
				dg.ItemStyle.Font.Size = FontUnit.Parse("10pt");
				dg.HeaderStyle.Font.Size = FontUnit.Parse("13px");
				dg.HeaderStyle.ForeColor = Color.Blue;
				dg.BorderWidth = (Unit)0;
				dg.CellSpacing = 2;
				// Columns are generated by hand so that only the 16 fields named by COLName1
				// appear.
				dg1.AutoGenerateColumns=false;
				//添加网格列
				for (int i = 0 ; i<16 ;i++)
				{	
					BoundColumn myboundcolumn = new BoundColumn();
					// Enum member names serve as both header text and DataField, so they must
					// match the column names in the select list below.
					myboundcolumn.HeaderText = ((COLName1)(i) ).ToString();
					myboundcolumn.DataField = ((COLName1)(i) ).ToString();
					
					dg1.Columns.Add(myboundcolumn);
				}

				//工艺路线_工艺文件_固定信息             
				SqlDataAdapter myCommand1 = new SqlDataAdapter(String.Format("Select 工序类型,工序号,工序名称,工序内容,相关信息,工作中心编号,生产设备编号,配备人数,准备工时,单件工时,单件机时,记数点,质量控制点,选择选项,产品配制,备注 from 工艺路线_工艺文件 where 物料编号=@MaterialNo {0} ",ss), sqlConnection1);
				myCommand1.SelectCommand.Parameters.Add(new SqlParameter("@MaterialNo",((TableRow)e.Item).Cells[0].Text.ToString()));
				// ss holds only placeholders; the values collected above are bound here in the
				// same order as the names.
				for (int p=0;p<processTypes.Count;p++)
				{
					myCommand1.SelectCommand.Parameters.Add(new SqlParameter("@ProcessType"+p,processTypes[p]));
				}
				DataSet ds1 = new DataSet();
				myCommand1.Fill(ds1,"xx");				

				DataView myDataView1 = new DataView(ds1.Tables[0]);
						
				dg1.DataSource = myDataView1;
				dg1.DataBind();
				
                // The empty steps grid stays in the cell but hidden; mySearch treats zero rows as
                // no match.
                if(dg1.Items.Count<1)
                {
                    dg1.Visible=false;
                }

				dg1.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
				dg1.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
				dg1.BorderColor = Color.Gray;
				dg1.ItemStyle.Font.Size = FontUnit.Parse("10pt");
				dg1.HeaderStyle.Font.Size = FontUnit.Parse("13px");

				// Column visibility is applied only while a command is pending; otherwise all 16
				// columns show.
				if (Session["Event"] != null)
				{
					//查看客户端会话信息是否为空
					if(Session["ShowFields_techquery"]==null)
					{
						JSUtil.Alert(this, "显示字段为空！");
						// Returning here leaves both nested grids out of this row's cell.
						return;
					}

					string showList = "";

					
					string[] ResultFields;

					ResultFields = (string[])Session["ShowFields_techquery"];

					// Fields {"工序号","备注"} give "@工序号@@备注@".
					for (int j=0;j <= ResultFields.GetUpperBound(0);j++)
						showList=showList+"@"+ResultFields[j]+"@";


					//隐藏未被选择的列，显示被选择的列
					
					string[] AllFields;

					AllFields = (string[])Session["AllFields_techquery"];
					// The bound comes from AllFields but indexes dg1.Columns, so both must have
					// the same length and order (both come from COLName1).
					for (int i=0;i<=AllFields.GetUpperBound(0);i++)
					{
						// Matching is a substring search of a header within the joined list.
						if (showList.IndexOf(dg1.Columns[i].HeaderText.ToString().Trim())!=-1)
						{
							dg1.Columns[i].Visible=true;
						}
						else
						{
							dg1.Columns[i].Visible=false;
						}
					}
				}
				//添加到表中
				((TableRow)e.Item).Cells[0].Controls.Add(dg);
				((TableRow)e.Item).Cells[0].Controls.Add(dg1);  
			}
		}

		//显示查询结果
		private void QueryResult()
		{
			//定义绑定事件
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler( DataGridPro1_ItemDataBound );

			//产生新的数据集，绑定网格的静态列，确定一个数据集
			DataTable newDataTable=new DataTable("myQueryTable");
			DataColumn myDataColumn=new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.String");
			myDataColumn.AllowDBNull=false ;
			myDataColumn.Caption = "查询结果";
			myDataColumn.ColumnName = "查询结果";
			
			newDataTable.Columns.Add(myDataColumn);			
			DataRow newDataRow;
					
			//向dg中添加数据			
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			// Without both range ends, every material is listed; otherwise the inclusive range is
			// compared as strings.
			if (Session["FromMateriel"]==null||Session["ToMateriel"]==null)
			{
				myCommand.CommandText="Select 物料编号 From 物料档案_基本档案 ";
			}
			else
			{
				myCommand.CommandText="Select 物料编号 From 物料档案_基本档案 where 物料编号<=@ToMateriel and 物料编号>=@FromMateriel ";
				myCommand.Parameters.Add(new SqlParameter("@ToMateriel",Session["ToMateriel"].ToString()));
				myCommand.Parameters.Add(new SqlParameter("@FromMateriel",Session["FromMateriel"].ToString()));
			}

			// Opened explicitly for the reader and closed before binding; the adapters in the row
			// handler open and close it themselves per Fill.
			sqlConnection1.Open();
			SqlDataReader myReader= myCommand.ExecuteReader();
			while(myReader.Read())
			{
				newDataRow=newDataTable.NewRow();
				newDataRow["查询结果"]=myReader[0].ToString();
				newDataTable.Rows.Add(newDataRow);
			}
					
			myReader.Close();
			sqlConnection1.Close();
			//绑定							
			DataSet newDataSet = new DataSet(); 
			newDataSet.Tables.Add(newDataTable);
			DataView myDataView=new DataView(newDataSet.Tables["myQueryTable"]);
			DataGridPro1.DataSource=myDataView;							
			// Binding raises ItemDataBound, registered above, for every row, so each listed
			// material costs two further queries.
			DataGridPro1.DataBind();
		}

		//获取查询结果,给Output用
		private void Prepare()
		{
			//定义绑定事件
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler( DataGridPro1_ItemDataBound );

			//产生新的数据集，绑定网格的静态列，确定一个数据集
			DataTable newDataTable=new DataTable("myQueryTable");
			DataColumn myDataColumn=new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.String");
			myDataColumn.AllowDBNull=false ;
			myDataColumn.Caption = "查询结果";
			myDataColumn.ColumnName = "查询结果";

			newDataTable.Columns.Add(myDataColumn);			
			DataRow newDataRow;
					
			//向dg中添加数据			

            for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				newDataRow=newDataTable.NewRow();
				// The rebuilt source takes every item's first-cell text, whether or not the row
				// was hidden.
				newDataRow["查询结果"]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.ToString();
				newDataTable.Rows.Add(newDataRow);
			}

			//绑定							
			DataSet newDataSet = new DataSet(); 
			newDataSet.Tables.Add(newDataTable);
			DataView myDataView=new DataView(newDataSet.Tables["myQueryTable"]);
			DataGridPro1.DataSource=myDataView;							
			DataGridPro1.DataBind();
		}

		//搜索
		private Boolean mySearch(int i)
		{			
			//dg的探测方法
            int dgCols=((TableRow)((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Controls[0]).Items[0]).Cells.Count;
			// Checks every cell of the first row of the basic grid (Controls[0]) for the search
			// text in Session["EventArg"].
			for (int j=0;j<dgCols;j++)
			{				
				String soutput= ((TableRow)((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Controls[0]).Items[0]).Cells[j].Text;
			
				if (soutput.IndexOf(Session["EventArg"].ToString())!=-1)
					return true;
			}

			// A row with fewer than two controls has no steps grid to search.
			if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls.Count<2)
			{
				return false;
			}

			//dg1的探测方法
			int dg1Rows=((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Controls[1]).Items.Count;
			if (dg1Rows==0)//no record found
				return false;

			// The column count is taken from the first row and applied to all rows.
			int dg1Cols=((TableRow)((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Controls[1]).Items[0]).Cells.Count;
			// Only visible step columns are searched, so hidden fields cannot cause a match.
			for (int j=0;j<dg1Rows;j++)
				for (int k=0;k<dg1Cols;k++)
					if (((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Controls[1]).Columns[k].Visible==true)
					{
						String soutput= ((TableRow)((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Controls[1]).Items[j]).Cells[k].Text;
			
						if (soutput.IndexOf(Session["EventArg"].ToString())!=-1)
						{
							return true;
						}
				
					}

			//如果未命中,返回false,表示不显示
			return false;			
		}

		//过滤结果
		private void myFilter()
		{
			string ss="";
			SqlDataAdapter myCommand = new SqlDataAdapter("", sqlConnection1);
			// With no search text, no where clause is added and no rows are hidden.
			if (Session["EventArg"]!=null)
				ss=" where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), myCommand.SelectCommand);
			
			DataGrid dg = new DataGrid();
			myCommand.SelectCommand.CommandText = String.Format("Select distinct 物料编号 from 物料档案_基本档案  {0} ",ss);
			DataSet ds = new DataSet();
			myCommand.Fill(ds,"xx");


			DataView myDataView = new DataView(ds.Tables[0]);
						
			dg.DataSource = myDataView;
			dg.DataBind();

			string kk="";
			// Each code is wrapped in "@" so a lookup of "@A1@" cannot match inside "@A12@".
			for (int i=0;i<dg.Items.Count;i++)
			{
				kk=kk+"@"+((TableRow)dg.Items[i]).Cells[0].Text.ToString().Trim()+"@";
			}
            for (int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
			{
				// The material number is read from the first cell of the basic grid's first row,
				// not from the outer cell text.
				string ll="@"+((TableRow)((DataGrid)(((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0]).Controls[0]).Items[0]).Cells[0].Text.ToString().Trim()+"@";

				if (kk.IndexOf(ll)==-1)
				{
					((TableRow)DataGridPro1.theDataGrid.Items[j]).Visible=false;
				}
			}
		}
			
		private void Page_Load(object sender, System.EventArgs e)
		{
			//没有登录时转到登录页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request; the return only guards the rest of the method.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}


			//如果更变了客户端的事件，则重新绘制数据网格，显示检索结果
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Query":
                    {
						QueryResult();//显示查询结果

                        // The range applies to this query only; the next query lists all materials
                        // unless new bounds are set.
                        Session["FromMateriel"]=null;
                        Session["ToMateriel"]=null;

                        Session["Event"]=null;
						break;
                    }
					case "Search":
                    {
				        // Clearing the process-type choice before binding lets the search cover
				        // every step.
				        Session["OKOKGXFL"]=null;

						QueryResult();//显示查询结果

						int i;
						for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
						{
							if ( mySearch(i) == false ) 
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Visible = false;
							}
						}

						Session.Remove("Event");
						Session.Remove("EventArg");
						break;
                    }
					case "Filter":
                    {
						QueryResult();//显示查询结果
						myFilter();
						// Cleared after binding, so the chosen process types affect this rendering
						// only.
						Session["OKOKGXFL"]=null;
				
						Session["Event"] = null;
						break;
                    }
					case "ShowAll":  //显示所有
                    {
				        Session["OKOKGXFL"]=null;

						QueryResult();//显示查询结果

						Session.Remove("Event");
						break;
                    }
					case "Output":
                    {
						// Rebinds from the items already in the grid instead of querying the range
						// again.
						Prepare();//显示查询结果

						Output();//输出内容

						Session["Event"] = null;
						break;
                    }
					case "Print":
                    {
						Prepare();//显示查询结果

						Print(DataGridPro1.theDataGrid);

						Session["Event"] = null;
						break;
                    }

				}
			}//if (Session["Event"]!=null)	

		}

		/// <summary>
		/// Members take indices 0 to 15, matching the fixed loops of 16 used for columns and field
		/// lists.
		/// </summary>
		enum COLName1
		{
			工序类型=0,工序号,工序名称,工序内容,相关信息,工作中心编号,生产设备编号,配备人数,准备工时,单件工时,单件机时,记数点,质量控制点,选择选项,产品配制,备注
		};

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
			this.Init += new System.EventHandler(this.techquery_main_Init);		
		}
		#endregion

		//窗体初始化
		private void techquery_main_Init(object sender, System.EventArgs e)
		{
			// Field lists are stored only on the first request; later loads read them from
			// Session.
			if(!IsPostBack)
			{//首次调用				 
				//从窗体中读取需要显示的参数信息，并保存到Session中，使得跳出后保持值不变

				string[] allFields;
				allFields=new string[16];

				for (int i = 0;i < 16;i++)
					allFields[i] = ((COLName1)(i)).ToString().ToString();

				Session.Add("AllFields_techquery",allFields); 
				// The same array instance is stored for all fields and shown fields, so every
				// field starts visible.
				Session.Add("ShowFields_techquery",allFields);
				Session.Add("KeyField_techquery",allFields[0]);
				Session.Add("NoOrderFields_techquery","");
				
			}

			//设置数据网格布局
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;

			//定义模板列，显示数据方式

			BoundColumn boundcolumn = new BoundColumn();
			// The outer grid's only column, bound to the single column that QueryResult and
			// Prepare create.
			boundcolumn.HeaderText = "查询结果";
			boundcolumn.DataField = "查询结果";
			
			DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			
			//设置网格
			DataGridPro1.bAllowSelection=false;
			// A page size this large keeps every listed material on one page.
			DataGridPro1.PageSize=300000;
		}
	}
}
