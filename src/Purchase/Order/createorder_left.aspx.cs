/*
 * Lists purchase orders in a DataGridPro grid and drives the two main frames from the selected
 * row. Init adds the handlers and three bound columns. Load checks login, fills the grid on first
 * load, applies a query range handed over in session, and acts on a ShowAll or Delete command in
 * Session["Event"]. Selecting a row stores its order number in SelectData and resubmits both main
 * frames with it as leftkey; a successful Delete resubmits them with an empty key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Purchase.Order
{
	public class createorder_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by ShowAll, ShowQueryResult, HaveEmployee-free Delete alike; each opens and
		/// closes it, so none may run while another holds it open.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void ShowAll()
		{
			//  显示所有资料
			SqlCommand myCommand = new SqlCommand("CG_createorder_left_showall",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			//  执行SQL语句
			myCommand.Connection.Open();
			SqlDataReader reader = myCommand.ExecuteReader();

			// The grid binds straight to the open reader, so DataBind has to finish before the
			// reader and connection are closed.
			DataGridPro1.DataSource = reader;
			DataGridPro1.DataBind();
			reader.Close();
			myCommand.Connection.Close();

		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		/// <summary>
		/// Clears any pending Session["Event"] command; with no row selected it removes
		/// DataGridSelectionleft and leaves the frames untouched.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//  重置变量
			Session["Event"] = null;
			//  检查是否有资料被选取
			if (DataGridPro1.SelectedItemCount == 0) 
			{
				Session.Remove("DataGridSelectionleft");
				return;
			}
			//  获得选取的信息
			string keyString;
			int first=DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 is the order-number column, taken from the first selected row only, even when
			// several rows are selected.
			keyString = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[first].Cells[0]);
			// SelectData keeps the key for a later Delete, and each main frame's form action is
			// rewritten with it as leftkey and then submitted, so both frames reload for this
			// order.
			this.SelectData.Text=keyString.Trim();
			//  MainBottom Frame
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main1\"].createorder_main1.action=\"createorder_main1.aspx?leftkey={0}\";",keyString));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].createorder_main1");
			//  MainRight Frame
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main2\"].createorder_main2.action=\"createorder_main2.aspx?leftkey={0}\";",keyString));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].createorder_main2");
		}

		/// <summary>
		/// Same as ShowAll but filtered by an order-number range; empty bounds are sent as "0".
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2)
		{
			//  业务数据处理
			SqlCommand myCommand;   //  声明 myCommand
			myCommand = new SqlCommand("CG_createorder_left_query",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandTimeout= 360;

			//  依次加入参数
			//  采购订单号起始编码
			myCommand.Parameters.Add("@startnum",SqlDbType.NVarChar,9);
			//  Check whether convert null to 0
			if (strs1.Equals(""))
			{
				myCommand.Parameters["@startnum"].Value="0";
			}
			else
			{
				myCommand.Parameters["@startnum"].Value=strs1;
			}
			//  采购订单号截止编码
			myCommand.Parameters.Add("@endnum",SqlDbType.NVarChar,9);
			//  Check whether convert null to 0
			if (strs2.Equals(""))
			{
				myCommand.Parameters["@endnum"].Value="0";
			}
			else
			{
				myCommand.Parameters["@endnum"].Value=strs2;
			}
			//  执行SQL语句
			myCommand.Connection.Open();
			SqlDataReader reader = myCommand.ExecuteReader();

			DataGridPro1.DataSource = reader;
			DataGridPro1.DataBind();

			reader.Close();
			
			myCommand.Connection.Close();

		}

		private bool Delete(string strs1)
		{
			//  删除用
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.Parameters.Add("@orderno",SqlDbType.NVarChar).Value = strs1;
			sqlConnection1.Open();
			// Both deletes share one transaction: detail rows go first, then the header row, and a
			// failure in either rolls both back.
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			cmd.Transaction = tran;
			//  订单从表
			cmd.CommandText="delete from 采购进货_订单子表 where 采购订单号=@orderno";
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e1.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return false;				
			}
			//  订单主表
			cmd.CommandText="delete from 采购进货_订单主表 where 采购订单号=@orderno";
			try
			{
				cmd.ExecuteNonQuery();
				tran.Commit();
				// The log write follows Commit inside the same try, so an exception from it
				// reaches the catch with the delete already committed.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,186,null,string.Format("采购订单删除成功！（{0}）",strs1));
			}
			catch (Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e1.Message);
				// After Commit the transaction's Connection is null, so this check skips Rollback
				// on a finished transaction.
				if (tran.Connection != null) tran.Rollback();
				sqlConnection1.Close();
				return false;				
			}
			sqlConnection1.Close();
			return true;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//  判断用户是否登录
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
            
			if (!IsPostBack == true)
			{
				//  显示所有资料
				this.ShowAll();
			}
            
			// Query bounds arrive once through session; copying them into ViewState and clearing
			// the keys lets later postbacks of this page repeat the query. Both bounds must be
			// present or none is used.
			if (Session["myQueryCondition1"] !=null && Session["myQueryCondition2"] != null )
			{
				this.ViewState["myQueryCondition1"] = Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"] = Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				this.ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
			}

			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"] = null;
						// A saved query range takes priority over the full list when the grid is
						// refreshed.
						if (this.ViewState["myQueryCondition1"] != null && this.ViewState["myQueryCondition2"] != null)
						{
							this.ShowQueryResult((string)this.ViewState["myQueryCondition1"],(string)this.ViewState["myQueryCondition2"]);
						}
						else
						{
							this.ShowAll();
						}
						break;
					case "Delete":
						Session["Event"]= null;
						// SelectData.Text holds the order number posted with this request and is
						// read before the last line of this method blanks it.
						if (this.Delete(this.SelectData.Text.ToString().Trim()).Equals(true))
						{
							if (this.ViewState["myQueryCondition1"] != null && this.ViewState["myQueryCondition2"] != null)
							{
								this.ShowQueryResult((string)this.ViewState["myQueryCondition1"],(string)this.ViewState["myQueryCondition2"]);
							}
							else
							{
								this.ShowAll();
							}
							//  重载后面的页面
							//  MainBottom Frame
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].createorder_main1.action=\"createorder_main1.aspx?leftkey=\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].createorder_main1");
							//  MainRight Frame
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main2\"].createorder_main2.action=\"createorder_main2.aspx?leftkey=\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].createorder_main2");
							
						}
						break;
					default:
						break;
				}
			}
			// Blanking the box means a posted key feeds at most one Delete.
			this.SelectData.Text="";
		}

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
			this.Init += new System.EventHandler(this.createorder_left_Init);
		}

		private void createorder_left_Init(object sender, System.EventArgs e)
		{
			// Handlers and columns are added in Init on every request, before view state is
			// loaded.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);;
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//  根据数据表格式生成动态数据表头列
			//  考虑效率选择这种方法
			BoundColumn bc;
			// DataField equals the header text, so the procedures have to return columns named
			// exactly 采购订单号, 输入日期 and 状态 for the binding to work.
			String[] arrayHeaderText = {"采购订单号","输入日期","状态"
									   };
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int k=0;k<=arrayHeaderText.GetUpperBound(0);k++) 
			{
				bc = new BoundColumn();
				bc.HeaderText=arrayHeaderText[k];
				bc.DataField=arrayHeaderText[k];
				DataGridPro1.theDataGrid.Columns.Add(bc);
				
			}
		}
	}
}
