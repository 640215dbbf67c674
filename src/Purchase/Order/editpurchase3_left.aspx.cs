/*
 * Shows rows in a DataGridPro grid and responds to actions that other frames leave in session.
 * Init builds the twelve grid columns on every request. Page_Load checks the login and fills the
 * grid from CG_editpurchase3_showall on first load. It then applies a query pair handed over as
 * myQueryCondition1/2 and runs any Session["Event"] action. Selecting a row copies its key into
 * Session["editpurchase3_leftkey"] and posts the main frame to editpurchase3_main.aspx.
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

namespace brametra.Purchase.Order
{
	/// <summary>
	/// 储备件需求规划
	/// </summary>
	public class editpurchase3_left : System.Web.UI.Page
	{
		#region web控件
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion 

		#region 字段
		/// <summary>
		/// Every method here uses this connection, opening it and closing it around its own
		/// command; opening it while it is already open would throw, so the calls must stay one
		/// after another, as Page_Load keeps them.
		/// </summary>
		private SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion 
		#region 方法
		private void ShowAll()
		{
			SqlCommand myCommand1=new SqlCommand("CG_editpurchase3_showall",sqlConnection1);
			myCommand1.CommandType=CommandType.StoredProcedure;
			myCommand1.Connection.Open();
			SqlDataReader myReader1=myCommand1.ExecuteReader();

			DataGridPro1.DataSource=myReader1;  //DataGridPro控件的使用
			DataGridPro1.DataBind();
			myReader1.Close();
			myCommand1.Connection.Close();			
		}
        private void DataGridPro1_ItemDataBound(Object sender,DataGridItemEventArgs e)
        {
        }
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex ) 
		{
			Session["Event"]=null;
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			int i=DataGridPro1.GetFirstSelectedItemIndex();
			// Cell indexes follow the column order set in editpurchase3_left_Init. vstr[0..7] take
			// cells 2, 6, 7, 8, 0, 1, 9 and 10, which is the @p0..@p7 key order that UpdateNum and
			// DeleteRow match on. vstr[8] and vstr[9] take cells 11 and 3.
			string[] vstr=new string[10];
			vstr[0]=DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString().Trim(); //物料编号
			vstr[1]=DataGridPro1.theDataGrid.Items[i].Cells[6].Text.ToString().Trim(); //仓库编号
			vstr[2]=DataGridPro1.theDataGrid.Items[i].Cells[7].Text.ToString().Trim(); //供需日期
			vstr[3]=DataGridPro1.theDataGrid.Items[i].Cells[8].Text.ToString().Trim(); //优先级别
			vstr[4]=DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim(); //销售订单号
			vstr[5]=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim(); //行号
			vstr[6]=DataGridPro1.theDataGrid.Items[i].Cells[9].Text.ToString().Trim(); //审核单号
			vstr[7]=DataGridPro1.theDataGrid.Items[i].Cells[10].Text.ToString().Trim(); //审核行号
			vstr[8]=DataGridPro1.theDataGrid.Items[i].Cells[11].Text.ToString().Trim(); //低位代码
			vstr[9]=DataGridPro1.theDataGrid.Items[i].Cells[3].Text.ToString().Trim(); //未规划数量
			// Session carries the key to the main frame, whose form is posted when this response's
			// script runs.
			Session.Add("editpurchase3_leftkey",vstr);
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].editpurchase3_main.action=\"editpurchase3_main.aspx\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editpurchase3_main");
		}
		private void ShowQueryResult(string strs1,string strs2)
		{
			SqlDataReader myReader1;
			SqlCommand myCommand1=new SqlCommand("CG_editpurchase3_query",sqlConnection1);
			myCommand1.CommandType=CommandType.StoredProcedure;
			myCommand1.CommandTimeout = 360;
			myCommand1.Parameters.Add("@num1",SqlDbType.NVarChar,9);
			if(strs1.Equals(""))
			{
				myCommand1.Parameters["@num1"].Value="0";
			}
			else
			{
				myCommand1.Parameters["@num1"].Value=strs1;
			}
			myCommand1.Parameters.Add("@num2",SqlDbType.NVarChar,9);
			if(strs2.Equals(""))
			{
				myCommand1.Parameters["@num2"].Value="0";
			}
			else
			{
				myCommand1.Parameters["@num2"].Value=strs2;
			}
			myCommand1.Connection.Open();
			myReader1=myCommand1.ExecuteReader();            //显示主表

			//定义DataGridPro，此控件用于数据的显示
			DataGridPro1.DataSource=myReader1;  //DataGridPro控件的使用
			DataGridPro1.DataBind();
			myReader1.Close();
			myCommand1.Connection.Close();
		}	
		/// <summary>
		/// Writes x into 修改计划量 for the row whose eight key columns equal myarray[0..7]; null
		/// entries are sent as empty strings, and the array must hold at least eight items. On a
		/// database error it shows an alert with the message and returns false; otherwise it
		/// returns true.
		/// </summary>
		private bool UpdateNum(float x,string[] myarray)
		{
			SqlCommand theCommand1=new SqlCommand();
			theCommand1.Connection=sqlConnection1;
			theCommand1.CommandText="update 计划管理_供需主表 set 修改计划量=@x  WHERE (物料编号 = @p0) AND (仓库编号 = @p1) AND (供需日期 =@p2) AND (优先级别 = @p3) AND (预测单号 = @p4) AND (预测行号 = @p5) AND (审核单号 = @p6) AND (审核行号 = @p7)";
			theCommand1.Parameters.Add(new SqlParameter("@x",x));
			for(int i=0;i<8;i++)
			{
				theCommand1.Parameters.Add(new SqlParameter("@p"+i,myarray[i]==null?"":myarray[i]));
			}
			sqlConnection1.Open();
			try
			{
				theCommand1.ExecuteNonQuery();
			}
			catch(System.Exception woo)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+woo.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// Removes the row found by the same eight-part key as UpdateNum, with the same null
		/// handling and error reporting.
		/// </summary>
		private bool DeleteRow(string[] myarray)
		{
			SqlCommand theCommand1=new SqlCommand();
			theCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();
			theCommand1.CommandText="DELETE FROM 计划管理_供需主表 WHERE (物料编号 = @p0) AND (仓库编号 = @p1) AND (供需日期 =@p2) AND (优先级别 = @p3) AND (预测单号 = @p4) AND (预测行号 = @p5) AND (审核单号 = @p6) AND (审核行号 = @p7)";
			for(int i=0;i<8;i++)
			{
				theCommand1.Parameters.Add(new SqlParameter("@p"+i,myarray[i]==null?"":myarray[i]));
			}
			try
			{
				theCommand1.ExecuteNonQuery();
                			
			}
			catch(System.Exception woo)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+woo.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a uid in session the request is sent to PleaseLogin.aspx, and nothing below
            // runs.
            if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
		
			//动作:创建数据
			if(IsPostBack==false)
			{
				ShowAll();
			}
			//动作:处理查询返回的数据
			if(Session["myQueryCondition1"]!=null&&Session["myQueryCondition2"]!=null)
			{
				// Moving the pair into ViewState and clearing the session keys applies a
				// handed-over query only once, while keeping it for later ShowAll and Update
				// refreshes. On a first load both procedures run, and the filtered result is the
				// one left bound.
				ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
			}
			//动作:依据用户事件重新生成表格
			if(Session["Event"]!=null)
			{
				// Each handled case clears Event before doing its work; any other value is left in
				// session and ignored here.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"]=null;
						if(ViewState["myQueryCondition1"]!=null&&ViewState["myQueryCondition2"]!=null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						return ;
					case "Update":
						Session["Event"]=null;
						// mycrdqty must hold text that float.Parse accepts under the current
						// culture, and myupdatedata must hold the key array in the order used by
						// the selection handler; both are cleared after the update.
						UpdateNum(float.Parse(Session["mycrdqty"].ToString()),(string[])Session["myupdatedata"]);
						Session["mycrdqty"]=null;
						Session["myupdatedata"]=null;
						if(ViewState["myQueryCondition1"]!=null&&ViewState["myQueryCondition2"]!=null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						return ;
					default:
						return ;
				}
			}		
		}
		#region web窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editpurchase3_left_Init);
		}
		#endregion

		/// <summary>
		/// Columns are added in Init on every request, because dynamically added columns are not
		/// restored on their own and must exist before view state is loaded.
		/// </summary>
		private void editpurchase3_left_Init(object sender, System.EventArgs e)
		{
            //DataGridPro事件挂接
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//定义DataGridPro，此控件用于数据的显示
			//DataGridPro1定义datagrid的列
			BoundColumn tb; 
			// Each name is both the header and the data field, so the procedures' result columns
			// must use these names; their positions are the cell indexes that
			// DataGridPro1_OnSelectionChanged reads.
			string[] arstr={"销售订单号","行号","物料编号","未规划数量","预交日期","计划员","仓库编号","供需日期","优先级别","审核单号","审核行号","低位代码"};
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			for(int i=0;i<=arstr.GetUpperBound(0);i++)
			{
				tb=new BoundColumn();
				tb.HeaderText=arstr[i];
				tb.DataField=arstr[i];
				DataGridPro1.theDataGrid.Columns.Add(tb);
			}
			DataGridPro1.theDataGrid.Width=Unit.Pixel(1100);
		}
		
	}
}
