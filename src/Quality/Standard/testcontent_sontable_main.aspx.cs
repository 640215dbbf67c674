/*
 * Edits the description rows of one inspection-content item in a grid inside a dialog, keeping the
 * working DataTable in ViewState["DTable"] between postbacks. The table is seeded from
 * Session["GroupCommon"] when present and otherwise starts empty with the right columns. It is
 * loaded from the database when Session["Row"] holds a content number and main row number. On each
 * postback the posted input boxes are copied back into the table and the grid is re-rendered. The
 * toolbar frame's Session["Event"] then selects Add, Delete or OK, and OK returns the table
 * through Session["GroupCommon"] and closes the window.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Quality.Standard
{
	public class testcontent_sontable_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;
		protected System.Data.DataTable DTable;

		#region ShowDataGrid(DataTable DT) //DataGrid的数据绑定
		private void ShowDataGrid(DataTable DT)
		{
			// Renumbers both row-number columns from 1 on every bind so they stay contiguous:
			// deleting the second of three rows leaves 1 and 2.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1]["分类行号（明细）"]=i;
				DT.Rows[i-1]["行号"]=i;
			}
			DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
			for (int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center");										
				((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].BackColor=Color.LightSkyBlue;					
			}
		}
		#endregion 

		#region Page_Init()  第一次加载
		private void Page_Init()
		{
			// top 0 returns no rows, only the column layout, so the grid starts empty with the
			// same columns ShowThinItems loads. The alias gives the first bound column its
			// DataField name.
			string strCommand="SELECT top 0 质量检验_内容子表.分类行号 as '分类行号（明细）',质量检验_内容子表.说明,质量检验_内容子表.检验内容编号,质量检验_内容子表.主表行号,质量检验_内容子表.行号 FROM 质量检验_内容子表";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strCommand,"质量检验_内容子表");
			DTable=DB.theDataSet.Tables["质量检验_内容子表"];
			ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
		}
		#endregion 

		#region ShowThinItems() 从选对话框中获取数据
		private void ShowThinItems()
		{
			string[] strRow=(string[])Session["Row"];
			// strRow[0] is the content number and strRow[1] the main row number; adding "" turns a
			// null entry into an empty string before quotes are doubled.
			string strCommand=string.Format("SELECT  质量检验_内容子表.分类行号 as '分类行号（明细）',质量检验_内容子表.说明,质量检验_内容子表.检验内容编号,质量检验_内容子表.主表行号,质量检验_内容子表.行号 FROM 质量检验_内容子表 where   质量检验_内容子表.检验内容编号='{0}' and  质量检验_内容子表.主表行号='{1}'",(strRow[0]+"").Replace("'","''"),(strRow[1]+"").Replace("'","''"));
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strCommand,"质量检验_内容子表");
			DTable=DB.theDataSet.Tables["质量检验_内容子表"];
			ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
			// Clearing the session value makes this load happen once rather than on every later
			// postback.
			Session["Row"]=null;
		}
		#endregion 

		#region DataGridPro_Text() 绑定Text框
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			string strName="";
			for (int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// Name{i}Row{j} ties each rendered cell to its row: Row0 is the id the Delete
					// event matches, and Row1 is the form field DataGridPro_TOtable reads back.
					strName="Name"+i.ToString()+"Row"+j.ToString();
					if (j==0)
					{
						((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");									
						((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");									
						((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id",strName);					
					}
					if (j==1)
					{
						((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[j].Text =
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;\" value=\"{1}\"  type=\"text\" >",strName,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strName);
					}
				}
			}
		}
		#endregion 

		#region DataGridPro_TOtable() 写进viewstate
		private void DataGridPro_TOtable()
		{
			if (this.ViewState["DTable"]==null) return;
			DTable=(DataTable)this.ViewState["DTable"];
			for (int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{				
				// Rows are matched by position: grid item i takes the posted value of Name{i}Row1
				// as its description.
				DTable.Rows[i]["说明"]=Request.Form["Name"+i.ToString()+"Row1"];				
			}
		}
		#endregion 

		#region DataGridPro_DelRow(string strLocation) 删除一行
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=(DataTable)this.ViewState["DTable"];
			if (DTable.Rows.Count<1) return;
			for (int i=0;i<DTable.Rows.Count;i++)
			{
				// strLocation is the id of a first-column cell, e.g. Name2Row0 removes the third
				// row; a value that matches no row removes nothing.
				if ("Name"+i.ToString()+"Row0" ==strLocation)
				{
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		#endregion 

		#region JudgeLength() 提交时，判断说明的长度
		private bool JudgeLength()
		{
			// This is the same table instance DataGridPro_TOtable filled earlier in the request,
			// so the check sees the posted text.
			DTable=(DataTable)this.ViewState["DTable"];
			if (DTable.Rows.Count<1) return true;
			for (int i=0;i<DTable.Rows.Count;i++)
			{
				// Stops at the first description over 60 characters and reports its row 1-based;
				// the caller then leaves the dialog open.
				if (DTable.Rows[i]["说明"].ToString().Length>60)
				{
					JSUtil.Alert(this,string.Format("第'{0}'行说明字段长度不能>60",(i+1).ToString()));
					return false;
				}
			}	
			return true;
		}
		#endregion 

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+ "/PleaseLogin.aspx") ; 
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
				// A table handed in through Session["GroupCommon"] is shown once and the session
				// entry cleared; without one, an empty table is built.
				if (Session["GroupCommon"]!=null)
				{
					DTable=(DataTable)Session["GroupCommon"];
					ShowDataGrid(DTable);
					this.ViewState["DTable"]=DTable;
					DataGridPro_Text();
					Session["GroupCommon"]=null;
				}
				else
				{
					Page_Init();
				}
			}			
			//---------   获取选对话框的数据  ------------------------------------
			if (((string[])Session["Row"])!=null)
			{
				this.ShowThinItems();
				return;
			}
			if (Page.IsPostBack)
			{
				// Posted edits must be saved into the table before it is re-rendered; otherwise
				// the typed text would be lost.
				this.DataGridPro_TOtable();
				this.DataGridPro_Text();
			}			
			if (Session["Event"]!=null && Session["Event"]!="")
			{
				switch (Session["Event"].ToString())
				{						
					case "Add":
						// The new row starts empty, and ShowDataGrid gives it the next row number.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						this.DataGridPro_Text();
						// Each event is cleared after it is handled so a later postback does not
						// repeat it.
						Session["Event"]=null;
						break;			
					case "Delete":
						this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);//Location是在aspx界面中行控件的唯一标识
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "OK":
						if (this.JudgeLength())
						{
							// The edited table goes back through Session["GroupCommon"], and
							// returnValue is set to "SubmitForm" before the window closes.
							Session["GroupCommon"]=DTable;
							JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
							JSUtil.CloseWindow(this);
						}
						Session["Event"]=null;
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.testcontent_sontable_main_Init);
			this.PreRender += new System.EventHandler(this.testcontent_sontable_main_PreRender);
		}
		#endregion

		private void testcontent_sontable_main_Init(object sender, System.EventArgs e)
		{
			// Runs from OnInit, before Load, so the two bound columns exist before any binding.
			// They show the row number and then the description.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="98,320";
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			strShowFileds=new string[2];				
			strShowFileds[0]="分类行号（明细）";
			strShowFileds[1]="说明";
			for( int i=0; i<=strShowFileds.GetUpperBound(0); i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strShowFileds[i];
				bc.DataField=strShowFileds[i];				
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			// Changes only the array; the bound column already created keeps the earlier field
			// name.
			strShowFileds[0]="分类行号 as '分类行号（明细）'";		
		}

		private void testcontent_sontable_main_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommonLocation is re-emitted on each request with the value just posted, since
			// it is not a server control.
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);				
		}
	}
}
