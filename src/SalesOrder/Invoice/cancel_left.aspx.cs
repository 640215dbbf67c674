/*
 * An ASP.NET page that lists return documents in a grid and removes one on request, while driving
 * two sibling frames named frame_main and frame_below. On the first load it binds every row from a
 * stored procedure. When two range values are waiting in session, it binds a range query instead
 * and then clears those values. Picking a row puts its first cell in SelectFirstData and has the
 * browser post both sibling frames with that number. An Event=Delete query string deletes the
 * document named in SelectFirstData, then rebinds the grid and posts both frames with an empty
 * number.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// 取消退货。
	/// </summary>
	public class cancel_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected DataGridPro DataGridPro1;

		#region "成员变量"
		#region "数据库连接字符串"
		/// <summary>
		/// One connection serves every method of this page instance. Each method opens it and
		/// closes it again, so these calls must not overlap.
		/// </summary>
		private SqlConnection 
			sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
		#endregion

		#region   Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.cancel_left_Init);

		}
		#endregion

		private void cancel_left_Init(object sender, System.EventArgs e)
		{
			// The two arrays are parallel and must stay the same length. GetUpperBound(0) is 2 for
			// three entries, so the loop adds one bound column for each index from 0 to 2.
			String[] listHeaderTexts = {"退货单号","单据日期","状态"},
					listDataFields = {"退货单号","单据日期","状态"} ;
                    
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.Align = DataGridPro.GridAlign.Full ;
			for (int i = 0; i <= listHeaderTexts.GetUpperBound(0); i++)
			{
				BoundColumn boundCol = new BoundColumn();
				boundCol.HeaderText = listHeaderTexts[i];
				boundCol.DataField = listDataFields[i];
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}

		#region  成员方法
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page. Response.End stops the rest
			// of the request, and the return guards the code below as well.
			if (Session["uid"] == null || (Session["uid"].ToString()=="") )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End() ;
				return ;
			}

			if (!Page.IsPostBack)
			{
				ShowAll() ;
			}
			// The range values are used once and then cleared, so a later postback shows the grid
			// as it is instead of rerunning the same query.
			if(Session["CancelIDQuery1"] != null && Session["CancelIDQuery2"] != null)
			{	//正在查询
				ShowQueryResult(Session["CancelIDQuery1"].ToString(), Session["CancelIDQuery2"].ToString()) ;
				Session["CancelIDQuery1"] = null ;
				Session["CancelIDQuery2"] = null ;
			}
                        
			// Delegates do not survive between requests, so the selection handler is attached
			// again on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			EventDealWith() ; 
			SelectFirstData.Text = "" ;	//需要允许重复
			
		}
		
		/// <summary>
		/// 事件驱动处理事件。
		/// </summary>
		/// <Modify date="2005-03-15"></Modify>
		private void EventDealWith()
		{
			if ( Request.QueryString["Event"] != null )
			{
				String strTemp = Request.QueryString["Event"].ToString();
				switch ( strTemp )
				{
					case "Delete"	:
						// The script resets this form's action to the bare page URL, so a later
						// postback no longer carries Event and does not repeat the delete.
						JSUtil.ExecuteBlock(this,"cancel_left.action=\"cancel_left.aspx\"");
						
						// If the delete is refused or fails, the break skips the grid reload and
						// the frame refresh.
						if(! Delete())
							break;
						
						ShowAll() ;
						// An empty strLeft tells both sibling frames to post with no document
						// number, so they stop showing the deleted one.
						JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main\"].cancel_main.action=\"cancel_main.aspx?strLeft={0}\";",""))  ;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cancel_main");
				
						JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_below\"].cancel_below.action=\"cancel_below.aspx?strLeft={0}\";",""))  ;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].cancel_below");
						break ;

					case "ShowAll"		:
						JSUtil.ExecuteBlock(this,"cancel_left.action=\"cancel_left.aspx\"");
						ShowAll() ;
						break ;

					default		:
						break ;
				}
			}
		}

		/// <summary>
		/// 根据当前主表中的[退货单号]，删除子表和主表中的内容。
		/// </summary>
		/// <returns></returns>
		/// <Modify date="2005-03-15"></Modify>
		private bool Delete()
		{
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlConnection1;
            // One parameter is bound to the number in SelectFirstData and reused by the select and
            // both deletes that follow.
            sqlCmd.Parameters.AddWithValue("@billNo", SelectFirstData.Text);
            sqlConnection1.Open();
            

            sqlCmd.CommandText = "select 状态  from  销售订单_出货主表  where  交易格式='2' and 出货单号=@billNo";

            SqlDataReader MyReader = sqlCmd.ExecuteReader();
            if (MyReader.Read())
            {
                // A header whose status is CL counts as confirmed, and the user gets an alert and
                // nothing is deleted. If no header row matches at all, the deletes still run.
                if (MyReader[0].ToString() == "CL")
                {
                    JSUtil.Alert(this, "本单据已经确认，不可修改或删除！");
                    MyReader.Close(); 
                    sqlConnection1.Close();
                    return false;
                }
                MyReader.Close(); 
            }
            sqlConnection1.Close();
            
            sqlConnection1.Open();
            // Child rows are deleted before the header so that no child row points at a header
            // that is gone.
            sqlCmd.CommandText = "delete from 销售订单_出货子表 where  交易格式='2' and 出货单号=@billNo";
			try
			{
				sqlCmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(), this.Request.UserHostAddress, 268, null, "删除表“销售订单_出货子表”中记录成功！");
            }
			catch (Exception e)
			{
				JSUtil.Alert(this, "删除记录出错，请重试！"+e.Message);
				return false ;
			}

            // The header row is removed only while its status is OP. Any other status leaves the
            // header in place even though its child rows are already deleted.
            sqlCmd.CommandText = "delete from 销售订单_出货主表 where  交易格式='2' and 出货单号=@billNo and 状态='OP'";
			try
			{
				sqlCmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(), this.Request.UserHostAddress, 268, null, "删除表“销售订单_出货主表”中记录成功！");
            }
			catch (Exception e)
			{
				JSUtil.Alert(this, "删除记录出错，请重试！"+e.Message);
				return false ;
			}
			sqlConnection1.Close() ;

			return true ;
		}

		/// <summary>
		/// 绑定列表。
		/// </summary>
		/// <Modify date="2005-03-15"></Modify>
		private void ShowAll()
		{
			
			SqlDataReader sqlReader;

			SqlCommand scmd= new SqlCommand("XS_cancel_left_show" , sqlConnection1);
			scmd.CommandType = CommandType.StoredProcedure;
			scmd.Connection.Open();
                    
			try
			{
				// A failure here, such as a missing stored procedure, shows an alert and closes
				// the connection, and the grid keeps whatever it was bound to before.
				sqlReader = scmd.ExecuteReader();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this, e.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close() ;
				return ;
			}	
			// The grid binds straight from the open reader, so the reader and connection may only
			// be closed after DataBind has read every row.
			DataGridPro1.DataSource = sqlReader;
			DataGridPro1.DataBind();
			sqlReader.Close();
			scmd.Connection.Close();
		}

		/// <summary>
		/// 查询退货单号 之间的记录
		/// </summary>
		/// <Modify date="2005-03-15"></Modify>
		private void ShowQueryResult(string strs1, string strs2)
		{
			SqlDataReader sqlReader ;

			SqlCommand scmd = new SqlCommand("XS_cancel_left_query" , sqlConnection1) ;
			scmd.CommandType = CommandType.StoredProcedure;
			// The timeout of 360 seconds allows for slow range queries.
			scmd.CommandTimeout = 360;

            scmd.Parameters.Add("@startnum", SqlDbType.VarChar, 9);
			// An empty bound is sent as "0". For example, strs1 "" and strs2 "123" send @startnum
			// "0" and @endnum "123". Each value is declared as VarChar of length 9.
			if (strs1.Equals(""))
			{
				scmd.Parameters["@startnum"].Value = "0";
			}
			else
			{
				scmd.Parameters["@startnum"].Value = strs1;
			}             

            scmd.Parameters.Add("@endnum", SqlDbType.VarChar, 9);
			if (strs2.Equals(""))
			{
				scmd.Parameters["@endnum"].Value = "0";
			}
			else
			{
				scmd.Parameters["@endnum"].Value = strs2;
			}
	
			scmd.Connection.Open();
                    
			try
			{
				sqlReader = scmd.ExecuteReader();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this, e.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close() ;
				return ;
			}
			DataGridPro1.DataSource = sqlReader;
			DataGridPro1.DataBind() ;
			sqlReader.Close() ;
			scmd.Connection.Close() ;
		}

		/// <summary>
		/// 显示查询结果。
		/// </summary>
		/// <Modify date="2005-03-15"></Modify>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT ;
			DataGridPro1.DataBind() ;
		}

		/// <summary>
		/// 将被选择记录中的[退货单号]显示在文本框中。
		/// </summary>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		/// <Modify date="2005-03-15"></Modify>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string [] cellValues = new String [3] ;

			// With nothing selected, the text box is cleared and the sibling frames are left as
			// they are.
			if (DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "" ;
				return ;
			}

			int index = DataGridPro1.GetFirstSelectedItemIndex() ;
			// Cell 0 holds the document number because it is the first column added in
			// cancel_left_Init.
			cellValues[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[0]);	//[退货单号]
			SelectFirstData.Text = cellValues[0].Trim() ;
			

			// The number is URL-encoded before it is placed into the strLeft query string for each
			// frame's form action, and each form is then submitted.
			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].cancel_main.action=\"cancel_main.aspx?strLeft=" + Server.UrlEncode(cellValues[0]) + "\";")  ;
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cancel_main");
				
			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].cancel_below.action=\"cancel_below.aspx?strLeft=" + Server.UrlEncode(cellValues[0]) + "\";")  ;
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].cancel_below");
		}
		#endregion
	}
}
