/*
 * Dialog for choosing which print items of a flow card a step may write. Fields already chosen
 * arrive in Session["WorkID"] as a comma list and fill ListBox1. The card's other print items,
 * looked up by the card name in Session["flowCard"], fill ListBox2. Two buttons move the selected
 * entries between the lists, and OK returns ListBox1 as a comma list in Session["PersonID"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowSet_selectWord 的摘要说明。
	/// </summary>
	public class flowSet_selectWord : System.Web.UI.Page
	{
        protected DBZenberia DBSelect = new DBZenberia();
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.ListBox ListBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.ListBox ListBox2;
		protected System.Data.DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Page.IsPostBack == false)
			{					

				if(Session["WorkID"] == null)
				{
				return ;
				}
				// The list ends with a comma, so the last piece after Split is empty and the loop
				// stops one short of GetUpperBound; for example, "A,B," splits into A, B and ""
				// and adds A and B, while "" adds nothing.
				string values = (string)Session["WorkID"];
				string[] s = values.Split(',');
				
				for(int i = 0; i <= s.GetUpperBound(0)-1 ;i++)
				{
					ListBox1.Items.Add(s[i]);
				}


				// Without a card name, ListBox2 stays empty.
				if(Session["flowCard"] == null)
				{
					return ;
				}

				// Quotes are doubled so the card name stays one string literal; the card must
				// exist, because its number is read from the first row of the result.
				string olDFlowName = "select 流程卡号 from 协同办公_工作流卡 where 流程卡名='" +Session["flowCard"].ToString().Replace("'", "''") +"'";
				DBSelect.ExecuteSelectCommand(olDFlowName,"流程名称_工作流卡_old");	
				System.Data.DataTable olDFlowCommand = DBSelect.theDataSet.Tables["流程名称_工作流卡_old"] ;


				// The card number from the first query becomes the filter for that card's print
				// items.
				string queryWordCommand = "  select 打印项名称 from 协同办公_打印选项    where 流程卡号= "+ olDFlowCommand.Rows[0][0] +"  ";


                DBSelect.ExecuteSelectCommand(queryWordCommand, "打印选项");
                DTable = DBSelect.theDataSet.Tables["打印选项"];
				string readWords ="";

				// Items are joined with a trailing comma and then split again with the same
				// skip-last loop used above.
				for( int i = 0 ; i < DTable.Rows.Count ; i++)
				{
					readWords = readWords + DTable.Rows[i][0].ToString() + ",";
				}


				string reads = readWords;
				
				string[] s2 = reads.Split(',');
				for(int i = 0;  i <= s2.GetUpperBound(0)-1 ;i++)
				{
					// An item already in ListBox1 is not offered again in ListBox2.
					if(ListBox1.Items.FindByText(s2[i]) == null)
					{
						ListBox2.Items.Add(s2[i]);
					}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// With nothing selected there is nothing to move.
			if(ListBox2.SelectedIndex == -1)
			{
				return;
			}

			// Moves each selected item from ListBox2, the available items, to ListBox1, the chosen
			// ones.
			for(int i = 0; i < ListBox2.Items.Count ; i++)
			{
				if(ListBox2.Items[i].Selected == true)
				{
					ListBox1.Items.Add(ListBox2.Items[i].Text);
					ListBox2.Items.RemoveAt(i);
				}
			}


		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			if(ListBox1.SelectedIndex == -1)
			{
				return;
			}

			// Moves each selected chosen item back to the available list.
			for(int i = 0; i < ListBox1.Items.Count ; i++)
			{
				if(ListBox1.Items[i].Selected == true)
				{

					ListBox2.Items.Add(ListBox1.Items[i].Text);
					ListBox1.Items.RemoveAt(i);
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			
			if(sender.ToString() == "ToolbarButton - btnOk")
			{
				string words = "";
				for(int i=0; i < ListBox1.Items.Count ; i++)
				{
					// Each field is followed by a comma, the same form this page splits on load,
					// so the value round-trips; for example, A and B give "A,B,".
					words = words + ListBox1.Items[i].Text + ",";
				}

				// Stored under PersonID, the key the step editor's Reflection reads before writing
				// it into 可写字段名.
				Session.Add("PersonID",words);

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return ;
			}

		}
	}
}
