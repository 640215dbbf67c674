/*
 * Drives the detail frame of a three-level product definition tree (product, feature, option)
 * whose node codes follow a segment-width encoding rule read from the database. The selected node
 * arrives in the query string (PdefineID, PdefineName, Collective, ReMark, Pdefult). The requested
 * action arrives in Session["Event"]. Page_Load shows the node and prepares or validates an add,
 * edit or delete, then hands the result to the left frame as a '?'-separated string in
 * Session["IsAdd"]. GetEncodeRule_FLBH must run before any code length is compared with
 * arrEncodeRule. The dropdown handler stores in Session["CDitem"] whether a child or a sibling is
 * being added, so a later "Addtion" event can check the new code's length.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Configuration; 
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// Productdefine_Main 的摘要说明。
	/// </summary>
	public class productdefine_main : System.Web.UI.Page
	{
        

        /// <summary>
        /// This field is static, so it is shared by every request and every user of the
        /// application. The per-user state is kept in Session["blScript"] instead: a "center"
        /// request sets it, and it is removed again only when CheckID comes back.
        /// </summary>
        protected static bool blScript = true;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        /// <summary>
        /// TextBox1 holds the node name, TextBox2 the comma-separated item codes that Examine
        /// checks, TextBox3 the remark and TextBox4 the node code; Page_Load shows, hides and locks
        /// these by tree level and by event.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        /// <summary>
        /// Filled by GetEncodeRule_FLBH: entry i holds {width of segment i, total code length
        /// through segment i}, with entry 0 fixed at {0,0}; the last three entries give the code
        /// lengths of the product, feature and option levels.
        /// </summary>
        protected int[][] arrEncodeRule;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
        /// <summary>
        /// The text of the selected item, not its index, picks the branch in
        /// DropDownList1_SelectedIndexChanged, so the item strings added in the "AddNode" case must
        /// match the strings compared there.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Label LabRBL;
        /// <summary>
        /// Shown only for options; its SelectedIndex (0, 1 or 2) is written into the add record and
        /// is set from the Pdefult query value when an option is displayed.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButtonList rbtnlst_OR_NOT_AND;
        /// <summary>
        /// Each connection is opened and closed around a single reader, so GetEncodeRule_FLBH and
        /// Examine can share sqlConnection1 only because neither calls the other while its reader
        /// is open; the delete checks use sqlConnection3.
        /// </summary>
        SqlConnection sqlConnection1 = new  SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// A string of digit characters, one per code segment; if the parameter row is missing, it
		/// keeps its previous value, which starts empty and then yields a one-entry arrEncodeRule.
		/// </summary>
		protected string szEncodeRule = "";
        DataTable theDataTable = new DataTable();
        SqlConnection sqlConnection3 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Loads parameter 234 and turns each digit into a segment width plus a running code
        /// length; for example, a rule "2233" gives {0,0},{2,2},{2,4},{3,7},{3,10}, so products
        /// have 4-character codes, features 7 and options 10.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {
            SqlCommand cmdEncodeRule = new SqlCommand();
            cmdEncodeRule.Connection = sqlConnection1;
            cmdEncodeRule.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
            sqlConnection1.Open();
            SqlDataReader dReaderEncodeRule = cmdEncodeRule.ExecuteReader();
            if (dReaderEncodeRule.Read())
            {
                szEncodeRule = dReaderEncodeRule[0].ToString();
            }
            // One slot more than the number of digits, so that entry 0 can serve as the empty
            // prefix before the first segment when a parent prefix is cut.
            arrEncodeRule = new int[szEncodeRule.Length + 1][];
            int i = 0;
            for (i = 0; i < szEncodeRule.Length + 1; i++)
            {
                arrEncodeRule[i] = new int[2];
            }
            arrEncodeRule[0][0] = 0;
            arrEncodeRule[0][1] = 0;
            for (i = 1; i < szEncodeRule.Length + 1; i++)
            {
                // Subtracting 48 turns a character from '0' to '9' into its digit value, and
                // adding the previous entry's total gives the code length at this level.
                arrEncodeRule[i][0] = szEncodeRule[i-1] - 48;
                arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
            }
            dReaderEncodeRule.Close();
            sqlConnection1.Close();
        }

		/// <summary>
		/// Runs on every request in a fixed order: first-load setup, dialog opening, display of the
		/// selected node, the returned dialog choice, the pending Session["Event"] and finally the
		/// ReturnMain lock; later blocks may overwrite what earlier ones set.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            string tIsAdd = TextBox1.Text.ToString();
            // On the first request every field starts hidden; the display block below reveals only
            // those that fit the selected node's level.
            if (!IsPostBack)
            {
                //给物料编号加属性OnDblclick
                TextBox2.Attributes.Add("OnDblclick", "Mark_Click();");
                DropDownList1.Visible = false;
                Label7.Visible = false;
                TextBox4.Visible = false;
                Label1.Visible = false;
                Label2.Visible = false;
                Label3.Visible = false;
                Label4.Visible = false;
                Label5.Visible = false;
                LabRBL.Visible = false;
                TextBox1.Visible = false;
                TextBox2.Visible = false;
                TextBox3.Visible = false;
                rbtnlst_OR_NOT_AND.Visible = false;
                // Marks the page as not in edit mode until an "EditNode" event sets it to "YES".
                Session.Add("IsEdit", "no");
            }
            // A "center" request means the user asked to pick item codes. Session["blScript"] then
            // suppresses the display block until Session["CheckID"] brings the choice back, and
            // the script resets the client's center field so the next postback does not reopen
            // Item_dialog.aspx.
            if (Request["center"] == "true")
            {
                Session["blScript"] = false;
                JSUtil.ExecuteStartup(this, "document.all.center.value=\"false\"");
                JSUtil.OpenDialog(this, "Item_dialog.aspx", 460, 340, "productdefine_main");
            }

            // Redraws the node from the query string only when no event is pending and no item
            // dialog is open, so these steps cannot undo the field states an event or the dialog
            // prepared.
            if (Session["Event"] == null && Session["blScript"] == null)
            {
                if (Request.QueryString["PdefineID"] != null)
                {
                    Label1.Visible = true;
                    Label1.Text = "父&nbsp&nbsp &nbsp级：";
                    TextBox4.Visible = true;
                    TextBox4.Enabled = false;
                    // The rule must be loaded here because both the star mask and the level tests
                    // below read it.
                    GetEncodeRule_FLBH();
                    //new * 的输入
                    string sZero3 = "";
                    // Builds a mask of the code format with one star per character, each segment
                    // followed by two spaces; rule "2233" gives "**  **  ***  ***  ".
                    for (int k1 = 0; k1 < szEncodeRule.Length; k1++)
                    {
                        for (int k2 = 0; k2 < szEncodeRule[k1] - 48; k2++)
                        {
                            sZero3 += "*";
                        }
                        sZero3 += "  ";
                    }
                    Label5.Visible = true;
                    Label6.Text = sZero3;
                    // An empty PdefineID denotes the root, which the else branch shows as a
                    // product heading without a parent code.
                    if (Request.QueryString["PdefineID"].ToString() != "")
                    {
                        int iTemp = 0;
                        // Finds the level whose running length equals the code length; with rule
                        // "2233" a 7-character code stops at i = 3.
                        for (int i = 1; i < arrEncodeRule.Length; i++)
                        {
                            if (Request.QueryString["PdefineID"].ToString().Length == arrEncodeRule[i][1])
                            {
                                iTemp = i;
                                break;
                            }
                        }
                        // Cuts the code to the previous level's length to show the parent; with
                        // rule "2233", code "0102003" gives i = 3 and prefix length 4, so "0102".
                        TextBox4.Text = Request.QueryString["PdefineID"].ToString().Substring(0, arrEncodeRule[iTemp - 1][1]);
                        // The level is judged only by code length against the last three running
                        // totals, so a code whose length matches none of them leaves the name
                        // fields hidden.
                        if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 3][1])
                        {
                            //产品名称：
                            Label2.Text = "产品名称：";
                            Label2.Visible = true;
                            Label3.Visible = false;
                            Label4.Visible = true;
                            TextBox1.Visible = true;
                            TextBox1.Enabled = false;
                            LabRBL.Visible = false;
                            rbtnlst_OR_NOT_AND.Visible = false;
                            // At product level, the fixed text "产品系列" replaces the parent prefix
                            // set just above.
                            TextBox4.Text = "产品系列";
                            TextBox4.Enabled = false;
                            TextBox1.Text = Request.QueryString["PdefineName"].ToString().Trim();
                            TextBox2.Visible = false;
                            TextBox3.Visible = true;
                            TextBox3.Enabled = false;
                            TextBox3.Text = Request.QueryString["ReMark"].ToString().Trim();

                        }
                        else if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 2][1])
                        {
                            //特征名称：
                            Label2.Text = "特征名称：";
                            LabRBL.Visible = false;
                            rbtnlst_OR_NOT_AND.Visible = false;
                            Label2.Visible = true;
                            Label3.Visible = false;
                            Label4.Visible = true;
                            TextBox1.Visible = true;
                            TextBox1.Enabled = false;
                            TextBox1.Text = Request.QueryString["PdefineName"].ToString().Trim();
                            TextBox2.Visible = false;
                            TextBox3.Visible = true;
                            TextBox3.Enabled = false;
                            TextBox3.Text = Request.QueryString["ReMark"].ToString().Trim();
                        }
                        else if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
                        {
                            //选项名称：
                            Label2.Text = "选项名称：";
                            Label2.Visible = true;
                            Label3.Visible = true;
                            Label4.Visible = true;
                            TextBox1.Visible = true;
                            TextBox1.Enabled = false;
                            TextBox1.Text = Request.QueryString["PdefineName"].ToString().Trim();
                            TextBox2.Visible = true;
                            TextBox2.Enabled = false;
                            TextBox2.Text = Request.QueryString["Collective"].ToString().Trim();
                            TextBox3.Visible = true;
                            TextBox3.Enabled = false;
                            TextBox3.Text = Request.QueryString["ReMark"].ToString().Trim();
                            LabRBL.Visible = true;
                            rbtnlst_OR_NOT_AND.Visible = true;
                            // Pdefult may arrive as "True"/"False" or as "2"/"1"; "True" or "2"
                            // selects index 2, "False" or "1" selects index 1, and any other value
                            // selects index 0.
                            if (Request.QueryString["Pdefult"].ToString().Trim() == "True" || Request.QueryString["Pdefult"].ToString().Trim() == "2")
                            {
                                rbtnlst_OR_NOT_AND.SelectedIndex = 2;
                            }
                            else if (Request.QueryString["Pdefult"].ToString().Trim() == "False" || Request.QueryString["Pdefult"].ToString().Trim() == "1")
                            {
                                rbtnlst_OR_NOT_AND.SelectedIndex = 1;
                            }
                            else
                            { rbtnlst_OR_NOT_AND.SelectedIndex = 0; }
                            rbtnlst_OR_NOT_AND.Enabled = false;
                        }
                    }
                    else
                    {
                        //产品名称：
                        Label2.Text = "产品名称：";
                        Label2.Visible = true;
                        Label3.Visible = false;
                        Label4.Visible = true;
                        LabRBL.Visible = false;
                        rbtnlst_OR_NOT_AND.Visible = false;
                        TextBox1.Visible = true;
                        TextBox1.Enabled = false;
                        TextBox1.Text = Request.QueryString["PdefineName"].ToString().Trim();
                        TextBox2.Visible = false;
                        TextBox3.Visible = true;
                        TextBox3.Enabled = false;
                        TextBox3.Text = Request.QueryString["ReMark"].ToString().Trim();
                    }

                    // Unless the page is being reshown after a save, it marks a tree click in
                    // Session and posts the top frame's form so that frame can react to the new
                    // selection.
                    if (Session["ReturnMain"] == null)
                    {
                        Session.Add("ClickTreeNode", "true");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                    }
                }
            }
            // The dialog's choice is read on the first request after it returns; clearing blScript
            // here lets the display block run again on the following request.
            if (Session["CheckID"] != null)
            {
                // Drops the final character of the stored choice; for example, a value "M1,M2,"
                // becomes "M1,M2", the comma-separated form Examine expects.
                int iLengtht = Session["CheckID"].ToString().Length - 1;
                string tStri = Session["CheckID"].ToString().Remove(iLengtht, 1);
                TextBox2.Text = tStri.ToString().Trim();
                Session.Remove("blScript");
                Session.Remove("CheckID");
            }
            // Each event is handled once: most cases remove or null Session["Event"] so a later
            // load does not repeat the action.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString().Trim())
                {
                    // Offers only the add modes that fit the selected node: the root can only get
                    // children, an option (the deepest level) can only get siblings, and any other
                    // level gets both.
                    case "AddNode":
                        Session.Remove("Event");
                        DropDownList1.Visible = true;
                        Label7.Visible = true;
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("请您选择分类");
                        GetEncodeRule_FLBH();
                        if (Request.QueryString["PdefineID"].ToString().Trim() == "")
                        {
                            DropDownList1.Items.Add("添加下级分类");
                            // In C#, break here leaves the whole switch, so no further item is
                            // added for the root.
                            break;
                        }
                        else
                        {
                            if (Request.QueryString["PdefineID"].ToString().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
                            {
                                DropDownList1.Items.Add("添加同级分类");
                                break;
                            }
                            else
                            {
                                DropDownList1.Items.Add("添加同级分类");
                                DropDownList1.Items.Add("添加下级分类");
                            }
                        }
                        break;
                    // Validates the new node before it is sent to the left frame. Each failure
                    // alerts the user, sets the event to "ResetAdd", reposts the top frame and
                    // returns, so nothing is written to Session["IsAdd"].
                    case "Addtion":
                        /////////////////
                        string strsave = TextBox4.Text.ToString().Trim();
                        if (TextBox4.Text == "")
                        {
                            JSUtil.Alert(this, "选项编号不能为空！！");
                            Session.Remove("ReturnMain");
                            Session.Add("Event", "ResetAdd");
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                            return;
                        }
                        // Session["CDitem"] holds the parent's code length and exists only after
                        // "添加下级分类" is chosen. A child code must be longer than the parent, so for
                        // parent "0102" a 4-character entry fails and a 7-character one passes;
                        // under the root every length passes.
                        if (Session["CDitem"] != null)
                        {
                            if ((TextBox4.Text.ToString().Trim().Length > int.Parse(Session["CDitem"].ToString())) || (Request.QueryString["PdefineID"].ToString().Trim() == ""))
                            { ;}
                            else
                            {
                                Session.Remove("CDitem");
                                Session.Remove("Event");
                                JSUtil.Alert(this, "输入的分类编号类型有误！！请按编码规则输入。");
                                Session.Remove("ReturnMain");
                                Session.Add("Event", "ResetAdd");
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                                return;
                            }
                        }
                        else
                        {
                            // Without CDitem the add is a sibling, so the new code must have
                            // exactly the selected node's length; for "0102003", a code "0102004"
                            // passes and "010200" fails.
                            if ((TextBox4.Text.ToString().Trim().Length == Request.QueryString["PdefineID"].ToString().Trim().Length) || (Request.QueryString["PdefineID"].ToString().Trim() == ""))
                            { ;}
                            else
                            {
                                Session.Remove("CDitem");
                                Session.Remove("Event");
                                JSUtil.Alert(this, "输入的分类编号类型有误！！请按编码规则输入。");
                                Session.Remove("ReturnMain");
                                Session.Add("Event", "ResetAdd");
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                                return;
                            }
                        }
                        // Only ASCII letters and digits are accepted; any other character,
                        // including spaces inside the code, rejects the whole entry.
                        for (int i = 0; i < strsave.Length; i++)
                        {
                            if ((strsave[i] <= 'z' && strsave[i] >= 'a') || (strsave[i] <= '9' && strsave[i] >= '0') || (strsave[i] <= 'Z' && strsave[i] >= 'A'))//如果是数字或者字母就可以
                            { continue; }
                            else
                            {
                                //加入弹出对话框
                                JSUtil.Alert(this, "输入的选项编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
                                Session.Remove("ReturnMain");
                                Session.Add("Event", "ResetAdd");
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                                return;
                            }
                        }
                        if (TextBox1.Text == "")
                        {
                            JSUtil.Alert(this, "选项名称不能为空！！");
                            Session.Remove("ReturnMain");
                            Session.Add("Event", "ResetAdd");
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                            return;
                        }
                        // The rule is reloaded because arrEncodeRule is only an instance field and
                        // may not have been filled on this request.
                        GetEncodeRule_FLBH();
                        if (TextBox4.Text.ToString().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
                        {
                            // Item codes are checked only when the new code has option-level
                            // length, since only options carry item codes.
                            if (!Examine())
                            {
                                TextBox2.Text = "";
                                JSUtil.Alert(this, "您所添入的物料编号不存在！！请双击此文本框后选择。");
                                Session.Remove("ReturnMain");
                                Session.Add("Event", "ResetAdd");
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productdefine_top");
                                return;
                            }
                        }
                        // Empty item-code and remark fields are sent as "$", so every one of the
                        // five '?'-separated fields holds text.
                        if (TextBox2.Text.ToString() == "")
                        {
                            TextBox2.Text = "$";
                        }
                        if (TextBox3.Text.ToString() == "")
                        {
                            TextBox3.Text = "$";
                        }

                        // Record format is code?name?items?radio index?remark?; for example,
                        // "0102004?Red?$?0?$?".
                        tIsAdd = TextBox4.Text + "?"
                            + TextBox1.Text + "?"
                            + TextBox2.Text + "?"
                            + rbtnlst_OR_NOT_AND.SelectedIndex.ToString().Trim() + "?"
                            + TextBox3.Text + "?";
                        Session.Add("IsAdd", tIsAdd);

                        // Posts the left frame's form so that frame can act on Session["IsAdd"];
                        // the "$" placeholders are removed again afterwards so the form does not
                        // show them.
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].productdefine_left");

                        if (TextBox2.Text.ToString() == "$")
                        { TextBox2.Text = ""; }
                        if (TextBox3.Text.ToString() == "$")
                        { TextBox3.Text = ""; }
                        break;
                    // Shows the selected code locked (codes cannot change in an edit), names the
                    // code label by level and unlocks the other fields.
                    case "EditNode":
                        TextBox4.Text = Request.QueryString["PdefineID"].ToString();
                        TextBox4.Enabled = false;
                        GetEncodeRule_FLBH();
                        if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 3][1])
                        {
                            Label1.Text = "产品编号：";
                        }
                        if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 2][1])
                        {
                            Label1.Text = "特征编号：";
                        }
                        if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
                        {
                            Label1.Text = "选项编号：";
                        }
                        TextBox1.Enabled = true;
                        TextBox2.Enabled = true;
                        rbtnlst_OR_NOT_AND.Enabled = true;
                        TextBox3.Enabled = true;
                        DropDownList1.Visible = false;
                        Label7.Visible = false;
                        Session["IsEdit"] = "YES";
                        Session.Remove("Event");
                        break;
                    // Refuses to delete the root or any node still referenced elsewhere; each
                    // reference check reads every row of one table and blocks the delete if the
                    // text contains the code anywhere.
                    case "Delete":
                        GetEncodeRule_FLBH();
                        if (Request.QueryString["PdefineID"].ToString() == "")
                        {
                            JSUtil.Alert(this, "系统不能删除根节点！");
                            Session["Event"] = null;
                            return;
                        }
                        // Options are checked against the 产品配制 column of five tables in turn, and
                        // the first table that uses the code stops the delete with its own
                        // message.
                        if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
                        {
                            bool blTemp = true;
                            blTemp = true;
                            SqlCommand cTemp = new SqlCommand();
                            cTemp.Connection = sqlConnection3;
                            cTemp.CommandText = "select  产品配制  from  产品结构_结构文件";
                            sqlConnection3.Open();
                            SqlDataReader dTemp = cTemp.ExecuteReader();
                            while (dTemp.Read())
                            {
                                if (dTemp[0].ToString().Trim().IndexOf(Request.QueryString["PdefineID"].ToString().Trim()) != -1)
                                { blTemp = false; }
                            }
                            dTemp.Close();
                            sqlConnection3.Close();
                            if (blTemp == false)
                            {
                                JSUtil.Alert(this, "系统不能删除此选项，因为此选项在表“产品结构_结构文件”中被使用。\n若要删除请您先删除或修改“产品结构_结构文件”表中“产品配制”字段中的相应选项。");
                                Session["Event"] = null;
                                return;
                            }
                            // The same command and connection are reused for each table; the
                            // previous reader and connection are closed first, because the
                            // connection can hold only one open reader.
                            blTemp = true;
                            cTemp.Connection = sqlConnection3;
                            cTemp.CommandText = "select  产品配制  from  工艺路线_工艺文件";
                            sqlConnection3.Open();
                            dTemp = cTemp.ExecuteReader();
                            while (dTemp.Read())
                            {
                                if (dTemp[0].ToString().Trim().IndexOf(Request.QueryString["PdefineID"].ToString().Trim()) != -1)
                                { blTemp = false; }
                            }
                            dTemp.Close();
                            sqlConnection3.Close();
                            if (blTemp == false)
                            {
                                JSUtil.Alert(this, "系统不能删除此选项，因为此选项在表“工艺路线_工艺文件”中被使用。\n若要删除请您先删除或修改“工艺路线_工艺文件”表中“产品配制”字段中的相应选项。");
                                Session["Event"] = null;
                                return;
                            }
                            blTemp = true;
                            cTemp.Connection = sqlConnection3;
                            cTemp.CommandText = "select  产品配制  from  计划管理_生产计划子表";
                            sqlConnection3.Open();
                            dTemp = cTemp.ExecuteReader();
                            while (dTemp.Read())
                            {
                                if (dTemp[0].ToString().Trim().IndexOf(Request.QueryString["PdefineID"].ToString().Trim()) != -1)
                                { blTemp = false; }
                            }
                            dTemp.Close();
                            sqlConnection3.Close();
                            if (blTemp == false)
                            {
                                JSUtil.Alert(this, "系统不能删除此选项，因为此选项在表“计划管理_生产计划子表”中被使用。\n若要删除请您先删除或修改“计划管理_生产计划子表”表中“产品配制”字段中的相应选项。");
                                Session["Event"] = null;
                                return;
                            }
                            blTemp = true;
                            cTemp.Connection = sqlConnection3;
                            cTemp.CommandText = "select  产品配制  from  计划管理_MRP预测";
                            sqlConnection3.Open();
                            dTemp = cTemp.ExecuteReader();
                            while (dTemp.Read())
                            {
                                if (dTemp[0].ToString().Trim().IndexOf(Request.QueryString["PdefineID"].ToString().Trim()) != -1)
                                { blTemp = false; }
                            }
                            dTemp.Close();
                            sqlConnection3.Close();
                            if (blTemp == false)
                            {
                                JSUtil.Alert(this, "系统不能删除此选项，因为此选项在表“计划管理_MRP预测”中被使用。\n若要删除请您先删除或修改“计划管理_MRP预测”表中“产品配制”字段中的相应选项。");
                                Session["Event"] = null;
                                return;
                            }
                            blTemp = true;
                            cTemp.Connection = sqlConnection3;
                            cTemp.CommandText = "select  产品配制  from  销售订单_订单子表";
                            sqlConnection3.Open();
                            dTemp = cTemp.ExecuteReader();
                            while (dTemp.Read())
                            {
                                if (dTemp[0].ToString().Trim().IndexOf(Request.QueryString["PdefineID"].ToString().Trim()) != -1)
                                { blTemp = false; }
                            }
                            dTemp.Close();
                            sqlConnection3.Close();
                            if (blTemp == false)
                            {
                                JSUtil.Alert(this, "系统不能删除此选项，因为此选项在表“销售订单_订单子表”中被使用。\n若要删除请您先删除或修改“销售订单_订单子表”表中“产品配制”字段中的相应选项。");
                                Session["Event"] = null;
                                return;
                            }
                        }
                        // Products are checked only against the 产品系列 column of the design table;
                        // codes at the feature level match neither length and go straight to the
                        // delete payload.
                        if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 3][1])
                        {
                            bool blTemp = true;
                            SqlCommand cTemp = new SqlCommand();
                            cTemp.Connection = sqlConnection3;
                            cTemp.CommandText = "select  产品系列  from  物料档案_设计档案";
                            sqlConnection3.Open();
                            SqlDataReader dTemp = cTemp.ExecuteReader();
                            while (dTemp.Read())
                            {
                                if (dTemp[0].ToString().Trim().IndexOf(Request.QueryString["PdefineID"].ToString().Trim()) != -1)
                                { blTemp = false; }
                            }
                            dTemp.Close();
                            sqlConnection3.Close();
                            if (blTemp == false)
                            {
                                JSUtil.Alert(this, "系统不能删除此产品，因为此产品在表“物料档案_设计档案”中被使用。\n若要删除请您先删除或修改“物料档案_设计档案”表中“产品系列”字段中的相应产品。");
                                Session["Event"] = null;
                                return;
                            }
                        }

                        // The delete record has four fields, code?name?items?remark?, with no
                        // radio index, unlike the add record.
                        TextBox4.Text = Request.QueryString["PdefineID"].ToString();
                        tIsAdd = TextBox4.Text + "?"
                            + TextBox1.Text + "?"
                            + TextBox2.Text + "?"
                            + TextBox3.Text + "?";
                        Session.Add("IsAdd", tIsAdd);
                        TextBox4.Enabled = false;
                        TextBox3.Enabled = false;
                        TextBox2.Enabled = false;
                        rbtnlst_OR_NOT_AND.Enabled = false;
                        TextBox1.Enabled = false;
                        // Fields are cleared and locked once the record is stored, so the deleted
                        // node's data no longer appears on the page.
                        TextBox4.Text = "";
                        TextBox3.Text = "";
                        TextBox2.Text = "";
                        TextBox1.Text = "";
                        DropDownList1.Visible = false;
                        Label7.Visible = false;
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].productdefine_left");
                        break;
                }
            }
            // After a save, every input is locked and the dropdown hidden. The fields are refilled
            // from the query string only when no record is pending in Session["IsAdd"].
            if (Session["ReturnMain"] != null)
            {
                Session.Remove("ReturnMain");
                DropDownList1.Visible = false;
                Label7.Visible = false;
                TextBox4.Enabled = false;
                TextBox1.Enabled = false;
                TextBox2.Enabled = false;
                rbtnlst_OR_NOT_AND.Enabled = false;
                TextBox3.Enabled = false;
                if (Session["IsAdd"] == null)
                {
                    TextBox1.Text = Request.QueryString["PdefineName"].ToString().Trim();
                    TextBox2.Text = Request.QueryString["Collective"].ToString().Trim();
                    TextBox3.Text = Request.QueryString["ReMark"].ToString().Trim();
                }
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and control handlers are
		/// attached before the Load event fires.
		/// </summary>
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
            this.TextBox2.PreRender += new System.EventHandler(this.TextBox2_PreRender);
            this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        /// <summary>
        /// Prepares the form for the chosen add mode. "添加同级分类" prefills the parent prefix, while
        /// "添加下级分类" prefills the full selected code and stores its length in Session["CDitem"].
        /// Each mode also sets Session["Exchange"], and in every case the name, item and remark
        /// fields end up cleared and enabled.
        /// </summary>
        private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (DropDownList1.SelectedItem.Text == "添加同级分类")
            {
                // Removing CDitem is what later tells the "Addtion" check that this is a sibling
                // add.
                Session.Remove("CDitem");
                GetEncodeRule_FLBH();
                int iTemp = 0;
                // Same level search as in Page_Load; iTemp then points at the selected node's
                // level, and entry iTemp - 1 gives the parent length.
                for (int i = 1; i < arrEncodeRule.Length; i++)
                {
                    if (Request.QueryString["PdefineID"].ToString().Length == arrEncodeRule[i][1])
                    {
                        iTemp = i;
                        break;
                    }
                }
                if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 3][1])
                {
                    Label1.Text = "产品编号：";
                }
                if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 2][1])
                {
                    Label1.Text = "特征编号：";
                }
                if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
                {
                    Label1.Text = "选项编号：";
                }
                rbtnlst_OR_NOT_AND.SelectedIndex = 0;
                rbtnlst_OR_NOT_AND.Enabled = true;
                // With rule "2233" and selected code "0102003", the field starts as "0102", and
                // the user extends it to a 7-character sibling code.
                TextBox4.Text =
                    Request.QueryString["PdefineID"].ToString().Substring(0, arrEncodeRule[iTemp - 1][1]);
                Session.Add("Exchange", "OK");
            }
            // arrEncodeRule is reloaded in this branch, so it does not rely on the field already
            // holding the rule on this page instance.
            if (DropDownList1.SelectedItem.Text == "添加下级分类")
            {
                Session.Remove("CDitem");
                GetEncodeRule_FLBH();
                // A child of a product is a feature, and a child of a feature is an option, which
                // also needs the item codes and the radio list; children of the root get neither
                // label change.
                if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 3][1])
                {
                    Label2.Text = "特征名称：";
                    Label1.Text = "特征编号：";
                }
                else if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 2][1])
                {
                    Label2.Text = "选项名称：";
                    Label1.Text = "选项编号：";
                    Label3.Visible = true;
                    TextBox2.Visible = true;
                    TextBox2.Enabled = true;
                    LabRBL.Visible = true;
                    rbtnlst_OR_NOT_AND.Visible = true;
                    rbtnlst_OR_NOT_AND.Enabled = true;
                    rbtnlst_OR_NOT_AND.SelectedIndex = 0;
                    TextBox2.Text = "";
                }

                TextBox4.Text = Request.QueryString["PdefineID"].ToString();
                int sTemp = Request.QueryString["PdefineID"].ToString().Trim().Length;
                // Stores the parent's length, for example 4 for "0102", so "Addtion" can require a
                // longer code; for the root it stores 0.
                Session.Add("CDitem", sTemp);
                Session.Add("Exchange", "OK");
            }
            // The code field is enabled but keeps the prefix set above, while the other fields
            // start empty.
            TextBox4.Enabled = true;
            TextBox1.Enabled = true;
            TextBox1.Text = "";
            TextBox2.Enabled = true;
            TextBox2.Text = "";
            TextBox3.Enabled = true;
            TextBox3.Text = "";
        }

        /// <summary>
        /// Echoes the request's "center" value into a hidden field. After the startup script in
        /// Page_Load sets that field to "false", the next postback does not reopen the dialog.
        /// </summary>
        private void TextBox2_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("center", Request["center"]);
        }

        //物料改为选项库
        private bool Examine()
        {
            // Returns true when TextBox2 is empty or "$", or when each comma-separated code is
            // found among items whose design record has 矩阵父项 = '1'. Codes must be separated by
            // bare commas, because tokens are compared without trimming.
            string tTemp = null;
            string cTemp = null;
            string iTemp = TextBox2.Text.ToString().Trim();
            if (iTemp == "$")
            { iTemp = ""; }
            if (iTemp == "")
            { return true;}
            else
            {
                // A trailing comma makes the last code end at a comma too, so each code is handled
                // by the same branch below.
                iTemp = iTemp + ",";
                for (int i = 0; i < iTemp.ToString().Length; i++)
                {
                    if (iTemp[i].ToString() != ",")
                    { cTemp = cTemp + iTemp[i].ToString(); }
                    else
                    {
                        // For each code, the full list of qualifying items is read again, and each
                        // match is appended to tTemp with a trailing comma.
                        SqlCommand sTemp = new SqlCommand();
                        sTemp.Connection = sqlConnection1;
                        sTemp.CommandText = "SELECT 物料档案_基本档案.物料编号 FROM  物料档案_基本档案 INNER JOIN [物料档案_设计档案] ON  物料档案_基本档案.物料编号 = [物料档案_设计档案].物料编号 WHERE ([物料档案_设计档案].矩阵父项 = '1')";
                        sqlConnection1.Open();
                        SqlDataReader dTemp = sTemp.ExecuteReader();
                        while (dTemp.Read())
                        {
                            if (Equals(dTemp[0].ToString().Trim(), cTemp))
                            {
                                tTemp = tTemp + dTemp[0].ToString().Trim() + ",";
                            }
                        }
                        dTemp.Close();
                        sqlConnection1.Close();
                        cTemp = null;
                    }
                }
                // Passes only if the rebuilt string equals the input; for "A1,B2", if only A1 is
                // found, tTemp is "A1," against "A1,B2,", and false is returned.
                if (Equals(iTemp, tTemp))
                { return true; }
                else { return false; }
            }
        }
    }
}
