/*
 * Lists purchase orders in a grid whose last column holds a disabled checkbox for each row, and
 * reacts to events that a toolbar frame leaves in Session["Event"]. "Edit" enables the checkboxes,
 * "GiveUp" disables them and restores their initial state, and "Save" changes each checked order
 * from 'NA' to 'OP' in both order tables. The first load fills the grid from
 * CG_auditingorder_showall. When the query dialog leaves two order-number bounds in Session, they
 * are copied into ViewState, run once through CG_auditingorder_query and then removed from
 * Session, so later Saves reuse the ViewState copy. EidtState tells the toolbar's script whether
 * editing is active.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Configuration;

	/// <summary>
	///		auditingorder_main 的摘要说明。
	/// </summary>
	public class auditingorder_main : System.Web.UI.Page
	{
		/// <summary>
		/// All data methods share this connection and open and close it around a single command, so
		/// it must be closed again before the next Open.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Read by the toolbar frame's client script: "0" means the checkboxes are locked and "1"
		/// means they are editable. Page_Load resets it to "0" on every request.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox EidtState;
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// The reader is the grid's data source, so it has to stay open until DataBind has read it.
		/// That is why Close comes after the bind.
		/// </summary>
		private void ShowAll() 
		{
			//创建Command对象
			System.Data.SqlClient.SqlCommand myCommand = 
				new System.Data.SqlClient.SqlCommand("CG_auditingorder_showall",sqlConnection1);

			myCommand.CommandType = System.Data.CommandType.StoredProcedure;
			myCommand.Connection.Open(); 
			//创建DataReader对象
			System.Data.SqlClient.SqlDataReader myReader;

			myReader = myCommand.ExecuteReader();
			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			myReader.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// An empty bound is sent as "0" rather than an empty string. For example, strs1 "" and
		/// strs2 "P0001" send "0" and "P0001" as Char(9) values.
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2)
		{

			//创建Command对象
			System.Data.SqlClient.SqlCommand myCommand =
				new System.Data.SqlClient.SqlCommand("CG_auditingorder_query", sqlConnection1); 
			myCommand.CommandType = System.Data.CommandType.StoredProcedure;
			myCommand.Parameters.Add("@ordernum1",System.Data.SqlDbType.Char,9);
			if(strs1.Equals(""))
			{
				myCommand.Parameters["@ordernum1"].Value="0";
			}
			else
			{
				myCommand.Parameters["@ordernum1"].Value=strs1;
			}

			myCommand.Parameters.Add("@ordernum2",System.Data.SqlDbType.Char,9);		
			if(strs2.Equals(""))
			{
				myCommand.Parameters["@ordernum2"].Value="0";
			}
			else
			{
				myCommand.Parameters["@ordernum2"].Value=strs2;
			}

			myCommand.Connection.Open(); 

			//创建DataReader对象
			System.Data.SqlClient.SqlDataReader myReader;
			myReader =myCommand.ExecuteReader();
			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			myReader.Close();
			myCommand.Connection.Close();
		}
				


		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// ItemIndex is -1 for header and footer rows. "&nbsp;" is what an empty bound cell
			// holds, and DateTime.Parse would throw on it. Cell 1 is the 输入日期 column, reduced here
			// to its date part in the server's culture.
			if(e.Item.ItemIndex!=-1 && e.Item.Cells[1].Text!="&nbsp;")
			{
				e.Item.Cells[1].Text=DateTime.Parse(e.Item.Cells[1].Text.ToString().Trim()).ToShortDateString();
			}
		}

		/// <summary>
		/// For each row with a ticked checkbox, runs two updates keyed by the order number in cell
		/// 0: first the 订单主表 row, then the 订单子表 rows. Each only touches rows still in state 'NA'.
		/// At the first failing statement it alerts the user and returns false. Statements already
		/// run for earlier rows, or for this row's header, are not undone here.
		/// </summary>
		private bool UpdateTable()
		{
			int i;
			bool bFlag;
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=sqlConnection1;
			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox ch1;
				// Cell 7 is the template column added after the seven bound columns. Controls[0]
				// is the CheckBox that TemplateCheckBox put there.
				ch1=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
				if(ch1.Checked.Equals(false)) continue;
				myCommand.CommandText="UPDATE 采购进货_订单主表 SET 状态 ='OP' WHERE (采购订单号 = @ordernum) AND 状态 ='NA' ";
				// The same command object is reused for every statement, so its previous @ordernum
				// must be removed before the parameter is added again.
				myCommand.Parameters.Clear();
				myCommand.Parameters.AddWithValue("@ordernum",DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim());
				sqlConnection1.Open();
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
					sqlConnection1.Close();
					bFlag=false;
					return bFlag;
				}
				sqlConnection1.Close();
				myCommand.CommandText="UPDATE 采购进货_订单子表 SET 状态 ='OP' WHERE (采购订单号 = @ordernum) AND 状态 ='NA' ";
				myCommand.Parameters.Clear();
				myCommand.Parameters.AddWithValue("@ordernum",DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim());
				sqlConnection1.Open();
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
					sqlConnection1.Close();
					bFlag=false;
					return bFlag;
				}
				sqlConnection1.Close();
			}
			return true;
		}




		/// <summary>
		/// Runs in a fixed order: reset on first load, then apply a pending query, then handle a
		/// pending toolbar event. The event therefore acts on the rows of the latest query.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			int i;

			if (!IsPostBack)
			{
				Session["myQueryCondition"]=null;
				ViewState["InitValue"]="false";
				ShowAll();
			}

			// Both bounds are set together by the query dialog's OK button. They are consumed once
			// and cleared here, and ViewState keeps them for later rebinds.
			if(Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null)
			{
				ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				ShowQueryResult(Session["myQueryCondition1"].ToString(),Session["myQueryCondition2"].ToString());
				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				// Session["InitValue"] exists only when the dialog's checkbox was ticked. All rows
				// then start ticked, and ViewState keeps that choice so that GiveUp can restore
				// it.
				if(Session["InitValue"]!=null)
				{
					ViewState["InitValue"]="true";
					for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						CheckBox chkCell;

						chkCell=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
						chkCell.Checked=true;
					}
				}
				else
				{
					ViewState["InitValue"]="false";
				}
				Session["InitValue"]=null;
			}
			// Only the Edit case or a failed Save sets this back to "1".
			EidtState.Text="0";
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Edit":
						Session["Event"]=null;
						for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
						{
							((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0]).Enabled=true;
						}
						EidtState.Text="1";
						break;
					// Locks every checkbox and sets all of them to the initial state held in
					// ViewState["InitValue"]: all unticked for "false", otherwise all ticked.
					case "GiveUp":
						Session["Event"]=null;
						for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
						{
							((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0]).Enabled=false;
							if(ViewState["InitValue"]!=null)
							{
								if(ViewState["InitValue"].ToString()=="false")
								{
									((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0]).Checked=false;
								}
								else
								{
									((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0]).Checked=true;
								}
							}
						}			
						break;
					// On success the grid is rebound, using the last query bounds if there are any
					// and all rows otherwise, so the saved orders show their new state. On failure
					// the page stays in edit mode.
					case "Save":
				
						Session["Event"]=null;
						if (UpdateTable().Equals(true))
						{
							if(ViewState["myQueryCondition1"]==null || ViewState["myQueryCondition2"]==null)
							{
								ShowAll();
							}
							else
							{
								ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
							}
						}
						else
						{
							EidtState.Text="1";
						}
						break;
				}
			}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditingorder_main_Init);

		}
		#endregion

		private void auditingorder_main_Init(object sender, System.EventArgs e)
		{
			// Attached during Init so that every DataBind, whether on first load or after a Save,
			// formats the date column.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			#region 将采购订单主表的字段遍历输出
			BoundColumn dgItemsColumn;
			// The seven bound columns take cells 0 to 6 and the checkbox column becomes cell 7.
			// Cell 0 (order number), cell 1 (date) and cell 7 are used by index elsewhere, so
			// reordering this array breaks those lookups.
			string[] MyColName={"采购订单号","输入日期","供应商","供应商简称","采购人员" ,"货币名称","税率"};
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			
			for (int i=0; i <= MyColName.GetUpperBound(0); i++)
			{
				dgItemsColumn = new BoundColumn();
				dgItemsColumn.HeaderText = MyColName[i];
				dgItemsColumn.DataField = MyColName[i];
				DataGridPro1.theDataGrid.Columns.Add(dgItemsColumn);
			}
			#endregion

			TemplateColumn dgBTCol1=new TemplateColumn();

			dgBTCol1.HeaderText="审核否";

			dgBTCol1.ItemTemplate=new TemplateCheckBox();

			DataGridPro1.theDataGrid.Columns.Add(dgBTCol1);
			
		}

		/// <summary>
		/// Each grid row gets a checkbox with ID "Chset" that starts disabled until the Edit event
		/// enables it. The Chset field only holds the most recently created box.
		/// </summary>
		private class TemplateCheckBox:ITemplate
		{
			public CheckBox Chset;
			public void InstantiateIn(Control container)
			{
				Chset=new CheckBox();
				Chset.ID="Chset";
				Chset.Enabled=false;
				container.Controls.Add(Chset);
			}
		}

	}
}
