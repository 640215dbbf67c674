/*
 * Loads one existing row of 质量检验_抽样主表, joined to its description in 质量检验_检验水平, for editing. It
 * then validates the edited quality level and hands the result to another frame through the
 * session. On the first request TextBoxes_Init fills the boxes from the strNumber query string and
 * keeps the loaded DataTable in ViewState["DTable"]. EditSave and the level change handler read
 * that table back to get the original number and 行号, so the duplicate check skips the row being
 * edited. When Session["Event"] is "EditSave", Page_Load runs EditSave and submits a sibling
 * frame's form according to the result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;


namespace brametra.Quality.Standard
{
	/// <summary>
	/// teststandard_main_topEdit 的摘要说明。
	/// </summary>
	public class teststandard_main_topEdit : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTestLevelNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtACQualityLevel;
		/// <summary>
		/// Holds the single row loaded by TextBoxes_Init; EditSave and the change handler restore
		/// it from view state on postbacks.
		/// </summary>
		protected System.Data.DataTable DTable;
	
		#region 变量初始化
		/// <summary>
		/// strID packs the number and 行号 separated by ①, so "L2①7" splits into {"L2", "7"}; a
		/// string without ① leaves one element, and reading strKeys[1] throws. Single quotes are
		/// doubled before the values go inside the quoted literals, so O'K becomes O''K.
		/// </summary>
		private void TextBoxes_Init(string strID)
		{
			string strSql,chrkey="①";
			string[] strKeys;
			strKeys = strID.Split(chrkey.ToCharArray());
			strSql="SELECT  质量检验_抽样主表.检验水平编号,质量检验_检验水平.说明,质量检验_抽样主表.合格质量水平,质量检验_抽样主表.行号 FROM 质量检验_抽样主表,质量检验_检验水平  WHERE (质量检验_抽样主表.检验水平编号 = 质量检验_检验水平.检验水平编号) and ((质量检验_抽样主表.检验水平编号 ='"+strKeys[0].Replace("'","''")+"') and (质量检验_抽样主表.行号 ='"+strKeys[1].Replace("'","''")+"'))";

			DBZenberia dbhexie = new DBZenberia();
			// When no row matches, the boxes stay empty and ViewState["DTable"] is never set,
			// which makes EditSave and the change handler return early.
			if(dbhexie.ExecuteSelectCommand(strSql,"质量检验_抽样主表")<1)
			{
				return;
			}
			else
			{
				DTable = dbhexie.theDataSet.Tables["质量检验_抽样主表"];
				txtTestLevelNumber.Text = DTable.Rows[0]["检验水平编号"].ToString();
				txtDescription.Text = DTable.Rows[0]["说明"].ToString();
				txtACQualityLevel.Text = DTable.Rows[0]["合格质量水平"].ToString();

				//保存原始数据到ViewState
				ViewState["DTable"] = DTable;
			}
		}
		
		#endregion

		#region 修改保存
		/// <summary>
		/// Returns 0 only when all of these hold: the loaded row is in view state, the number is
		/// filled in, the level parses, and no other row has the same pair. On success it stores
		/// the number, the level and the original 行号 in Session["strMatter"]. An empty number
		/// returns -1 without an alert.
		/// </summary>
		private int EditSave()
		{
			if(ViewState["DTable"]==null) return -1;
			DTable = (DataTable)ViewState["DTable"];
			SqlCommand dlCmd= new SqlCommand();
			dlCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			if(this.txtTestLevelNumber.Text != null && this.txtTestLevelNumber.Text !="" )
			{			
				//----------------------------------
				if(this.txtACQualityLevel.Text=="")
				{
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"合格质量水平不能为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
					return -1;
				}
			
				//---------------------------------------------------------------
				try
				{
					Convert.ToSingle(this.txtACQualityLevel.Text);
				}
				catch
				{
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"输入数据格式错误！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus(); document.all.txtACQualityLevel.select();\",200)");
					return -1;
				}
			

				//--------------------------------------
				dlCmd.CommandText = "select count ( *) from 质量检验_抽样主表 where  检验水平编号 =@TestLevelNumber and 合格质量水平 =@ACQualityLevel and not (检验水平编号 =@OldTestLevelNumber and 行号 =@RowNumber)";
				// The not(...) clause excludes the row being edited by its original keys. For
				// example, re-saving row (L2, 7) with its level unchanged counts 0 instead of 1.
				dlCmd.Parameters.AddWithValue("@TestLevelNumber",this.txtTestLevelNumber.Text.ToString());
				dlCmd.Parameters.AddWithValue("@ACQualityLevel",this.txtACQualityLevel.Text.ToString());
				dlCmd.Parameters.AddWithValue("@OldTestLevelNumber",DTable.Rows[0]["检验水平编号"]);
				dlCmd.Parameters.AddWithValue("@RowNumber",DTable.Rows[0]["行号"]);
				if(Convert.ToInt32(dlCmd.ExecuteScalar())>0)
				{
					this.sqlConnection1.Close();
					this.txtACQualityLevel.Text ="";
					JSUtil.Alert(this,"资料重复，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
					return -1;
				}
				
			}
			else
			{
				this.sqlConnection1.Close();
				return -1;
			}

			this.sqlConnection1.Close();
			

			//把当前选中信息保存到本页面的Session 中
			string[] s;
			s = new string[3];
			s[0] = txtTestLevelNumber.Text;
			s[1] = txtACQualityLevel.Text;
			// The row number comes from the loaded row, because no box on the page holds it.
			s[2] = DTable.Rows[0]["行号"].ToString();;
			this.Session["strMatter"] = s;
			return 0;
		
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!this.Page.IsPostBack)
			{

				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					// This runs only on the first request. On postbacks the boxes keep their
					// posted values, and the original keys come from ViewState["DTable"].
					TextBoxes_Init(Request.QueryString["strNumber"]);
				}
				//---------------------------------------------------------
				this.txtACQualityLevel.Style.Add("TEXT-ALIGN","right");
			}

			#region 处理页面交互
			// On failure the event is rewritten to "EditSaveMiss" and the top frame's
			// teststandard_top form is submitted; on success teststandard_main_downEdit in
			// frame_main_down is submitted.
			if(Session["Event"]!=null)
			{			
				string s;
				s=Session["Event"].ToString();
				switch(s)
				{
					case "EditSave":
					{
						if(EditSave()!=0)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].teststandard_top");
						}
						else
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].teststandard_main_downEdit");
						}
					}
						break;
				}
				return;//退出当前事件处理
			}
			#endregion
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
			this.txtACQualityLevel.TextChanged += new System.EventHandler(this.txtACQualityLevel_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Runs EditSave's checks when the level changes but stores nothing. It returns quietly
		/// when no row is loaded or the number is empty.
		/// </summary>
		private void txtACQualityLevel_TextChanged(object sender, System.EventArgs e)
		{
			if(ViewState["DTable"]==null) return;
			DTable = (DataTable)ViewState["DTable"];
			System.Data.SqlClient.SqlCommand dlCmd= new SqlCommand();//定义创建命令对象
			dlCmd.Connection = this.sqlConnection1;//指定命令对象的联接
			this.sqlConnection1.Open();//打开联接

		
			//--------------------------------
				//----------------------------------
			if(this.txtTestLevelNumber.Text != null && this.txtTestLevelNumber.Text !="" )
			{
				if(this.txtACQualityLevel.Text=="")
				{
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"合格质量水平不能为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
					return ;
				}
			
				//---------------------------------------------------------------
				try
				{
					Convert.ToSingle(this.txtACQualityLevel.Text);
				}
				catch
				{
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"输入数据格式错误！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();  document.all.txtACQualityLevel.select();\",200)");
					return;
				}
			

				//--------------------------------------
				dlCmd.CommandText = "select count ( *) from 质量检验_抽样主表 where  检验水平编号 =@TestLevelNumber and 合格质量水平 =@ACQualityLevel and not (检验水平编号 =@OldTestLevelNumber and 行号 =@RowNumber)";
				dlCmd.Parameters.AddWithValue("@TestLevelNumber",this.txtTestLevelNumber.Text.ToString());
				dlCmd.Parameters.AddWithValue("@ACQualityLevel",this.txtACQualityLevel.Text.ToString());
				dlCmd.Parameters.AddWithValue("@OldTestLevelNumber",DTable.Rows[0]["检验水平编号"]);
				dlCmd.Parameters.AddWithValue("@RowNumber",DTable.Rows[0]["行号"]);
				if(Convert.ToInt32(dlCmd.ExecuteScalar())>0)
				{
					this.sqlConnection1.Close();
					this.txtACQualityLevel.Text ="";
					JSUtil.Alert(this,"资料重复，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
					return ;
				}
				
			}
			else
			{
				this.sqlConnection1.Close();
				return ;
			}

			this.sqlConnection1.Close();

		}
	}
}
