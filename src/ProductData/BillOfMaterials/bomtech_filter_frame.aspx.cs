/*
 * Dialog page that builds a filter clause over the process-route table and hands it to the grid
 * page. The user picks a connector, field and operator, then a value that is either typed or
 * chosen from a list of values already in the table; each Add appends one line to txtFilterClause.
 * That text is copied into ViewState after each change and restored on each load, so it survives
 * postbacks. OK test-runs the clause against the table; when it succeeds, it stores
 * Session["Event"]="Filter" and Session["EventArg"], which the grid page's Filter case reads, and
 * then closes with window.returnValue set to "SubmitForm". Clear empties the clause, and Choose
 * switches between typed and listed values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace brametra.ProductData.BillOfMaterials
{
   public class bomtech_filter_frame : System.Web.UI.Page
    {
     /// <summary>
     /// Values already in the table for the chosen field; visible only in choose mode.
     /// </summary>
     protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
     protected System.Web.UI.WebControls.TextBox txtFilterClause;
     protected System.Web.UI.WebControls.TextBox txtFilterValue;
     protected System.Web.UI.WebControls.DropDownList ddlOperator;
     protected System.Web.UI.WebControls.DropDownList ddlField;
     /// <summary>
     /// Connector placed in front of each line; index 0 is used for the first line and index 1
     /// after it.
     /// </summary>
     protected System.Web.UI.WebControls.DropDownList ddlLogic;
     protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

     /// <summary>
     /// Each handler opens this connection and closes it before returning.
     /// </summary>
     SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

     private void Page_Load(object sender, System.EventArgs e)
            {
             // Restores the clause on each load; when ViewState holds nothing, Convert.ToString
             // gives an empty string.
             txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
             // 在此处放置用户代码以初始化页面
             if(Session["uid"]==null||Session["uid"].ToString()=="")
               {
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
               }

            }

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

		}

		/// <summary>
		/// Buttons are recognised by the text of sender.ToString(), "ToolbarButton - " followed by
		/// the button id, so renaming a button id stops its branch from matching.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
           if (sender.ToString()=="ToolbarButton - btnCancel")
                {
                 JSUtil.CloseWindow(this);
                 return;
                }
           if (sender.ToString()=="ToolbarButton - btnAdd")
                {

                 string strValueArg;
                 // In text mode the typed value is trimmed; in choose mode the selected list value
                 // is used, or an empty string when nothing is selected.
                 if(txtFilterValue.Visible==true)
                        {strValueArg=txtFilterValue.Text.Trim();}
                 else        
                        {strValueArg=this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;}

                 // Empty values are rejected, including typed values that contain only spaces.
                 if(strValueArg=="")
                  {
                   JSUtil.Alert(this,"筛选字段的值不能为空!");
                   return;
                  }
                 // Boolean fields store 1 for "True", "true", "1" or "TRUE" and 0 for anything
                 // else; for example "yes" becomes 选择选项=0.
                 if(this.ddlField.SelectedItem.Text=="选择选项")
                    {
                     if(strValueArg.Trim()=="True"||strValueArg.Trim()=="true"||strValueArg.Trim()=="1"||strValueArg.Trim()=="TRUE")
                        {
                         txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+" 选择选项=1  \n";
                        }
                     else 
                        {
                         txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+" 选择选项=0  \n";   
                        }
                        ViewState["FilterClause"]=txtFilterClause.Text;
                          // After the first line, the connector moves from index 0 to index 1, so
                          // later lines are joined by that value.
                          if(this.ddlLogic.SelectedIndex==0)ddlLogic.SelectedIndex=1;
                     return;
                    }
                 if(this.ddlField.SelectedItem.Text=="质量控制点")
                    {
                     if(strValueArg.Trim()=="True"||strValueArg.Trim()=="true"||strValueArg.Trim()=="1"||strValueArg.Trim()=="TRUE")
                        {
                         txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+" 质量控制点=1  \n";
                        }
                     else 
                        {
                         txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+" 质量控制点=0  \n";   
                        }
                        ViewState["FilterClause"]=txtFilterClause.Text;
                          if(this.ddlLogic.SelectedIndex==0)ddlLogic.SelectedIndex=1;
                     return;
                    }
                 // A field that appears in none of these lists falls through, and nothing is
                 // appended.
                 if(this.ddlField.SelectedItem.Text=="工序类型"||this.ddlField.SelectedItem.Text=="工序号"||this.ddlField.SelectedItem.Text=="工序名称"||this.ddlField.SelectedItem.Text=="工序内容"||this.ddlField.SelectedItem.Text=="相关信息"||this.ddlField.SelectedItem.Text=="工作中心编号"||this.ddlField.SelectedItem.Text=="生产设备编号"||this.ddlField.SelectedItem.Text=="配备人数"||this.ddlField.SelectedItem.Text=="准备工时"||this.ddlField.SelectedItem.Text=="单件工时"||this.ddlField.SelectedItem.Text=="单件机时"||this.ddlField.SelectedItem.Text=="记数点"||this.ddlField.SelectedItem.Text=="产品配制"||this.ddlField.SelectedItem.Text=="备注")
                    {
                     // Doubles single quotes so the value stays inside a SQL literal; for example
                     // a'b becomes a''b.
                     strValueArg=strValueArg.Replace("'","''");
                     // The 包含 operator wraps the value in % wildcards.
                     if(this.ddlOperator.SelectedItem.Text=="包含")strValueArg="%"+strValueArg+"%";
                     // The first toolbar item is enabled once a clause line exists; Clear disables
                     // it again.
                     if(!this.Toolbar1.Items[0].Enabled)
                        {
                         this.Toolbar1.Items[0].Enabled=true;
                        }
                     // A line is built from the connector value, field value, operator value and
                     // then the value.
                     txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+this.ddlField.SelectedItem.Value+this.ddlOperator.SelectedItem.Value;
                     // These numeric fields take the value unquoted, as in 3 followed by a
                     // newline; other fields take it in single quotes, as in 'ab' followed by a
                     // newline.
                     if(this.ddlField.SelectedItem.Text=="工序号"||this.ddlField.SelectedItem.Text=="配备人数"||this.ddlField.SelectedItem.Text=="准备工时"||this.ddlField.SelectedItem.Text=="单件工时"||this.ddlField.SelectedItem.Text=="单件机时")
                        {
                         txtFilterClause.Text+=strValueArg+"\n";
                        }
                     else
                         {
                          txtFilterClause.Text+="'"+strValueArg+"' \n";
                         }
                        ViewState["FilterClause"]=txtFilterClause.Text;
                     if(this.ddlLogic.SelectedIndex==0)ddlLogic.SelectedIndex=1;
                     return;
                    }

                }
           if(sender.ToString()=="ToolbarButton - btnChoose")
                {
                 // The third toolbar item is taken to be the Choose button, and its caption
                 // switches between 选择 and 编辑.
                 ToolbarButton myToolbarButton=(ToolbarButton)Toolbar1.Items[2];
                 if(myToolbarButton.Text=="选择")
                   {
                    myToolbarButton.Text="编辑";
                    myToolbarButton.ImageUrl="../../images/edit.png";
                    txtFilterValue.Visible=false;
                    this.ddlFieldMembers.Visible=true;
                    // Called directly to fill the value list for the current field, now that the
                    // list is visible.
                    ddlField_SelectedIndexChanged(null,null);
                   }
                 else
                   {
                    myToolbarButton.Text="选择";
                    myToolbarButton.ImageUrl="../../images/choose.png";
                    txtFilterValue.Visible=true;
                    this.ddlFieldMembers.Visible=false;
                   }
                }
           // Empties the clause and its ViewState copy, disables the first toolbar item and resets
           // the connector to index 0.
           if(sender.ToString()=="ToolbarButton - btnClear")
                {
                 txtFilterClause.Text="";
                 ViewState["FilterClause"]="";
                 Toolbar1.Items[0].Enabled=false;
                 ddlLogic.SelectedIndex=0;
                }
          
		   // Runs the clause against the whole table only to check that it executes; the reader is
		   // closed without reading any rows.
		   if(sender.ToString()=="ToolbarButton - btnOK")
                {

                 SqlCommand sqlCommand=new SqlCommand();
                 sqlCommand.Connection=this.sqlConnection1;
                 sqlCommand.CommandText="select * from 工艺路线_工艺文件  where ";
                 sqlConnection1.Open();
                 SqlDataReader sqlDataReader1;
                 try
                     {
                      sqlCommand.CommandText+=DBUtil.ParameterizeFilter(this.txtFilterClause.Text,sqlCommand);
                      sqlDataReader1=sqlCommand.ExecuteReader();
                     }
                 catch
                     {
                      JSUtil.Alert(this,"筛选字符串格式错误！");
                      sqlConnection1.Close();
                      return;
                     }
                  sqlDataReader1.Close();
                  sqlConnection1.Close();

                  // Session.Add replaces earlier values, so the grid page sees only this filter.
                  Session.Add("Event","Filter");
                  Session.Add("EventArg",txtFilterClause.Text);
                  // Sets the dialog's return value for the opener before the window closes.
                  JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
                  JSUtil.CloseWindow(this);
                }
        }

     /// <summary>
     /// Refills the value list for the chosen field; it does nothing while the list is hidden in
     /// text mode.
     /// </summary>
     private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
     {
       if( this.ddlFieldMembers.Visible==false)return;
       SqlCommand sqlCommand=new SqlCommand();
       sqlCommand.Connection=this.sqlConnection1;
       // For 备注 and 工序内容, every row's value is listed unsorted and with duplicates; other fields
       // give sorted distinct values. The column name comes from the displayed text.
       if(this.ddlField.SelectedItem.Text.ToString()=="备注"||this.ddlField.SelectedItem.Text.ToString()=="工序内容")sqlCommand.CommandText="select  "+this.ddlField.SelectedItem.Text+"  from 工艺路线_工艺文件 ";
           else sqlCommand.CommandText="select distinct "+this.ddlField.SelectedItem.Text+" from 工艺路线_工艺文件 order by "+this.ddlField.SelectedItem.Text;
       sqlConnection1.Open();
       SqlDataReader sqlDataReader1=sqlCommand.ExecuteReader();
       // Cleared first so the list holds only the current field's values.
       this.ddlFieldMembers.Items.Clear();
       while(sqlDataReader1.Read())
            {
             // Database nulls become empty strings, which the Add check then rejects if chosen.
             this.ddlFieldMembers.Items.Add(sqlDataReader1[0].ToString());
            }
      sqlDataReader1.Close();
      sqlConnection1.Close();
     }
    }
}
