/*
 * Serves as both the add dialog and the rename dialog for supply categories. If
 * Session["Selection"] holds a row on first load, its current name is shown for renaming;
 * otherwise the box is empty for a new category. The toolbar posts back with an Event: btnContinue
 * adds a category and clears the box, and btnOk adds one and closes. When renaming, it sets
 * Session["Select"] and posts with no Event so Page_Load runs the update. Closing after a change
 * returns "SubmitForm" to the opener.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Office.ComManage
{
	public class work_main_class_add : System.Web.UI.Page
	{
		protected System.Data.DataTable Table=new System.Data.DataTable();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
					
			if(!IsPostBack)
			{	
				// Cleared on first load so a rename flag left from an earlier dialog cannot
				// trigger an update on entry.
				Session["Select"]=null;
				if (Session["Selection"]!=null&&Session["Selection"].ToString()!="")
				{
					ShowAll();
				}
		
			}

			if (Request.QueryString["Event"] !=null)
			{
				// Every Event request, ShowAll included, needs a name; an empty box alerts and
				// leaves Page_Load before the dispatch and the rename check below.
				if (TextBox1.Text=="")  
				{
					JSUtil.Alert(this,"请输入类别名称！");return;
				}	
				switch(Request.QueryString["Event"].ToString())
				{
					case "btnContinue":
						EventDealwith();
						
						break;
					case "btnOk":
						EventDealwithOk();
						break;
					case "ShowAll":
						ShowAll();
						break;
					default:
						break;
				}
				JSUtil.ExecuteBlock(this,"work_main_class_add.action='work_main_class_add.aspx'");
			}
			// Rename path: the toolbar's btnOk with a selection sets Select, so the update runs on
			// that postback and the flag is then reset.
			if (Session["Select"]!=null&&Session["Select"].ToString()!="")
			{
				Eventdealwith();
				Session["Select"]=null;
				
			}
		}
		/// <summary>
		/// Differs from EventDealwith only by letter case: this one renames the row matching both
		/// the selected number and the old name, clears the selection and closes the dialog.
		/// </summary>
		private void Eventdealwith()
		{
			string strSQL=string.Format(" update 协同办公_用品类别 set  类别名称='{0}'",TextBox1.Text.ToString().Replace("'","''"));
			strSQL+=string.Format(" where 类别名称='{0}' ",((string[]) Session["Selection"])[1].ToString().Replace("'","''"));
			strSQL+=string.Format("  and 类别编号 ='{0}'",((string[]) Session["Selection"])[0].ToString().Replace("'","''"));
			DBZenberia a=new DBZenberia();
			a.ExecuteSelectCommand(strSQL,"协同办公_用品类别");
			Session["Selection"]=null;
			Session["Selection"]=null;
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
			
		}
		private void ShowAll()
		{
			// Fills the box with the stored name; throws when no row matches both selected values.
			string strSelect=" select  distinct  类别名称 from  协同办公_用品类别 ";
			strSelect+=string.Format(" where 类别名称='{0}' ",((string[]) Session["Selection"])[1].ToString().Replace("'","''"));
			strSelect+=string.Format("  and 类别编号 ='{0}'",((string[]) Session["Selection"])[0].ToString().Replace("'","''"));

			DBZenberia d=new DBZenberia();
			d.ExecuteSelectCommand(strSelect,"协同办公_用品类别");
			Table=d.theDataSet.Tables["协同办公_用品类别"];
			TextBox1.Text=Table.Rows[0][0].ToString();
		}

		/// <summary>
		/// An empty table or a null maximum gives number 1; for a maximum of 7 the new row gets 8.
		/// The box is cleared so the dialog stays open for the next entry.
		/// </summary>
		private void EventDealwith()
		{            
			//新的类别编号是目前表单的最大类别编号加1。
			string strmax="select Max( 类别编号) from  协同办公_用品类别";
			DBZenberia f=new DBZenberia();
			f.ExecuteSelectCommand(strmax,"协同办公_用品类别");
			Table=f.theDataSet.Tables["协同办公_用品类别"];
			int intNumber=1;
			if(Table.Rows.Count>=1&&Table.Rows[0][0]!=System.DBNull.Value)
			{
				intNumber=int.Parse(Table.Rows[0][0].ToString())+1;
			}
			string strwhere=" insert into 协同办公_用品类别 ";
			strwhere+=string.Format(" (类别编号,类别名称 ) values ({0},'{1}')",intNumber,TextBox1.Text.Replace("'","''"));

			DBZenberia s=new DBZenberia();			
			s.ExecuteSelectCommand(strwhere,"协同办公_用品库存");
			TextBox1.Text="";
		}
		/// <summary>
		/// Numbers the new row the same way as EventDealwith, but closes the dialog with
		/// "SubmitForm" instead of clearing the box.
		/// </summary>
		private void EventDealwithOk()
		{               
			int number=1;
			string strm="select Max( 类别编号) from  协同办公_用品类别";
			DBZenberia x=new DBZenberia();
			x.ExecuteSelectCommand(strm,"协同办公_用品类别");
			Table=x.theDataSet.Tables["协同办公_用品类别"];
			if(Table.Rows.Count>=1&&Table.Rows[0][0]!=System.DBNull.Value)
			{
				number=int.Parse(Table.Rows[0][0].ToString())+1;			
			}
			string s=" insert into 协同办公_用品类别 ";
			s+=string.Format(" (类别编号,类别名称 ) values ({0},'{1}')",number,TextBox1.Text.Replace("'","''"));
			DBZenberia f=new DBZenberia();			
			f.ExecuteSelectCommand(s,"协同办公_用品库存");
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The case labels match "ToolbarButton - " followed by the button id, as
			// sender.ToString() returns it.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnCancel":
					JSUtil.CloseParent(this);
					break;
				case "ToolbarButton - btnNext":					
					JSUtil.SubmitForm(this,"parent.frames[\"main\"].work_main_class_add","work_main_class_add.aspx?Event=btnContinue");
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					break;
				case "ToolbarButton - btnOk":
					// With a row selected, OK means rename, so it posts with no Event and lets the
					// Select flag drive the update; otherwise it posts Event=btnOk to insert.
					if (Session["Selection"]!=null&&Session["Selection"].ToString()!="")
					{						
						Session.Add("Select","btnOk");
						JSUtil.SubmitForm(this,"parent.frames[\"main\"].work_main_class_add");
					}
					else
					{
						JSUtil.SubmitForm(this,"parent.frames[\"main\"].work_main_class_add","work_main_class_add.aspx?Event=btnOk");
					}
					break;
				default:
					break;
			}
		}
	}
}
