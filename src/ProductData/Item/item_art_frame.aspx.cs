/*
 * Shows the 工艺路线_工艺文件 rows of one 物料编号 in a grid and tells three sibling frames which row was
 * picked. On first load the Init handler reads the table's column names into the session array
 * "strstemporarily", which the queries here and the filter page reuse. Grid columns are rebuilt
 * from that array on every request. Each query method reads the 自动编号 of every row into StrAL and
 * then runs the same command again to bind the grid, so StrAL index i holds the id of grid row i.
 * strID and StrAL survive postbacks through ViewState, and a session "Event" set by another page
 * picks which query runs.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// item_art_frame 的摘要说明。
	/// </summary>
	public class item_art_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string strID;
		protected ArrayList StrAL;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Restored before the event dispatch and the selection handler, both of which read
			// strID and StrAL.
			if (this.Page.IsPostBack)
			{
				strID=(string)ViewState["strID"];
				StrAL=(ArrayList)ViewState["StrAL"];
			}
			// Subscribed on every request, since event handlers are not kept across posts.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if (! this.Page.IsPostBack)
			{
				// EditID wins over the first grid selection; with neither set, no query runs on
				// first load.
				if(Session["EditID"]!=null)
				{
					strID=Session["EditID"].ToString();
					SeekArt();
				}
				else
				{
					if(Session["DataGridSelection"]!=null)
					{
						strID=((string[])Session["DataGridSelection"])[0];
						SeekArt();
					}
				}

			}

			// Each known event runs once and is then cleared so a later post does not repeat it;
			// unknown values stay in session.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{

					case "ShowAll":
						SeekArt();
						Session["Event"]=null;
						break;;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;;
					default:
						break;
				}
			}
			// Saved after any query so a later selection post maps rows with the latest StrAL.
			ViewState["strID"]=strID;
			ViewState["StrAL"]=StrAL;
		}

		private void ShowFilterResult()
		{
			SqlCommand c;
			c=new SqlCommand();
			c.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr;
			string[] strs=(string[])Session["strstemporarily"];
			// Column 0 is 自动编号, followed by the stored names, so dr[0] is the row id collected
			// into StrAL.
			c.CommandText="select 自动编号,"+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				c.CommandText =c.CommandText + ","+strs[i];
			}
			// The filter clause is wrapped in parentheses so an or inside it cannot widen the
			// match beyond this 物料编号.
			c.CommandText=c.CommandText+"  FROM 工艺路线_工艺文件  where 物料编号=@id and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),c)+")";
			c.Parameters.Add(new SqlParameter("@id",strID==null ? "" : strID));
			dr=c.ExecuteReader();
			// StrAL is replaced only when rows come back; with none, a message is shown and the
			// grid binds empty.
			if(!dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1609));
				
			}
			else
			{
				StrAL=new ArrayList();
				StrAL.Add(dr[0].ToString());
				while(dr.Read())
				{
					StrAL.Add(dr[0].ToString());			
				}
			}
			dr.Close();
			// A data reader only moves forward, so the command runs a second time to give the grid
			// every row from the start.
			dr=c.ExecuteReader(); 
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		private void ShowSearchResult()
		{
			SqlCommand c;
			c=new SqlCommand();
			c.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr;
			string[] strs=(string[])Session["strstemporarily"];
			c.CommandText="select 自动编号,"+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				c.CommandText =c.CommandText + ","+strs[i];
			}
			// Every listed column is tested with like against one parameter, e.g. text ab over
			// columns X and Y gives (X like @arg or Y like @arg) with @arg = %ab%.
			c.CommandText=c.CommandText+"  FROM 工艺路线_工艺文件  where 物料编号=@id and ("+strs[0]+" like @arg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				c.CommandText =c.CommandText+" or " +strs[i]+" like @arg";
			}
			c.CommandText +=")";
			c.Parameters.Add(new SqlParameter("@id",strID==null ? "" : strID));
			c.Parameters.Add(new SqlParameter("@arg","%"+Session["EventArg"].ToString()+"%"));
			dr=c.ExecuteReader();
			if(!dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1609));
				
			}
			else
			{
				StrAL=new ArrayList();
				StrAL.Add(dr[0].ToString());
				while(dr.Read())
				{
					StrAL.Add(dr[0].ToString());			
				}
			}
			dr.Close();
			dr=c.ExecuteReader(); 
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		private void SeekArt()
		{
			SqlCommand c;
			c=new SqlCommand();
			c.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr;
			string[] strs=(string[])Session["strstemporarily"];
			c.CommandText="select 自动编号,"+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				c.CommandText =c.CommandText + ","+strs[i];
			}
			c.CommandText=c.CommandText+"  FROM 工艺路线_工艺文件  where 物料编号=@id";
			c.Parameters.Add(new SqlParameter("@id",strID==null ? "" : strID));
			dr=c.ExecuteReader();
			// With no rows for this material a message is shown and the window closes without
			// binding the grid.
			if(!dr.Read())
			{
				dr.Close();
				sqlConnection1.Close();
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1609));
				JSUtil.CloseWindow(this);
				return;
			}
			StrAL = new ArrayList();
            StrAL.Add(dr[0].ToString());
            while (dr.Read())
				{
					StrAL.Add (dr[0].ToString());			
				}
			dr.Close();
			dr=c.ExecuteReader(); 
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close(); 
		}
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind() ; 
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string str;
			// The index of the first selected row looks up the id in StrAL, which works because
			// StrAL follows grid row order.
			int a=DataGridPro1.GetFirstSelectedItemIndex();
			str=(string)(StrAL[a]);
			Session.Add("Selection",str);
			// The three sibling frames post their forms after Selection is set, so each can pick
			// up the chosen row.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].item_art_tool_left");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].item_art_measure_middle");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].item_art_mould_right");
			return;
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
			this.Load += new System.EventHandler(this.Page_Load);
this.Init += new System.EventHandler(this.item_art_frame_Init);
		}
		#endregion

		private void item_art_frame_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			string[] strs;
			// The column names are fetched only on first load; later requests rebuild the grid
			// columns from the session copy.
			if(!Page.IsPostBack)
			{
				GetFields(out strs,"工艺路线_工艺文件");
				Session.Add("strstemporarily",strs);
			}
			strs=(string[])Session["strstemporarily"];
			BoundColumn bc;
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText=strs[i];
				bc.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		private void GetFields(out string[] sz,string tableName)
		{
			//将表tableName的字段名取出添进DataGrid
			SqlCommand c;
			c=new SqlCommand();
			c.Connection=sqlConnection1;
			c.CommandText="select  top 0 * from  "+tableName;
			sqlConnection1.Open();
			SqlDataReader dr;
			dr=c.ExecuteReader();
			// top 0 yields only the schema; the first three columns are dropped, e.g. 8 columns
			// give 5 names from positions 3 to 7.
			sz=new string[dr.FieldCount-3];
			for(int i=3;i<dr.FieldCount;i++)		//自动编号，工艺名称，备注不算。
			{
				sz[i-3]=dr.GetName(i);
			}
			dr.Close();
			sqlConnection1.Close(); 
		}
	}
}
