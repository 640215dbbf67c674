/*
 * Edits one code's header row and its detail rows in frame03. Page_Load checks its inputs in a
 * fixed order and handles the first that applies: a double-click on the code box, a code picked in
 * the time04 dialog, a grid cell edit, a code picked in the list frame, then a toolbar command
 * from Session["EventArgs_time01"]. Hidden1 keeps the current mode ("Addtime03" or "Edittime03")
 * across posts, so Save knows whether to insert or update. After a save or delete, the page posts
 * the toolbar and list frames with session flags so they refresh.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
using brametra.CommonUtility.BelvodexClass;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// time03 的摘要说明。
	/// </summary>
	public class time03 : System.Web.UI.Page
	{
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
			this.Init += new System.EventHandler(this.time03_Init);
		}
		#endregion

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			txtCode.Attributes.Add("ondblclick","txtDblClick()");
			if(!Page.IsPostBack)
			{
				VirtualBind();			
			}
			// A posted Hidden1 value of "clicked" opens time04.aspx as a 680 by 480 dialog. The
			// value is cleared first so the next post does not open it again.
			if(Hidden1.Value.Equals("clicked"))
			{
				Hidden1.Value =null;
				JSUtil.OpenDialog(this,"time04.aspx",680,480,"time03");
				return;
			}
			else if(Session["timecode_time04"] !=null)
			{
				// The code chosen in the dialog is consumed once, and its description and rows are
				// then loaded for it.
				txtCode.Text =Session["timecode_time04"].ToString();
				Session["timecode_time04"]=null;
				txtContext.Text =GetContext();
				BindData();	
				return;
			}
			else if(Request["iHiddenTextChangeColumnIndex"]!=null && Request["iHiddenTextChangeColumnIndex"]!="" && 
				Request["iHiddenTextChangeRowIndex"]!=null && Request["iHiddenTextChangeRowIndex"]!="")
			{
				// A grid cell edit posts the changed row index, and the time cell of that row is
				// checked. A valid value ends the request here, while an invalid one is blanked
				// and processing goes on.
				if(CheckInputData(int.Parse(Request["iHiddenTextChangeRowIndex"])))
				{
					return;
				}
			}
			// A code clicked in the list frame is loaded the same way as one from the dialog.
			if(Session["timecodeselected_time03"] !=null)
			{
				txtCode.Text =Session["timecodeselected_time03"].ToString();
				Session["timecodeselected_time03"]=null;
				txtContext.Text =GetContext();
				BindData();	
				return;
			}
	
			if(Session["EventArgs_time01"] !=null)
			{
				switch (Session["EventArgs_time01"].ToString())
				{
					case "Addtime03":	/*Add */
					{
						Session["EventArgs_time01"] =null;
						Hidden1.Value="Addtime03";
						// A new record starts with both boxes empty and editable, plus the three
						// blank rows from VirtualBind.
						txtCode.Text =txtContext.Text =null;
						txtCode.ReadOnly =txtContext.ReadOnly =false;
						txtCode.BackColor =txtContext.BackColor =System.Drawing.Color.White;
						VirtualBind();
						return;
					}
					case "Savetime03":
					{
						Session["EventArgs_time01"] =null;
						
						// Save follows the mode kept in Hidden1; with any other value, including
						// none, nothing is saved.
						switch (Hidden1.Value)	
						{
							case "Addtime03":
							{
								if(!SaveAddData())
								{
									return;
								}
								Hidden1.Value =null;
								txtCode.ReadOnly =txtContext.ReadOnly =true;
								txtCode.BackColor =txtContext.BackColor =System.Drawing.Color.Silver;
								// After an insert the list is queried again to show the new code,
								// and the toolbar frame is told the save finished so it turns Save
								// off.
								Session.Add("EventArgs_time01","Querytime02");
								Session.Add("Result_time03","Saved");
								JSUtil.SubmitForm(this,"top.frames['frame02'].time02");
								JSUtil.SubmitForm(this,"top.frames['frame01'].time01");
								break;
							}
							
							case "Edittime03":
							{
								if(!SaveEditData())
								{
									return;
								}
								Hidden1.Value =null;
								txtCode.ReadOnly =txtContext.ReadOnly =true;
								txtCode.BackColor =txtContext.BackColor =System.Drawing.Color.Silver;
								// No list refresh is asked for here, because the code is read-only
								// in edit mode and cannot change.
								Session.Add("Result_time03","Saved");
								JSUtil.SubmitForm(this,"top.frames['frame01'].time01");
								break;
							}
						}
						return;
					}

					case "Edittime03":
					{
						Session["EventArgs_time01"] =null;
						Hidden1.Value="Edittime03";
						// In edit mode only the description and the grid can change; the code
						// stays locked as the key for the updates.
						txtCode.ReadOnly =true;
						txtCode.BackColor =System.Drawing.Color.Silver;
						txtContext.ReadOnly =false;
						txtContext.BackColor =System.Drawing.Color.White;
						break;
					}

					case "Deletetime03":
					{
						Session["EventArgs_time01"] =null;
						if(!DeleteData())
						{
							return;
						}
						// After a delete the form returns to its empty read-only state, and the
						// list is queried again.
						txtCode.Text =txtContext.Text =null;
						txtCode.ReadOnly =txtContext.ReadOnly =true;
						txtCode.BackColor =txtContext.BackColor =System.Drawing.Color.Silver;
						VirtualBind();
						Session.Add("EventArgs_time01","Querytime02");
						JSUtil.SubmitForm(this,"top.frames['frame02'].time02");
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the description stored for the code in txtCode, or null when no header row
		/// matches, which leaves txtContext empty.
		/// </summary>
		private string GetContext()
		{
			string desc = null;
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();
			com.CommandText = "select 时栅编号,说明 from 计划管理_时栅主表 where 时栅编号=@code";
			com.Parameters.Add(new SqlParameter("@code", txtCode.Text));
			SqlDataReader dr = com.ExecuteReader();
			if(dr.Read())
			{
				desc = dr["说明"].ToString();
			}
			dr.Close();
			conn.Close();
			return desc;
		}

		private void BindData()
		{
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();
			com.CommandText = "select 时栅编号,行号,时间,预测来源 from 计划管理_时栅子表 where 时栅编号=@code ";
			com.Parameters.Add(new SqlParameter("@code", txtCode.Text));
			try
			{
				// The grid is bound straight to the reader, so the connection is closed only after
				// DataBind has read it through.
				DataGridPro1.DataSource = com.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception ex)
			{
				conn.Close();
				JSUtil.Alert(this,ex.ToString());
				return;
			}
			conn.Close();
		}
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtContext;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Checks the time cell (cell 1) of one row. Text that is not an integer or is negative
		/// gives an alert with the 1-based row number, blanks the cell and returns false. For
		/// example, iRow 0 holding "-3" alerts row 1, and an empty cell fails int.Parse and is
		/// treated the same way.
		/// </summary>
		private bool CheckInputData(int iRow)
		{
			string span=((TextBox)DataGridPro1.theDataGrid.Items[iRow].Cells[1].Controls[0]).Text;
			try
			{
				if(int.Parse(span) < 0)
				{
					JSUtil.Alert(this,Convert.ToString(iRow+1) +"\t行输入值无效");
					((TextBox)DataGridPro1.theDataGrid.Items[iRow].Cells[1].Controls[0]).Text =null;
					return false;
				}
			}
			catch
			{
				JSUtil.Alert(this,Convert.ToString(iRow+1) +"\t行输入值无效");
				((TextBox)DataGridPro1.theDataGrid.Items[iRow].Cells[1].Controls[0]).Text =null;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Walks the rows with a 1-based counter so alerts show row numbers as users see them, and
		/// indexes Items with iRow-1. Each row needs a non-negative integer time and a source other
		/// than "0", the blank choice. The first failing row is reported and false is returned,
		/// while an empty grid passes.
		/// </summary>
		private bool CheckSelectData()
		{
			int DataGridItemCount = DataGridPro1.theDataGrid.Items.Count;
			for(int iRow = 1;iRow<=DataGridItemCount;iRow++)			
			{
				int luote;
				int yucelaiyuan;
				try
				{
					luote = int.Parse(((TextBox)DataGridPro1.theDataGrid.Items[iRow-1].Cells[1].Controls[0]).Text);
					yucelaiyuan = int.Parse(((DropDownList)DataGridPro1.theDataGrid.Items[iRow-1].Cells[2].Controls[0]).SelectedItem.Value);
					if(luote < 0)
					{
						JSUtil.Alert(this,iRow.ToString()+"\t行输入值无效");
						return false;
					}
					else if(yucelaiyuan ==0)
					{
						JSUtil.Alert(this,iRow.ToString()+"\t行预测来源必须选择");
						return false ;
					}
				}
				catch
				{
					JSUtil.Alert(this,iRow.ToString()+"\t行输入值无效");
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Gives a new record three detail rows numbered 1 to 3, with no time and source "0". Every
		/// one of them must therefore be filled before CheckSelectData lets a save through.
		/// </summary>
		private void VirtualBind()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("行号",typeof(int));
			dt.Columns.Add("时间",typeof(int));
			dt.Columns.Add("预测来源",typeof(string));
			dt.Rows.Add(new object[]{1,null,"0"});
			dt.Rows.Add(new object[]{2,null,"0"});
			dt.Rows.Add(new object[]{3,null,"0"});
			
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}
		#region 增加记录方法
		private bool SaveAddData()
		{
			if(txtCode.Text.Trim() =="")
			{
				JSUtil.Alert(this, "时栅编号必须输入");
				return false;
			}	
			if(!CheckSelectData())
			{
				return false;
			}
			string code = txtCode.Text;
			string tc;
			string jh;
			string fdd;
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();
			// The header insert and all detail inserts share one transaction, so a failure on any
			// row leaves neither the header nor earlier rows stored.
			SqlTransaction myTrans =conn.BeginTransaction();
			com.Transaction = myTrans;
			try
			{
				com.CommandText = "INSERT INTO 计划管理_时栅主表 ( 说明, 时栅编号 ) VALUES ( @desc, @code )";
				com.Parameters.Add(new SqlParameter("@desc", txtContext.Text == "" ? (object)DBNull.Value : txtContext.Text));
				com.Parameters.Add(new SqlParameter("@code", txtCode.Text));

				com.ExecuteNonQuery();
				for(int i = 0;i < DataGridPro1.theDataGrid.Items.Count;i++)
				{
					// The row number is read from the bound cell's text, and the time and source
					// from the template controls in cells 1 and 2.
					tc = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
					jh = ((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).Text;
					fdd = ((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).SelectedItem.Value;
					// The same command is reused for each row, so the previous row's parameters
					// are cleared first.
					com.Parameters.Clear();
					com.CommandText = "INSERT INTO 计划管理_时栅子表 ( 时栅编号, 行号, 时间, 预测来源 ) VALUES ( @code, @row, @time, @source )";
					com.Parameters.Add(new SqlParameter("@code", code));
					com.Parameters.Add(new SqlParameter("@row", tc));
					com.Parameters.Add(new SqlParameter("@time", jh));
					com.Parameters.Add(new SqlParameter("@source", fdd));
					com.ExecuteNonQuery();
				}
				
				myTrans.Commit();
			}
			catch(Exception ex)
			{
				try
				{
					// A failing rollback is ignored so that the alert still reports the original
					// exception.
					myTrans.Rollback();
				}
				catch
				{
				}
				conn.Close();
				JSUtil.Alert(this, "保存数据不成功\n" + ex.ToString());
				return false;
			}
			conn.Close();
			JSUtil.Alert(this, "增加数据成功");
			return true;
		}
		#endregion

		#region 修改记录的方法
		private bool SaveEditData()
		{
			if(txtCode.Text.Trim()== "")
			{
				JSUtil.Alert(this,"请选择要修改的记录");
				return false;
			}
			if(!CheckSelectData())
			{
				return false;
			}
			string code = txtCode.Text;
			string tc;
			string jh;
			string fdd;
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();
			SqlTransaction myTrans =conn.BeginTransaction();
			com.Transaction = myTrans;
			try
			{
				com.CommandText = "UPDATE 计划管理_时栅主表 SET 说明 = @desc WHERE  时栅编号 = @code ";
				com.Parameters.Add(new SqlParameter("@desc", txtContext.Text == "" ? (object)DBNull.Value : txtContext.Text));
				com.Parameters.Add(new SqlParameter("@code", txtCode.Text));
        
				com.ExecuteNonQuery();
				
				for(int i = 0;i < DataGridPro1.theDataGrid.Items.Count;i++)
				{
					tc = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
					jh = ((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).Text;
					fdd = ((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).SelectedItem.Value;
					com.Parameters.Clear();
					// Rows are matched by code and row number. A grid row with no stored
					// counterpart updates nothing and raises no error, so editing never adds or
					// removes rows.
					com.CommandText = "UPDATE 计划管理_时栅子表 set 时间=@time, 预测来源=@source where 时栅编号=@code and 行号=@row";
					com.Parameters.Add(new SqlParameter("@time", jh));
					com.Parameters.Add(new SqlParameter("@source", fdd));
					com.Parameters.Add(new SqlParameter("@code", code));
					com.Parameters.Add(new SqlParameter("@row", tc));

					com.ExecuteNonQuery();
				}
				
				myTrans.Commit();
			}
			catch(Exception ex)
			{
				try
				{
					myTrans.Rollback();
				}
				catch
				{
				}
				conn.Close();
				JSUtil.Alert(this, "保存数据不成功\n" + ex.ToString());
				return false;
			}
			conn.Close();
			JSUtil.Alert(this, "修改数据成功");
			return true;
		}
		#endregion

		#region 删除记录的方法
		private bool DeleteData()
		{
			if(txtCode.Text.Trim()== "")
			{
				JSUtil.Alert(this,"请选择要删除的记录");
				return false;
			}
			string code =txtCode.Text;
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand com = new SqlCommand(null, conn);
			conn.Open();
			SqlTransaction myTrans =conn.BeginTransaction();
			com.Transaction = myTrans;
			try
			{
				// Detail rows go first, then the header, in one transaction. If either statement
				// affects no rows, an exception forces a rollback, so a code with no detail rows
				// cannot be removed here.
				com.CommandText = "delete from 计划管理_时栅子表 where 计划管理_时栅子表.时栅编号 =@code";
				com.Parameters.Add(new SqlParameter("@code", code));
				if(com.ExecuteNonQuery()==0)
				{
					throw new Exception();
				}
				com.CommandText = "delete from 计划管理_时栅主表 where 计划管理_时栅主表.时栅编号 =@code";
				if(com.ExecuteNonQuery()==0)
				{
					throw new Exception();
				}
				
				myTrans.Commit();
			}
			catch(Exception ex)
			{
				try
				{
					myTrans.Rollback();
				}
				catch
				{
				}
				conn.Close();
				JSUtil.Alert(this, "删除数据不成功\n" + ex.ToString());
				return false;
			}
			conn.Close();
			JSUtil.Alert(this, "删除数据成功");
			return true;
		}
		#endregion
		/// <summary>
		/// Builds the grid's three columns at Init in the order row number, time, source. The cell
		/// indexes 0, 1 and 2 used throughout this page depend on that order.
		/// </summary>
		private void time03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark =true;
			DataGridPro1.bAllowMultiSelection =false;
			DataGridPro1.bAllowSelection =false;
			DataGridPro1.Top =80;
			DataGridPro1.Height =0;
			DataGridPro1.Align =DataGridPro.GridAlign.Bottom;

			BoundColumn bc;
			TemplateColumn tc6;
			TemplateColumn tc7;
			// Text and value pairs for the source list. Value "0" is the blank first entry that
			// CheckSelectData rejects, and the number is the value that gets stored.
			string[,] itemPair={{"","0"},{"预测","1"},{"客户销售订单","2"},{"预测+客户销售订单,往前消抵","3"},
							   {"预测+客户销售订单,往后消抵","4"},{"预测+客户销售订单,先往前再往后消抵","5"},
							   {"预测+客户销售订单,先往后再往前消抵","6"},{"预测+客户销售订单,不消抵","7"}};
			
			bc =new BoundColumn();

			bc.HeaderText="行号";
			bc.DataField="行号";
			bc.HeaderStyle.CssClass ="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(bc);

			tc6 =new TemplateColumn();
			tc6.HeaderText ="时间";
			tc6.HeaderStyle.CssClass ="MustFillItem";
			tc6.ItemTemplate =new CTemplateTextboxColumn("时间",true,false);   //时间
					
					
			DataGridPro1.theDataGrid.Columns.AddAt(1,tc6);

			tc7 =new TemplateColumn();
			tc7.HeaderText="预测来源";
			tc7.HeaderStyle.CssClass ="MustFillItem";
			tc7.ItemTemplate=new CTemplateDataListColumn("预测来源",itemPair,true);
			
			DataGridPro1.theDataGrid.Columns.AddAt(2,tc7);
		}
	}
}
