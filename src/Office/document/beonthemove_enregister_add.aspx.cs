/*
 * Registers a document in 协同办公_公文时限 or edits an existing one, and can then send it to its first
 * work step. On first load the category and secret level lists are filled from their tables.
 * Session["Event"] carries an existing 公文序号, which is kept in ViewState and decides whether Save
 * updates or inserts. Choosing the time limit is a round trip: a posted HiddenCommon of 办理时限 opens
 * a date dialog and records KindCommon in ViewState, and a later request copies Session["Date"]
 * into txtTimeLimit. BeOnTheMove runs only after a successful Save.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_new_add 的摘要说明。
	/// </summary>
	public class beonthemove_enregister_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtTimeLimit;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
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
				// Item text is 类别名称 and the value is 类别序号. TextBoxes_Init matches on the value and
				// Save stores the value, not the text.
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
			tmpItem = new ListItem(DT.Rows[i]["密级名称"].ToString(),DT.Rows[i]["密级序号"].ToString());			
			ddlSecretLevel.Items.Add(tmpItem);				
			}
					

		}

		private void TextBoxes_Init(string strID)
		{  
		   // Requires an existing row for strID, since every field is read from Rows[0].
		   string strSql="select * from 协同办公_公文时限 where 公文序号='"+strID.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_公文时限");
			DataTable DT=db.theDataSet.Tables["协同办公_公文时限"];
			// Each list item whose trimmed value equals the trimmed stored code is selected. The
			// lists must already hold their items when this runs.
			for(int i=0;i<ddlPosition.Items.Count;i++)
			{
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
		 
				if(!IsPostBack)
				{
				  InitddlSort();
				  InitddlSecretLevel();
              
				  // Double-clicking txtTimeLimit runs the client function with 办理时限, which is the
				  // key the HiddenCommon branch below checks.
				  this.txtTimeLimit.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('办理时限')");
				 }
		 
				// This is the second half of the date round trip. Once an earlier request has set
				// KindCommon and Session["Date"] is also set, the date is copied and both markers
				// are cleared, so the copy happens only once.
				if(this.ViewState["KindCommon"]!=null && Session["Date"]!=null)
				{
					switch(this.ViewState["KindCommon"].ToString())
					{
						case "办理时限":
						this.txtTimeLimit.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					}
				}
				else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
				{
					switch(Request["HiddenCommon"]) 
					{
						case "办理时限":
						{
							// Opens the calendar dialog and records in ViewState which field it
							// was opened for, so a later request knows where the date goes.
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"beonthemove_workout_add");
							this.ViewState["KindCommon"]="办理时限";
							break;
						}
					
					}
				}
				// Emptied on every response so a posted 办理时限 does not open the dialog again on the
				// next postback.
				JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].beonthemove_enregister_add.HiddenCommon.value=\"\"");

				if(Session["Event"]!=null)
				{  
					// Storing the number in ViewState makes later Save calls update this row
					// instead of inserting a new one.
					this.ViewState["SelectionNumber"]=Session["Event"].ToString();
					Session["Event"]=null;
					this.TextBoxes_Init(this.ViewState["SelectionNumber"].ToString());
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.beonthemove_enregister_add_PreRender);

		}
		#endregion
	   #region 新添加的事件处理程序
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				if(Save())
				{
					//列表页面提交后显示全部
					Session["Event"]="ShowAll";
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnCustomizeFlow")
			{

			}
			else if(sender.ToString()=="ToolbarButton - btnBeOnTheMove")
			{
				// && runs BeOnTheMove only after Save succeeds. If BeOnTheMove then fails, the
				// document stays saved and the window stays open.
				if(Save() && BeOnTheMove())
				{
					Session["Event"]="ShowAll";
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
				}
			}
		}

		private SqlCommand NewCommand(string strSql)
		{
			// Each command gets its own new connection from BrametraSqlConnectionString; callers
			// open it and close it in finally.
			SqlCommand cmd=new SqlCommand(strSql);
			cmd.Connection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			return cmd;
		}

		//保存（公文拟制的保存）：新建时公文序号取最大序号加一，办理类别 1（登记）、办理状态 SK（收文登记）
		private bool Save()
		{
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
			// This text serves the insert case. coalesce turns an empty table into 0+1 = 1, and a
			// highest 公文序号 of 41 gives 42. In the update case the text is replaced before it runs.
			SqlCommand cmd=NewCommand("select coalesce(max(公文序号),0)+1 from 协同办公_公文时限");
			try
			{
				cmd.Connection.Open();
				if(this.ViewState["SelectionNumber"]!=null)
				{
					// The 登记人 condition means only a row registered by the current uid is changed.
					cmd.CommandText="update 协同办公_公文时限 set 内外公文标志=@内外,公文类别=@类别,密级=@密级,紧急程度=@紧急,公文字号=@字号,公文办理时限=@时限,公文标题=@标题,主题词=@主题词,发文单位名称=@发文,收文单位名称=@收文,公文摘要=@摘要,附注=@附注 where 公文序号=@序号 and 登记人=@登记人";
				}
				else
				{
					// The new number is stored in ViewState before the insert. BeOnTheMove and any
					// later Save use it, so a second Save updates instead of inserting.
					this.ViewState["SelectionNumber"]=cmd.ExecuteScalar().ToString();
					cmd.CommandText="insert into 协同办公_公文时限 (公文序号,内外公文标志,公文类别,密级,紧急程度,公文字号,公文办理时限,公文标题,主题词,发文单位名称,收文单位名称,公文摘要,附注,登记人,登记日期,办理类别,办理状态,完成标志) ";
					cmd.CommandText+="values (@序号,@内外,@类别,@密级,@紧急,@字号,@时限,@标题,@主题词,@发文,@收文,@摘要,@附注,@登记人,getdate(),'1','SK','0')";
				}
				// Parameters are added after the command text is chosen and fit both statements.
				// int.Parse throws on a non-numeric SelectionNumber, and the catch turns that into
				// an alert.
				cmd.Parameters.Add("@序号",int.Parse(this.ViewState["SelectionNumber"].ToString()));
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
				cmd.Parameters.Add("@登记人",Session["uid"].ToString());
				cmd.ExecuteNonQuery();
			}
			catch(Exception er)
			{
				// Any failure shows the exception message and returns false, so the toolbar
				// handler leaves the window open.
				JSUtil.Alert(this,"保存公文出错，出错原因为" + er.Message);
				return false;
			}
			finally
			{
				cmd.Connection.Close();
			}
			return true;
		}

		//办理：公文进入第一项办理工作（没有前提工作的办理工作），工作点 1 由登记人办理，
		//办理时限即公文办理时限；公文办理、公文催办列出它
		private bool BeOnTheMove()
		{
			// First-step candidates are work steps whose 前提工作编号 is null or empty, lowest 办理工作编号
			// first; only Rows[0] is used.
			SqlCommand cmd=NewCommand("select 办理工作编号,办理工作名称 from 协同办公_办理工作 where coalesce(前提工作编号,'')='' order by 办理工作编号");
			try
			{
				cmd.Connection.Open();
				DataTable DT=new DataTable();
				new SqlDataAdapter(cmd).Fill(DT);
				if(DT.Rows.Count<1)
				{
					JSUtil.Alert(this,"公文已保存；请先在公文参数设置中定义办理工作！");
					return false;
				}
				// Three statements run as one batch through the same command. Work point 1 is
				// defined with the step's name. A 协同办公_公文办理 row for the current uid copies 公文办理时限
				// into 处理时限. Finally 办理状态 becomes the step's number.
				cmd.CommandText="insert into 协同办公_工作点定义 (公文序号,工作点序号,工作点名称,加签权限,退签权限,撤消权限) values (@序号,1,@名称,0,0,0);";
				cmd.CommandText+="insert into 协同办公_公文办理 (公文序号,办理人,办理序号,办理标志,工作点序号,修改标志,处理时限,工作点编号) ";
				cmd.CommandText+="select @序号,@办理人,1,'N',1,'0',公文办理时限,@工作 from 协同办公_公文时限 where 公文序号=@序号;";
				cmd.CommandText+="update 协同办公_公文时限 set 办理状态=@工作 where 公文序号=@序号";
				cmd.Parameters.Add("@序号",int.Parse(this.ViewState["SelectionNumber"].ToString()));
				cmd.Parameters.Add("@名称",DT.Rows[0]["办理工作名称"].ToString());
				cmd.Parameters.Add("@办理人",Session["uid"].ToString());
				cmd.Parameters.Add("@工作",DT.Rows[0]["办理工作编号"].ToString());
				cmd.ExecuteNonQuery();
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"办理公文出错，出错原因为" + er.Message);
				return false;
			}
			finally
			{
				cmd.Connection.Close();
			}
			return true;
		}
		private void beonthemove_enregister_add_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits HiddenCommon with the posted value, so the field exists on the returned
			// page for the client script that Page_Load writes.
			this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}
		#endregion
	}
}
