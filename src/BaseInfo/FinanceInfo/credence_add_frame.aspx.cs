/*
 * Serves the form that adds a voucher category (凭证类别) with its restricted subjects. A first load
 * clears leftover tree data and, when a grid row is selected, prefills the form from that row as a
 * copy. The subject field is filled from a tree dialog: a request with treeclick=true opens
 * credence_tree_dialog.aspx, and a later load finds the picked subjects in Session["TreeData"] and
 * joins them with commas. Saving runs AddPosition, which writes the master row and its subject
 * rows in one transaction and returns 0 on success, or -1 after showing an alert.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using brametra.CustomControl;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// credence_add_frame 的摘要说明。
	/// </summary>
	public class credence_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtControlSubject;
		protected System.Web.UI.WebControls.DropDownList ddlLimit;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtWord;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regular1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Subject codes last picked in the tree dialog, copied from Session["TreeData"].
		/// </summary>
		private string[] treeValue;
		protected ArrayList txtSub = new ArrayList();
		/// <summary>
		/// subject holds the comma-split subject field and diff the subjects already stored for the
		/// word; AddPosition fills both.
		/// </summary>
		private string[] subject;
		private string[] diff;
		protected ArrayList diffList = new ArrayList();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Session.Remove("TreeData");
				txtControlSubject.Attributes.Add("OnDblclick", "TextBox_OnDblClick();");
				Regular1.ErrorMessage = "输入的凭证类别排序号有误，请重新输入！";

				if (Session["DataGridSelection"] != null ) 
				{
					Init_Txt();
				}
			}
			// Tree data is used once and then removed, so a later postback does not overwrite the
			// field again. For example, {"1001","1002"} gives "1001,1002".
			if (Session["TreeData"] != null ) 
			{
				treeValue = new string[((String [])Session["TreeData"]).Length];
				treeValue = (string[])Session["TreeData"];

				txtControlSubject.Text = treeValue[0];
				for ( int i = 1; i < treeValue.Length; i++ ) 
				{
					txtControlSubject.Text += "," + treeValue[i];
				}
				Session.Remove("TreeData");
			}
			else
			{
				if ( Request["treeclick"] == "true" )
				{
					// The hidden treeclick field is set to "null" in the browser before the dialog
					// opens, so the next postback does not open it again.
					JSUtil.ExecuteStartup(this,"document.all.treeclick.value = \"null\"");
					JSUtil.OpenDialog(this,"credence_tree_dialog.aspx",350,300,"credence_add_frame");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.credence_add_frame_PreRender);

		}
		#endregion

		/// <summary>
		/// Returns the items of sou that do not occur in obj, in their original order. sou
		/// {"1001","1002","1003"} with obj {"1002"} gives {"1001","1003"}. Each match removes one
		/// copy from the list, so repeated values in sou are all removed.
		/// </summary>
		protected string[] IsIn(string[] sou,string[] obj)
		{		
			string[] tmp;
			ArrayList nonwanted = new ArrayList();

			for (int i=0; i < sou.Length; i++ )
			{
				nonwanted.Add(sou[i]);
			}

			for (int i=0; i < sou.Length; i ++)
			{
				for (int j=0; j < obj.Length; j++)
				{
					if (sou[i]==obj[j])
					{
						nonwanted.Remove(sou[i]);
					}
				}
			}	
			tmp = new string[nonwanted.Count];

			nonwanted.CopyTo(tmp);
			return tmp;
		}

		private void credence_add_frame_PreRender(object sender, System.EventArgs e)
		{
			// Echoes the request's treeclick value into a hidden field, so the client script and
			// the next postback see the same flag.
			RegisterHiddenField("treeclick",Request["treeclick"]);
		}

		/// <summary>
		/// Copy mode loads the first selected category word's master row and its subject rows into
		/// the form. The word gets "(复制)" appended, so saving does not hit the existing-word check
		/// in AddPosition.
		/// </summary>
		protected void Init_Txt()
		{
			string[] s;
			int limitNum = 0;

			SqlCommand aCommand = new SqlCommand();
            aCommand.Connection = sqlConnection1;
			s= (string[]) Session["DataGridSelection"];
			txtWord.Text = s[0];
			aCommand.CommandText = "select 凭证类别排序号,凭证类别名称,限制方式  from 基础信息_凭证类别主表 where 凭证类别字 = @Word";
			// The @Word parameter stays on the command and is reused by the subject query below.
			aCommand.Parameters.Add(new SqlParameter("@Word", txtWord.Text));

		sqlConnection1.Open();
			SqlDataReader myReader;
			try 
			{
				myReader = aCommand.ExecuteReader();
				// An unknown word shows an alert and leaves only the word filled in.
				if(!myReader.Read())
				{
					myReader.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this, hexiedb.Info(1508));
					return;
				}
			}
			catch (Exception e) 
			{
				JSUtil.Alert(this, hexiedb.Info(1508) + e.Message);
				return;
			}

			txtID.Text = myReader.GetValue(0).ToString();
			txtName.Text = myReader.GetValue(1).ToString();
			// The restriction mode is parsed as a base-10 number and later used as an index into
			// ddlLimit.
			limitNum = System.Convert.ToInt16(myReader.GetValue(2).ToString(),10);

			myReader.Close();

			aCommand.CommandText = "select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @Word";

			try 
			{
				myReader = aCommand.ExecuteReader();
			}
			catch (Exception  e) 
			{
				JSUtil.Alert(this, hexiedb.Info(1508)  + e.Message);
				return;
			}
			while( myReader.Read() ) 
			{
				txtControlSubject.Text += myReader.GetValue(0).ToString() + ",";
			}
			// Each subject was added with a trailing comma, and the last character is removed
			// here, e.g. "1001,1002," becomes "1001,1002".
			if( txtControlSubject.Text.Length > 1 ) 
			{
				txtControlSubject.Text = txtControlSubject.Text.ToString().Remove(txtControlSubject.Text.Length - 1 , 1);
			}
			txtWord.Text = txtWord.Text + "(复制)";
			// The mode selects a list item only when it is a valid index; otherwise the default
			// selection stays.
			if ( limitNum < this.ddlLimit.Items.Count ) 
			{
				this.ddlLimit.Items[limitNum].Selected = true;
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Inserts the form as a new category. A word that already exists is rejected before the
		/// transaction starts. The master insert, the subject inserts and the clean-up run in one
		/// transaction, which is committed only when every step succeeds.
		/// </summary>
		private int AddPosition()
		{
			int i;
			string SQLString;
			SqlCommand aCommand = new SqlCommand();
            aCommand.Connection = sqlConnection1;

			aCommand.CommandText="select 凭证类别字 from 基础信息_凭证类别主表 where 凭证类别字 = @Word";
			aCommand.Parameters.Add(new SqlParameter("@Word", txtWord.Text));
			sqlConnection1.Open();
			SqlDataReader myReader=aCommand.ExecuteReader();
			if (myReader.Read()) 
			{
				JSUtil.Alert(this,hexiedb.Info(1523));
				myReader.Close();
				sqlConnection1.Close();
				return -1;
			}
			myReader.Close();
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			aCommand.Transaction = tran;

			SQLString = "insert into 基础信息_凭证类别主表(凭证类别字,凭证类别排序号,凭证类别名称,限制方式) " +
				"values (@Word,@ID,@Name,@Limit)" ;

			aCommand.Parameters.Add(new SqlParameter("@ID", txtID.Text));
			aCommand.Parameters.Add(new SqlParameter("@Name", txtName.Text));
			aCommand.Parameters.Add(new SqlParameter("@Limit", ddlLimit.SelectedItem.Value));
			aCommand.CommandText = SQLString;
			try 
			{
				aCommand.ExecuteNonQuery();
			}
			catch (Exception e) 
			{
				JSUtil.Alert(this,hexiedb.Info(1510) +  e.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			// Subject rows already stored for this word are read inside the transaction. If any
			// exist, only the subjects not yet among them are inserted, using IsIn.
			aCommand.CommandText="select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @Word";
			myReader = aCommand.ExecuteReader();	
			if (myReader.Read())
			{
				myReader.Close();
				subject = txtControlSubject.Text.ToString().Split(',');
				aCommand.CommandText = "select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @Word";
				myReader = aCommand.ExecuteReader();
				while ( myReader.Read() )
				{
					diffList.Add(myReader.GetValue(0).ToString());
				}
				myReader.Close();

				diff = new string[diffList.Count];
				diffList.CopyTo(diff);

				// One typed parameter is added once and its value changed for each row, since the
				// command keeps every parameter added earlier.
				SqlParameter subjectParam = aCommand.Parameters.Add(new SqlParameter("@Subject", SqlDbType.NVarChar, 4000));
				for ( i=0; i < IsIn(subject,diff).Length; i ++)
				{
					SQLString = " insert into 基础信息_凭证类别子表(凭证类别字,受限科目) values (@Word,@Subject)";

					subjectParam.Value = IsIn(subject,diff)[i];
					aCommand.CommandText = SQLString;
					try {
						aCommand.ExecuteNonQuery();
					}
					catch (Exception e) {
						JSUtil.Alert(this,hexiedb.Info(1510) +  e.Message);
						sqlConnection1.Close();
						return -1;

					}
					myReader.Close();
				}
			}
			else
			{
				myReader.Close();
				// With no stored rows, every part of the split field is inserted. An empty field
				// splits into one empty string, so one blank row is inserted here and then removed
				// by the delete below.
				subject = txtControlSubject.Text.ToString().Split(',');

				SqlParameter subjectParam = aCommand.Parameters.Add(new SqlParameter("@Subject", SqlDbType.NVarChar, 4000));
				for ( i=0; i < this.subject.Length; i ++)
				{
					SQLString = " insert into 基础信息_凭证类别子表(凭证类别字,受限科目) values (@Word,@Subject)";

					subjectParam.Value = this.subject[i];
					aCommand.CommandText = SQLString;
					try 
					{
						aCommand.ExecuteNonQuery();
					}
					catch (Exception e) 
					{
						JSUtil.Alert(this,hexiedb.Info(1510) +  e.Message);
						sqlConnection1.Close();
						return -1;
					}
					myReader.Close();
				}
			}

			// An empty subject field means no restriction rows, so all subject rows for the word
			// are deleted before the commit.
			if( txtControlSubject.Text == null || txtControlSubject.Text.Trim().Length == 0 ) 
			{
				aCommand.CommandText="delete from 基础信息_凭证类别子表 where 凭证类别字 = @Word";
				try 
				{
					aCommand.ExecuteNonQuery();
				}
				catch (Exception e) 
				{
					JSUtil.Alert(this,hexiedb.Info(1510) +  e.Message);
					sqlConnection1.Close();
					return -1;
				}
				myReader.Close();
			}

			tran.Commit();
			// After the commit, the command is detached from the transaction and reads the new
			// row's 自动编号 for the log entry.
			aCommand.Transaction = null;
			aCommand.CommandText = "select 自动编号 from 基础信息_凭证类别主表 where 凭证类别字 = @Word";
			myReader = aCommand.ExecuteReader();
			if ( myReader.Read() ) 
			{
				DBUtil.WriteLog( Session["uid"].ToString(), Request.UserHostAddress, 27, myReader[0].ToString(), "增加凭证类别字成功！");
			}
			myReader.Close();
			sqlConnection1.Close();

			return 0;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit sets the dialog's return value to "SubmitForm" before closing, as Save does.
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else 
			{
				// The word, sort number and name are all required. Any blank one shows the same
				// message and nothing is saved.
				if ( txtWord.Text == "" )    //检验类别字是否为空
				{
					JSUtil.Alert( this, hexiedb.Info(1511));
					return ;
				}
				if ( txtID.Text == "" || txtName.Text== "" )//检验类别号及类别名是否为空
				{
					JSUtil.Alert( this, hexiedb.Info(1511));
					return;
				}
				if ( sender.ToString() == "ToolbarButton - btnSave" )
				{
					if( AddPosition() == -1 ) return;
					Session.Add("Event","ShowAll");
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				else if ( sender.ToString() == "ToolbarButton - btnNext" )
				{
					if( AddPosition() == -1 ) return;
					// Save-and-next keeps the dialog open and appends 复制 to the word, so the next
					// save does not repeat a word that now exists.
					txtWord.Text += "复制";
					Session.Add("Event","ShowAll");
				} 
			}
		}
	}
}
