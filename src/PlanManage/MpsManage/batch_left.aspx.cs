/*
 * Left frame of a batch planning page. It collects a material number range, a material class, a
 * date and a purchase flag, then hands them to the right frame. Each field's picker opens when a
 * request flag (treeclick, txtclick, dateclick) is "true". The picker's result comes back in
 * Session ("TreeDataType", "ChooseID", "ChooseDate"), is copied into the box and is then removed.
 * When Session "SaveVar" is set on a postback, CheckContent checks the inputs against the database
 * and stores them in Session "hashCondition".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;
namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// batch_left 的摘要说明。
	/// </summary>
	public class batch_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartId;
		protected System.Web.UI.WebControls.TextBox txtEndId;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.CheckBox chkOK;
		protected System.Web.UI.WebControls.TextBox txtYes;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;

		/// <summary>
		/// One connection per page instance. CheckContent and InitDdl each open it and close it
		/// when done.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlDate;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.chkOK.Attributes.Add("onclick","Choose();");
			this.txtType.Attributes.Add("ondblclick","ChooseType();");
			this.txtStartId.Attributes.Add("ondblclick","txtDblClick();");
			this.txtEndId.Attributes.Add("ondblclick","txtDblClick();");
			this.txtDate.Attributes.Add("ondblclick","txtDateClick();");
			this.txtType.Attributes.Add("onclick","txtClear();");
			this.ddlDate.Attributes.Add("onchange","DisVisible(this);");
			// The startup script resets the hidden flag to "null" on the client, so the picker
			// does not reopen on the next postback.
			if(Request["treeclick"] == "true")
			{
				JSUtil.ExecuteStartup(this,"document.all.treeclick.value = \"null\"");
				JSUtil.OpenDialog(this,"batch_matertype_dialog.aspx",240,580,"batch_left");
			}
			if(Session["TreeDataType"] != null)
			{
				// The array holds the class text at index 0 and a tooltip value at index 1.
				this.txtType.Text = ((string[])Session["TreeDataType"])[0].ToString();
				this.txtType.ToolTip = ((string[])Session["TreeDataType"])[1].ToString();
				Session.Remove("TreeDataType");
			}
			if(Request["txtclick"] == "true")
			{
				JSUtil.ExecuteStartup(this,"document.all.txtclick.value = \"null\"");
				JSUtil.OpenDialog(this,"mpsmanage_mater_dialog.aspx",680,480,"batch_left");
			}
			if(Session["ChooseID"] != null)
			{
				// Index 0 holds the start material number and index 1 holds the end.
				this.txtStartId.Text = ((string[])Session["ChooseID"])[0].ToString();
				this.txtEndId.Text = ((string[])Session["ChooseID"])[1].ToString();
				Session.Remove("ChooseID");
			}
			if(Request["dateclick"] == "true")
			{
				JSUtil.ExecuteStartup(this,"document.all.dateclick.value = \"null\"");
				JSUtil.OpenDialog(this,"mpsdate_dialog.aspx",230,205,"batch_left");
			}
			if(Session["ChooseDate"] != null)
			{
				this.txtDate.Text = Session["ChooseDate"].ToString();
				Session.Remove("ChooseDate");
			}
			if(!IsPostBack)
			{
				// The date list is built only on first load and is not rebuilt on postbacks.
				this.InitDdl();
			}
			else
			{
				if(Session["SaveVar"]!=null && Session["SaveVar"].Equals("SaveVar") )
				{
					try
					{
						// The flag is removed before validation, so a failed check is not retried
						// on the next postback. Every thrown message, validation ones included,
						// ends up in this alert.
						Session.Remove("SaveVar");
						CheckContent();
					}
					catch(Exception ee)
					{
						brametra.JSUtil.Alert(this,ee.Message.ToString());
					}
				}
			}
		}

		#region Web Form Designer generated code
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender+=new EventHandler(batch_left_PreRender);
		}

		private void batch_left_PreRender(object sender, EventArgs e)
		{
			// Request values are echoed back into hidden fields so the client script and the next
			// request see the flags. Registered fields do not persist on their own, so this
			// repeats on every request.
			this.RegisterHiddenField("treeclick",Request["treeclick"] );
			this.RegisterHiddenField("txtclick",Request["txtclick"] );
			this.RegisterHiddenField("dateclick",Request["dateclick"] );
		}
		#endregion

		private void CheckContent()
		{
			// Checks run in order: empty fields, then date format, then existence in the database.
			// The first failure throws, and the inputs are not stored.
			if(this.txtStartId.Text.Trim() == "" || this.txtEndId.Text.Trim() == "")
			{
				throw new Exception("物料编号不可为空");
			}
			if(this.txtType.Text.Trim() == "")
			{
				throw new Exception("物料分类不可为空");
			}
			if(this.txtDate.Text.Trim() == "")
			{
				throw new Exception("必须输入日期");
			}
			try
			{
				// The parsed date is discarded; only whether the text parses is checked, and the
				// raw text is what gets stored.
				System.DateTime.Parse(this.txtDate.Text);
			}
			catch
			{
				throw new Exception("输入的值无法转换为时间,重新输入");
			}
			SqlDataReader dr;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText = "SELECT 物料编号  FROM 物料档案_基本档案 WHERE 物料编号 = @id";
			myCommand.Parameters.Add("@id",SqlDbType.NVarChar);
			myCommand.Parameters["@id"].Value = this.txtStartId.Text.Trim();
			this.sqlConnection1.Open();
			try
			{
			dr = myCommand.ExecuteReader();
			if(!dr.Read())
			{
				dr.Close();
				throw new Exception("先生(女士)您填写的物料编号不存在!");
			}
			else
			{
				dr.Close();
			}
			// The same command is reused with a new @id value to check the end number.
			myCommand.Parameters["@id"].Value = txtEndId.Text.Trim();
			dr = myCommand.ExecuteReader();
			if(!dr.Read())
			{
				dr.Close();
				throw new Exception("先生(女士)您填写的物料编号不存在!");
			}
			else
			{
				dr.Close();
			}
			myCommand.CommandText = "SELECT 物料分类  FROM 物料档案_基本档案 WHERE 物料分类 = @type";
			// The command still carries @id, but the new text references only @type.
			myCommand.Parameters.Add("@type",SqlDbType.NVarChar);
			myCommand.Parameters["@type"].Value = txtType.Text.Trim();
			dr = myCommand.ExecuteReader();
			if(!dr.Read())
			{
				dr.Close();
				throw new Exception("先生(女士)您填写的物料分类不存在!");
			}
			else
			{
				dr.Close();
			}
			}
			finally
			{
				// The connection is closed even when a check throws inside the try.
				this.sqlConnection1.Close();
			}
			// Anything reading this table must use these exact keys, including the mixed case of
			// "StartId" and "EndID".
			Hashtable htCondition = new Hashtable(6);
			htCondition["StartId"] = txtStartId.Text.Trim();
			htCondition["EndID"] = this.txtEndId.Text.Trim();
			htCondition["Type"] = this.txtType.Text.Trim();
			htCondition["PreDate"] = this.txtDate.Text.Trim();
			// Boolean.GetHashCode returns 1 for true and 0 for false, so "Purchase" is 1 when the
			// box is checked.
			htCondition["Purchase"] = (int)this.chkOK.Checked.GetHashCode();
			Session.Add("hashCondition",htCondition);
			// The right frame's form is submitted only after the conditions are in Session.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].batch_right");
		}
        
		private void InitDdl()
		{
			DateTime theDate  = new DateTime();
			SqlDataReader dr;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			
			myCommand.CommandText = "SELECT DISTINCT 上次MPS计算时间  FROM 物料档案_控制档案 WHERE 上次MPS计算时间 IS NOT NULL";
			this.sqlConnection1.Open();
			int i = 1;
			try
			{
			try
			{
				dr = myCommand.ExecuteReader();
			}
			catch
			{
				throw new Exception("[物料档案_控制档案]取数据不成功,请和管理员联系");
			}

		
			// Index 0 is a placeholder with an empty value, so the dates start at index 1.
			this.ddlDate.Items.Add("请选择");
			this.ddlDate.Items[0].Value = "";

			i = 1;
			// i tracks the next item index. For example, with two stored dates the items are 0 to
			// 2 and i ends at 3. Two timestamps on the same day give two identical entries.
			while(dr.Read())
			{
				theDate = Convert.ToDateTime(dr["上次MPS计算时间"]);
				this.ddlDate.Items.Add(theDate.ToShortDateString());
				this.ddlDate.Items[i].Value = theDate.ToShortDateString();
				i++;
			}

			dr.Close();
			}
			finally
			{
				this.sqlConnection1.Close();
			}
			// When no dates exist, i is still 1 and the placeholder text is changed to say there
			// is nothing to choose.
			if(i == 1)
			{
				this.ddlDate.Items[0].Text = "无可选项";
			}

		}
	}
}
