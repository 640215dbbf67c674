/*
 * Builds a filter clause one condition at a time and hands it to the opener through session. The
 * field list is filled from the AllFields session array during Init, and each Add appends the
 * chosen logic word, field, operator and quoted value, with ViewState holding the growing text
 * across postbacks. The value comes from a free-text box or, in choose mode, from a drop-down of
 * the field's distinct values read from one of two tables. OK stores the clause as EventArg with a
 * "Filter" event and closes with "SubmitForm".
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// differencecost_filter 的摘要说明。
	/// </summary>
	public class differencecost_filter : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        /// <summary>
        /// One connection per page instance, opened and closed only inside the member-value lookup.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The box is overwritten from ViewState on every load, so ViewState is what holds the
			// clause; on first load the null entry converts to an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//对于所有 Toolbar 的页面，这段代码必须出现。
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.differencecost_filter_Init);

		}
		#endregion

		/// <summary>
		/// Adds one item per AllFields entry, with text and value both set to the name, and selects
		/// the first; nothing happens when AllFields is absent, and once present it must hold at
		/// least one name. A new ListItem is made after each add so the items stay distinct. The
		/// only caller passes the page's ddlField, the same list whose first item is selected.
		/// </summary>
		private void DropDownlist_Init(DropDownList ddlField)
		{
			string[] strArrayAllFields = (string[])Session["AllFields"];
			if (strArrayAllFields == null)
			{
				return;
			}
			ListItem cd = new ListItem();
			for (int i = 0; i < strArrayAllFields.Length; i++)
			{
				cd.Text = strArrayAllFields[i];
				cd.Value = strArrayAllFields[i];
				ddlField.Items.Add(cd);
				cd = new ListItem();
			}
			this.ddlField.Items[0].Selected = true;
		}

        /// <summary>
        /// Exact, case-sensitive linear match against every element; the array must not be null.
        /// </summary>
        protected bool InStrArray(string str, string[] strarry)
        {
            for (int i = 0; i <= strarry.GetUpperBound(0); i++)
            {
                if (strarry[i] == str)
                {
                    return (true);
                }
            }

            return (false);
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
				string strValue;
				// Edit mode reads the text box; choose mode reads the member drop-down, giving an
				// empty string when nothing is selected there.
				if (txtFilterValue.Visible)
				{
					strValue = txtFilterValue.Text.Trim();
				}
				else
				{
					strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
                // An empty value stops the add with an alert and nothing is appended.
                if (strValue == "")
                {
                    JSUtil.Alert(this, "所选字段不在[计划成本_成本主表]中，请重新选择！");
                    return;
                }
                // Only fields named in AllFields are appended; any other selection adds nothing.
                if (InStrArray(ddlField.SelectedItem.Text, (string[])Session["AllFields"]))   //若选择了数据框中的可输入的字段,则添加字段
                {
                    if (ddlOperator.SelectedItem.Text == "包含")
                    {
                        // For the contains operator the bracketed value is wrapped in % wildcards,
                        // e.g. a(1) becomes %a[(]1[)]%.
                        strValue = "%" + FormatSpecialString(strValue) + "%";
                    }
                    // Quotes are doubled last so the value stays inside its surrounding quotes;
                    // after FormatSpecialString a quote has already become ['], which this turns
                    // into [''].
                    strValue = strValue.Replace("'", "''");
                    if (!Toolbar1.Items[0].Enabled)
                    {
                        Toolbar1.Items[0].Enabled = true;
                    }
                    // Each condition is logic value, field, operator value and quoted value
                    // followed by a newline, with no separators added here, so any spacing must
                    // come from the drop-down values.
                    txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
                    txtFilterClause.Text += "'" + strValue + "' \n";
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    // After the first condition the logic list moves from index 0 to 1, so later
                    // conditions use the second entry unless changed; Clear sets it back to 0.
                    if (ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    }
                }
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Toolbar item 2 toggles mode by its own text; entering choose mode fills the
				// member list at once.
				ToolbarButton tbbChoose = (ToolbarButton)Toolbar1.Items[2];
				if (tbbChoose.Text == "选择")
				{
					tbbChoose.Text = "编辑";
					tbbChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly with nulls, since the handler never reads its arguments.
					ddlField_SelectedIndexChanged(null, null);
					return;
				}
				tbbChoose.Text = "选择";
				tbbChoose.ImageUrl = "../../images/choose.png";
				txtFilterValue.Visible = true;
				ddlFieldMembers.Visible = false;
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
                ddlLogic.SelectedIndex = 0;
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				Session.Add("Event", "Filter");
                Session.Add("EventArg", txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		/// <summary>
		/// Fills the member drop-down with the selected field's distinct trimmed values in sorted
		/// order, but only while that drop-down is visible.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ToolbarButton tbbChoose = (ToolbarButton)Toolbar1.Items[2];
            // Which of these two lists holds the field decides the table the values are read from.
            string[] strAr物料档案 = { "物料编号", "物料名称", "物料规格", "物料序号" };
            string[] strAr成本主表 = { "当前材料增值", "计划材料增值", "当前人工增值", "计划人工增值", "当前制造增值", "计划制造增值", "当前材料累计", "计划材料累计", "当前人工累计", "计划人工累计", "当前制造累计", "计划制造累计" };

            if (!ddlFieldMembers.Visible)
				return;

			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = this.sqlConnection1;
			if (InStrArray(ddlField.SelectedItem.Text, strAr物料档案))
			{
				sqlCommand.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 物料档案_基本档案 " + " order by " + ddlField.SelectedItem.Text;
            }
            if (InStrArray(ddlField.SelectedItem.Text, strAr成本主表))
            {
                sqlCommand.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 计划成本_成本主表 " + " order by " + ddlField.SelectedItem.Text;
            }
			// A field in neither list leaves the command text empty, so the toolbar falls back to
			// edit mode.
			if (sqlCommand.CommandText == null || sqlCommand.CommandText == "")
			{
				tbbChoose.Text = "选择";
				tbbChoose.ImageUrl = "../../images/choose.png";
				txtFilterValue.Visible = true;
				ddlFieldMembers.Visible = false;
			}
			this.sqlConnection1.Open();
			SqlDataReader dr;
			try
			{
				dr = sqlCommand.ExecuteReader();
			}
			catch
			{
				// Any failure to run the command, including an empty command text, leaves one
				// blank entry and closes the connection.
				this.ddlFieldMembers.Items.Clear();
				this.ddlFieldMembers.Items.Add("");
				this.sqlConnection1.Close();
				return;
			}

			this.ddlFieldMembers.Items.Clear();
			while (dr.Read())
			{
				this.ddlFieldMembers.Items.Add(dr[0].ToString().Trim());
			}
			dr.Close();
			this.sqlConnection1.Close();

		}

		/// <summary>
		/// Runs on every request, so the field list is rebuilt before posted selections are
		/// applied.
		/// </summary>
		private void differencecost_filter_Init(object sender, System.EventArgs e)
		{
			this.DropDownlist_Init(this.ddlField);
		}
		
		/// <summary>
		/// Wraps LIKE pattern characters in brackets so they match literally; ] becomes ? rather
		/// than being bracketed. Order matters: [ is bracketed before the rest, so brackets added
		/// later are not escaped again, e.g. 50% becomes 50[%]. The last three calls look for the
		/// two-character sequences backslash-n, -t and -r, not control characters.
		/// </summary>
		protected string FormatSpecialString(string SpecialString)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(SpecialString);
			sb.Replace("]", "?");
			sb.Replace("[", "[[]");
			sb.Replace("~", "[~]");
			sb.Replace("(", "[(]");
			sb.Replace(")", "[)]");
			sb.Replace("#", "[#]");
			sb.Replace("\\", "[\\]");
			sb.Replace("/", "[/]");
			sb.Replace("=", "[=]");
			sb.Replace(">", "[>]");
			sb.Replace("<", "[<]");
			sb.Replace("+", "[+]");
			sb.Replace("-", "[-]");
			sb.Replace("*", "[*]");
			sb.Replace("%", "[%]");
			sb.Replace("&", "[&]");
			sb.Replace("|", "[|]");
			sb.Replace("^", "[^]");
			sb.Replace("'", "[']");
			sb.Replace("\"", "[\"]");
			sb.Replace("\\n", "[\\n]");
			sb.Replace("\\t", "[\\t]");
			sb.Replace("\\r", "[\\r]");
			return sb.ToString();
		}
	}
}
