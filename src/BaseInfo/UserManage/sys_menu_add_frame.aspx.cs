/*
 * Adds a software menu entry under a chosen parent at a chosen position. Page_Load fills
 * ddlParent, and ddlParent_SelectedIndexChanged fills ddlOrder with every possible slot under that
 * parent. On save, the inputs are checked and commas normalized before AddMenu is called. AddMenu
 * shifts the siblings, inserts the row and reads back the new menu number inside one transaction.
 * The number is then left in Session["Event"]/["EventArg"] for the opener, and the dialog closes
 * with the return value "SubmitForm".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.UserManage
{
    /// <summary>
    ///		软件菜单维护增加菜单对话框页面
    /// </summary>
    public class sys_menu_add_frame : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by AddMenu, Page_Load and ddlParent_SelectedIndexChanged; each opens it and
        /// closes it before returning.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Web.UI.WebControls.TextBox txtButton;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtImage;
        protected System.Web.UI.WebControls.TextBox txtFile;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.RadioButtonList rbSwitch;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtMenu;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.DropDownList ddlParent;
        protected System.Web.UI.WebControls.DropDownList ddlOrder;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.TextBox txtWindowSize;
        protected System.Web.UI.WebControls.RegularExpressionValidator vldWindowSize;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.TextBox txtColumnWidth;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected System.Web.UI.WebControls.Label Label11;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        #region 增加菜单记录
        /// <summary>
        /// Returns the new menu number, or null after an alert and rollback if any step in the
        /// transaction fails.
        /// </summary>
        private string AddMenu()
        {
            SqlCommand cmd;
            SqlDataReader dr;
            SqlTransaction tran;
            int nLevel;
            string sMenuNo, sSwitch;
            string strFields = null, strValues = null;

            cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            // @Group and @Order are added once and reused by every statement the command runs in
            // this method.
            cmd.Parameters.Add("@Group", ddlParent.SelectedItem.Value);
            cmd.Parameters.Add("@Order", ddlOrder.SelectedItem.Text);
            sqlConnection1.Open();
            if (rbSwitch.SelectedIndex == 0)
            {
                sSwitch = "1";
            }
            else
            {
                sSwitch = "0";
            }
            // Parent value "0" means a top-level menu at level 0. Otherwise the level is the
            // parent's level plus one, so a parent at level 1 gives 2. This read happens before
            // the transaction starts.
            if (ddlParent.SelectedItem.Value == "0")
            {
                nLevel = 0;
            }
            else
            {
                cmd.CommandText = "select 层次 from 基础信息_软件菜单 where 菜单编号=@Group";
                dr = cmd.ExecuteReader();
                dr.Read();
                nLevel = (int)dr[0] + 1;
                dr.Close();
            }
            // The sibling shift, insert and read-back share one transaction, so a failed insert
            // also undoes the shift.
            tran = sqlConnection1.BeginTransaction();
            cmd.Transaction = tran;
            try
            {
                //先把其他菜单顺序往后移
                cmd.CommandText = "update 基础信息_软件菜单 set 顺序=顺序+1 where 组别=@Group and 顺序>=@Order";
                cmd.ExecuteNonQuery();
                // Optional columns are added only when their box is non-empty. strFields starts as
                // null, so if the file box is empty and the image box is filled, it becomes
                // ",图片名称". TrimStart(',') strips that leading comma when the statement is built.
                if (txtFile.Text.Trim() != "")
                {
                    strFields = "文件名称";
                    strValues = "'" + txtFile.Text.Replace("'", "''") + "'";
                }
                if (txtImage.Text.Trim() != "")
                {
                    strFields += ",图片名称";
                    strValues += ",'" + txtImage.Text.Replace("'", "''") + "'";
                }
                if (txtButton.Text.Trim() != "")
                {
                    strFields += ",按钮说明";
                    strValues += ",'" + txtButton.Text.Replace("'", "''") + "'";
                }
                if (txtWindowSize.Text.Trim() != "")
                {
                    strFields += ",窗口大小";
                    strValues += ",'" + txtWindowSize.Text.Replace("'", "''") + "'";
                }
                if (txtColumnWidth.Text.Trim() != "")
                {
                    strFields += ",各列宽度";
                    strValues += ",'" + txtColumnWidth.Text.Replace("'", "''") + "'";
                }
                if (txtDescription.Text.Trim() != "")
                {
                    strFields += ",菜单说明";
                    strValues += ",'" + txtDescription.Text.Replace("'", "''") + "'";
                }
                // With no optional values, only the required columns are inserted.
                if (strFields == null)
                {
                    cmd.CommandText = string.Format("insert into 基础信息_软件菜单(组别,菜单名称,顺序,开关,层次) values(@Group,'{0}',@Order,{1},{2})", txtMenu.Text.Replace("'", "''"), sSwitch, nLevel);
                }
                else
                {
                    cmd.CommandText = "insert into 基础信息_软件菜单(组别,菜单名称,顺序,开关,层次," + strFields.TrimStart(',') + ") values(@Group,'" + txtMenu.Text.Replace("'", "''") + "',@Order," + sSwitch + "," + nLevel + "," + strValues.TrimStart(',') + ")";
                }
                cmd.ExecuteNonQuery();
                // After the shift, group plus order identifies the new row alone. Its automatic
                // number is passed to the log entry.
                cmd.CommandText = "select 菜单编号,自动编号 from 基础信息_软件菜单 where 组别=@Group and 顺序=@Order";
                dr = cmd.ExecuteReader();
                dr.Read();
                sMenuNo = dr[0].ToString();
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 6, dr[1].ToString(), "增加软件菜单成功！");
                dr.Close();
                // Commits only after the log call and after the reader is closed, since an open
                // reader would block further commands on the connection.
                tran.Commit();
            }
            catch (Exception ex)
            {
                // Any failure in the shift, insert, read-back or log call lands here, and the
                // method returns null.
                JSUtil.Alert(this, ex.Message);
                sMenuNo = null;
                tran.Rollback();
            }
            sqlConnection1.Close();
            return sMenuNo;
        }
        #endregion
     
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Without a logged-in user id the dialog redirects to the login page and loads
                // nothing.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            // With no current menu in the session, the only parent offered is "无父菜单" with value 0.
            if (!IsPostBack && Session["MenuID"] == null)
            {
                ListItem li;
                li = new ListItem("无父菜单", "0");
                ddlParent.Items.Add(li);
                ddlParent_SelectedIndexChanged(null, null);
            }
            else if (!IsPostBack)
            {
                SqlDataReader dr;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection1;
                cmd.Parameters.Add("@MenuID", Session["MenuID"].ToString());
                sqlConnection1.Open();
                // With a current menu, the first item is that menu's own parent, or "无父菜单" if no
                // parent row is found. The second item is the current menu itself. The first item
                // is selected by default, so the new menu becomes a sibling unless the user picks
                // the child option.
                cmd.CommandText = "select 菜单名称,菜单编号 from 基础信息_软件菜单 where 菜单编号=(select 组别 from 基础信息_软件菜单 where 菜单编号=@MenuID)";
                dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ListItem li = new ListItem(dr[0].ToString(), dr[1].ToString());
                    ddlParent.Items.Add(li);
                }
                else
                {
                    ListItem li = new ListItem("无父菜单", "0");
                    ddlParent.Items.Add(li);
                }
                dr.Close();
                cmd.CommandText = "select 菜单名称,菜单编号 from 基础信息_软件菜单 where 菜单编号=@MenuID";
                dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ListItem li = new ListItem(dr[0].ToString(), dr[1].ToString());
                    ddlParent.Items.Add(li);
                }
                dr.Close();
                sqlConnection1.Close();
                // Fills the order list for whichever parent is selected initially.
                ddlParent_SelectedIndexChanged(null, null);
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
            this.ddlParent.SelectedIndexChanged += new System.EventHandler(this.ddlParent_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 处理 Toolbar1 的事件
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            // The menu name is required. An empty name shows the Info(1418) message and stops
            // before any database work.
            if (txtMenu.Text == "")
            {
                JSUtil.Alert(this, new ZenberiaDataBase().Info(1418));
                return;
            }
            // The window size validator is run explicitly on the server, and a failure stops the
            // save with an alert.
            vldWindowSize.Validate();
            if (!vldWindowSize.IsValid)
            {
                JSUtil.Alert(this, "窗口大小输入错误，请输入以逗号分隔的两个数值！");
                return;
            }
            // Full-width commas become ASCII commas in the three comma-separated fields, so
            // "800，600" is stored as "800,600".
            txtButton.Text = txtButton.Text.Trim().Replace("，", ",");
            txtWindowSize.Text = txtWindowSize.Text.Trim().Replace("，", ",");
            txtColumnWidth.Text = txtColumnWidth.Text.Trim().Replace("，", ",");
            // Only the save button adds a menu; any other button stops after the checks above.
            if (sender.ToString() == "ToolbarButton - btnSave")
            {
                string sMenuNo = AddMenu();
                // A null number means AddMenu already alerted and rolled back, so the dialog stays
                // open.
                if (sMenuNo == null) return;
                // The opener reads the AddMenu event and the new menu number from the session
                // after the dialog returns "SubmitForm".
                Session.Add("Event", "AddMenu");
                Session.Add("EventArg", sMenuNo);
                JSUtil.ExecuteBlock((Page)this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow((Page)this);
            }
        }
        #endregion
        /// <summary>
        /// 统计选中父菜单中的菜单数
        /// </summary>
        private void ddlParent_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Counts the children of the selected parent and offers orders 1 to count+1, with the
            // last one selected. For 3 children the list is 1–4 with 4 selected, so the default is
            // to append at the end. It runs on the dropdown's change event and is also called
            // directly with null arguments from Page_Load.
            SqlDataReader dr;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            cmd.CommandText = "select count(菜单编号) from 基础信息_软件菜单 where 组别=@Group";
            cmd.Parameters.Add("@Group", ddlParent.SelectedItem.Value);
            sqlConnection1.Open();
            dr = cmd.ExecuteReader();
            dr.Read();
            ddlOrder.Items.Clear();
            for (int i = 1; i <= (int)dr[0] + 1; i++)
            {
                ddlOrder.Items.Add(i.ToString());
            }
            ddlOrder.SelectedIndex = ddlOrder.Items.Count - 1;
            dr.Close();
            sqlConnection1.Close();
        }
    }
}
