/*
 * Filter-builder dialog for the cost log. Its field list comes from Session["AllFields"], and the
 * user adds one condition at a time to a clause text kept in ViewState. OK hands the clause to the
 * list page through Session "Event" = "Filter" and "EventArg". Values are either typed or picked
 * from a list of distinct database values for the chosen field, loaded on demand.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardCost {
	public class costlog_filter : System.Web.UI.Page    {
      protected System.Web.UI.WebControls.DropDownList ddlOperator;
      protected System.Web.UI.WebControls.DropDownList ddlField;
      protected System.Web.UI.WebControls.DropDownList ddlLogic;
      protected System.Web.UI.WebControls.TextBox txtFilterValue;
      protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
      protected System.Web.UI.WebControls.TextBox txtFilterClause;

      protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
      private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		  private void Page_Load(object sender, System.EventArgs e)
		  {
        // Restored from ViewState on every request, before the click handlers append to it, so
        // conditions accumulate across postbacks.
        this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
        // Put user code to initialize the page here
        if (Session["uid"] == null || Session["uid"].ToString() == "")
        {
          Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
          Response.End();
        }	
      }

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init; otherwise
		/// costlog_filter_Init would not be attached and the field list would stay empty.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
      this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
      this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
		  this.Load += new System.EventHandler(this.Page_Load);
      this.Init += new System.EventHandler(this.costlog_filter_Init);

		}
    #endregion

    #region Web Form Event
    /// <summary>
    /// Called from Init on every request, so the items exist before posted values restore the
    /// selection; the list stays empty when Session holds no "AllFields".
    /// </summary>
    private void DropDownlist_Init(DropDownList ddlField)
    {
      string[] theFields = (string[])Session["AllFields"];
      if (theFields == null)
        return;
      ListItem theListItem = new ListItem();
      for (int i = 0; i < theFields.Length; i++)
      {
        theListItem.Text = theFields[i];
        theListItem.Value = theFields[i];
        ddlField.Items.Add(theListItem);
        // A fresh ListItem is made for each field because the collection keeps the object itself;
        // reusing one would give every entry the last field's text.
        theListItem = new ListItem();
      }

      this.ddlField.Items[0].Selected = true;
    } 
    protected bool InStrArray(string str, string [] strarry)
    {
      for (int i=0;i<=strarry.GetUpperBound(0);i++)
      {
        if (strarry[i]==str)
          return true;
      }
      return false;
    }

    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnCancel")
      {
        JSUtil.CloseWindow(this);
        return;
      }

      if (sender.ToString() == "ToolbarButton - btnAdd")
      {
        string strFilterValue;
        if (txtFilterValue.Visible == true)
          strFilterValue = txtFilterValue.Text.Trim();
        else
          strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
        if (strFilterValue == "")
        {
          JSUtil.Alert(this,"筛选值为空,请重新选择！");
          return;
        }

				// Only field names found in Session["AllFields"] are appended; any other selection
				// adds nothing.
				if (InStrArray(ddlField.SelectedItem.Text,(string[])Session["AllFields"]))
				{
					// With the operator "包含" the value is escaped and wrapped as a "%...%"
					// pattern, so "a*b" becomes "%a[*]b%".
					if (ddlOperator.SelectedItem.Text == "包含")
						strFilterValue = "%" + FormatSpecialString(strFilterValue) + "%";
					strFilterValue = strFilterValue.Replace("'", "''");
          if (Toolbar1.Items[0].Enabled == false)
            Toolbar1.Items[0].Enabled = true;
          // Each condition is built as logic value, then field, then operator value, then the
          // quoted value, then " \n". ViewState receives the whole text so the next postback
          // continues from it.
          this.txtFilterClause.Text = this.txtFilterClause.Text + this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Value;
					this.txtFilterClause.Text = this.txtFilterClause.Text + "'" + strFilterValue + "'" + " \n";
          ViewState["FilterClause"] = this.txtFilterClause.Text;

          // After the first condition the logic list moves to its second item, so later conditions
          // are joined with a connector.
          if (this.ddlLogic.SelectedIndex == 0)
            this.ddlLogic.SelectedIndex = 1;

				}
        return;
      }

      if (sender.ToString() == "ToolbarButton - btnChoose")
      {
        // Items[2] is treated as the choose button, and its label gives the mode: "选择" means
        // typing, any other label means picking from the list.
        Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
        if (btnChoose.Text == "选择")
        {
          btnChoose.Text = "编辑";
          btnChoose.ImageUrl = "../../images/edit.png";
          this.txtFilterValue.Visible = false;
          this.ddlFieldMembers.Visible = true;
          ddlField_SelectedIndexChanged(null,null);
        }
        else
        {
          btnChoose.Text = "选择";
          btnChoose.ImageUrl = "../../images/choose.png";
          this.txtFilterValue.Visible = true;
          this.ddlFieldMembers.Visible = false;
        }
        return;
      }

      if (sender.ToString() == "ToolbarButton - btnClear")
      {
        this.txtFilterClause.Text = "";
        ViewState["FilterClause"] = "";
        // Items[0], which btnAdd enables once a condition exists, is disabled again, and the logic
        // list goes back to its first item.
        Toolbar1.Items[0].Enabled = false;
        this.ddlLogic.SelectedIndex = 0;
        return;
      }

      if (sender.ToString() == "ToolbarButton - btnOK")
      {
        Session.Add("Event", "Filter");
        Session.Add("EventArg", txtFilterClause.Text);
        JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
        JSUtil.CloseWindow(this);
      }
    }
    /// <summary>
    /// Fills the pick list only while it is visible. The field picks the table: log fields read
    /// from 基础信息_用户日志, material fields from 物料档案_基本档案.
    /// </summary>
    private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      string[] theFieldsOfcostlogMaster = new string[3] {"日志时间","用户帐号","事件描述"};
      string[] theFieldsOfcostlogMember = new string[4] {"物料编号","物料名称","物料规格","物料序号"};



      if (this.ddlFieldMembers.Visible == false)
        return;
	
      SqlCommand theSqlDistinctCommand = new SqlCommand();
      theSqlDistinctCommand.Connection = sqlConnection1;
		

			if (InStrArray(this.ddlField.SelectedItem.Text,theFieldsOfcostlogMaster))
				theSqlDistinctCommand.CommandText = "select distinct " + this.ddlField.SelectedItem.Text + " from 基础信息_用户日志  order by " + this.ddlField.SelectedItem.Text;

			if (InStrArray(this.ddlField.SelectedItem.Text,theFieldsOfcostlogMember))
				theSqlDistinctCommand.CommandText = "select distinct " + this.ddlField.SelectedItem.Text + " from 物料档案_基本档案  order by " + this.ddlField.SelectedItem.Text;


      // For a field in neither array the command has no text and ExecuteReader throws; that, or
      // any query error, leaves the list with a single empty item.
      sqlConnection1.Open();
      SqlDataReader theDataReader;
      try
      {
        theDataReader = theSqlDistinctCommand.ExecuteReader();
      }
      catch
      {
        this.ddlFieldMembers.Items.Clear();
        this.ddlFieldMembers.Items.Add("");
        sqlConnection1.Close();
        return;
      }
      this.ddlFieldMembers.Items.Clear();

      while (theDataReader.Read())
      {
        this.ddlFieldMembers.Items.Add(theDataReader[0].ToString().Trim());

      }

      theDataReader.Close();
      sqlConnection1.Close();
    }
    private void costlog_filter_Init(object sender, System.EventArgs e)
    {
      DropDownlist_Init(ddlField);
    }

    //将字符串中的特殊字符替换为SQL中like允许使用的特殊字符
    protected string FormatSpecialString(string SpecialString)
    {
      StringBuilder sb = new StringBuilder();
       
      sb.Append(SpecialString);

      // "]" and "[" are rewritten before every other character because later replacements add
      // brackets of their own, such as "(" to "[(]", and those must not be escaped again.
      sb.Replace("]","?");
      sb.Replace("[","[[]");
      sb.Replace("~","[~]");

      sb.Replace("(","[(]");
      sb.Replace(")","[)]");
      sb.Replace("#","[#]");

      sb.Replace("\\","[\\]");
      sb.Replace("/","[/]");

      sb.Replace("=","[=]");
      sb.Replace(">","[>]");
      sb.Replace("<","[<]");

      sb.Replace("+","[+]");
      sb.Replace("-","[-]");
      sb.Replace("*","[*]");
      sb.Replace("%","[%]");
      sb.Replace("&","[&]");

      sb.Replace("|","[|]");
      sb.Replace("^","[^]");

      sb.Replace("'","[']");
      sb.Replace("\"","[\"]");

      sb.Replace("\\n","[\\n]");
      sb.Replace("\\t","[\\t]");
      sb.Replace("\\r","[\\r]");

      return sb.ToString();
    }    
    #endregion
	}
	
}
