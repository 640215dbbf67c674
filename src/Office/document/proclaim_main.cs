/*
 * Shows announcements in a read-only grid and opens a content dialog for a double-clicked row. On
 * the first request it binds an empty result, so the column headers render. When the top frame
 * sets Session["Event"] to "Query", ShowQueryResult applies the filter stored in
 * Session["strWhere"]. Double-clicks come back through the HiddenCommon field. Its row marker
 * selects the announcement number, which is stored in Session["strWhere"] for the content page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.document
{
	public class proclaim_main : System.Web.UI.Page
	{
	private string[] strs;
	protected brametra.CustomControl.DataGridPro DataGridPro1;

	private void ShowDataGrid(System.Data.DataTable DT)
	{
		DataGridPro1.DataSource=DT;
		DataGridPro1.DataBind();
	}



	private void DataGridPro_Init()
	{
		// "top 0" returns no rows but still supplies the column names, so the grid shows its
		// header before any query is run.
		string Sql_Condition = "select top 0 基础信息_岗位编号.岗位名称 as 发布人, 基础信息_岗位编号.岗位编号,基础信息_用户口令.用户帐号,基础信息_用户口令.岗位编号,协同办公_公告通知.主题 as 标题,协同办公_公告通知.发送日期 as 发布时间 ";
		Sql_Condition+=" from 基础信息_岗位编号,协同办公_公告通知,基础信息_用户口令 ";
		Sql_Condition+=" where 协同办公_公告通知.用户帐号=基础信息_用户口令.用户帐号 and 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 ";
		DBZenberia db=new DBZenberia();
		db.ExecuteSelectCommand(Sql_Condition,"协同办公_公告通知");
		ShowDataGrid(db.theDataSet.Tables["协同办公_公告通知"]);
	}


	private void ShowQueryResult()
	{
		string Sql_Condition = "select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称 as 发布人,基础信息_用户口令.用户帐号,基础信息_用户口令.岗位编号,协同办公_公告通知.用户帐号,协同办公_公告通知.公告编号,协同办公_公告通知.部门范围,协同办公_公告通知.主题 as 标题,协同办公_公告通知.生效日期,协同办公_公告通知.生效日期,协同办公_公告通知.失效日期,协同办公_公告通知.发送日期 as 发布时间";
		Sql_Condition+=" from 基础信息_岗位编号,协同办公_公告通知,基础信息_用户口令 ";
		// Only announcements whose start date is not after the send date, and whose end date is
		// missing or not before it, are listed. The session filter is appended with "and".
		Sql_Condition+=" where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and  协同办公_公告通知.用户帐号=基础信息_用户口令.用户帐号 and 协同办公_公告通知.生效日期<=协同办公_公告通知.发送日期 and (协同办公_公告通知.失效日期 is null or 协同办公_公告通知.失效日期>=协同办公_公告通知.发送日期) ";
		if (Session["strWhere"].ToString()!=null)
		{
			Sql_Condition+=" and "+Session["strWhere"].ToString();
		}
		DBZenberia db=new DBZenberia();
		db.ExecuteSelectCommand(Sql_Condition,"协同办公_公告通知");

		System.Data.DataTable DT=db.theDataSet.Tables["协同办公_公告通知"];
		ShowDataGrid(DT);
		if(this.DataGridPro1.theDataGrid.Items.Count>0)
		{
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// The marker is "Name", the row index, then "Row1". For example, row 2 gives
				// "Name2Row1", and Page_Load decodes that form from HiddenCommon.
				string grdRowname="Name"+i.ToString()+"Row1";
				((WebControl) this.DataGridPro1.theDataGrid.Items[i].Cells[1]).Attributes.Add("ondblclick",string.Format("return  DataGridPro_onDblClick('{0}');",grdRowname));
			}
		}
	}


	private void Page_Load(object sender, System.EventArgs e)
	{
		// Without a logged-in user id, the request is sent to the login page and goes no further.
		if (Session["uid"]==null||Session["uid"].ToString()=="")
		{
			Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
			Response.End();
			return ;
		}


		if (this.IsPostBack==false)
		{
			DataGridPro_Init();
		}
		
		// The length check guards the Substring calls. For "Name12Row1", the last four characters
		// are "Row1" and the index is Substring(4, 10-8), which is "12".
		if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
		{
			switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
			{
				case "Row1":
					// Cell 3 is the hidden 公告编号 column, so the session now holds the announcement
					// number that proclaim_main_content reads from the same key.
					Session["strWhere"]=this.DataGridPro1.theDataGrid.Items[int.Parse(Request["HiddenCommon"].Substring(4,Request["HiddenCommon"].Length-8))].Cells[3].Text;
					JSUtil.OpenDialog(this,"proclaim_main_content_dialog.htm",350,300,"proclaim_main");
					break;
				default:
					break;
			}
		}
		
		// The Query event is handled once: it is cleared after the results are shown, and the
		// return skips the HiddenCommon reset.
		if(Session["Event"]!=null)
		{
			switch(Session["Event"].ToString())
			{
				case "Query":
					ShowQueryResult();
					Session["Event"]=null;
					return;
				default:
					break;
			}
		}
		// Clears the hidden field in the browser, so a later post does not reopen the dialog.
		JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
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
			this.Init += new System.EventHandler(this.proclaim_main_Init);
			this.PreRender += new System.EventHandler(this.proclaim_main_PreRender);

		}
		#endregion


		private void proclaim_main_Init(object sender, System.EventArgs e)
		{

			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="100,200,120";

			// Column 3 is bound but hidden, and its cell text supplies the announcement number for
			// the dialog.
			strs= new string[4];
			strs[0]="发布人";
			strs[1]="标题";
			strs[2]="发布时间";
			strs[3]="公告编号";

			
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn DataGridColumn=new System.Web.UI.WebControls.BoundColumn();
				DataGridColumn.HeaderText=strs[i];
				DataGridColumn.DataField=strs[i];
				if(i==3)
				{
					DataGridColumn.Visible=false;
				}
				this.DataGridPro1.theDataGrid.Columns.Add(DataGridColumn);
			}
			
		}

		private void proclaim_main_PreRender(object sender, System.EventArgs e)
		{
			// Registers HiddenCommon again with the posted value, so the field exists on every
			// render.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

	}
}
