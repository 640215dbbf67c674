/*
 * Lets the user edit one voucher category: on first load it reads the category key from
 * Session["DataGridSelection"] and fills the form from the main table and the restricted-subject
 * child table. Restricted subjects can be picked in a tree dialog whose choice comes back through
 * Session["TreeData"]. The hidden field editlick carries the client's request to open that dialog
 * across postbacks. On save, Update rewrites the main row, then brings the child rows in line with
 * the comma list in txtControlSubject and writes a log entry. Session["Event"] tells the opener to
 * refresh.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;
	using brametra;
	using System.Collections;

	/// <summary>
	/// 凭证类别编辑窗口的类
	/// </summary>
	public class credence_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		// 数据库处理声明实例
		protected brametra.ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtWord;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.DropDownList ddlLimit;
		protected System.Web.UI.WebControls.TextBox txtControlSubject;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regular1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Shared by Init_Txt and Update, each of which opens it at the start and closes it before
		/// returning.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled in Update with the child rows stored before any inserts; the page object is new
		/// for each request, so the list starts empty on every save.
		/// </summary>
		protected ArrayList diffList = new ArrayList();       //更改时源数据中有但目标数据中没有的数据数组
		private String[] treeValue;						 //所选树节点的值
		private String[] subject;

		/// <summary>
		/// Filled in Update with the child rows read after the inserts, so it also holds subjects
		/// just added; used to work out which rows to delete.
		/// </summary>
		protected ArrayList childList = new ArrayList();      //更改前子表中有的的科目代码数组
		private String[] diff;

		/// <summary>
		/// 页面载入事件函数
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first request the tree session keys are removed, so a selection left from an
			// earlier edit does not carry over.
			if(!IsPostBack)
			{
				//清除会话对象中的树结点值
				Session.Remove("TreeData");
				//清除会话对象中的选中树结点值
				Session.Remove("CheckData");
				//设置当双击文本框是弹出树型科目选择窗口事件
				txtControlSubject.Attributes.Add("OnDblclick","TextBox_OnDblClick();");
				//设置科目排序号的错误提示信息
				Regular1.ErrorMessage = "输入的凭证类别排序号有误，请重新输入！";
				// Only Init_Txt is guarded by this if; SaveCheckData runs on every first load,
				// with an empty text box when no grid row was selected.
				if(Session["DataGridSelection"]!=null)
				Init_Txt();		//初始化文本框
				//保存文本框中的内容到会话对象，并选择文本框中输入的树节点
				SaveCheckData(txtControlSubject);
			}
			//如果会话对象中数组不为空，则说明选择了树型科目窗口
			//中的树型科目
			if(Session["TreeData"]!=null)
			{
				treeValue = new String[((String[])Session["TreeData"]).Length];
				treeValue = (String[])Session["TreeData"];
				// Index 0 is read directly, so the session array must hold at least one value; for
				// example {"1001","1002"} becomes "1001,1002".
				txtControlSubject.Text = treeValue[0];
				//将树结点值添加到文本框中
				for(int i=1;i<treeValue.Length;i++)
				{
					txtControlSubject.Text += ","+treeValue[i];
				}

				//清除会话对象中的数组
				Session.Remove("TreeData");
			}
		
			else if(Request["editlick"] == "true")
			{//如果从hidden变来的label标识为ture，则为选中控制科目，
			 //将在控制科目中输入值的文本框清空
				txtControlSubject.Text = "";
				// Resets the hidden field on the client; PreRender re-registers it from the posted
				// value, so without this the next postback would open the dialog again.
				JSUtil.ExecuteStartup(this, "document.all.editlick.value = \"null\"");
				//弹出树型科目窗口
				JSUtil.OpenDialog(this,"credence_tree_dialog.aspx",350,300,"credence_edit_frame");
			}
		}

		/// <summary>
		///初始化 文本框
		/// </summary>
		protected void Init_Txt()
		{
			int	limit = 0;
			//创建数据库命令对象
			SqlCommand dbs0=new SqlCommand();
			dbs0.Connection=sqlConnection1;
			string[] a;
			// Element 0 of the grid selection is the category key, which every later query filters
			// on.
			a=(string[])Session["DataGridSelection"];
			txtWord.Text = a[0];
			dbs0.CommandText="select 凭证类别排序号,凭证类别名称,限制方式  from 基础信息_凭证类别主表 where 凭证类别字 = @word";
			// The same command object is reused for the child-table query below, so @word stays
			// bound for it.
			dbs0.Parameters.Add(new SqlParameter("@word",txtWord.Text));
			sqlConnection1.Open();
			SqlDataReader sqlReader0;
			try
			{
				sqlReader0=dbs0.ExecuteReader();				
				// When no main row matches, an alert is shown and the form stays empty.
				if(!sqlReader0.Read())
				{
					sqlReader0.Close();
					sqlConnection1.Close();
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1508));
					return;
				}
			}catch(Exception e2)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1508)+e2.Message);
				sqlConnection1.Close();
				return;
			}			
			txtID.Text = sqlReader0.GetValue(0).ToString();
			txtName.Text = sqlReader0.GetValue(1).ToString();
			// The stored value is parsed as a base-10 number and then used as an index into
			// ddlLimit; for example 2 selects the third item, and a value past the last item
			// selects nothing.
			limit = Convert.ToInt16((sqlReader0.GetValue(2)).ToString(),10);
			sqlReader0.Close();

			dbs0.CommandText="select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @word";
			try
			{
				sqlReader0=dbs0.ExecuteReader();
			}
			catch(Exception e3)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1508)+e3.Message);
				sqlConnection1.Close();
				return;
			}	
			while(sqlReader0.Read())
			{
				// Each subject is followed by a comma, for example rows A and B give "A,B,"; the
				// trailing comma is removed below.
				txtControlSubject.Text += sqlReader0.GetValue(0).ToString() +",";
			}
			// With no child rows the text stays empty and nothing is trimmed.
			if(txtControlSubject.Text.Length>1)
			{
				txtControlSubject.Text = txtControlSubject.Text.ToString().Remove(txtControlSubject.Text.Length-1,1);
			}
			if(limit<ddlLimit.Items.Count)
			{
				ddlLimit.Items[limit].Selected = true;
			}
			sqlReader0.Close();

			sqlConnection1.Close();
		}

		/// <summary>
		/// 判断两个数组中的元素是否相等，
		/// 索引从0开始
		/// </summary>
		/// <param name="sou"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		protected String[] IsIn(String[] sou, String[] obj)
		{
			// Returns the elements of sou that do not occur in obj, keeping their order and
			// comparing strings exactly; for example sou {A,B,C} and obj {B} give {A,C}.
			String[] s;
			ArrayList AL = new ArrayList();    //目标数组
			
			//将数组sou中的数据入到AL中，以备删除
			for(int i=0;i<sou.Length;i++)
			{
				AL.Add(sou[i]);
			}

			for(int i=0; i<sou.Length; i++)
			{
				for(int j=0; j<obj.Length; j++)
				{//当科目代码相同时，则将他移出目标数组

					if(sou[i] == obj[j])
					{
						AL.Remove(sou[i]);
					}
				}
			}
			s = new String[AL.Count];
			AL.CopyTo(s);
			return s;       //Return 语句用于结束过程的执行，并将控制返回到调用过程。
		}
		/// <summary>
		/// 数据修改及错误处理函数
		/// </summary> 
		private int Update()
		{
			
			// Returns 0 on success, or -1 after showing an alert and closing the connection. The
			// steps run in this order: update the main row, insert subjects typed but not stored,
			// delete subjects stored but not typed, clear all rows when the box is empty, then
			// write a log entry.
			SqlCommand dbs0=new SqlCommand();
			dbs0.Connection=sqlConnection1;
			sqlConnection1.Open();
			dbs0.CommandText = "update 基础信息_凭证类别主表 set 凭证类别排序号 = @id, 凭证类别名称 = @name, 限制方式 = @limit where 凭证类别字 = @word" ;			
			dbs0.Parameters.Add(new SqlParameter("@id",txtID.Text));
			dbs0.Parameters.Add(new SqlParameter("@name",txtName.Text));
			dbs0.Parameters.Add(new SqlParameter("@limit",ddlLimit.SelectedItem.Value));
			dbs0.Parameters.Add(new SqlParameter("@word",txtWord.Text));
			// Added up front with an empty value, so the insert and delete statements later only
			// need to set its Value.
			dbs0.Parameters.Add(new SqlParameter("@subject",""));
			try
			{
				dbs0.ExecuteNonQuery();
			}
			catch(Exception e2)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+e2.Message);
				sqlConnection1.Close();
				return -1;
			}	


			dbs0.CommandText = "select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @word";			
			SqlDataReader sqlReader1;
			sqlReader1=dbs0.ExecuteReader();

			// Branches on whether the key already has child rows; with none, every typed subject
			// is inserted.
			if(sqlReader1.Read())
			{//如果原来有限制科目
				sqlReader1.Close();
				subject = txtControlSubject.Text.ToString().Split(',');
				//将数据库中的受限科目读到数组中
				dbs0.CommandText = "select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @word";	
				sqlReader1=dbs0.ExecuteReader();
				while(sqlReader1.Read())
				{
					diffList.Add(sqlReader1.GetValue(0).ToString());
				}
				sqlReader1.Close();
				diff = new String[diffList.Count];
				diffList.CopyTo(diff);
				// Inserts the typed subjects that are not yet stored; for example stored {A,B} and
				// typed "B,C" insert C.
				for(int j=0;j<IsIn(subject,diff).Length;j++)
				{
					dbs0.CommandText = " insert into 基础信息_凭证类别子表(凭证类别字,受限科目) values (@word,@subject)";
					dbs0.Parameters["@subject"].Value = IsIn(subject,diff)[j];
					try
					{
						dbs0.ExecuteNonQuery();
					}
					catch(Exception e3)
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+e3.Message);
						sqlConnection1.Close();
						return -1;
					}	
					sqlReader1.Close();
				}
			}
			else
			{
				sqlReader1.Close();
				// An empty box is skipped here because splitting "" yields one empty string.
				if(txtControlSubject.Text.Trim().Length!=0)
				{
					subject=txtControlSubject.Text.ToString().Split(',');
					for(int j=0;j<subject.Length;j++)
					{
						dbs0.CommandText = " insert into 基础信息_凭证类别子表(凭证类别字,受限科目) values (@word,@subject)";
						dbs0.Parameters["@subject"].Value = subject[j];
						try
						{
							dbs0.ExecuteNonQuery();
						}
						catch(Exception e4)
						{
							JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+e4.Message);
							sqlConnection1.Close();
							return -1;
						}	
						sqlReader1.Close();
					}
				}
			}
			sqlReader1.Close();
			subject = txtControlSubject.Text.ToString().Split(',');
			
			dbs0.CommandText = "select 受限科目 from 基础信息_凭证类别子表 where 凭证类别字 = @word";	
			// Read after the inserts, so the stored list minus the typed list gives the rows to
			// delete; for example stored {A,B,C} and typed "B,C" delete A.
			sqlReader1=dbs0.ExecuteReader();
			while(sqlReader1.Read())
			{
				childList.Add(sqlReader1.GetValue(0).ToString());
			}
			sqlReader1.Close();
			diff = new String[childList.Count];
			childList.CopyTo(diff);
			for(int k=0;k<IsIn(diff,subject).Length;k++)
			{
				dbs0.CommandText = "delete from 基础信息_凭证类别子表 where 凭证类别字 = @word and "+"受限科目 = @subject";	
				dbs0.Parameters["@subject"].Value = IsIn(diff,subject)[k];
				try
				{
					dbs0.ExecuteNonQuery();
				}
				catch(Exception e5)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+e5.Message);
					sqlConnection1.Close();
					return -1;
				}	
				sqlReader1.Close();
			}
			// An empty box removes every restricted subject for this key.
			if(txtControlSubject.Text == null ||txtControlSubject.Text.Trim().Length==0)
			{
				dbs0.CommandText = "delete from 基础信息_凭证类别子表 where 凭证类别字 = @word";
				try
				{
					dbs0.ExecuteNonQuery();
				}
				catch(Exception e8)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+e8.Message);
					sqlConnection1.Close();
					return -1;
				}	
				sqlReader1.Close();
			}
			// The row's 自动编号 is logged together with the user id from Session["uid"] and the
			// client address, using action code 5.
			dbs0.CommandText="select 自动编号 from 基础信息_凭证类别主表 where 凭证类别字=@word";
			sqlReader1=dbs0.ExecuteReader();
			if(sqlReader1.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,5,sqlReader1[0].ToString(),"增加凭证类别字成功！");							 
			}
			sqlReader1.Close();
			sqlConnection1.Close();
			return 0;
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
			this.PreRender += new System.EventHandler(this.credence_edit_frame_PreRender);
		}
		#endregion

		private void credence_edit_frame_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the hidden field on every render with the value that was posted, so a flag
			// set on the client survives the round trip.
			RegisterHiddenField("editlick",Request["editlick"]);
		}

		/// <summary>
		/// 工具栏触发事件函数
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the ToString text of the sender.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				
			}
			else if (sender.ToString() =="ToolbarButton - btnSave")
			{
				// Both the name and the sort number are required, and the same message is shown
				// for either.
				if(txtName.Text == "")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				if(txtID.Text == "")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}

					// If saving fails, the window stays open so the user can retry.
					if(Update() == -1)
					{
						return;
					}

					Session.Add("Event","ShowAll");
					// The SubmitForm return value tells the opening window to resubmit before this
					// one closes.
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				
			}


		/// <summary>
		/// 保存树型科目窗口中的选中树结点值
		/// 到数组中
		/// </summary>
		protected void SaveCheckData(TextBox txt)
		{
			// A non-null text is split on commas; an empty box stores a one-element array holding
			// "".
			if(txt.Text == null)
			{
				Session.Add("CheckData",null);
				return;
			}
			
			String checkData = txt.Text;
			String[] strArr;
			strArr = checkData.Split(',');
			//保存选中的树型科目值
			Session.Add("CheckData",strArr);
		}
	}
}
