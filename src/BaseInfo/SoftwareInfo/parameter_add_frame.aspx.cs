/*
 * Form for adding a row to 系统数据_参数规则. On load, if the Copied flag is set, it prefills the fields
 * from the row whose 参数编号 equals the current selection and then clears the flag. Save and Next
 * both validate the inputs and call AddParameter. AddParameter takes the number from the last row
 * read plus one, inserts the row using parameters, and logs the new row's 自动编号, looked up by name.
 * Save and Exit set Session["Event"] to ShowAll and return "SubmitForm" to the opener so the grid
 * refreshes.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.BaseInfo.SoftwareInfo
{
    public class parameter_add_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
        protected System.Web.UI.WebControls.TextBox txtParaName;
        protected System.Web.UI.WebControls.TextBox txtParaDescribe;
        protected System.Web.UI.WebControls.TextBox txtParaStyle;
        protected System.Web.UI.WebControls.TextBox txtParaSetup;
        protected System.Web.UI.WebControls.TextBox txtParaDefault;
        protected System.Web.UI.WebControls.Label Label8;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        // extend functions
        private int AddParameter()
        {
			
            String strCount=null;
            SqlCommand sqlCommand=new SqlCommand();
            sqlCommand.Connection=sqlConnection1;

            sqlCommand.CommandText="select 参数编号 from 系统数据_参数规则";
            sqlConnection1.Open();
            SqlDataReader sdreader=sqlCommand.ExecuteReader();
            // Only the last row's value is kept. The new number is that value plus one, so a last
            // row of "12" gives 13. The table needs at least one row, because otherwise strCount
            // stays null and int.Parse throws.
            while(sdreader.Read())
            {
                strCount=sdreader[0].ToString();
            }
            int nCount=int.Parse(strCount);		
            nCount++;
            sdreader.Close();

            byte visible;
            // Only a selected value of exactly "是" stores 1. Any other value stores 0.
            if(RadioButtonList1.SelectedItem.Value=="是")
                visible=1;
            else
                visible=0;

            byte available;
            if(RadioButtonList2.SelectedItem.Value=="是")
                available=1;
            else
                available=0;

            // The same command object carries the insert parameters, which stay attached
            // afterwards, so the later lookup can reuse @ParaName.
            sqlCommand.CommandText="insert into 系统数据_参数规则(参数编号,名称,描述,类型,设置值,缺省值,是否可见,是否有效) values (@ParaNo,@ParaName,@ParaDescribe,@ParaStyle,@ParaSetup,@ParaDefault,@Visible,@Available)";
            sqlCommand.Parameters.Add(new SqlParameter("@ParaNo",nCount));
            sqlCommand.Parameters.Add(new SqlParameter("@ParaName",txtParaName.Text));
            sqlCommand.Parameters.Add(new SqlParameter("@ParaDescribe",txtParaDescribe.Text));
            sqlCommand.Parameters.Add(new SqlParameter("@ParaStyle",txtParaStyle.Text));
            sqlCommand.Parameters.Add(new SqlParameter("@ParaSetup",txtParaSetup.Text));
            sqlCommand.Parameters.Add(new SqlParameter("@ParaDefault",txtParaDefault.Text));
            sqlCommand.Parameters.Add(new SqlParameter("@Visible",visible));
            sqlCommand.Parameters.Add(new SqlParameter("@Available",available));

            try
            {
                sqlCommand.ExecuteNonQuery();	

            }
            catch(Exception ex)
            {
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);		
                sqlConnection1.Close();
                return -1;
            }
			
            //写日志
            sqlCommand.CommandText="select 自动编号 from 系统数据_参数规则 where 名称=@ParaName";
            sdreader=sqlCommand.ExecuteReader();	
            if(sdreader.Read())
            {
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,20,sdreader[0].ToString(),"增加参数规则成功！");		
            }
            sdreader.Close();


            sqlConnection1.Close();
            return 0;
        }

        /// <summary>
        /// Runs on every request. Copied is removed after the first pass, so the prefill happens
        /// only once and does not overwrite what the user typed on later postbacks.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if( Session["uid"] == null || Session["uid"].ToString() == "" )
            {
                Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
                Response.End(); 
                return;
            }

            SqlCommand sqlCommand=new SqlCommand();
            sqlCommand.Connection=sqlConnection1;
            sqlConnection1.Open();

            if(Session["Copied"]!=null)
            {
                SqlDataReader sqlCopyReader;
                // DataGridSelection must hold a single key here, because it is compared as a whole
                // with 参数编号.
                string strResult=Session["DataGridSelection"].ToString();
                sqlCommand.Connection=sqlConnection1;
                sqlCommand.CommandText="select 名称,描述,类型,设置值,缺省值,是否可见,是否有效";
                sqlCommand.CommandText+=" from 系统数据_参数规则 where 参数编号=@ParaNo";
                sqlCommand.Parameters.Add(new SqlParameter("@ParaNo",strResult));
                sqlCopyReader=sqlCommand.ExecuteReader();
                if(sqlCopyReader.Read())
                {
                    txtParaName.Text=sqlCopyReader[0].ToString()+"(复制1)";
                    txtParaDescribe.Text=sqlCopyReader[1].ToString()+"(复制1)";
                    txtParaStyle.Text=sqlCopyReader[2].ToString()+"(复制1)";
                    txtParaSetup.Text=sqlCopyReader[3].ToString()+"(复制1)";
                    txtParaDefault.Text=sqlCopyReader[4].ToString()+"(复制1)";
                    // The flag columns come back as "True" or "False" text. "False" selects the
                    // second radio item, index 1, and anything else selects the first.
                    if(sqlCopyReader[5].ToString()=="False")
                        RadioButtonList1.SelectedIndex=1;
                    else
                        RadioButtonList1.SelectedIndex=0;
                    if(sqlCopyReader[6].ToString()=="False")
                        RadioButtonList2.SelectedIndex=1;
                    else
                        RadioButtonList2.SelectedIndex=0;
                }
                sqlCopyReader.Close();
            }
            Session.Remove("Copied");
            sqlConnection1.Close();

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
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Exit is checked before validation, so the dialog can always be closed with empty
            // fields. It still asks the opener to refresh.
            if(sender.ToString()=="ToolbarButton - btnExit")
            {	
                Session.Add("Event","ShowAll");	
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                return;
            }
            if(txtParaName.Text=="")
            {
                JSUtil.Alert(this,"名称不能为空！");
                return;
            }
            if(RadioButtonList1.SelectedIndex==-1)
            {
                JSUtil.Alert(this,"您必须选择是否可见！");
                return;
            }

            if(RadioButtonList2.SelectedIndex==-1)
            {
                JSUtil.Alert(this,"您必须选择是否有效！");
                return;
            }

            if(sender.ToString()=="ToolbarButton - btnSave")
            {				
                if(AddParameter()==-1)
                    return;
                Session.Add("Event","ShowAll");	
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
            // After a successful insert, Next keeps the dialog open and appends "复制1" to each text
            // field, so the next entry starts from different values.
            if(sender.ToString()=="ToolbarButton - btnNext")
            {
                if(AddParameter()==-1)
                    return;

                txtParaName.Text=txtParaName.Text+"复制1";
                txtParaDescribe.Text=txtParaDescribe.Text+"复制1";
                txtParaStyle.Text=txtParaStyle.Text+"复制1";
                txtParaSetup.Text=txtParaSetup.Text+"复制1";
                txtParaDefault.Text=txtParaDefault.Text+"复制1";					
            }
			

        }
    }
}
