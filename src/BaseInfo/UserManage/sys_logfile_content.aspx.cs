/*
 * Fills TextBox1 from a user log's stored file content when Session["FileContent"] holds a log
 * number. The key is removed after the read so the content is loaded only on the request that
 * carries it. Button1 writes a download link into LabTip that depends on the type chosen in
 * DropDownList1.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DataTransformService;

namespace brametra.BaseInfo.UserManage
{
    public class sys_logfile_content : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label LabTip;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Opened and closed only inside GetFile_Content.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["FileContent"] != null)
            {
                GetFile_Content();
                // Removing the key after reading means a later postback, such as the download
                // button, does not reload the text.
                Session.Remove("FileContent");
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
            Button1.Click +=new EventHandler(Button1_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 显示文本方式查看附加文件的内容
        /// <summary>
        /// Looks up the record by the session's log number with a parameterized query and alerts
        /// when no row matches. The reader and connection are closed in finally, even if a step
        /// throws.
        /// </summary>
        private void GetFile_Content()
        {
            byte[] FileContent = null;
            SqlCommand SqlCommand_ReadFileContent = new SqlCommand();
            SqlCommand_ReadFileContent.CommandText = "Select 文件内容 from 基础信息_用户日志 where 顺序编号=@FileNo";
            SqlCommand_ReadFileContent.Parameters.Add("@FileNo", Session["FileContent"].ToString().Trim());
            SqlCommand_ReadFileContent.Connection = sqlConnection1;
            SqlDataReader SqlDataReader_ReadFileContent = null;
            try
            {
            sqlConnection1.Open();
            SqlDataReader_ReadFileContent = SqlCommand_ReadFileContent.ExecuteReader();
            if(SqlDataReader_ReadFileContent.Read())
            {
                FileContent = new byte[(SqlDataReader_ReadFileContent[0].ToString().Trim().Length - 2) / 4];
                for (int i = 0; i < FileContent.Length; i++)
                {
                    FileContent[i] = Convert.ToByte(SqlDataReader_ReadFileContent[0]);
                }
            }
            else
            {
                JSUtil.Alert(this,"不存在此条用户日志！");
            }
            if (FileContent != null)
            {
                for (int i = 0; i < FileContent.Length; i++)
                {
                    // Each byte is appended as its decimal text with no separator, so bytes 1 and
                    // 23 become "123".
                    TextBox1.Text += FileContent[i].ToString();
                }
            }
            }
            finally
            {
                if (SqlDataReader_ReadFileContent != null)
                    SqlDataReader_ReadFileContent.Close();
                sqlConnection1.Close();
            }
        }
        #endregion

        #region 处理下载按钮的 OnClick 事件
        /// <summary>
        /// Only the "doc" and "xls" entries change LabTip; any other selection leaves the label as
        /// it was.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e)
        {
            Transformer tran = new Transformer();
            tran.thePage = this;
            if(DropDownList1.SelectedItem.Text == "doc")
                LabTip.Text = "<a href=C:\\programe files\\microsoft office\\office\\winword.exe>请点击下载...</a>";
            if(DropDownList1.SelectedItem.Text == "xls")
                LabTip.Text = "<a href=/brametra/DTS/default.xls>请点击下载...</a>";
        }
        #endregion
    }
}
