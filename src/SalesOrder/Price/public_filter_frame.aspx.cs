/*
 * Code-behind for a pop-up page that lets a logged-in user build a filter clause over the
 * 物料档案_基本档案 table, one condition at a time, from dropdowns and a value box. The clause text is
 * kept in ViewState and restored on every load. Toolbar buttons append a condition, toggle between
 * typing a value and picking one from the column's distinct values, clear the clause, or check it
 * by running a query. An accepted clause goes into Session as "Event"/"EventArg" before the window
 * closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// public_filter_frame 的摘要说明。
	/// </summary>
	public class public_filter_frame : System.Web.UI.Page
	{
        /// <summary>
        /// One connection shared by the OK handler and the member-list loader; each opens and
        /// closes it within a single request.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
	    protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Restored before the login check so the text box always mirrors the clause
            // accumulated across postbacks.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			// Item 0 starts with the inactive image; the Add handler swaps in the active image
			// once the first condition exists.
			ToolbarButton btnCancel = (ToolbarButton)(Toolbar1.Items[0]);
            btnCancel.ImageUrl = "../../images/yes_.png";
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
            this.ID = "public_filter_frame";
            this.Load += new System.EventHandler(this.Page_Load);
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by their ToString text, so the literals below must match the
			// toolbar's button IDs.
			string strSender = sender.ToString();

			if( strSender == "ToolbarButton - btnCancel" )
			{
			     JSUtil.CloseWindow(this);
			}
			else if ( strSender == "ToolbarButton - btnAdd" )
			{
				string value ;
				// The value comes from whichever input is visible, as set by the Choose toggle.
				if ( txtFilterValue.Visible == true )
					value = txtFilterValue.Text.Trim() ;
				else
					value = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if ( value == "" ) 
				{
					JSUtil.Alert(this, "筛选值为空！") ;
					return ;
				}

				// Doubling single quotes keeps the value a single SQL string literal; ab'c becomes
				// ab''c.
				value = value.Replace("'", "''") ;

				// For the contains operator the value is wrapped in % wildcards, so abc becomes
				// %abc%.
				if ( ddlOperator.SelectedItem.Text == "包含" )
					value = "%" + value + "%" ;
			    if ( Toolbar1.Items[0].Enabled == false )
				{
                    Toolbar1.Items[0].Enabled = true ;
					ToolbarButton btnAccept = (ToolbarButton)(Toolbar1.Items[0]);
                    btnAccept.ImageUrl = "../../images/yes.png";
                }
             
                
                // Each condition is connector + field name + operator value + quoted value +
                // newline; the connector at index 0 is used only for the first condition.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value ;
				
				txtFilterClause.Text += "'" + value + "' \n" ;
                ViewState["FilterClause"] = txtFilterClause.Text;

                // After the first condition, the connector moves to index 1 so later conditions
                // are joined to the earlier ones.
                if (ddlLogic.SelectedIndex == 0)
                {
					ddlLogic.SelectedIndex = 1 ;
                }


			}
		
			else if ( strSender == "ToolbarButton - btnChoose" )
			{
                ToolbarButton btn = (ToolbarButton)(Toolbar1.Items[2]);
				// The button caption holds the toggle state: 选择 switches to dropdown mode, 编辑
				// switches back to the text box.
				if (btn.Text == "选择")
				{
                    btn.Text = "编辑";
                    btn.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false ;
					ddlFieldMembers.Visible = true ;
					// Called directly with nulls so the member list is filled for the current
					// field immediately; the handler ignores its arguments.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
                    btn.Text  = "选择";
                    btn.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible = true ;
					ddlFieldMembers.Visible = false ;
				}
			}

			else if ( strSender == "ToolbarButton - btnClear" )
			{
				// Resets the clause, the ViewState copy, the item-0 enabled state and the
				// connector, so the next Add starts a fresh clause.
				txtFilterClause.Text = "" ; 
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false ;
				ddlLogic.SelectedIndex = 0 ; 
			}
			else if ( strSender == "ToolbarButton - btnOK" )
			{
				// validate filter clause
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = sqlConnection1;

                // The clause is checked by running it as the WHERE part of a real query; any
                // failure in building or executing it is reported and stops the accept.
                cmd.CommandText = "select * from 物料档案_基本档案   where ";


				sqlConnection1.Open() ;

				SqlDataReader myReader;
				try
				{
					cmd.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, cmd);
					myReader = cmd.ExecuteReader() ;
				} 
				catch(Exception e1) 
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + e1.Message) ;
					sqlConnection1.Close();
					return ;
                }

				myReader.Close() ;
				sqlConnection1.Close();
				// Only a clause that executed without error is published to Session before the
				// opener is told to submit.
				Session.Add("Event", "Filter") ;
				Session.Add("EventArg", txtFilterClause.Text) ;
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
			}


		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Loads members only in dropdown mode; in text mode changing the field does nothing.
			if ( ddlFieldMembers.Visible == false )
				return ;

            // Fills the picker with the distinct values of the selected column, sorted by that
            // column.
            string strSql = "select distinct " + ddlField.SelectedItem.Text +
                    " from 物料档案_基本档案 order by " + ddlField.SelectedItem.Text;


			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = strSql;

			sqlConnection1.Open(); 
			SqlDataReader myReader = cmd.ExecuteReader() ;
			ddlFieldMembers.Items.Clear() ;

                while (myReader.Read())
                    ddlFieldMembers.Items.Add(myReader[0].ToString());
               
            myReader.Close() ;
			sqlConnection1.Close(); 
		}

	}
}
