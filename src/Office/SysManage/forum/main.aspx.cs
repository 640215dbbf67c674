/*
 * Edits user rights per forum. Given nForumNO, it expands that forum to its leaf forums and lists
 * all user accounts with their post names. Each row gets six buttons valued 0 to 5 plus a hidden
 * field. The grid's columns and its ItemDataBound handler are attached in main_Init on every
 * request. When the toolbar page has set Session["Event"] to Setup and this form posts back, each
 * row whose hidden field is non-empty gets its right rewritten for every leaf forum held in
 * HidForumNO.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Win32;

namespace brametra.office.SysManage.forum
{
	/// <summary>
	/// category 的摘要说明。
	/// </summary>
	public class main : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidForumNO;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected DBZenberia db=new DBZenberia();
		protected int index=0;
		
		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The flag is cleared before anything else, so a later postback not started by the
			// toolbar's Setup button does not save again.
			if(this.Page.IsPostBack && Session["Event"]!=null && Session["Event"].ToString()=="Setup")
			{
				Session["Event"]=null;

				string forumno=HidForumNO.Value;
				string[] arr=forumno.Split(',');
				string sql_setup="";
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					// Adding an empty string turns a missing field into an empty one. Only rows
					// whose hidOnclick{index} field, written in ItemDataBound, holds a value are
					// saved.
					if((Request.Form["hidOnclick" + i.ToString()]+"")!="")//有改变
					{
						string account=DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Replace("'","''");
						string right=(Request.Form["hidOnclick" + i.ToString()]+"").Replace("'","''");
						for(int j=0;j<arr.Length;j++)
						{
							string forum=arr[j].Replace("'","''");
							// Delete then insert leaves one row per account and forum. All
							// statements for all rows go into one batch that runs once below.
							sql_setup+=string.Format("  delete  from  协同办公_用户权限  where  用户帐号 = '{0}' and  版面编号 = '{1}' ",account,forum);
							sql_setup+=string.Format(" insert into 协同办公_用户权限 (用户帐号,权限,版面编号) values('{0}','{1}','{2}') ",account,right,forum);
						}
					}
				}
				if(sql_setup!="")
					db.ExecuteModifyCommand(sql_setup);
			}
			if(Request["nForumNO"]!=null)
			{
				HidForumNO.Value=Request["nForumNO"];	
				nForumNoList();
				ShowAll();
			}
		}

		
		#endregion

		#region 获得选中的子项ID

		private void nForumNoList()
		{
			string sql="SELECT 协同办公_论坛编号.*  FROM 协同办公_论坛编号";
			db.ExecuteSelectCommand(sql,"协同办公_论坛编号");
			string nForumNo=HidForumNO.Value;
			// Cleared first because ChildForumNo appends the leaf numbers to this same field.
			HidForumNO.Value="";
			ChildForumNo(nForumNo);
		}

		/// <summary>
		/// Recurses through 父项编号 and collects only forums without children. If 1 has children 2 and
		/// 3, and 3 has child 4, the result for 1 is 2,4. A forum with no children yields itself.
		/// </summary>
		private void ChildForumNo(string ForumNo)
		{
			DataTable dt=db.theDataSet.Tables["协同办公_论坛编号"];
			DataRow[] rows=dt.Select(" 父项编号 = '" + ForumNo + "'");
			if(rows.Length<1)
			{
				if(HidForumNO.Value=="")
				{
					HidForumNO.Value=ForumNo;
				}
				else
				{
					HidForumNO.Value+="," + ForumNo;
				}
			}
			else
			{
				for(int i=0;i<rows.Length;i++)
				{
					ChildForumNo(rows[i]["编号"].ToString());
				}
			}
		}

		#endregion

		#region 展示所有信息

		private void ShowAll()
		{

			DBZenberia dbh=new DBZenberia();
			string tablename="基础信息_用户口令";
			string sql="SELECT 基础信息_用户口令.用户帐号, 基础信息_岗位编号.岗位名称   FROM 基础信息_用户口令 LEFT OUTER JOIN  基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号";
			dbh.ExecuteSelectCommand(sql,tablename);
			ShowDataGrid(dbh.theDataSet.Tables[tablename]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		#endregion

		private void theDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.Cells[2].Text.Length>10)
			{
				return;
			}
			string strwhere="";
			string sssforumno=HidForumNO.Value;
			string[] sssarr=sssforumno.Split(',');

			strwhere="(版面编号 = '" + sssarr[0].Replace("'","''") + "'";
			for(int i=1;i<sssarr.Length;i++)
			{
	
				strwhere+=" or   版面编号 = '" + sssarr[i].Replace("'","''") + "'";
			}
			strwhere+=")  and   用户帐号 = '" + e.Item.Cells[0].Text.Replace("'","''") + "'";
		

			// The DISTINCT part yields one row per distinct right, and the second part one row per
			// stored row. With three leaf forums all holding right 2, the count is 1+3=4, which
			// equals sssarr.Length+1, so button 2 is highlighted.
			string sql=string.Format("SELECT DISTINCT  权限  FROM 协同办公_用户权限  WHERE {0}  union all SELECT 权限  FROM 协同办公_用户权限 where {1} ",strwhere,strwhere);
			db.ExecuteSelectCommand(sql,"协同办公_用户权限");

			DataTable dt=db.theDataSet.Tables["协同办公_用户权限"];

			strwhere="";
			for(int i=0;i<6;i++)
			{
				

				strwhere+="<INPUT style=\"WIDTH: 17%; HEIGHT: 100%;";
				try
				{
					// A user with no stored rights for these forums gets button 0 highlighted.
					if(i==0 && dt.Rows.Count==0)
					{
						strwhere+="COLOR: blue;border: 1px  groove;";

					}
					if(dt.Rows.Count==(sssarr.Length+1) && dt.Rows[0]["权限"].ToString()!="" && i==(int)dt.Rows[0]["权限"])
					{
						strwhere+="COLOR: blue;border: 1px  groove;";
					}
				}
				catch
				{}
				strwhere+="\" type=\"button\" value=\"" + i.ToString() + "\">";
			}
			dt.Clear();
			// Named by item index so the postback in Page_Load can find each row's field again.
			strwhere+="<input type=hidden name='hidOnclick" + e.Item.ItemIndex.ToString() + "'>";
			e.Item.Cells[2].Text=strwhere;
			e.Item.Cells[2].Attributes.Add("onclick","input_click()");
			index++;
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
			this.Init+=new EventHandler(main_Init);
		}
		#endregion

		/// <summary>
		/// InitializeComponent adds this handler to Init inside OnInit, before base.OnInit raises
		/// the event. It therefore runs on every request, and the handler and columns are in place
		/// before ShowAll binds. Column order matters: Cells[0] is the account and Cells[2] is the
		/// rights cell filled in ItemDataBound.
		/// </summary>
		private void main_Init(object sender,EventArgs e)
		{
			this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(theDataGrid_ItemDataBound);
			this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			this.DataGridPro1.szColumnsWidth="100,100,100";
			this.DataGridPro1.bAllowSelection=false;

		
			#region 体加列标

			BoundColumn column=new BoundColumn();
			column.DataField="用户帐号";
			column.HeaderText="用户帐号";
			this.DataGridPro1.theDataGrid.Columns.Add(column);

			column=new BoundColumn();
			column.DataField="岗位名称";
			column.HeaderText="岗位名称";
			this.DataGridPro1.theDataGrid.Columns.Add(column);

			column=new BoundColumn();
			column.HeaderText="权限";
			this.DataGridPro1.theDataGrid.Columns.Add(column);

			#endregion

		}

	}
}
