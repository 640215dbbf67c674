/*
 * Shows and edits one salesperson's twelve monthly forecast figures (quantity and amount) for one
 * year, stored in 销售订单_人员分析, inside a frameset. The year and salesperson arrive as a
 * semicolon-separated pair in the strLeft query value and are kept in ViewState["strSelection"];
 * the Event query value then picks add, edit or one of their saves. Every view fills theDTable,
 * appends a totals row from CalculateSum and binds it to DataGridPro1. In add or edit mode the
 * cells become HTML inputs named RowiColumnj, which DataGridPro_TOtable reads back from
 * Request.Form before SaveAddRecord or SaveEditRecord write the months. After a save, startup
 * script reloads or resubmits the sibling frames.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///	Summary description for personnel_below.
	/// </summary>
	public class personnel_below : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose three bound columns are added in personnel_below_Init; its items are indexed
		/// one-to-one with theDTable rows after each bind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Working table shared by every method; loads replace the reference and
		/// DataGridPro_TOtable rebuilds it. A new page instance is created per request, so a save
		/// must refill it from the posted form first.
		/// </summary>
		protected System.Data.DataTable theDTable = new DataTable();		    
		/// <summary>
		/// Single connection shared by CalculateSum and both save methods, each of which opens and
		/// closes it around its own commands.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//显示字段数组
		protected string[] strShowFileds;
		/// <summary>
		/// These two boxes carry the current mode: "Yes" in the box for add or edit while the grid
		/// shows inputs, empty otherwise.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtEditState;
		protected System.Web.UI.WebControls.TextBox txtAddState;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in uid in the session are sent to the login page.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Response.End stops processing so nothing below runs for an anonymous request.
				Response.End();
				return;
			}          			
			// First request: an empty grid shaped by a "top 0" query, with both mode boxes
			// cleared.
			if(Page.IsPostBack == false)
			{
				Session["Event"] = null;	
				DataGridPro_Init();
				txtAddState.Text="";
				txtEditState.Text="";			
			}
			
            // An empty strLeft resets the grid; a non-empty one selects the year and salesperson
            // to show.
            if(Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{	
					DataGridPro_Init();
					txtEditState.Text="";
					txtAddState.Text="";
				}
				else
				{
					string strQuery=Request.QueryString["strLeft"];
					// Later code reads element 0 as the year and element 1 as the salesperson, so
					// the value must contain a semicolon between them.
					string[] strTemp=strQuery.Split(';');	
					// Kept in ViewState so Edit and EditSave on later postbacks know which
					// salesperson and year are on screen.
					this.ViewState.Add("strSelection",strTemp);									
					DataGridPro_ShowALL(strTemp);	
					txtEditState.Text="";
					txtAddState.Text="";
				}
			}

			// Runs last, so an Event action can replace the grid that the code above just bound.
			EventDealWith();

		}

		/// <summary>
		/// Acts on the Event query value; an absent or unrecognised value leaves the page as
		/// Page_Load built it.
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":				
						// Emits script that points the form's action at the page without a query
						// string, so the next post does not repeat this event.
						JSUtil.ExecuteBlock(this, "personnel_below.action=\"personnel_below.aspx\""); 						
						txtEditState.Text="";
						txtAddState.Text="";
						// theDTable is empty on this new request, so it is rebuilt from the posted
						// inputs before saving.
						DataGridPro_TOtable();

						if(SaveAddRecord()==true)
						{
							string[] strTemp=new string[2];
							
							// The year and salesperson for the refreshed grid come from
							// Session["txtValue"], the same pair SaveAddRecord inserted under.
							strTemp=(string[])Session["txtValue"];
							DataGridPro_ShowALL(strTemp);
							// After an add, the top frame is reloaded and the forms in the main
							// and left frames are resubmitted with Event=ShowAll.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnel_top.aspx\";");				
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].personnel_main.action=\"personnel_main.aspx?Event=ShowAll\";");													
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnel_main");
   
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].personnel_left.action=\"personnel_left.aspx?Event=ShowAll\";");								
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].personnel_left");
			
						}     
						break;

					case "EditSave":
						JSUtil.ExecuteBlock(this, "personnel_below.action=\"personnel_below.aspx\"");
				
						txtEditState.Text="";
						txtAddState.Text="";
						// Same rebuild as for AddSave; SaveEditRecord reads these twelve rows.
						DataGridPro_TOtable();
						if(SaveEditRecord()==true)
						{
							string[] strTemp=new string[2];
							
							// Edit saves use the ViewState selection, and only the top and left
							// frames are refreshed.
							strTemp=(string[])this.ViewState["strSelection"];
							DataGridPro_ShowALL(strTemp);	
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnel_top.aspx\";");				
							
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].personnel_left.action=\"personnel_left.aspx?Event=ShowAll\";");								
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].personnel_left");
						}
						break;
					case "Add":
						JSUtil.ExecuteBlock(this, "personnel_below.action=\"personnel_below.aspx\"");										
						txtAddState.Text="Yes";
						txtEditState.Text="";
						// Add starts from an empty table with the three aliased columns, then adds
						// thirteen blank rows (twelve months plus totals) and renders them as
						// inputs.
						DataGridPro_Init();
						DataGridPro_AddRows();
						DataGridPro_Text();
						break;
					case "Edit":
						JSUtil.ExecuteBlock(this, "personnel_below.action=\"personnel_below.aspx\"");						
						// Without a stored selection, Edit does nothing.
						if(this.ViewState["strSelection"]!=null)
						{							
							string[] strTemp=new string[2];
							
							strTemp=(string[])this.ViewState["strSelection"];
							// Builds all twelve month rows plus totals, so DataGridPro_Text shows
							// inputs for every month.
							AutoGenMonth(strTemp);
							
							DataGridPro_Text();
							txtEditState.Text="Yes";
							
							txtAddState.Text="";
						}
						break;
				}
			}
		}

		//转义SQL字符串中的单引号
		private static string SqlText(string strValue)
		{
			// Doubles single quotes so a value can sit inside a '...' SQL literal; for example a'b
			// becomes a''b. Null becomes an empty string.
			return strValue==null ? "" : strValue.Replace("'","''");
		}
	
		//刚载入页面时，显示相应的信息
		private void DataGridPro_ShowALL(string[] strTemp)
		{
			// Reads only the months that have rows, so missing months are absent rather than
			// blank; the totals row is then appended as the last row.
			string strSQL=string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_人员分析  where 年='{0}' and  销售员='{1}'" ,SqlText(strTemp[0]),SqlText(strTemp[1]));			
			DBZenberia dbTemp=new DBZenberia();			
			dbTemp.ExecuteSelectCommand(strSQL,"销售订单_人员分析");	
			theDTable=dbTemp.theDataSet.Tables["销售订单_人员分析"];
			
			CalculateSum(strTemp);

			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Always produces twelve rows numbered 1 to 12 and fills quantity and amount where a
		/// stored month matches. For example, if only months 3 and 7 are stored, rows 3 and 7 get
		/// figures and the other ten stay empty. The appended totals row makes thirteen rows.
		/// </summary>
		private void AutoGenMonth(string[] strTemp)
		{
			// Init supplies the three aliased columns with no rows; the Clear below keeps that
			// true whatever Init returns.
			DataGridPro_Init();
			theDTable.Rows.Clear();
			for(int i=0;i<12;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}		
			string strSQL=string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_人员分析  where 年='{0}' and  销售员='{1}'" ,SqlText(strTemp[0]),SqlText(strTemp[1]));			
			DBZenberia dbTemp=new DBZenberia();			
			// The table name here is only the key used to read the result back on the next line.
			dbTemp.ExecuteSelectCommand(strSQL,"销售订单_产品分析");	
			DataTable dtTemp=dbTemp.theDataSet.Tables["销售订单_产品分析"];
			for(int i=0;i<12;i++)
			{
				theDTable.Rows[i][0]=i+1;
			}
			for(int i=0;i<12;i++)
			{
				for(int j=0; j<dtTemp.Rows.Count;j++ )
				{
					// Months are compared as text, so the generated int and the stored month match
					// regardless of column type.
					if(theDTable.Rows[i][0].ToString()==dtTemp.Rows[j][0].ToString())
					{
						theDTable.Rows[i][1]=dtTemp.Rows[j][1];
						theDTable.Rows[i][2]=dtTemp.Rows[j][2];
					}

				}
			}

			
			
			CalculateSum(strTemp);

			ShowDataGrid(theDTable);
		}
		//计算合计
		private void CalculateSum(string[] strTemp)
		{
			// Appends one row whose quantity and amount cells hold the sums over all stored months
			// for the year and salesperson; its month cell stays empty and is later labelled as
			// the subtotal.
			SqlDataReader dataReader;		
			SqlCommand mySqlCmd=new SqlCommand();
			mySqlCmd.Connection=sqlConnection1;
			// Closing first means Open does not throw if the connection was left open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			mySqlCmd.CommandText=string.Format("select sum(预计销售数量),sum(预计销售金额)  from 销售订单_人员分析  where   年='{0}'  and 销售员='{1}' ",SqlText(strTemp[0]), SqlText(strTemp[1]));
	
			dataReader=mySqlCmd.ExecuteReader();

			// An aggregate query without GROUP BY returns exactly one row, so the totals row is
			// always added; if converting a sum throws, that cell stays empty.
			if(dataReader.Read())
			{
				theDTable.Rows.Add(theDTable.NewRow());
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][1]=decimal.Parse(GNUtil.GetValidFigure(dataReader[0].ToString()));
				}
				catch{}
				try
				{
					theDTable.Rows[theDTable.Rows.Count-1][2]=decimal.Parse(GNUtil.GetValidFigure(dataReader[1].ToString()));
				}
				catch{}
			}
			sqlConnection1.Close();
		}
		//初始化数据网格
		private void DataGridPro_Init()
		{
			// Overwrites the column names set in Init with select expressions. The BoundColumns
			// already took the names, and the aliases equal those names, so binding still lines
			// up.
			strShowFileds[0] = "销售订单_人员分析.月  as   月份";
			strShowFileds[1] = "销售订单_人员分析.预计销售数量  as  数量";
			strShowFileds[2] = "销售订单_人员分析.预计销售金额  as  金额";
			// "top 0" returns no rows but gives the DataTable the three aliased columns, e.g.
			// select top 0 a as 月份,b as 数量,c as 金额 from the table.
			string strSQL="select top 0 " + strShowFileds[0];
			for(int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
			{
				strSQL += "," + strShowFileds[i];
			}
			strSQL += "  from  销售订单_人员分析";

			DBZenberia dbTemp=new DBZenberia();			
			dbTemp.ExecuteSelectCommand(strSQL,"销售订单_人员分析");	
			theDTable.Clear();
			theDTable = dbTemp.theDataSet.Tables["销售订单_人员分析"];

			ShowDataGrid(theDTable);		
		}
		//添加一些行
		private void DataGridPro_AddRows()
		{			
			// Thirteen rows: twelve months plus the last row that DataGridPro_Text renders
			// read-only as totals.
			for(byte i=0;i<13;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}		
			ShowDataGrid(theDTable);		
		}
		//显示网格面板
		private void ShowDataGrid(System.Data.DataTable DT)
		{   
			//显示数据网格			
			DataGridPro1.DataSource=DT;
			// After binding, each grid item matches the DataTable row at the same index, which the
			// styling below relies on.
			DataGridPro1.DataBind();
			
		
			// Each pass sets the row height and centres the month cell; the last item's first cell
			// is coloured and labelled as the subtotal row. With zero rows the loop body never
			// runs.
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height=System.Web.UI.WebControls.Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
				((TableRow)DataGridPro1.theDataGrid.Items[DT.Rows.Count-1]).Cells[0].BackColor=Color.Violet;
				((TableRow)DataGridPro1.theDataGrid.Items[DT.Rows.Count-1]).Cells[0].Text="小计";
			}
		}
		//重新载入文本中要显示的内容
		private void DataGridPro_Text()
		{	
			// Rebinds, then replaces each cell's text with raw HTML, so the page posts values
			// under names rather than through grid controls.
			ShowDataGrid(theDTable);		
			string strTemp="";//为了节省变量
			// With thirteen items, rows 0 to 11 become editable and row 12 becomes the read-only
			// totals; no items means nothing is rendered.
			int iLast=DataGridPro1.theDataGrid.Items.Count-1;
			for(int i = 0; i <= iLast;i++)
			{
				for(int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					// Input name such as "Row4Column2" for row 4, amount column;
					// DataGridPro_TOtable reads these exact names back.
					strTemp = "Row" + i.ToString() + "Column" + j.ToString();					
					if( i == iLast)
					{
						//最后一行为小计，只读
						((TableRow)DataGridPro1.theDataGrid.Items[iLast]).Cells[0].Text="小计";
						DataGridPro1.theDataGrid.Items[iLast].Cells[0].Style.Add("TEXT-ALIGN", "center");
						((TableRow)DataGridPro1.theDataGrid.Items[iLast]).Cells[0].BackColor=Color.Violet;
						DataGridPro1.theDataGrid.Items[iLast].Cells[1].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">", "Row" + iLast.ToString() + "Column1", theDTable.Rows[iLast][1].ToString());
						DataGridPro1.theDataGrid.Items[iLast].Cells[2].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">", "Row" + iLast.ToString() + "Column2", theDTable.Rows[iLast][2].ToString());
						// The totals row is the last item, so the method ends here once it is
						// rendered.
						return;
					}
					if( j == 0)			
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].BackColor=Color.LightBlue;
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
						// The month cell shows the stored month, or i+1 when the row has none, as
						// in freshly added rows.
						if(theDTable.Rows[i][0].ToString()!="" && theDTable.Rows[i][0].ToString()!=null)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text =theDTable.Rows[i][0].ToString();
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text = Convert.ToString(i+1,10);							
						}
					}
					else if( j == 1)			
					{							
						// Quantity input limited to 8 characters, prefilled with the row's current
						// value; the amount column below gets the same markup with a different
						// title and change handler.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"" + strTemp + "\""+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"" + theDTable.Rows[i][j].ToString() + "\" " + " type=\"text\" title=\"输入数量\" maxLength=\"8\" onchange=\"return numOnchange()\"  " +  " onkeydown=\"return MyOnKeyDown()\"  " + " onkeyup=\"return MyOnKeyUp()\"" +  ">";						
					}
					else
					{							
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"" + strTemp + "\""+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"" + theDTable.Rows[i][j].ToString() + "\" " + " type=\"text\" title=\"输入金额\" maxLength=\"8\" onchange=\"return moneyOnchange()\"  " +  " onkeydown=\"return MyOnKeyDown()\"  " + " onkeyup=\"return MyOnKeyUp()\"" +  ">";						
					}
				}
			}
		}
		//保存将所要显示的东西存到DataTable窗体，以备显示,注意最后一行的小计，我们把它们存放在最后一行而没有显示，无论添加还是修改
		private void DataGridPro_TOtable()
		{
			//我们所要添加的是月份,数量，金额，我们只有根据Request.Form()来添加
			theDTable.Clear();
			// Columns are reset to typed int and decimal, so only convertible posted text is
			// stored.
			theDTable.Columns.Clear();
			theDTable.Columns.Add(new System.Data.DataColumn("月份",typeof(int)  ) );
			theDTable.Columns.Add(new System.Data.DataColumn("数量",typeof(decimal)  ) );
			theDTable.Columns.Add(new System.Data.DataColumn("金额",typeof(decimal)  ) );
			// Creates one row fewer than the grid has items, so the totals row is not carried
			// over; thirteen items give twelve rows.
			for(int i = DataGridPro1.theDataGrid.Items.Count-1; i >0;i--)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			for(int i =0; i <theDTable.Rows.Count;i++)
			{
				// A field is used only when it was posted and is non-empty. Its month is set to
				// i+1, and a conversion failure leaves that cell DBNull. For example,
				// Row0Column1="12" with Row0Column2 empty gives row 0 = (1, 12, DBNull).
				if(Request.Form["Row"+i.ToString()+"Column1"]!=""&&Request.Form["Row"+i.ToString()+"Column1"]!=null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][1]=System.Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column1"].ToString());							   
					
					}
					catch{} 
				}
				
				if(Request.Form["Row"+i.ToString()+"Column2"]!=""&&Request.Form["Row"+i.ToString()+"Column2"]!=null)
				{
					try
					{
						theDTable.Rows[i][0]=i+1;
						theDTable.Rows[i][2]=System.Convert.ToDecimal(Request.Form["Row"+i.ToString()+"Column2"].ToString());							   
					
					}
					catch{}					
				}
			}
			
		}
		
		//添加的保存，即当单击提交表单时，把数据添加到数据库中
		private bool SaveAddRecord()
		{
			// The year and salesperson must be in Session["txtValue"], otherwise nothing is
			// written and false is returned.
			decimal nNumber=0;
			decimal nMoney=0;
			int iYear=2002;
			string strxsy="";
			string strUser="admin";		
			int iReviseTimes=0;
			if(Session["txtValue"]!=null)
			{
				// int.Parse throws if the stored year is not a whole number.
				iYear=int.Parse(((string[])Session["txtValue"])[0]);
				strxsy=((string[])Session["txtValue"])[1];
			}
			else
			{
				return false;
			}
			if(Session["uid"]!=null)
			{
				strUser=Session["uid"].ToString();
			}
			SqlCommand mySqlCmd=new SqlCommand();
			mySqlCmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			// Needs at least twelve rows in theDTable, as DataGridPro_TOtable gives for a
			// thirteen-item grid.
			for(int i=0;i<12;i++)
			{
				iReviseTimes=0;
				nNumber=0;
				nMoney=0;
				for(int j=1;j<3;j++)
				{
					if(theDTable.Rows[i][j]!=DBNull.Value)
					{
						if(j==1)
						{
							nNumber=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());	
						}
						else
						{
							nMoney=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());								
						}
					}
					else
					{
						// Here the counter holds the number of empty cells in the row; two means
						// the month was left blank.
						iReviseTimes++;
					}
				}
				// A month is skipped only when both cells are empty; with one filled, the other is
				// inserted as 0 (quantity 5 with no amount inserts 5 and 0).
				if(iReviseTimes!=2)
				{
                    // Today's date is used for both created and modified fields, formatted with
                    // the current culture's short date pattern.
                    mySqlCmd.CommandText=string.Format("insert into 销售订单_人员分析(销售员,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}',{1},{2},{3},{4},'{5}','{6}','{7}','{8}')",SqlText(strxsy),iYear,i+1,nNumber,nMoney,DateTime.Today.ToShortDateString(),SqlText(strUser),DateTime.Today.ToShortDateString(),SqlText(strUser));
					try
					{
						mySqlCmd.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, brametra.enumerations.Modules.SalesOrder_Attemper, null, "增加表“销售订单_人员分析”中记录成功！");
					}
					catch(Exception oe) 
					{
						// The first failing insert alerts the user, closes the connection and
						// returns false; rows already inserted by this loop are not rolled back.
						JSUtil.Alert(this, "更新数据库出错！原因为：" + oe.Message.ToString());
						sqlConnection1.Close();	
						return false;
					}
				}
			}
			
			sqlConnection1.Close();	
			return true;
		}
		//修改保存，当点击提交表单时，把修改好的记录添加到数据库中
		private bool SaveEditRecord()
		{
			// For each of the twelve months, inserts the month when no row exists for it, or
			// updates it when the stored figures differ and increments its 修改次数.
			decimal nNumber=0;
			decimal nMoney=0;
			int iYear=2002;
			string strxsy="";
			string strUser="admin";
			int iReviseTimes=0;
			if(this.ViewState["strSelection"]!=null)
			{
				iYear=int.Parse(((string[])this.ViewState["strSelection"])[0]);
				strxsy=((string[])this.ViewState["strSelection"])[1];
			}
			else
			{
				return false;
			}
			if(Session["uid"]!=null)
			{
				strUser=Session["uid"].ToString();
			}
			SqlCommand mySqlCmd=new SqlCommand();
			mySqlCmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<12;i++)
			{
				iReviseTimes=0;
				nNumber=0;
				nMoney=0;
				for(int j=1;j<3;j++)
				{
					// A blank cell leaves its value at 0, so a stored month whose inputs were
					// cleared is updated to zero rather than removed.
					if(theDTable.Rows[i][j]!=DBNull.Value)
					{
						if(j==1)
						{
							nNumber=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());	
						}
						else 
						{
							nMoney=System.Convert.ToDecimal(theDTable.Rows[i][j].ToString());								
						}
					}
					else
					{
						iReviseTimes++;
					}
				}
				// A month with no stored row is inserted exactly as in SaveAddRecord, and skipped
				// when both cells are blank.
				if(!InspectRepeatRecord(iYear,i+1,strxsy))
				{
					if(iReviseTimes!=2)
					{
                        mySqlCmd.CommandText=string.Format("insert into 销售订单_人员分析(销售员,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values ('{0}',{1},{2},{3},{4},'{5}','{6}','{7}','{8}')",SqlText(strxsy),iYear,i+1,nNumber,nMoney,DateTime.Today.ToShortDateString(),SqlText(strUser),DateTime.Today.ToShortDateString(),SqlText(strUser));
						try
						{
							mySqlCmd.ExecuteNonQuery();	
							DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, brametra.enumerations.Modules.SalesOrder_Analysis, null, "增加表“销售订单_人员分析”中记录成功！");
						}
						catch(Exception oe) 
						{
							JSUtil.Alert(this, "更新数据库出错！原因为：" + oe.Message.ToString());
							sqlConnection1.Close();	
							return false;
						}
					}
				}
				else
				{
					// Updates only when the figures changed. For example, stored (10, 200) and
					// posted (10, 250) does not match, so the row is updated; posted (10, 200)
					// leaves it untouched.
					if(IsEditedRecord(iYear,i+1,strxsy,nNumber,nMoney))
					{
						// The counter is reused to hold the new edit count, which is the stored
						// count plus one.
						iReviseTimes=GetEditCount(iYear,i+1,strxsy);										
					
							mySqlCmd.CommandText=string.Format("update  销售订单_人员分析  set 预计销售数量={0},预计销售金额={1},修改日期='{2}',修改人='{3}',修改次数={4} where 销售员='{5}' and 年={6} and 月={7} ",nNumber,nMoney,DateTime.Today.ToShortDateString(),SqlText(strUser),iReviseTimes,SqlText(strxsy),iYear,i+1);
						
						try
						{
							mySqlCmd.ExecuteNonQuery();
							DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, brametra.enumerations.Modules.SalesOrder_Attemper, null, "修改表“销售订单_人员分析”中记录成功！");
						}
						catch(Exception oe) 
						{
							JSUtil.Alert(this, "更新数据库出错！原因为：" + oe.Message.ToString());
							sqlConnection1.Close();	
							return false;
						}
					}
				}
			}
			sqlConnection1.Close();	
			return true;
		}
		//检验该记录是否已修改
		private bool IsEditedRecord(int iYear,int iMonth,string strSalesID,decimal nNum,decimal nMoney)
		{
			// Returns true when no row matches the year, month, salesperson and both figures,
			// meaning the posted figures differ from the stored ones.
			bool b=true;
			  
			string strSql=string.Format("select *  from   销售订单_人员分析   where 年={0} and 月={1} and   销售员='{2}'  and 预计销售数量={3} and 预计销售金额={4} " ,iYear,iMonth,SqlText(strSalesID),nNum,nMoney);			
			DBZenberia dbTemp=new DBZenberia();			
			// The table name passed here is only a result key; the returned number is compared
			// against 1 as a row count.
			if(dbTemp.ExecuteSelectCommand(strSql," 销售订单_人员分析")<1)
				b=true;
			else
				b=false;
			return b;
		}
		//检验是否有重复的记录
		private bool InspectRepeatRecord(int iYear,int iMonth,string strSalesID)
		{
			// Returns true when any row exists for the year, month and salesperson, whatever its
			// figures.
			bool b=false;
			
			string strSql=string.Format("select *  from   销售订单_人员分析   where 年={0} and 月={1} and   销售员='{2}'" ,iYear,iMonth,SqlText(strSalesID));			
			DBZenberia dbTemp=new DBZenberia();			
			if(dbTemp.ExecuteSelectCommand(strSql," 销售订单_人员分析")<1)
				b=false;
			else
				b=true;
			return b;
		}
		//获得修改次数
		private int GetEditCount(int iYear,int iMonth,string strSalesID)
		{
			// Returns the stored 修改次数 plus one. A null or unparsable count counts as 0 and gives
			// 1, and 0 is returned when no row exists.
			int iCount;
			string strSql=string.Format("select 修改次数  from   销售订单_人员分析   where 年={0} and 月={1} and   销售员='{2}'" ,iYear,iMonth,SqlText(strSalesID));			
			DBZenberia dbTemp=new DBZenberia();			
			if(dbTemp.ExecuteSelectCommand(strSql,"销售订单_人员分析")>=1)
			{
				DataTable dtTemp=dbTemp.theDataSet.Tables["销售订单_人员分析"];
				// Convert.ToInt16 with base 10 throws above 32767, and that also falls back to 0.
				try{iCount=Convert.ToInt16(dtTemp.Rows[0]["修改次数"].ToString(),10);}
				catch{iCount=0;}
				iCount++;
				return iCount;

			}
			return 0;
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit raises Init, so the Init handler attached
		/// there is called.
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
			this.Init += new System.EventHandler(this.personnel_below_Init);

		}
		#endregion

		/// <summary>
		/// Adds the three bound columns on every request, before data binding, with DataFields
		/// equal to the SQL aliases 月份, 数量 and 金额.
		/// </summary>
		private void personnel_below_Init(object sender, System.EventArgs e)
		{
			//初始化DataGridPro控件...
			this.DataGridPro1.bAllowSelection = false;
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// One width per column, in the order month, quantity, amount.
			this.DataGridPro1.szColumnsWidth = "32,150,150"; //设置列宽，最好为偶数
			//设置显示列字段
			strShowFileds = new string[3];
			strShowFileds[0] = "月份";
			strShowFileds[1] = "数量";
			strShowFileds[2] = "金额";
			for(int i = 0; i <= strShowFileds.GetUpperBound(0); i ++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText=strShowFileds[i];
				boundColumn.DataField = strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}

	}
}
