/*
 * Edits one inspection-content record. On first load it fills the number and description boxes
 * from the row named by the strNumber query value, and it lets the user pick a source number to
 * copy from. A pick takes two requests: a posted HiddenCommon value opens the chooser dialog and
 * records the kind in ViewState, and a later request reads the chosen number from
 * Session["thingNumber"] and validates it. When Session["Event"] is "EditSave", EditSave packs the
 * three box values into Session["strMatter"] and the lower frame's form is submitted; otherwise
 * the top frame is sent "EditSaveMiss".
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.Quality.Standard
{
	public class testcontent_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtContentNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		/// <summary>
		/// Shared by EditSave and txtCopiedContentNumber_TextChanged, each of which opens it and
		/// closes it again on every return path.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtCopiedContentNumber;

		#region TextBoxes_Init(string strID)
		private void TextBoxes_Init(string strID)
		{
			string strCommand;
			// Single quotes in the id are doubled so the value stays inside the SQL string
			// literal, e.g. a'b becomes a''b.
			strCommand="SELECT 质量检验_检验内容.检验内容编号,质量检验_检验内容.说明 FROM 质量检验_检验内容  WHERE 质量检验_检验内容.检验内容编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// A result below 1 from the select leaves both boxes untouched; otherwise only the
			// first row is read.
			if (DB.ExecuteSelectCommand(strCommand,"质量检验_检验内容")<1){return;}
			DataTable DTable2=DB.theDataSet.Tables["质量检验_检验内容"];
			txtContentNumber.Text=DTable2.Rows[0]["检验内容编号"].ToString();
			txtDescription.Text=DTable2.Rows[0]["说明"].ToString();
		}
		#endregion

		#region EditSave() 编辑方式下,记录的保存操作
		private int EditSave()
		{
			System.Data.SqlClient.SqlCommand mycom = new System.Data.SqlClient.SqlCommand();
			mycom.Connection = this.sqlConnection1;
			sqlConnection1.Open();
			// Only an empty content number is rejected. The count then runs with an empty
			// parameter and only picks which alert is shown, and either way -1 makes Page_Load
			// report EditSaveMiss.
			if (txtContentNumber.Text == "")
			{
				mycom.CommandText = "select count (*) from 质量检验_检验内容 where  检验内容编号=@ContentNumber";
				mycom.Parameters.Add(new SqlParameter("@ContentNumber", txtContentNumber.Text.ToString()));
				if ((int)mycom.ExecuteScalar() >0 )
				{
					sqlConnection1.Close();
					JSUtil.Alert(this, "请选择欲修改的检验内容编号！");
				}
				else 
				{
					sqlConnection1.Close();
					JSUtil.Alert(this, "无任何可供修改的检验内容编号！");				
				}
				return -1;
			}
			sqlConnection1.Close();
			string[] strMatter=new string[3];
			strMatter[0]=txtContentNumber.Text;
			strMatter[1]=txtDescription.Text;
			strMatter[2]=txtCopiedContentNumber.Text;
			// The array order (number, description, copied number at indexes 0, 1, 2) is what
			// readers of Session["strMatter"] depend on.
			Session["strMatter"]=strMatter;
			return 0;
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+ "/PleaseLogin.aspx") ; 
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				((System.Web.UI.WebControls.WebControl)(this.txtCopiedContentNumber)).Attributes.Add("ondblclick","return  TextBox_onDblClick('被拷贝检验内容编号');");
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString() !="")
				{
					TextBoxes_Init(Request.QueryString["strNumber"]);
				}
			}
			// Second half of a pick: runs only once a result is in Session["thingNumber"] and this
			// page has recorded the kind, and both are cleared so the result is applied once.
			if (Session["thingNumber"]!=null && Session["thingNumber"]!="" && this.ViewState["KindCommon"]!=null)
			{
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "被拷贝检验内容编号":	
						txtCopiedContentNumber.Text=((string[])Session["thingNumber"])[0];
						// Called directly with null arguments so the chosen number is validated
						// and the lower frame reloaded as if the box had been edited.
						this.txtCopiedContentNumber_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if (Request["HiddenCommon"] !=null && Request["HiddenCommon"] !="")
			{
				switch (Request["HiddenCommon"])
				{
					case "被拷贝检验内容编号":						
						// Recording the kind in ViewState tells the next postback which box the
						// dialog result belongs to.
						this.ViewState["KindCommon"]="被拷贝检验内容编号";
						JSUtil.OpenDialog(this, "testcontent_main_choose.aspx", 380, 520, "testcontent_main_topEdit");
						break;
				}
			}
			// Queues script that empties HiddenCommon in the browser once this request has acted
			// on it.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			if (Session["Event"]!=null && Session["Event"]!="")
			{
				switch (Session["Event"].ToString())
				{						
					case "EditSave":
						// On 0 the values are in Session["strMatter"] and the lower frame's form
						// is submitted. On -1 the event becomes EditSaveMiss and the top frame's
						// form is submitted instead.
						if (this.EditSave()==0)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].testcontent_main_downEdit");
						}
						else 
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].testcontent_top");
						}						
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
			this.txtCopiedContentNumber.TextChanged += new System.EventHandler(this.txtCopiedContentNumber_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.testcontent_main_topEdit_PreRender);
		}
		#endregion

		private void testcontent_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is a plain hidden field rather than a server control, so it is
			// registered again on each request with the value just posted.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);		
		}

		private void txtCopiedContentNumber_TextChanged(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlCommand mycom = new System.Data.SqlClient.SqlCommand();
			mycom.Connection = this.sqlConnection1;
			sqlConnection1.Open();
			// An empty copy number skips validation and leaves the lower frame as it is.
			if (txtCopiedContentNumber.Text!="")
			{
				mycom.CommandText = "select count (*) from 质量检验_检验内容 where  检验内容编号=@ContentNumber";
				mycom.Parameters.Add(new SqlParameter("@ContentNumber", txtCopiedContentNumber.Text.ToString()));
				if ((int)mycom.ExecuteScalar() <1 )
				{
					sqlConnection1.Close();
					// An unknown number is cleared and focus is put back in the box so the user
					// must choose again.
					txtCopiedContentNumber.Text="";
					JSUtil.Alert(this, "无此检验内容编号！");
					JSUtil.ExecuteStartup(this, "document.all.txtCopiedContentNumber.focus();");
				}
				else 
				{
					// A known number reloads the lower frame with it as SelectionContentNumber,
					// and JsEscape keeps it from breaking the double-quoted script string.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location =\"testcontent_main_downEdit.aspx?SelectionContentNumber="+JsEscape(txtCopiedContentNumber.Text)+"\"");								
				}
			}
			sqlConnection1.Close();
		}

		private static string JsEscape(string s)
		{
			// Backslash is replaced first so the backslashes added by later replacements are not
			// doubled, e.g. a"b becomes a\"b. Angle brackets become \x3C and \x3E, so a literal
			// </script> in the value never appears in the page.
			return s.Replace("\\","\\\\").Replace("\"","\\\"").Replace("'","\\'").Replace("<","\\x3C").Replace(">","\\x3E").Replace("\r","\\r").Replace("\n","\\n");
		}
	}
}
