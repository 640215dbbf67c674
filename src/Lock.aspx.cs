/*
 * Lets the user pick positions to lock for the employees listed in the hidden sGuid field: all
 * positions are bound into lstbxAllPos on the first load, the four buttons move items between that
 * list and lstbxLockPos, and the list contents carry across postbacks through the controls' view
 * state. Save hands the employee and position numbers to ZenberiaDataBase.LockData and closes the
 * window with returnValue true; cancel closes it with false.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra
{
	/// <summary>
	/// Lock 的摘要说明。
	/// </summary>
	public class Lock : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnRemove;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.ListBox lstbxLockPos;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar tlbrOption;
		protected System.Data.SqlClient.SqlCommand sql_cmmGetPosName;
		protected System.Web.UI.WebControls.ListBox lstbxAllPos;
		protected System.Web.UI.HtmlControls.HtmlInputHidden sGuid;
		protected System.Web.UI.WebControls.Literal ltrlClientScript;
		protected System.Web.UI.HtmlControls.HtmlTableCell TD1;
		protected ZenberiaDataBase db;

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
			this.sql_cmmGetPosName = new System.Data.SqlClient.SqlCommand();
			this.tlbrOption.ButtonClick += new System.EventHandler(this.tlbrOption_ButtonClick);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				db=new ZenberiaDataBase();
				ZenberiaDataSet ds=db.GetAllPosition();
				
				// Items show 岗位名称 and carry 岗位编号 as value, which SaveToDataPosition later sends to
				// LockData.
				lstbxAllPos.DataSource=ds.基础信息_岗位编号.DefaultView;
				lstbxAllPos.DataTextField="岗位名称";
				lstbxAllPos.DataValueField="岗位编号";
				lstbxAllPos.DataBind();
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<this.lstbxAllPos.Items.Count;i++)
			{
				if(lstbxAllPos.Items[i].Selected)
				{
					// The same ListItem object is moved, so it keeps its Selected flag in the
					// target list.
					lstbxLockPos.Items.Add(lstbxAllPos.Items[i]);
					lstbxAllPos.Items.RemoveAt(i);
					// Stepping back after RemoveAt makes the item that shifted into index i get
					// checked; with items 0 and 1 selected, both move.
					i--;
				}
			}
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			// i--,i++ leaves i at 0, so each pass moves the current first item until the list is
			// empty.
			for(int i=0;i<this.lstbxAllPos.Items.Count;i--,i++)
			{
					lstbxLockPos.Items.Add(lstbxAllPos.Items[i]);
					lstbxAllPos.Items.RemoveAt(i);
			}
		}


		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<this.lstbxLockPos.Items.Count;i--,i++)
			{
				lstbxAllPos.Items.Add(lstbxLockPos.Items[i]);
				lstbxLockPos.Items.RemoveAt(i);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<this.lstbxLockPos.Items.Count;i++)
			{
				if(lstbxLockPos.Items[i].Selected)
				{
					lstbxAllPos.Items.Add(lstbxLockPos.Items[i]);
					lstbxLockPos.Items.RemoveAt(i);
					i--;
				}
			}
		}

		private void tlbrOption_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text ToString returns for them; anything other than
			// save or cancel is ignored.
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				SaveToDataPosition();
				// The emitted script sets returnValue for the window that opened this one as a
				// dialog, then closes it.
				ltrlClientScript.Text="<script language=javascript>";
				ltrlClientScript.Text+="window.returnValue=true;";
				ltrlClientScript.Text+="window.close();";
				ltrlClientScript.Text+="</script>";
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				ltrlClientScript.Text="<script language=javascript>";
				ltrlClientScript.Text+="window.returnValue=false;";
				ltrlClientScript.Text+="window.close();";
				ltrlClientScript.Text+="</script>";
			}
		}

		private void SaveToDataPosition()
		{
			char[] charTmp={','};
			// Split on commas; an empty field gives one empty-string element.
			string[] strGuid=sGuid.Value.Split(charTmp);//获取员工编号
			string[] strPos=new string[lstbxLockPos.Items.Count];
			for(int i=0;i<lstbxLockPos.Items.Count;i++)
			{
				strPos[i]=lstbxLockPos.Items[i].Value.ToString();//获取被锁的岗位编号
			}
			db=new ZenberiaDataBase();
			db.LockData(strGuid,strPos);
		}
	}
}
