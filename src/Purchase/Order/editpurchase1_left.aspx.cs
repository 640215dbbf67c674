/*
 * Lists planning rows in a selectable grid, either all of them from one stored procedure or a
 * filtered set from another that takes four conditions handed over through session. Page_Load
 * checks the login, fills the grid on the first request, then reacts to session values: incoming
 * query conditions move into view state so later refreshes reuse the same filter, and an "Update"
 * event writes a changed quantity before refreshing. Selecting a row copies ten cell values into
 * session and submits the main frame's form so that page can read them. Columns are created in the
 * Init handler, before Load binds any data.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class editpurchase1_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection shared by every data method; each opens it around its own command and
		/// closes it again before returning.
		/// </summary>
		SqlConnection sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			// Takes no parameters; the reader is bound directly, so DataBind must finish before
			// the reader and connection are closed.
			SqlCommand sqlCommand1=new SqlCommand("CG_editpurchase1_showall",sqlConnection1) ;
			sqlCommand1.CommandType=CommandType.StoredProcedure;
			sqlCommand1.Connection.Open();
			SqlDataReader dataReader1;
			dataReader1= sqlCommand1.ExecuteReader();
			DataGridPro1.DataSource=	dataReader1;
			DataGridPro1.DataBind();
			dataReader1.Close();
			sqlCommand1.Connection.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid ,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Any pending session event is cleared first; with no row selected nothing is passed
			// on.
			Session["Event"]=null;			
			if (DataGridPro1.SelectedItemCount==0)
			{	
				return;			
			}
			// Only the first selected row is used, even when several are selected.
			int temp=DataGridPro1.GetFirstSelectedItemIndex();
			string[] myarray;
			// Slot order differs from cell order: slots 0-3 take cells 2, 6, 7, 8, slots 4-5 take
			// cells 3-4, slots 6-8 take cells 9-11 and slot 9 takes cell 5, so the first eight
			// slots line up with the eight key parameters in UpdateNum and DeleteRow.
			myarray=new string[10];
			myarray[0]=DataGridPro1.theDataGrid.Items[temp].Cells[2].Text.ToString().Trim();//物料编号
			myarray[1]=DataGridPro1.theDataGrid.Items[temp].Cells[6].Text.ToString().Trim();//仓库
			myarray[2]=DataGridPro1.theDataGrid.Items[temp].Cells[7].Text.ToString().Trim();//供需日期
			myarray[3]=DataGridPro1.theDataGrid.Items[temp].Cells[8].Text.ToString().Trim();//优先级别
			myarray[4]=DataGridPro1.theDataGrid.Items[temp].Cells[3].Text.ToString().Trim();//预测单号
			myarray[5]=DataGridPro1.theDataGrid.Items[temp].Cells[4].Text.ToString().Trim();//预测行号
			myarray[6]=DataGridPro1.theDataGrid.Items[temp].Cells[9].Text.ToString().Trim();//审核单号
			myarray[7]=DataGridPro1.theDataGrid.Items[temp].Cells[10].Text.ToString().Trim();//审核行号
			myarray[8]=DataGridPro1.theDataGrid.Items[temp].Cells[11].Text.ToString().Trim();//低位代码
			myarray[9]=DataGridPro1.theDataGrid.Items[temp].Cells[5].Text.ToString().Trim();//计划量
			Session.Add("editpurchase1_leftkey",myarray);
			// Retargets the main frame's form at editpurchase1_main.aspx and submits it, so that
			// request can read the session key set just above.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].editpurchase1_main.action=\"editpurchase1_main.aspx\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editpurchase1_main");
		}

		/// <summary>
		/// Empty inputs are replaced before the call: an empty date becomes 1800-1-1 and an empty
		/// purchaser code becomes "0".
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2,string strs3,string strs4)
		{
			System.Data.SqlClient.SqlDataReader dataReader1;
			System.Data.SqlClient.SqlCommand sqlCommand1= new System.Data.SqlClient.SqlCommand("CG_editpurchase1_query",sqlConnection1);
			sqlCommand1.CommandType=System.Data.CommandType.StoredProcedure;
			// Raised to 360 seconds from the default of 30.
			sqlCommand1.CommandTimeout=360;
			sqlCommand1.Parameters.Add("@date1",System.Data.SqlDbType.DateTime);
			// Non-empty dates are passed as text to a DateTime parameter and converted when the
			// command runs, so text that can't be read as a date fails there.
			if (strs3.Equals(""))
			{sqlCommand1.Parameters["@date1"].Value="1800-1-1";}
			else
			{sqlCommand1.Parameters["@date1"].Value=strs3;}
			sqlCommand1.Parameters.Add("@date2",System.Data.SqlDbType.DateTime);
			if (strs4.Equals(""))
			{sqlCommand1.Parameters["@date2"].Value="1800-1-1";}
			else
			{sqlCommand1.Parameters["@date2"].Value=strs4;}
			sqlCommand1.Parameters.Add("@purchaser1",System.Data.SqlDbType.Char,6);

			if (strs1.Equals(""))
			{sqlCommand1.Parameters["@purchaser1"].Value="0";}
			else
			{sqlCommand1.Parameters["@purchaser1"].Value=strs1;}
			sqlCommand1.Parameters.Add("@purchaser2",System.Data.SqlDbType.Char,6);
			if (strs2.Equals(""))
			{sqlCommand1.Parameters["@purchaser2"].Value="0";}
			else
			{sqlCommand1.Parameters["@purchaser2"].Value=strs2;}
			sqlCommand1.Connection.Open();
			dataReader1=sqlCommand1.ExecuteReader();
			DataGridPro1.DataSource=	dataReader1;
			DataGridPro1.DataBind();
			dataReader1.Close();
			sqlCommand1.Connection.Close();

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty uid in session the request is sent to the login page and ended
			// before any data is read.
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}			
			// Put user code to initialize the page here
			if (!Page.IsPostBack)
			{
				// The unfiltered list is loaded only on the first request.
				ShowAll();
			}
			// Conditions are taken only when all four are in session; they are copied to view
			// state and removed from session, so they are applied once here and then reused by the
			// refreshes below on later postbacks of this page.
			if (Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null && Session["myQueryCondition3"]!=null && Session["myQueryCondition4"]!=null)
			{
				ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				ViewState["myQueryCondition3"]=Session["myQueryCondition3"].ToString();
				ViewState["myQueryCondition4"]=Session["myQueryCondition4"].ToString();

				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				Session["myQueryCondition3"]=null;
				Session["myQueryCondition4"]=null;
				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString(),ViewState["myQueryCondition3"].ToString(),ViewState["myQueryCondition4"].ToString());
												
			}
			// Another page raises one-shot events through Session["Event"]; each case clears the
			// flag so it runs once, then refreshes with the saved filter when all four conditions
			// are in view state, or shows everything otherwise.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"]=null;
						if (ViewState["myQueryCondition1"]!=null && ViewState["myQueryCondition2"]!=null && ViewState["myQueryCondition3"]!=null && ViewState["myQueryCondition4"]!=null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString(),ViewState["myQueryCondition3"].ToString(),ViewState["myQueryCondition4"].ToString());						
						}
						else
						{
							ShowAll();							
						}
						break;
					case "Update":
						Session["Event"]=null;
						// Session["mycrdqty"] must hold text float.Parse accepts and
						// Session["myupdatedata"] a string array with at least eight key values;
						// the grid is refreshed whether or not the update succeeds.
						UpdateNum(float.Parse(Session["mycrdqty"].ToString()),(string[])Session["myupdatedata"]);
						Session["mycrdqty"]=null;
						Session["myupdatedata"]=null;					
						if (ViewState["myQueryCondition1"]!=null && ViewState["myQueryCondition2"]!=null && ViewState["myQueryCondition3"]!=null && ViewState["myQueryCondition4"]!=null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString(),ViewState["myQueryCondition3"].ToString(),ViewState["myQueryCondition4"].ToString());						
						}
						else
						{
							ShowAll();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Turns a null key value into an empty string so every parameter carries a value.
		/// </summary>
		private static object ParamValue(string s)
		{
			if (s==null)
			{
				return "";
			}
			return s;
		}

		private bool UpdateNum(float x,string[] myarray)
		{
			System.Data.SqlClient.SqlCommand sqlCommand1= new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="update 计划管理_供需主表 set 修改计划量=@p0  WHERE (物料编号 = @p1) AND (仓库编号 = @p2) AND (供需日期 =@p3) AND (优先级别 = @p4) AND (预测单号 = @p5) AND (预测行号 = @p6) AND (审核单号 = @p7) AND (审核行号 = @p8)";
			sqlCommand1.Parameters.Add(new SqlParameter("@p0",x));
			for(int j=0;j<8;j++)
			{
				sqlCommand1.Parameters.Add(new SqlParameter("@p"+(j+1).ToString(),ParamValue(myarray[j])));
			}
			// Opened only after all parameters are built; the catch closes it before returning
			// false.
			sqlConnection1.Open();
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		private bool DeleteRow(string[] myarray)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			cmd.CommandText="DELETE FROM 计划管理_供需主表 WHERE (物料编号 = @p0) AND (仓库编号 = @p1) AND (供需日期 =@p2) AND (优先级别 = @p3) AND (预测单号 = @p4) AND (预测行号 = @p5) AND (审核单号 = @p6) AND (审核行号 = @p7)";
			for(int j=0;j<8;j++)
			{
				cmd.Parameters.Add(new SqlParameter("@p"+j.ToString(),ParamValue(myarray[j])));
			}
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.editpurchase1_left_Init);

		}
		#endregion
		/// <summary>
		/// Hooks the grid's row-bound and selection events and adds one bound column per name, with
		/// header and data field both set to that name, so the result sets must return columns with
		/// exactly these names; the list order decides which cell index each field gets, provided
		/// the grid has no other columns.
		/// </summary>
		private void editpurchase1_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			BoundColumn  col;
			string[] m_crdfields={"规划人员","预交日期","物料编号","销售订单号","行号","未规划数量","仓库编号","供需日期","优先级别","审核单号","审核行号","低位代码"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int j=0;j<=m_crdfields.GetUpperBound(0);j++)
			{
				col=new BoundColumn();
				col.HeaderText=m_crdfields[j];
				col.DataField=m_crdfields[j];
				DataGridPro1.theDataGrid.Columns.Add(col);
			}
			// A bare number parses as a pixel width.
			DataGridPro1.theDataGrid.Width=Unit.Parse("1100");
	
		}
	}
}
