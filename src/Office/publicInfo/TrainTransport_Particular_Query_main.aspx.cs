/*
 * Shows the stop-by-stop timetable of the train named in Session["TrainID"] as a six-column grid,
 * and highlights the stretch between the start and end stations the user typed. The Init handler
 * adds the bound columns in a fixed order. Page_Load then runs ShowAll, which queries and binds
 * the rows, and after that Edit_DataGridPro1, which rewrites the bound cells. Edit_DataGridPro1
 * reaches every cell by position, so the order of strShowFields, the aliases in the SELECT and the
 * cell indices used below must stay in step.
 */
namespace brametra.Office.publicInfo
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	///		Summary description for TrainTransport_Particular_Query_main.
	/// </summary>
	public class TrainTransport_Particular_Query_main : System.Web.UI.Page
	{
		protected DataTable theDTable=new DataTable();
		protected DataTable theDTablewang= new DataTable();
		protected DataTable theDTableda= new DataTable();
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[] strShowFields;
		protected string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{

			ShowAll();
			Edit_DataGridPro1();
		}

		/// <summary>
		/// Cells 2 and 3 hold arrival and departure times stored as hour.minute numbers. For
		/// example "8.30" becomes "8:30" and "14" becomes "14:00". A value of "0" means no arrival
		/// (the first stop) or no departure (the last stop), and the first loop leaves it
		/// untouched.
		/// </summary>
		private void Edit_DataGridPro1()			//车次时刻信息的设置
		{
			int StartStation=0;
			int EndStation=0;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Items[i].Cells[2].Text!="0")
				{
					string time=DataGridPro1.theDataGrid.Items[i].Cells[2].Text;
					if(time.IndexOf(".")==-1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text=time.ToString()+":00";
					}
					else
					{
						string hour=time.Substring(0,time.IndexOf("."));
						string min=time.Substring(time.IndexOf(".")+1);
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text=hour.ToString()+":"+min.ToString();
					}
				}
				if(DataGridPro1.theDataGrid.Items[i].Cells[3].Text!="0")
				{
					string time=DataGridPro1.theDataGrid.Items[i].Cells[3].Text;
					if(time.IndexOf(".")==-1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[3].Text=time.ToString()+":00";
					}
					else
					{
						string hour=time.Substring(0,time.IndexOf("."));
						string min=time.Substring(time.IndexOf(".")+1);
						DataGridPro1.theDataGrid.Items[i].Cells[3].Text=hour.ToString()+":"+min.ToString();
					}
				}
			}
			// This loop runs after the formatting pass, so a cell that still equals "0" is exactly
			// one that the first loop skipped.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString()=="0")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="<-始发站->";
					DataGridPro1.theDataGrid.Items[i].Cells[2].ForeColor=Color.Blue;
				}
				if(DataGridPro1.theDataGrid.Items[i].Cells[3].Text.ToString()=="0")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text="<-终点站->";
					DataGridPro1.theDataGrid.Items[i].Cells[3].ForeColor=Color.Blue;
				}
				if(Session["TxtStartStation"]!=null&&Session["TxtEndStation"]!=null)
				{
					string Station1="";
					string Station2="";
					// Station matching is by prefix: the trimmed stop name is cut to the length of
					// the typed station and then compared. If several stops match, the last one in
					// grid order wins, because each match overwrites StartStation or EndStation
					// with that row's stop number from cell 0.
					if(DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim().Length>Session["TxtStartStation"].ToString().Length)
					{
						Station1=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim().Substring(0,Session["TxtStartStation"].ToString().Length);
					}
					else
					{
						Station1=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();
					}
					if(Station1==Session["TxtStartStation"].ToString())
					{
						StartStation=int.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString());
					}
					if(DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim().Length > Session["TxtEndStation"].ToString().Length)
					{
						Station2=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim().Substring(0,Session["TxtEndStation"].ToString().Length);
					}
					else
					{
						Station2=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();
					}
					if(Station2==Session["TxtEndStation"].ToString())
					{
						EndStation=int.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString());
					}
				}
			}
			
			
			// 上色// 上色:出发站到终点站之间的站的行背景色为淡蓝色 //
			if(StartStation!=0&&EndStation!=0)
			{
				for(int j=StartStation-1;j<EndStation;j++)
				{
					for(int k=0;k<6;k++)
					{
						DataGridPro1.theDataGrid.Items[j].Cells[k].BackColor=Color.LightBlue;
				}
					
				}
			}
		}
		
		private void ShowAll()
		{
			// The aliases 站次, 经停站 and the others must equal the DataField names that the Init
			// handler sets, or the bound columns will find no data.
			string ShowCmd="select distinct 车站序号 as 站次,协同办公_车站名称.车站名称 as 经停站,到站时间,发车时间,";
			ShowCmd+="协同办公_车站次序.公里数,协同办公_车站次序.天数 ";
			ShowCmd+=" from 协同办公_车站名称,协同办公_车站次序 ,协同办公_车次编号";
			ShowCmd+=" where 协同办公_车站名称.车站编号=协同办公_车站次序.车站编号";
			ShowCmd+=" and 协同办公_车次编号.车次编号=协同办公_车站次序.车次编号 ";
			// With no train in session the grid is never bound, so it stays empty and both loops
			// in Edit_DataGridPro1 do nothing.
			if(Session["TrainID"]==null)
			{
				return;
			}
			// Single quotes are doubled so the train number stays inside the SQL string literal.
			ShowCmd+=string.Format(" and 车次='{0}'",Session["TrainID"].ToString().Trim().Replace("'","''"));
			ShowCmd+=@"  order by 站次 ";
			DBZenberia theDB= new DBZenberia();
			theDB.ExecuteSelectCommand(ShowCmd,"销售订单_地区商品");
			ShowDataGrid(theDB.theDataSet.Tables["销售订单_地区商品"]);
		}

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.TrainTransport_Particular_Query_main_Init);

		}
		#endregion

		/// <summary>
		/// The columns are built in Init on every request, so they exist before ShowAll binds.
		/// szColumnsWidth lists one width per column, six in all.
		/// </summary>
		private void TrainTransport_Particular_Query_main_Init(object sender, System.EventArgs e)
		{
			
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="50,100,100,100,100,100";
			strShowFields=new string[6];
			strShowFields[0]="站次";
			strShowFields[1]="经停站";
			strShowFields[2]="到站时间";
			strShowFields[3]="发车时间";
			strShowFields[4]="公里数";
			strShowFields[5]="天数";
				
			
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn col1=new BoundColumn();
				col1.HeaderText=strShowFields[i];
				col1.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(col1);
			}
		}
	}
}
