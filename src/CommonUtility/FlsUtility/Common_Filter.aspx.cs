/*
 * Pops up as a dialog where the user builds a SQL filter condition for the table named in the
 * request, one clause at a time, and hands the finished text back to the window that opened it.
 * Page_Load reads the table name on every request, and the first load fills the field list from
 * the table's columns. Each Insert appends "field condition value" to TextBox_Answer, joined to
 * earlier clauses by the chosen connector. Search switches between typing a value and picking one
 * of the column's existing values. OK stores the text in Session and in window.returnValue, then
 * closes the window; Cancel does the same with an empty string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.CommonUtility.FlsUtility
{
	/// <summary>
	///		Common_Filter 的摘要说明。
	/// </summary>
	public class Common_Filter : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button_Clear;
		protected System.Web.UI.WebControls.Button Button_Insert;
		protected System.Web.UI.WebControls.TextBox TextBox_Answer;
		protected System.Web.UI.WebControls.Button Button_Search;
		protected System.Web.UI.WebControls.DropDownList DropDownList_Content;
		protected System.Web.UI.WebControls.DropDownList DropDownList_Condition;
		protected System.Web.UI.WebControls.DropDownList DropDownList_FieldName;
		protected System.Web.UI.WebControls.DropDownList DropDownList_Connector;
		protected System.Web.UI.WebControls.Label Label_TableName;
		protected System.Web.UI.WebControls.TextBox TextBox_Content;
		protected System.Web.UI.WebControls.Button Button_OK;
		protected System.Web.UI.WebControls.Button Button_Cancel;
		protected System.Web.UI.WebControls.Label Label_Title;

		/// <summary>
		/// A new instance is made for each request, so its DataSet starts empty on every postback.
		/// </summary>
		protected DatabaseCenter_Brametra								theDBCenter = new DatabaseCenter_Brametra();

		/// <summary>
		/// This field is not kept across postbacks, so Page_Load must set it again on every request
		/// because postback handlers call QuotedTableName.
		/// </summary>
		protected string												szTableName;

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
			this.DropDownList_FieldName.SelectedIndexChanged += new System.EventHandler(this.DropDownList_FieldName_SelectedIndexChanged);
			this.Button_Search.Click += new System.EventHandler(this.Button_Search_Click);
			this.Button_Insert.Click += new System.EventHandler(this.Button_Insert_Click);
			this.Button_Clear.Click += new System.EventHandler(this.Button_Clear_Click);
			this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
			this.Button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Request[...] looks in the query string, form, cookies and server variables in turn;
			// when the key is absent in all of them, szTableName stays null.
			if (Request["szTableName"] != null)
			{
				szTableName = Request["szTableName"];
			}

			if (!IsPostBack)
			{
				// Put user code to initialize the page here
				InitializeControls();
			}		
		}

		private void InitializeControls()
		{
			// HtmlEncode makes a table name that contains markup characters show as plain text.
			Label_TableName.Text = "表名: " + Server.HtmlEncode(szTableName);

			string[][] arrFieldList = theDBCenter.GetAllFieldsNamesTypesFromTable(QuotedTableName());
            for (int i = 0; i < arrFieldList.GetLength(0); i++)
            {

                // Skips the column named 自动编号 and any column whose name contains 自定义 or 备注. Each
                // item shows the bare column name and carries "[table].column" as its value, which
                // becomes the field part of the condition.
                if (arrFieldList[i][0] != "自动编号"
                    && arrFieldList[i][0].IndexOf("自定义") == -1
                    && arrFieldList[i][0].IndexOf("备注") == -1)
                {
                    DropDownList_FieldName.Items.Add(new ListItem(arrFieldList[i][0],
                        QuotedTableName() + "." + arrFieldList[i][0]));
                }
            }
			DropDownList_FieldName.SelectedIndex = 0;
		}

		/// <summary>
		/// Wraps the name in brackets and doubles any ']' inside it, so Order]X becomes [Order]]X]
		/// and SQL Server reads it as one identifier. A null name stays null.
		/// </summary>
		private string QuotedTableName()
		{
			if (szTableName == null)
				return null;
			return "[" + szTableName.Replace("]", "]]") + "]";
		}

		private void Button_Clear_Click(object sender, System.EventArgs e)
		{
			TextBox_Answer.Text = "";
		}

		private void Button_Search_Click(object sender, System.EventArgs e)
		{

			// The two value inputs always have opposite visibility, so each click swaps between
			// typing a value and choosing one.
			TextBox_Content.Visible = !TextBox_Content.Visible;
			DropDownList_Content.Visible = !DropDownList_Content.Visible;
			if (TextBox_Content.Visible)
			{
				Button_Search.Text = "查找";
				DropDownList_FieldName.AutoPostBack = false;
			}
			else
			{
				Button_Search.Text = "编辑";
				// AutoPostBack is on only in drop-down mode, so choosing a new field posts back
				// and reloads that field's values through
				// DropDownList_FieldName_SelectedIndexChanged.
				DropDownList_FieldName.AutoPostBack = true;
				Fill_DropDownList_Content();
			}
		}

		private void Button_Insert_Click(object sender, System.EventArgs e)
		{

			// CheckValidity rejects NULL with any condition other than "=", because only "=" can
			// be turned into "IS NULL" below. The alert text is message 2026 read from the
			// database.
			int iCheckResult = CheckValidity();
			if (iCheckResult != 0)
			{
				string szMessage = theDBCenter.GetMessage(2026);
				Response.Write("<Script Language = Javascript>\n");
				Response.Write("\talert(\"" + szMessage + "\");\n");
				Response.Write("</Script>\n");
				return;
			}

            //编辑输入内容的SQL语句
			string szContent = TextBox_Content.Visible ? TextBox_Content.Text : DropDownList_Content.SelectedItem.Value;

			//处理条件为Like的情况
			if (DropDownList_Condition.SelectedItem.Value == "Like")
				szContent = "%" + szContent + "%";

			//处理条件中的NULL情况
			string szCondition = szContent == "NULL" ? "IS" : DropDownList_Condition.SelectedItem.Value;
			// For example, content NULL with "=" gives "IS NULL" with no quotes. Content O'Brien
			// with Like becomes '%O''Brien%', with the quote doubled inside the literal.
			if (szContent != "NULL")
				szContent = "'" + szContent.Replace("'", "''") + "'";

			//处理字段类型为money的情况
            string szField;
            // The type is looked up by the bare column name (the item Text). Money columns are
            // compared through convert(varchar, ...) so that text patterns such as Like '%12%'
            // work on their text form.
            if(theDBCenter.GetFieldTypeOfDatabase(QuotedTableName(), DropDownList_FieldName.SelectedItem.Text) == "money")
			{
				szField = "convert(varchar, " + DropDownList_FieldName.SelectedItem.Value + ")";
			}
			else
			{
				szField = DropDownList_FieldName.SelectedItem.Value;
			}

            //使SQL语句有序排列，以及正确处理与NULL的比较
			if (TextBox_Answer.Text.Length == 0)
			{
				// The first clause has no connector; later ones are prefixed by it. For example,
				// "[T].A = 'x'" followed by a clause with connector value And gives "[T].A = 'x'
				// And [T].B IS NULL".
				TextBox_Answer.Text = szField + " " + szCondition + " " + szContent;
			}
			else
			{
				TextBox_Answer.Text += " " + DropDownList_Connector.SelectedItem.Value + " " + szField + " " + szCondition + " " + szContent;
			}
		}

		private void Fill_DropDownList_Content()
		{

			// The field part is the item Value, that is "[table].column".
			string szSqlCommand = string.Format("Select Distinct {0} From {1}",
				DropDownList_FieldName.SelectedItem.Value, QuotedTableName());
			// When the Distinct query throws, for example on a column type SQL Server cannot
			// compare for Distinct, the partly filled rows are cleared and the column is read
			// again without Distinct, so duplicates can appear.
			try
			{
                //填充下拉框
				theDBCenter.ExecuteSelectCommand(szSqlCommand, "FillDropDownList");
			}
			catch
			{
                //处理备注和自动编号两种特殊字段
				theDBCenter.theDataSet.Clear();
				szSqlCommand = string.Format("Select {0} From {1}", DropDownList_FieldName.SelectedItem.Value, QuotedTableName());
				theDBCenter.ExecuteSelectCommand(szSqlCommand, "FillDropDownList");
			}

			DropDownList_Content.Items.Clear();
			foreach (DataRow aRow in theDBCenter.theDataSet.Tables["FillDropDownList"].Rows)
			{
				// Boolean columns show True or False but carry 1 or 0 as the value, the form a bit
				// column is compared with in the SQL text that Button_Insert_Click builds.
				if (theDBCenter.theDataSet.Tables["FillDropDownList"].Columns[0].DataType == System.Type.GetType("System.Boolean"))
				{
					DropDownList_Content.Items.Add(new ListItem(aRow[0].ToString(), aRow[0].ToString().ToUpper() == "TRUE" ? "1" : "0"));
				}
				else
				{
					DropDownList_Content.Items.Add(new ListItem(aRow[0].ToString().Trim(), aRow[0].ToString().Trim()));
				}
			}
			// NULL is always offered last, even when the column holds no nulls. The first item is
			// preselected, which is NULL when the table has no rows.
			DropDownList_Content.Items.Add(new ListItem("NULL", "NULL"));
			DropDownList_Content.SelectedIndex = 0;
		}

		/// <summary>
		/// Returns 1 for an invalid NULL combination and 0 otherwise, checking whichever value
		/// input is currently visible.
		/// </summary>
		private int CheckValidity()
		{
			if (DropDownList_Content.Visible)
			{
				if (DropDownList_Condition.SelectedItem.Value != "="
					&& DropDownList_Content.SelectedItem.Value == "NULL")
					return 1;
			}
			else
			{
				if (DropDownList_Condition.SelectedItem.Value != "="
					&& TextBox_Content.Text == "NULL")
					return 1;
			}
			return 0;
		}

		private void Button_OK_Click(object sender, System.EventArgs e)
		{
			// The result goes both to Session and to window.returnValue, which a window opened as
			// a modal dialog passes back to its opener.
			Session["Common_Filter_Answer"] = TextBox_Answer.Text;
			Response.Write("<Script Language = Javascript>\n");
			Response.Write("\twindow.returnValue = \"" + JsEscape(TextBox_Answer.Text) + "\";\n");
			Response.Write("\twindow.close();\n");
			Response.Write("</Script>\n");
		}

		private static string JsEscape(string s)
		{
			// Backslashes are doubled first so the backslashes added by the later replacements are
			// not doubled again. "</" becomes "<\/" so the value cannot end the surrounding script
			// element.
			return s.Replace("\\", "\\\\").Replace("\"", "\\\"")
				.Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/");
		}

		private void Button_Cancel_Click(object sender, System.EventArgs e)
		{
			Session["Common_Filter_Answer"] = "";
			Response.Write("<Script Language = Javascript>\n");
			Response.Write("\twindow.returnValue = \"\";\n");
			Response.Write("\twindow.close();\n");
			Response.Write("</Script>\n");
		}

		private void DropDownList_FieldName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Values are reloaded only in drop-down mode; in text mode a field change needs no
			// server work.
			if (DropDownList_Content.Visible)
				Fill_DropDownList_Content();
		}
	}
}
