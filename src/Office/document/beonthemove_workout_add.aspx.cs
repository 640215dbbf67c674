/*
 * Drafts a new document record in 协同办公_公文时限 or edits an existing one. On first load, the category
 * and secret-level lists are filled from their tables. When Session["Event"] holds a record
 * number, that number is moved into ViewState["SelectionNumber"] and the record is loaded into the
 * controls; that ViewState value later decides whether Save updates or inserts. The time-limit box
 * takes two round trips. A double-click supplies 办理时限 to client script, and when the form comes
 * back with HiddenCommon equal to 办理时限, a calendar dialog is opened and ViewState["KindCommon"] is
 * set. On the next load, Session["Date"] is copied into the box.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace brametra.Office.document
{
	/// <summary>
	/// 公文拟制：新建一篇公文，或修改选中的公文（beonthemove_top 的新建、修改按钮打开，
	/// 修改时 Session["Event"] 为公文序号）。保存后列表 beonthemove_main_workout 刷新。
	/// </summary>
	public class beonthemove_workout_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtTimeLimit;
		protected System.Web.UI.WebControls.DropDownList ddlPosition;
		protected System.Web.UI.WebControls.DropDownList ddlSort;
		protected System.Web.UI.WebControls.DropDownList ddlSecretLevel;
		protected System.Web.UI.WebControls.DropDownList ddlExigenceDegree;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtSummary;
		protected System.Web.UI.WebControls.TextBox txtTopic;
		protected System.Web.UI.WebControls.TextBox txtDispatchUnit;
		protected System.Web.UI.WebControls.TextBox txtAcceptDocumentUnit;
		protected System.Web.UI.WebControls.TextBox txtDocumentNumber;
		protected System.Web.UI.WebControls.TextBox txtAnnotations;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region
		//创建公文类别的DropDownList
		private void InitddlSort()
		{  
			string strSql="select * from 协同办公_公文类别 order by 类别名称";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_公文类别");

			ListItem tmpItem;
			DataTable DT=db.theDataSet.Tables["协同办公_公文类别"];
			for(int i=0;i<DT.Rows.Count;i++)
			{  
				// The text is the category name and the value is 类别序号, so the selected value saved
				// later is the number.
				tmpItem = new ListItem(DT.Rows[i]["类别名称"].ToString(),DT.Rows[i]["类别序号"].ToString());			
				ddlSort.Items.Add(tmpItem);				
			}					
		}
		//创建密级的DropDownList
		private void InitddlSecretLevel()
		{
			string strSql="select * from 协同办公_密级权限 order by 密级级别";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_密级权限");
			ListItem tmpItem;
			DataTable DT=db.theDataSet.Tables["协同办公_密级权限"];
			for(int i=0;i<DT.Rows.Count;i++)
			{  
			// As with categories, the value is 密级序号 and the text is the level's name.
			tmpItem = new ListItem(DT.Rows[i]["密级名称"].ToString(),DT.Rows[i]["密级序号"].ToString());			
			ddlSecretLevel.Items.Add(tmpItem);				
			}
					

		}

		private void TextBoxes_Init(string strID)
		{  
		   // Single quotes in strID are doubled so the number stays inside the literal.
		   string strSql="select * from 协同办公_公文时限 where 公文序号='"+strID.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_公文时限");
			DataTable DT=db.theDataSet.Tables["协同办公_公文时限"];
			// Every read below uses Rows[0], so the record must exist; an empty result throws when
			// the first lookup runs.
			for(int i=0;i<ddlPosition.Items.Count;i++)
			{
				// Matching compares trimmed values, and every item whose value equals the stored
				// field is marked selected.
				if(ddlPosition.Items[i].Value.Trim()==DT.Rows[0]["内外公文标志"].ToString().Trim())
				{
					ddlPosition.Items[i].Selected=true;
				}
			}
			for(int i=0;i<ddlSort.Items.Count;i++)
			{
				if(ddlSort.Items[i].Value.Trim()==DT.Rows[0]["公文类别"].ToString().Trim())
				{
					ddlSort.Items[i].Selected=true;
				}
			}
			for(int i=0;i<ddlSecretLevel.Items.Count;i++)
			{
				if(ddlSecretLevel.Items[i].Value.Trim()==DT.Rows[0]["密级"].ToString().Trim())
				{
					ddlSecretLevel.Items[i].Selected=true;
				}
			}
			for(int i=0;i<ddlExigenceDegree.Items.Count;i++)
			{
				if(ddlExigenceDegree.Items[i].Value.Trim()==DT.Rows[0]["紧急程度"].ToString().Trim())
				{
					ddlExigenceDegree.Items[i].Selected=true;
				}
			}
			 this.txtDocumentNumber.Text=DT.Rows[0]["公文字号"].ToString();
			 this.txtTitle.Text=DT.Rows[0]["公文标题"].ToString();
			 this.txtSummary.Text=DT.Rows[0]["公文摘要"].ToString();
			 this.txtTopic.Text=DT.Rows[0]["主题词"].ToString();
			 this.txtDispatchUnit.Text=DT.Rows[0]["发文单位名称"].ToString();
			 this.txtAcceptDocumentUnit.Text=DT.Rows[0]["收文单位名称"].ToString();
			 this.txtAnnotations.Text=DT.Rows[0]["附注"].ToString();
             this.txtTimeLimit.Text=DT.Rows[0]["公文办理时限"].ToString();

		}

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The lists are filled only on first load; view state keeps their items on postbacks.
			if(!IsPostBack)
			{
				InitddlSort();
				InitddlSecretLevel();
				this.txtTimeLimit.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('办理时限')");
				// Session["Event"] is read once and cleared, so opening the page later for a new
				// document does not load this record again.
				if(Session["Event"]!=null)
				{
					this.ViewState["SelectionNumber"]=Session["Event"].ToString();
					Session["Event"]=null;
					this.TextBoxes_Init(this.ViewState["SelectionNumber"].ToString());
				}
			}
			// The date is applied only when this page asked for it (KindCommon is set), so a
			// Session["Date"] set for another page is left alone.
			if(Session["Date"]!=null && this.ViewState["KindCommon"]!=null)
			{
				this.txtTimeLimit.Text = Session["Date"].ToString();
				this.ViewState["KindCommon"]=null;
				Session["Date"]=null;
			}
			else if(Request["HiddenCommon"]=="办理时限")
			{
				// KindCommon records that the time-limit box is waiting for the calendar's date on
				// the next load.
				JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"beonthemove_workout_add");
				this.ViewState["KindCommon"]="办理时限";
			}
			// HiddenCommon is cleared on the client after every response, so a later postback does
			// not open the calendar again.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].beonthemove_workout_add.HiddenCommon.value=\"\"");
		}

		//保存：新建时公文序号取最大序号加一，办理类别 2（拟制）、办理状态 FK（发文拟制）
		private bool Save()
		{
			// Title, category and secret level are checked before any database work; a failed
			// check returns false and keeps the window open.
			if(txtTitle.Text.Trim()=="")
			{
				JSUtil.Alert(this,"公文标题不能为空！");
				return false;
			}
			if(ddlSort.SelectedValue=="" || ddlSecretLevel.SelectedValue=="")
			{
				JSUtil.Alert(this,"请先设置公文类别和密级！");
				return false;
			}
			SqlCommand cmd=new SqlCommand();
			if(this.ViewState["SelectionNumber"]!=null)
			{
				// The where clause also requires 拟制人 to equal the current uid. For a record
				// drafted by another user, no rows change and Save still returns true.
				cmd.CommandText="update 协同办公_公文时限 set 内外公文标志=@内外,公文类别=@类别,密级=@密级,紧急程度=@紧急,公文字号=@字号,公文办理时限=@时限,公文标题=@标题,主题词=@主题词,发文单位名称=@发文,收文单位名称=@收文,公文摘要=@摘要,附注=@附注 where 公文序号=@序号 and 拟制人=@拟制人";
				cmd.Parameters.Add("@序号",int.Parse(this.ViewState["SelectionNumber"].ToString()));
			}
			else
			{
				cmd.CommandText="insert into 协同办公_公文时限 (公文序号,内外公文标志,公文类别,密级,紧急程度,公文字号,公文办理时限,公文标题,主题词,发文单位名称,收文单位名称,公文摘要,附注,拟制人,拟制日期,办理类别,办理状态,完成标志) ";
				// The new number is computed in the same statement: a current maximum of 41 gives
				// 42, and an empty table gives coalesce(null,0)+1 = 1. 完成标志 starts as '0'.
				cmd.CommandText+="select coalesce(max(公文序号),0)+1,@内外,@类别,@密级,@紧急,@字号,@时限,@标题,@主题词,@发文,@收文,@摘要,@附注,@拟制人,getdate(),'2','FK','0' from 协同办公_公文时限";
			}
			cmd.Parameters.Add("@内外",ddlPosition.SelectedValue);
			cmd.Parameters.Add("@类别",ddlSort.SelectedValue);
			cmd.Parameters.Add("@密级",ddlSecretLevel.SelectedValue);
			cmd.Parameters.Add("@紧急",ddlExigenceDegree.SelectedValue);
			cmd.Parameters.Add("@字号",txtDocumentNumber.Text.Trim());
			cmd.Parameters.Add("@时限",txtTimeLimit.Text.Trim());
			cmd.Parameters.Add("@标题",txtTitle.Text.Trim());
			cmd.Parameters.Add("@主题词",txtTopic.Text.Trim());
			cmd.Parameters.Add("@发文",txtDispatchUnit.Text.Trim());
			cmd.Parameters.Add("@收文",txtAcceptDocumentUnit.Text.Trim());
			cmd.Parameters.Add("@摘要",txtSummary.Text.Trim());
			cmd.Parameters.Add("@附注",txtAnnotations.Text.Trim());
			// The current session uid is saved as the drafter; on update, the same value limits
			// which record can change.
			cmd.Parameters.Add("@拟制人",Session["uid"].ToString());
			cmd.Connection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			try
			{
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"保存公文出错，出错原因为" + er.Message);
				return false;
			}
			finally
			{
				// The connection is closed even when the insert or update fails.
				cmd.Connection.Close();
			}
			return true;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.beonthemove_workout_add_PreRender);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The window closes only after a successful save; on failure, the alert from Save
				// is shown and the form stays open.
				if(Save())
				{
					//列表页面提交后显示全部
					Session["Event"]="ShowAll";
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
				}
			}
		}

		private void beonthemove_workout_add_PreRender(object sender, System.EventArgs e)
		{
			// The hidden field is registered on every render, so client script can set it and it
			// posts back with the form.
			this.RegisterHiddenField("HiddenCommon", "");
		}
	}
}
