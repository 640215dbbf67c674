/*
 * Edits the 批次更新 and 现有量控制 flags of the 系统数据_业务控制 row whose 业务编号 was placed in
 * Session["Selection"]. On the first request, Page_Load copies that selection into view state and
 * ShowRecord loads the rows for the codes in strNow into the grid. DataGridPro_Text then rewrites
 * cells so that only the selected row carries the radio pair and checkbox. A later postback with
 * Session["Event"] set to "EditSave" runs EditSave, which reads those form inputs by name and
 * updates the row, then sends frame_main to inventory_main.aspx. The grid columns come from
 * inventory_edit_Init, which runs on Init, before binding.
 */
using System;
using Microsoft.Web.UI.WebControls;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// Summary description for inventory_edit.
	/// </summary>
	public class inventory_edit : System.Web.UI.Page
	{
		

		protected   brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// strShowFields lists the grid columns in cell order. strNow holds the 23 business codes
		/// the grid lists, and strGroup holds the codes whose 现有量控制 is shown and editable.
		/// strShowFields is rebuilt on each request in Init, and the other two in Page_Load.
		/// </summary>
		protected string[] strShowFields,strNow,strGroup;

		private void Page_Load(object sender, System.EventArgs e)
		{
			strNow      = new string[23];
			strNow[0]   = "6101";
			strNow[1]   = "6102";
			strNow[2]   = "6301";
			strNow[3]   = "6302";
			strNow[4]   = "6303";
			strNow[5]   = "7101";
			strNow[6]   = "7102";
			strNow[7]   = "7301";
			strNow[8]   = "7302";
			strNow[9]   = "7501";
			strNow[10]   = "7502";
			strNow[11]   = "7503";
			strNow[12]   = "8101";
			strNow[13]   = "8102";
			strNow[14]   = "9101";
			strNow[15]   = "9102";
			strNow[16]   = "ADJI";
			strNow[17]   = "CHK";
			strNow[18]   = "OBS";
			strNow[19]   = "RTN";
			strNow[20]   = "SHP";
			strNow[21]   = "TFO";
			strNow[22]   = "6304";

			strGroup      = new string[9];
			strGroup[0]   = "6303";
			strGroup[1]   = "7102";
			strGroup[2]   = "7503";
			strGroup[3]   = "8101";
			strGroup[4]   = "9101";
			strGroup[5]   = "ADJI";
			strGroup[6]   = "OBS";
			strGroup[7]   = "SHP";
			strGroup[8]   = "TFO";

			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			
			if ( !Page.IsPostBack )
			{
				// Copying the selection into view state ties it to this page, so the save uses the
				// row that was shown even if the session value changes in the meantime.
				ViewState["Selection"]  = Session["Selection"];
				ShowRecord();	
				DataGridPro_Text();	
			}
			else
			{				
				// The event is cleared before saving, so a repeated postback does not save again.
				if( Session["Event"] != null && Session["Event"].ToString()=="EditSave")
				{
					Session["Event"] = null;
					EditSave();
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"inventory_main.aspx\"");
					return;
				}
			}
		}//end page_load

		private void EditSave()
		{
			// The radio with value "Now" posts "Now", which gives 'Y'. The other radio has no
			// value attribute, so browsers post "on" for it, which gives 'N', as does making no
			// choice. Checkbox1 is absent from the form when unticked, which leaves SzControl
			// empty and gives 'N'.
			string SzEdit       = Request["rName"];
			string SzControl    = "";

			if(Request["Checkbox1"] != null)
			{
				SzControl       = Request["Checkbox1"];
			}
			
			// Single quotes in the selection are doubled so the code stays inside the quoted SQL
			// literal.
			string strSQL   = string.Format("update  系统数据_业务控制 set 批次更新='{0}' ,现有量控制='{1}' where  业务编号='{2}'",
				
				SzEdit   == "Now" ? "Y":"N",
				SzControl!= ""    ? "Y":"N",				 
				ViewState["Selection"].ToString().Replace("'", "''"));

			DBZenberia DB      = new DBZenberia();
			
			try
			{
				DB.ExecuteModifyCommand(strSQL);
			}
			catch(Exception er )
			{
				// A failed update only shows the error; Page_Load still sends frame_main to
				// inventory_main.aspx afterwards.
				JSUtil.Alert(this,"更新系统数据_业务控制表出错，出错原因为：" + er.Message.ToString());
			}
		}//end EditSave

		private void ShowRecord()
		{	
			string strCommand; 
			int i; 

			// With 23 codes GetUpperBound(0) is 22, so the loop adds 22 more terms. The query
			// becomes 业务编号='6101' or 业务编号='6102' and so on up to 业务编号='6304', followed by the
			// ORDER BY.
			strCommand   = "select 业务说明,批次更新,现有量控制,业务编号 from 系统数据_业务控制  where  业务编号='"+ strNow[0];

			for(i = 1;i<=strNow.GetUpperBound(0) ;i++)
			{
				strCommand += "' or 业务编号='"+strNow[i];
			}
			
			strCommand        += "'  ORDER BY 业务编号 " ;
			
			DBZenberia DB        = new DBZenberia();
			DB.ExecuteSelectCommand(strCommand, "系统数据_业务控制");

			ShowDataGrid(DB.theDataSet.Tables["系统数据_业务控制"]);
		}

		private void DataGridPro_Text()
		{
			// Cells follow strShowFields: cell 1 holds 批次更新, cell 2 holds 现有量控制, and cell 3 holds
			// the hidden 业务编号 used to find the selected row. For example, a row for 6101 with 批次更新
			// 'y' that is not selected shows "立即更新" and an empty control cell, because 6101 is not
			// in strGroup.
			for(int i  = 0;i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				if ( DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToLower() == "y" )
				{
					DataGridPro1.theDataGrid.Items[i].Cells[1].Text   = "立即更新";
					if (ViewState["Selection"].ToString() == DataGridPro1.theDataGrid.Items[i].Cells[3].Text)
					{   //修改使第一个为选中单选按钮
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text   = "<FONT face=\"宋体\" size=\"2\"><INPUT type=\"radio\" value=\"Now\" name=\"rName\" checked>立即更新"
							+"<INPUT type=\"radio\" name=\"rName\" >批次更新</FONT>";
					}
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[1].Text   = "批次更新";
					if (ViewState["Selection"].ToString() == DataGridPro1.theDataGrid.Items[i].Cells[3].Text)
					{   //修改使第二个为选中单选按钮
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text   = "<FONT face=\"宋体\" size=\"2\"><INPUT type=\"radio\" value=\"Now\" name=\"rName\" >立即更新"
							+"<INPUT type=\"radio\" name=\"rName\" checked>批次更新</FONT>";
					}
				}
				if( strArrayindex(strGroup,DataGridPro1.theDataGrid.Items[i].Cells[3].Text.Trim()) != -1 )
				{
					if ( DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToLower() == "y" )
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text   = "控制";
						if ( ViewState["Selection"].ToString() == DataGridPro1.theDataGrid.Items[i].Cells[3].Text )
						{   //修改使为勾选
							DataGridPro1.theDataGrid.Items[i].Cells[2].Text   = "<FONT face=\"宋体\" size=\"2\"><INPUT type=\"checkbox\"  value=\"Yes\" name=\"Checkbox1\" checked>控制否</FONT>";
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text   = "非控制";
						if ( ViewState["Selection"].ToString() == DataGridPro1.theDataGrid.Items[i].Cells[3].Text )
						{   //修改使为未勾选
							DataGridPro1.theDataGrid.Items[i].Cells[2].Text   = "<FONT face=\"宋体\" size=\"2\"><INPUT type=\"checkbox\"  name=\"Checkbox1\">控制否</FONT>";
						}
					}
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text   = "";
				}
			}
		}

		/// <summary>
		/// Linear search that returns the first matching index, or -1 if there is none. For
		/// example, strArrayindex(strGroup, "7102") is 1.
		/// </summary>
		private int strArrayindex(string[] strArray, string  strID)
		{
			for(int i = 0; i <= strArray.GetUpperBound(0); i++)
			{
				if(strArray[i] == strID)
				{
					return i;
				}
			}
			return -1;
		}
		
		private void ShowDataGrid(System.Data.DataTable DT)
		{	
			DataGridPro1.DataSource         = DT; 
			DataGridPro1.DataBind();
		}//end ShowDataGrid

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
			this.Init += new System.EventHandler(this.inventory_edit_Init);
		}

		/// <summary>
		/// Runs on Init so the bound columns exist before view state loads and data binding
		/// happens. Column 3 is hidden but still bound, and DataGridPro_Text relies on reading it.
		/// </summary>
		private void inventory_edit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.szColumnsWidth         = "100,80,80"; 
			DataGridPro1.bAllowSelection        = false;
		
			strShowFields                       = new string[4];
			strShowFields[0]                    = "业务说明";
			strShowFields[1]                    = "批次更新";
			strShowFields[2]                    = "现有量控制";
			strShowFields[3]                    = "业务编号";
			
			for(int i = 0; i <= strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn myBoundColumn5      = new BoundColumn();
				myBoundColumn5.HeaderText       = strShowFields[i];
				myBoundColumn5.DataField        = strShowFields[i];
				
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn5);
			}

			DataGridPro1.theDataGrid.Columns[3].Visible    = false;
		}
		#endregion
	}
}
