/*
 * Shows the full record of one 公文序号 from 协同办公_公文时限 as read-only labels. Page_Load takes the number
 * from Session["Event"], clears that entry, keeps the number in ViewState and calls
 * TextBoxes_Init. TextBoxes_Init reads the row, then looks up names for its coded columns: status,
 * category, secret level, the people stored as 用户帐号, the drafting department and the archive
 * directory. The toolbar's exit button closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;
namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_document_query 的摘要说明。
	/// </summary>
	public class beonthemove_document_query : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label11;
		
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label LReceive;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.Label Label20;
		protected System.Web.UI.WebControls.Label Label21;
		protected System.Web.UI.WebControls.Label Label23;
		protected System.Web.UI.WebControls.Label Label24;
		protected System.Web.UI.WebControls.Label Label22;
		protected System.Web.UI.WebControls.Label Label25;
		protected System.Web.UI.WebControls.Label LSecretLevel;
		protected System.Web.UI.WebControls.Label LPigeonholePerson;
		protected System.Web.UI.WebControls.Label LPigeonholeDate;
		protected System.Web.UI.WebControls.Label LSaveTimeLimit;
		protected System.Web.UI.WebControls.Label LStatus;
		protected System.Web.UI.WebControls.Label LDocumentNumber;
		protected System.Web.UI.WebControls.Label LTitle;
		protected System.Web.UI.WebControls.Label LTopic;
		protected System.Web.UI.WebControls.Label LSort;
		
		protected System.Web.UI.WebControls.Label LAnnotations;
		protected System.Web.UI.WebControls.Label LAcceptDocumentUnit;
		protected System.Web.UI.WebControls.Label LWorkOutPerson;
		protected System.Web.UI.WebControls.Label LMakeACopyForUnit;
		protected System.Web.UI.WebControls.Label LHostGiveUnit;
		protected System.Web.UI.WebControls.Label LDispatchUnit;
		protected System.Web.UI.WebControls.Label LSummary;
		protected System.Web.UI.WebControls.Label LEndorseDate;
		protected System.Web.UI.WebControls.Label Label28;
		protected System.Web.UI.WebControls.Label LRegisterDate;
		protected System.Web.UI.WebControls.Label Label30;
		protected System.Web.UI.WebControls.Label LRegisterPerson;
		protected System.Web.UI.WebControls.Label LEndorsePerson;
		protected System.Web.UI.WebControls.Label LWorkOutDepartment;
		protected System.Web.UI.WebControls.Label LPigeonholeList;
		protected System.Web.UI.WebControls.Label LDistoryPerson;
		
		
		protected System.Web.UI.WebControls.Label LDistoryDate;
		protected System.Web.UI.WebControls.Label LWorkOutDate;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label LExigenceDegree;
		#region
		private void TextBoxes_Init(string strID)
		{
			   string strSql;
				// The row must exist, because every later line reads Rows[0] of this table without
				// checking its count.
				strSql="select * from 协同办公_公文时限 where 公文序号='"+strID.Replace("'","''")+"'";
				DBZenberia db=new DBZenberia();
				// db is reused for every lookup below, each into its own table name, while DT
				// keeps the document row.
				db.ExecuteSelectCommand(strSql,"协同办公_公文时限");
				DataTable DT=db.theDataSet.Tables["协同办公_公文时限"];
				LDocumentNumber.Text=DT.Rows[0]["公文字号"].ToString();
				// Replace acts on every occurrence, so 1 shows as 收文 and 2 as 发文; values without
				// those digits pass through unchanged.
				LReceive.Text=DT.Rows[0]["办理类别"].ToString().Trim().Replace("1","收文").Replace("2","发文");
				
				// Codes are trimmed before use, so a padded value such as 'SK ' still matches and
				// maps.
				strSql="select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='"+DT.Rows[0]["办理状态"].ToString().Trim().Replace("'","''")+"'";
				// When the 办理状态 code names a 协同办公_办理工作 row, that row's name is shown. Otherwise
				// the code is upper-cased and FK and SK are turned into fixed labels, so sk shows
				// as 收文登记.
				if(db.ExecuteSelectCommand(strSql,"协同办公_办理工作")>0)
				{
				LStatus.Text=db.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString().Trim();
				}
				else
				{
					LStatus.Text=DT.Rows[0]["办理状态"].ToString().Trim().ToUpper().Replace("FK","发文拟制").Replace("SK","收文登记");

				}
				strSql="select 类别名称 from 协同办公_公文类别 where 类别序号='"+DT.Rows[0]["公文类别"].ToString().Trim().Replace("'","''")+"'";
				db.ExecuteSelectCommand(strSql,"协同办公_公文类别");
				// The label is the 内外公文标志 text in brackets (1 gives 内部, 0 gives 外部), then spaces
				// and the category name. Unlike the lookups guarded by a row count, this one and
				// the secret level below expect a matching row.
				LSort.Text="["+DT.Rows[0]["内外公文标志"].ToString().Trim().Replace("1","内部").Replace("0","外部")+"]      "+db.theDataSet.Tables["协同办公_公文类别"].Rows[0]["类别名称"].ToString().Trim();
				
				strSql="select 密级名称 from 协同办公_密级权限 where 密级序号='"+DT.Rows[0]["密级"].ToString().Trim().Replace("'","''")+"'";
				db.ExecuteSelectCommand(strSql,"协同办公_密级权限");
				LSecretLevel.Text=db.theDataSet.Tables["协同办公_密级权限"].Rows[0]["密级名称"].ToString().Trim();
				// 1, 2 and 3 map to 特急, 急件 and 普通, using the same replace-every-occurrence rule.
				LExigenceDegree.Text=DT.Rows[0]["紧急程度"].ToString().Trim().Replace("1","特急").Replace("2","急件").Replace("3","普通");

				LTitle.Text=DT.Rows[0]["公文标题"].ToString();
				LTopic.Text=DT.Rows[0]["主题词"].ToString();
          
				LSummary.Text=DT.Rows[0]["公文摘要"].ToString();
				LDispatchUnit.Text=DT.Rows[0]["发文单位名称"].ToString();
				LHostGiveUnit.Text=DT.Rows[0]["主送单位名称"].ToString();

				LMakeACopyForUnit.Text=DT.Rows[0]["抄送单位名称"].ToString();
				LAcceptDocumentUnit.Text=DT.Rows[0]["收文单位名称"].ToString();
				LAnnotations.Text=DT.Rows[0]["附注"].ToString();
				
				LWorkOutDate.Text=DT.Rows[0]["拟制日期"].ToString();
				// Dates are shown with DataRow ToString, so a database null gives an empty label.
				LEndorseDate.Text=DT.Rows[0]["签发日期"].ToString();
				LRegisterDate.Text=DT.Rows[0]["登记日期"].ToString();
				LPigeonholeDate.Text=DT.Rows[0]["归档日期"].ToString();
				LDistoryDate.Text=DT.Rows[0]["销毁日期"].ToString();
				
								
				// The 用户帐号 <> '' condition keeps an empty person code from matching employees
				// whose account is blank. When nothing matches, the label keeps its earlier text.
				strSql="select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='"+DT.Rows[0]["拟制人"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"基础信息_员工编号")>0)
				{
				LWorkOutPerson.Text=db.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
				// Each person lookup reuses the table name 基础信息_员工编号. Clearing it after reading
				// keeps one person's rows from being left there when the next lookup fills the
				// same table.
				db.theDataSet.Tables["基础信息_员工编号"].Clear();
				}

				strSql="select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='"+DT.Rows[0]["签发人"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"基础信息_员工编号")>0)
				{
					LEndorsePerson.Text=db.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
					db.theDataSet.Tables["基础信息_员工编号"].Clear();

				}
				strSql="select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='"+DT.Rows[0]["登记人"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"基础信息_员工编号")>0)
				{
					LRegisterPerson.Text=db.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
					db.theDataSet.Tables["基础信息_员工编号"].Clear();

				}
				strSql="select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='"+DT.Rows[0]["归档人"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"基础信息_员工编号")>0)
				{
					LPigeonholePerson.Text=db.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
					db.theDataSet.Tables["基础信息_员工编号"].Clear();

				}
				strSql="select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='"+DT.Rows[0]["销毁人"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"基础信息_员工编号")>0)
				{
					LDistoryPerson.Text=db.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
					db.theDataSet.Tables["基础信息_员工编号"].Clear();

				}

				
				// Department and archive directory names are shown only when the lookup returns
				// more than zero; otherwise those labels are left as they were.
				strSql="select 部门名称 from 基础信息_部门编号 where  部门编号='"+DT.Rows[0]["拟制部门"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"基础信息_部门编号")>0)
				{
					LWorkOutDepartment.Text=db.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString().Trim();
				}
				  
				LSaveTimeLimit.Text=DT.Rows[0]["保存期限"].ToString();
				strSql="select 类别目录名称 from 协同办公_档案目录 where 分类号='"+DT.Rows[0]["文档分类目录"].ToString().Trim().Replace("'","''")+"'";
				if(db.ExecuteSelectCommand(strSql,"协同办公_档案目录")>0)
				{
					LPigeonholeList.Text=db.theDataSet.Tables["协同办公_档案目录"].Rows[0]["类别目录名称"].ToString().Trim();
				}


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
			if(Session["Event"]!=null)
			{	 
				// Session["Event"] holds the 公文序号 to show. It is cleared so a later request does
				// not reload it, while ViewState keeps the number for postbacks.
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

				Toolbar1.ButtonClick += new EventHandler(Toolbar1_ButtonClick);

				this.Load += new System.EventHandler(this.Page_Load);
			}
			#endregion
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by sender.ToString(); exit closes the window and returns at
			// once.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnQueryDocument")
			{

			}
			else if(sender.ToString()=="ToolbarButton - btnQueryFlow")
			{

			}
		}
	}
}
