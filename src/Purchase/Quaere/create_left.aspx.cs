/*
 * Left frame that lists supplier, item code and currency rows from 采购进货_询价主表 in a DataGridPro and
 * drives the main frame. Selecting a row stores its three key values in Session (leftkey_1 to
 * leftkey_3) and in the SelectData box, then submits the main frame's create_main form. Requests
 * are steered through Session["Event"]. ShowAll rebinds the grid, ShowAll_Quert rebinds it with a
 * filter taken from Session["strWhere"], and Delete removes the selected record. Grid columns are
 * built in Init, before Load runs.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

using System.Data.SqlClient;
using System.Configuration;
using System.Data.OleDb;

namespace brametra.Purchase.Quaere
{
	/// <summary>
	/// Summary description for create_left.
	/// </summary>
	public class create_left : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll and DeleteRow, and each of them opens and closes it within the call.
		/// </summary>
		SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox SelectData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Appended verbatim after WHERE in ShowAll, and an empty value lists every row. A new page
		/// instance is created for each request, so it holds a filter only for the request that
		/// handled ShowAll_Quert.
		/// </summary>
		protected string strWhere = "";

		/// <summary>
		/// DataGrid展示
		/// </summary>
		private void ShowAll()
		{
			// The reader is bound directly, and it is closed only after DataBind has consumed it.
			SqlDataReader dr;
			SqlCommand cmd = new SqlCommand();     
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select 供应商,物料编号,货币名称 from 采购进货_询价主表 "; 

			if (strWhere!="")
			{
				cmd.CommandText= cmd.CommandText + " where  " + strWhere;
			}
			
			sqlConnection1.Open();
			dr=cmd.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Deletes the detail rows in 采购进货_询价子表 that have a non-null 行号 first, then the header row,
		/// using the same three parameters. If either delete throws, an alert shows the message,
		/// the connection is closed and false is returned.
		/// </summary>
		private bool DeleteRow(string strs1, string strs2, string strs3)
		{
			SqlCommand cmd = new SqlCommand();     
			cmd.Connection=sqlConnection1;
			cmd.Parameters.Add(new SqlParameter("@supplier", strs1));
			cmd.Parameters.Add(new SqlParameter("@itemcode", strs2));
			cmd.Parameters.Add(new SqlParameter("@currencyname", strs3));
			sqlConnection1.Open();

            cmd.CommandText = "DELETE FROM 采购进货_询价子表 WHERE (供应商 = @supplier) AND (物料编号 = @itemcode) AND (货币名称 = @currencyname) AND 行号 IS NOT NULL ";
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return false;
			}
			
            cmd.CommandText = "DELETE FROM 采购进货_询价主表 WHERE (供应商 = @supplier) AND (物料编号 = @itemcode) AND (货币名称 = @currencyname)";
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;

		}

		/// <summary>
		/// DataGridPro1的Onselectionchanged函数:得到已选择记录的供应商、物料编号、货币名称并存储起来供其他事件调用
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Clearing Session["Event"] comes first, so it happens even when nothing is selected.
			// Only the first selected row is used, and cells 0 to 2 follow the column order added
			// in Init.
			Session["Event"] = null;

			if(DataGridPro1.SelectedItemCount==0) return; 

			string strcode, strItemCode, strcurrencyname;

			int SelectedIndex;
			SelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();

			strcode=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[SelectedIndex].Cells[0]);
			Session.Add("leftkey_1",strcode);
			
			strItemCode =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[SelectedIndex].Cells[1]);
			Session.Add("leftkey_2",strItemCode);
			
			strcurrencyname=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[SelectedIndex].Cells[2]);
			Session.Add("leftkey_3",strcurrencyname);
			
			// The Delete case splits this text on single spaces and uses pieces 0 to 2, so this
			// format must stay in step with that split.
			SelectData.Text= strcode.Trim() + " " + strItemCode.Trim() + " " + strcurrencyname.Trim();
			
			// Points the main frame's create_main form at create_main.aspx and then submits it.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
		}

		/// <summary>
		/// A missing or empty Session["uid"] sends the user to PleaseLogin.aspx before any data is
		/// read.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否用户进入
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Only the first load binds automatically; on postbacks the grid is rebound only when
			// an event case below asks for it.
			if(!IsPostBack)
			{
				this.ShowAll();
			}
				if (Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							Session["Event"]=null;
							this.ShowAll();
							break;

						case "Delete":
							Session["Event"]=null;
							string[] arraystr = null;
							// SelectData holds the key set by the selection handler on an earlier
							// request, and it arrives here as posted data. With fewer than three
							// pieces, arraystr[1] or arraystr[2] throws.
							arraystr = SelectData.Text.ToString().Trim().Split(new Char[]{' '});;
							this.DeleteRow(arraystr[0].ToString(),arraystr[1].ToString(),arraystr[2].ToString());
							this.ShowAll();
							// After a delete, Session["Event"] is set to GiveUp, which this switch
							// does not handle, and the main frame's form is submitted again.
							Session.Add("Event","GiveUp");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
							break;

						case "ShowAll_Quert":
							Session["Event"]=null;
							// Session["strWhere"] must be set whenever the event is ShowAll_Quert,
							// or ToString on null throws. It is cleared after being read.
							strWhere=Session["strWhere"].ToString();
							Session["strWhere"]=null;
							this.ShowAll();
							break;
					} 
				}
			// Clearing the box runs before postback event handlers, so a selection made in the
			// same request fills it again afterwards.
			SelectData.Text = "";
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.create_left_Init);
			this.PreRender += new System.EventHandler(this.create_left_PreRender);
		}
		#endregion

		/// <summary>
		/// Subscribes the selection handler and adds three bound columns. Each column's header and
		/// DataField are the same names that ShowAll selects, so this list must match that query's
		/// SELECT list.
		/// </summary>
		private void create_left_Init(object sender, System.EventArgs e)
		{
			//DataGrid的设置
			DataGridPro1.functionSelectedIndexChangedEventHandler +=  new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (this.DataGridPro1_OnSelectionChanged);

			//添加列
			BoundColumn voidColumn;  
			string[] strHeaderText={"供应商","物料编号","货币名称"}; 
			for (int i=0; i<=strHeaderText.GetUpperBound(0); i++)
			{
				voidColumn = new BoundColumn();
				voidColumn.HeaderText=strHeaderText[i];
				voidColumn.DataField=strHeaderText[i];
				DataGridPro1.theDataGrid.Columns.Add(voidColumn);
			}
			DataGridPro1.Align =DataGridPro.GridAlign.Full; 
			DataGridPro1.theDataGrid.Width = 320;
		}
		
		private void create_left_PreRender(object sender, System.EventArgs e)
		{
		}
	}
}
