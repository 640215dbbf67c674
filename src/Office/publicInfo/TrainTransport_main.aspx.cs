/*
 * Runs a train timetable search. On the first request an empty five-column grid is bound. When the
 * URL carries Event=Query, the grid is filled from session search values, either a station pair or
 * a train number. Edit_DataGridPro1 then runs extra lookups per row to rewrite times, day offsets,
 * distance and fare in the bound cells, and records per-row values in the Station, Day, TypeName
 * and DMeter arrays. A double-click on a row copies that row's values into session and opens the
 * detail page in a dialog. Grid columns are built in the Init handler, before Load binds any data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.Office.publicInfo
{
	public class TrainTransport_main : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the result of the per-row train query in Edit_DataGridPro1; each row replaces it,
		/// so after the loop it reflects the last row looked up.
		/// </summary>
		protected System.Data.DataTable theDTable=new DataTable();
		/// <summary>
		/// Origin and terminus station names of the current train, read in station mode to build
		/// the label in the first cell.
		/// </summary>
		protected System.Data.DataTable theDTablewang=new DataTable();
		/// <summary>
		/// Result of the current fare lookup; the text of its first column up to the first comma
		/// becomes the fare shown.
		/// </summary>
		protected System.Data.DataTable theDTableda=new DataTable();
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Header texts that double as data field names, so they must match the column names the
		/// SELECT statements return.
		/// </summary>
		protected string[] strShowFields,strs;
		/// <summary>
		/// Plain train number per grid row, saved before the first cell is replaced with HTML;
		/// indexed like the grid rows and read by the double-click handler.
		/// </summary>
		protected string[] Station;
		/// <summary>
		/// Day offset per row as a string from "0" to "7"; entries stay null for rows with no match
		/// or with an offset outside that range.
		/// </summary>
		protected string[] Day;
		/// <summary>
		/// Train type name per row, taken from the join with 协同办公_列车类别.
		/// </summary>
		protected string[] TypeName;
		/// <summary>
		/// Distance per row as the text shown in the fourth cell.
		/// </summary>
		protected string[] DMeter;
		protected brametra.CustomControl.DataGridPro DataGridPro1; 	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The double-click handler is attached on every request, postbacks included, because
			// event subscriptions live only on this page instance.
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick); 
			if (!Page.IsPostBack) 			
			{
				Init_ShowAll();
			}
			// A search runs only when the URL carries Event=Query; the search inputs themselves
			// are read from session, not from the query string.
			if (Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString()== "Query")//为查询时
			{
				ShowAll();
				// Must follow ShowAll, since it rewrites the cells of the rows that ShowAll has
				// just bound.
				Edit_DataGridPro1();
				Session["Event"]=null;
			}
		}

		private void Init_ShowAll()
		{
			// top 0 returns no rows but the same five columns, so the grid shows headers only.
			// 硬座票价=0 is a placeholder column whose cells are later overwritten with a fare.
			string strSQl="select distinct top 0 车次,开车时间,到达时间,协同办公_车次编号.公里数,硬座票价=0";
			strSQl+="  from  协同办公_车次编号 ";
			strSQl+="  order by 车次";
			DBZenberia objDB=new DBZenberia();
			// The result is read back from theDataSet under the same table name that was passed
			// in.
			objDB.ExecuteSelectCommand(strSQl, "销售订单_地区商品");
			ShowDataGrid(objDB.theDataSet.Tables["销售订单_地区商品"]);		


		}


		private void ShowAll()
		{
			string strSQl="select distinct 车次,开车时间,到达时间,";
			strSQl+="协同办公_车次编号.公里数,";
			strSQl+="硬座票价=0";
			if(Session["Station"]!=null)
			{
				// A session value of "Station" selects the station-pair search; any other non-null
				// value selects the train-number search.
				if(Session["Station"].ToString()=="Station")
				{
					if(Session["TxtStartStation"]!=null && Session["TxtEndStation"]!=null)
					{
						// a and b are two stops of the same train, joined to their station names
						// through c and d.
						strSQl+="  from  协同办公_车站次序 a ,协同办公_车站次序 b,";
						strSQl+=" 协同办公_车站名称 c ,协同办公_车站名称 d,协同办公_车次编号  ";
						strSQl+="where a.车次编号=b.车次编号 and a.车站编号=c.车站编号 and b.车站编号=d.车站编号 ";

						// Both names are matched with LIKE '%...%' after single quotes are
						// doubled. A partial name can therefore match several stations, and
						// distinct collapses the repeated trains.
						strSQl=strSQl+" and c.车站名称 like '%"+Session["TxtStartStation"].ToString().Replace("'","''")+"%'";
						strSQl=strSQl+" and d.车站名称 like '%"+Session["TxtEndStation"].ToString().Replace("'","''")+"%'";
						// a.车站序号<=b.车站序号 keeps only trains that reach the start station at or
						// before the end station along their route.
						strSQl+=" and a.车次编号=协同办公_车次编号.车次编号  and a.车站序号<=b.车站序号 ";
					}
				}
				else
				{
					if(Session["TxtTrainID"]!=null)
					{
						strSQl+=" from 协同办公_车次编号 ";

						strSQl=strSQl+" where 车次='"+Session["TxtTrainID"].ToString().Replace("'","''")+"'";
					}
				}
			}
			strSQl+="  order by 车次 ";
			DBZenberia objDB=new DBZenberia();
			objDB.ExecuteSelectCommand(strSQl, "销售订单_地区商品");
			ShowDataGrid(objDB.theDataSet.Tables["销售订单_地区商品"]);		
	
		}


		private void Edit_DataGridPro1()
		{
			string thingNumber="";
			string strSQl="";
			if(Session["Station"]!=null)
			{
				// The arrays are sized to the bound rows, so they share the row index that the
				// double-click handler receives.
				Station=new string[DataGridPro1.theDataGrid.Items.Count];
				Day=new string[DataGridPro1.theDataGrid.Items.Count];
				TypeName=new string[DataGridPro1.theDataGrid.Items.Count];
				DMeter=new string[DataGridPro1.theDataGrid.Items.Count];
				if(Session["Station"].ToString()=="Station")
				{
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						strSQl="";
						// The plain train number is kept here because cell 0 is replaced with HTML
						// further down; thingNumber also filters the lookups that follow.
						Station[i]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text;
						thingNumber=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text;

						// Fetches, for this train and the same station patterns, the type, the day
						// and distance of both stops, the departure time at the start stop, the
						// arrival time at the end stop, and both stop names.
						strSQl+=" SELECT  类别名称 ,a.天数,b.天数,a.公里数,b.公里数,a.发车时间,b.到站时间,c.车站名称,d.车站名称";
						strSQl+="  FROM  协同办公_车次编号 ,协同办公_车站次序 a,协同办公_车站次序 b , 协同办公_列车类别 ,";
						strSQl+=" 协同办公_车站名称 c,协同办公_车站名称 d ";
						strSQl+=" WHERE ( 协同办公_车次编号.类别编号 = 协同办公_列车类别.类别编号 ) "; 
						strSQl+=" and 协同办公_车次编号.车次编号 = a.车次编号 and a.车次编号 = b.车次编号";
						strSQl+=" and c.车站编号=a.车站编号 and d.车站编号=b.车站编号 ";
						strSQl=strSQl+" and c.车站名称 like '%"+Session["TxtStartStation"].ToString().Replace("'","''")+"%'";
						strSQl=strSQl+" and d.车站名称 like '%"+Session["TxtEndStation"].ToString().Replace("'","''")+"%'";
						strSQl+=string.Format(" and(  车次 = '{0}' )",thingNumber);	
						
						DBZenberia objDB=new DBZenberia();
						objDB.ExecuteSelectCommand( strSQl, "仓储库存_平均成本");

						// Empties the previous row's table before the field is pointed at this
						// row's result.
						theDTable.Clear();
						this.theDTable=objDB.theDataSet.Tables["仓储库存_平均成本"];

						// Rows without a match keep their bound cell text and leave their array
						// entries null.
						if(this.theDTable.Rows.Count!=0)
						{
							TypeName[i]=this.theDTable.Rows[0][0].ToString();
							// Times are stored with a dot between hour and minute: 8.30 becomes
							// 8:30, and a value with no dot, such as 14, becomes 14:00.
							if(this.theDTable.Rows[0][5].ToString().IndexOf(".")==-1)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text=this.theDTable.Rows[0][5].ToString()+":00";
							}
							else
							{
								string tt=this.theDTable.Rows[0][5].ToString().Substring(0,this.theDTable.Rows[0][5].ToString().IndexOf("."));
								string ss=this.theDTable.Rows[0][5].ToString().Substring(this.theDTable.Rows[0][5].ToString().IndexOf(".")+1);

								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text=tt+":"+ss;

							}

							if(this.theDTable.Rows[0][6].ToString().IndexOf(".")==-1)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text=this.theDTable.Rows[0][6].ToString()+":00";
							}
							else
							{
								string tt=this.theDTable.Rows[0][6].ToString().Substring(0,this.theDTable.Rows[0][6].ToString().IndexOf("."));
								string ss=this.theDTable.Rows[0][6].ToString().Substring(this.theDTable.Rows[0][6].ToString().IndexOf(".")+1);

								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text=tt+":"+ss;

							}


							// The day offset is the difference of the two stops' 天数 values, taken
							// in either sign. For example, start day 1 and end day 2 give -1, so
							// the arrival gets the prefix 第二天 and Day gets "1". A difference of 0
							// gives 当天 and "0". Offsets beyond ±7 add no prefix.
							if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==0)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="当天"+strSQl;
								Day[i]="0";
							}
							else
								if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==1
									||int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-1)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第二天"+strSQl;
								Day[i]="1";
							}
								else
									if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==2
										||int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-2)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第三天"+strSQl;
								Day[i]="2";
							}
									else
										if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==3||
											int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-3)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第四天"+strSQl;
								Day[i]="3";
							}
										else
											if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==4
												||int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-4)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第五天"+strSQl;
								Day[i]="4";
							}
												else
													if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==5
														||int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-5)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第六天"+strSQl;
								Day[i]="5";
							}
														else
															if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==6
																||int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-6)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第七天"+strSQl;
								Day[i]="6";
							}
															else
																if(int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==7
																	||int.Parse(this.theDTable.Rows[0][1].ToString())-int.Parse(this.theDTable.Rows[0][2].ToString())==-7)
							{
								strSQl=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text;
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text="第八天"+strSQl;
								Day[i]="7";
							}

							// A second lookup fetches the train's origin and terminus names for
							// the label.
							strSQl=" ";
							strSQl+=" SELECT c.车站名称,d.车站名称 ";
							strSQl+="  FROM  协同办公_车次编号 ,";
							strSQl+=" 协同办公_车站名称 c,协同办公_车站名称 d ";
							strSQl+=" WHERE 始发站=c.车站编号 and 终点站=d.车站编号 ";
							strSQl+=string.Format(" and(  车次 = '{0}' )",thingNumber);	
						
							DBZenberia objDB2=new DBZenberia();
							objDB2.ExecuteSelectCommand( strSQl, "仓储库存_平均成本");

							theDTablewang.Clear();
							this.theDTablewang=objDB2.theDataSet.Tables["仓储库存_平均成本"];
							string trainNo=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text;
							
							// Cell 0 becomes a bold label that lists the matched stop names, then
							// the train number with its origin--terminus pair, then its type; its
							// ondblclick calls the client function db_Station.
							thingNumber="<b style=\"COLOR: blue;WIDTH: 100%; HEIGHT: 100%;CURSOR: hand; TEXT-ALIGN: center\" ondblclick='db_Station()'> "+this.theDTable.Rows[0][7].ToString()+"--"+this.theDTable.Rows[0][8].ToString()+"<br>"+trainNo+"次("+this.theDTablewang.Rows[0][0].ToString()+"--"+this.theDTablewang.Rows[0][1].ToString()+")"+this.theDTable.Rows[0][0].ToString()+"</b>";
							
                         	((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text=thingNumber;
							// The distance is the absolute difference of the two stops' 公里数
							// values; for example, 120 and 450 give 330.
							if(int.Parse(this.theDTable.Rows[0][3].ToString())-int.Parse(this.theDTable.Rows[0][4].ToString())>0)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text=(int.Parse(this.theDTable.Rows[0][3].ToString())-int.Parse(this.theDTable.Rows[0][4].ToString())).ToString();
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text=(int.Parse(this.theDTable.Rows[0][4].ToString())-int.Parse(this.theDTable.Rows[0][3].ToString())).ToString();
							}
							strSQl="";
							// The train type selects which fare column of 协同办公_类别价格 is read;
							// several type names share one column.
							if(this.theDTable.Rows[0][0].ToString().Trim()=="空调快速" ||this.theDTable.Rows[0][0].ToString().Trim()=="空调特快")
							{
								strSQl=strSQl+" select top 1  空调特快 ";
							}
							if(this.theDTable.Rows[0][0].ToString().Trim()=="空调普快")
							{
								strSQl=strSQl+" select  top 1 空调普快 ";
							}
							if(this.theDTable.Rows[0][0].ToString().Trim()=="空调普慢"||this.theDTable.Rows[0][0].ToString().Trim()=="普慢")
							{
								strSQl=strSQl+" select  top 1 普慢卧铺 ";
							}
							if(this.theDTable.Rows[0][0].ToString().Trim()=="快速"||this.theDTable.Rows[0][0].ToString().Trim()=="特快")
							{
								strSQl=strSQl+" select  top 1 特快 ";
							}
							if(this.theDTable.Rows[0][0].ToString().Trim()=="普快")
							{
								strSQl=strSQl+" select  top 1 普快 ";
							}
							strSQl+="  FROM  协同办公_类别价格";
							// Rows are ordered by distance, and top 1 keeps the smallest bracket
							// at or above the trip distance. For 330 with brackets of 300 and 350,
							// the 350 row is used.
							strSQl=strSQl+string.Format(" WHERE 公里数 > = '{0}' order by 公里数 ",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text);
							DBZenberia objDB1=new DBZenberia();
							objDB1.ExecuteSelectCommand(strSQl, "仓储库存_平均成本");
							theDTableda.Clear();
							this.theDTableda=objDB1.theDataSet.Tables["仓储库存_平均成本"];
							// DMeter is read after cell 3 was overwritten with the computed
							// distance, so it holds that value.
							DMeter[i]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text;
							// For the 普慢 types the fare cell is left blank even though the lookup
							// ran.
							if(this.theDTable.Rows[0][0].ToString().Trim()=="空调普慢"||this.theDTable.Rows[0][0].ToString().Trim()=="普慢")
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text="";
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text=this.theDTableda.Rows[0][0].ToString().Substring(0,this.theDTableda.Rows[0][0].ToString().IndexOf(","));
							}
						}
					}//for
				}
				else
				{
					// Train-number search formats only the first row; an empty result is left
					// as it is.
					if(DataGridPro1.theDataGrid.Items.Count==0)
					{
						return;
					}
					// In train-number mode the times and distance come straight from the bound
					// row, and only the dot-to-colon conversion is applied.
					strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text;
					if(((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text.ToString().IndexOf(".")==-1)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text=strSQl+":00";
					}
					else
					{
						string ff=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text.ToString().Substring(0,((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text.ToString().IndexOf("."));
						string gg=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text.ToString().Substring(((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text.ToString().IndexOf(".")+1);
						((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[1].Text=ff+":"+gg;
					}
					strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
					if(((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text.ToString().IndexOf(".")==-1)
					{
						
						((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text=strSQl+":00";
					}
					else
					{
						string ii=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text.ToString().Substring(0,((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text.ToString().IndexOf("."));
						string hh=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text.ToString().Substring(((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text.ToString().IndexOf(".")+1);
						((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text=ii+":"+hh;
					}
					thingNumber=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[0].Text;
				
					// Joins the type and the origin and terminus names for this train. Here the
					// day offset is the train's own 天数 value, from 0 to 7, rather than a
					// difference.
					strSQl=" SELECT  类别名称,协同办公_车次编号.天数,a.车站名称,b.车站名称 ";
					strSQl+="  FROM  协同办公_车次编号,协同办公_车站名称 a ,协同办公_车站名称 b , 协同办公_列车类别";
					strSQl+=" WHERE ( 协同办公_车次编号.类别编号 = 协同办公_列车类别.类别编号 ) and 始发站=a.车站编号 and 终点站=b.车站编号";
					strSQl+=string.Format(" and(  车次 = '{0}' )",thingNumber);	
						
					DBZenberia objDB=new DBZenberia();
					objDB.ExecuteSelectCommand( strSQl, "仓储库存_平均成本");

					theDTable.Clear();
					this.theDTable=objDB.theDataSet.Tables["仓储库存_平均成本"];


					// In this mode only index 0 of TypeName, DMeter and Day is filled.
					TypeName[0]=this.theDTable.Rows[0][0].ToString();	

					DMeter[0]=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[3].Text;

					if(int.Parse(this.theDTable.Rows[0][1].ToString())==0)
					{
						strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
						((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="当天"+strSQl;
						Day[0]="0";
					}
					else
						if(int.Parse(this.theDTable.Rows[0][1].ToString())==1)
					{
						strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
						((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第二天"+strSQl;
						Day[0]="1";
					}
						else
							if(int.Parse(this.theDTable.Rows[0][1].ToString())==2)
						{
							strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
							((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第三天"+strSQl;
							Day[0]="2";
						}
							else
								if(int.Parse(this.theDTable.Rows[0][1].ToString())==3)
						{
							strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
							((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第四天"+strSQl;
							Day[0]="3";
						}
								else
									if(int.Parse(this.theDTable.Rows[0][1].ToString())==4)
						{
							strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
							((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第五天"+strSQl;
							Day[0]="4";
						}
									else
										if(int.Parse(this.theDTable.Rows[0][1].ToString())==5)
						{
							strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
							((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第六天"+strSQl;
							Day[0]="5";
						}
										else
											if(int.Parse(this.theDTable.Rows[0][1].ToString())==6)
						{
							strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
							((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第七天"+strSQl;
							Day[0]="6";
						}
											else
												if(int.Parse(this.theDTable.Rows[0][1].ToString())==7)
						{
							strSQl=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text;
							((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[2].Text="第八天"+strSQl;
							Day[0]="7";
						}
							  

					string tt=((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[0].Text;
					
					// TrainID is set here for train-number mode; in station mode the double-click
					// handler sets it from Station instead.
					Session.Add("TrainID",tt);
					thingNumber="<b style=\"COLOR: blue;WIDTH: 100%; HEIGHT: 100%; CURSOR: hand;TEXT-ALIGN: center\"ondblclick='db_Station()'> "+tt+"次("+this.theDTable.Rows[0][2].ToString()+"--"+this.theDTable.Rows[0][3].ToString()+")"+this.theDTable.Rows[0][0].ToString()+"</b>";
					
					((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[0].Text=thingNumber;
					strSQl="";
					if(this.theDTable.Rows[0][0].ToString().Trim()=="空调快速" ||this.theDTable.Rows[0][0].ToString().Trim()=="空调特快")
					{
						strSQl=strSQl+" select top 1  空调特快 ";
					}
					if(this.theDTable.Rows[0][0].ToString().Trim()=="空调普快")
					{
						strSQl=strSQl+" select  top 1 空调普快 ";
					}
					if(this.theDTable.Rows[0][0].ToString().Trim()=="空调普慢"||this.theDTable.Rows[0][0].ToString().Trim()=="普慢")
					{
						strSQl=strSQl+" select  top 1 普慢卧铺 ";
					}
					if(this.theDTable.Rows[0][0].ToString().Trim()=="快速"||this.theDTable.Rows[0][0].ToString().Trim()=="特快")
					{
						strSQl=strSQl+" select  top 1 特快 ";
					}
					if(this.theDTable.Rows[0][0].ToString().Trim()=="普快")
					{
						strSQl=strSQl+" select  top 1 普快 ";
					}
					strSQl+="  FROM  协同办公_类别价格";
					// The same bracket rule as in station mode: the first fare row at or above the
					// distance in cell 3.
					strSQl=strSQl+string.Format(" WHERE 公里数 > = '{0}' order by 公里数 ",((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[3].Text);
					DBZenberia objDB1=new DBZenberia();
					objDB1.ExecuteSelectCommand(strSQl, "仓储库存_平均成本");
					theDTableda.Clear();
					this.theDTableda=objDB1.theDataSet.Tables["仓储库存_平均成本"];
					((TableRow)DataGridPro1.theDataGrid.Items[0]).Cells[4].Text=this.theDTableda.Rows[0][0].ToString().Substring(0,this.theDTableda.Rows[0][0].ToString().IndexOf(","));
				}
			}
		}


		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
				DataGridPro1.DataBind(); 
		}


		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{	
			//rowIndex，colIndex 为用户双击的当前行下标和列下标  
			string[] thingNumber=new string[2];
			// Stores the formatted departure and arrival texts of the clicked row; the arrival
			// text carries any day prefix added earlier.
			thingNumber[0]=((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[1].Text;
			thingNumber[1]=((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[2].Text;
			Session.Add("thingNumber",thingNumber);
			// In station mode each row can be a different train, so the clicked row's plain number
			// from Station replaces TrainID.
			if(Session["Station"].ToString()=="Station")
			{
				Session.Add("TrainID",Station[iMouseDblClickedRowIndex]);
			}
			// These arrays are instance fields filled by Edit_DataGridPro1. They are not kept
			// between requests, so they hold values only if that method ran on this page instance.
			Session.Add("Day",this.Day[iMouseDblClickedRowIndex]);
			Session.Add("TypeName",this.TypeName[iMouseDblClickedRowIndex]);
			Session.Add("DMeter",this.DMeter[iMouseDblClickedRowIndex]);

			// Opens TrainTransport_Particular_Query.aspx in a 700 by 500 dialog once the session
			// values are in place.
			JSUtil.OpenDialog(this,"TrainTransport_Particular_Query.aspx",700,500, "TrainTransport_main");
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Init handler it attaches is
		/// raised by base.OnInit in the same call.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.TrainTransport_main_Init);

		}
		#endregion
		/// <summary>
		/// Builds the grid's columns during Init, before Load binds data. Each BoundColumn's
		/// DataField equals its header text, so it binds to the result column of that name.
		/// </summary>
		private void TrainTransport_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;

			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full; 


			//各列的宽度
			DataGridPro1.szColumnsWidth="250,100,100,100,100";	


			//显示的字段标题,对应以下字段
			strShowFields=new string []{"车次","开车时间","到达时间","公里数","硬座票价" };

			System.Web.UI.WebControls.BoundColumn boundcolumn;
			
			// GetUpperBound(0) is the last index, so each of the five names gets a column in
			// order, matching the five widths in szColumnsWidth.
			for (int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{		
				boundcolumn = new System.Web.UI.WebControls.BoundColumn();
				boundcolumn.HeaderText = strShowFields[i]; 
				boundcolumn.DataField = strShowFields[i]; 
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}//FOR
	
		}
	}
}
