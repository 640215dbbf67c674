/*
 * Serves a sales-order entry form: it proposes a new order number from a per-user prefix and
 * counter, checks and looks up the header fields, and writes the order header and its detail lines
 * to the database. Page_Load acts as a dispatcher: other frames and pop-up dialogs leave flags and
 * values in Session, and each postback handles the first flag it finds, runs that path and
 * returns. InspectData and InspectDataByEdit build SQL text in strFields and strValues, which
 * AddSaleOrderID or SaveSaleOrderByEdit must then use in the same request. Code boxes hold
 * "ID.name" text and are split on dots to recover the ID.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

#endregion

namespace brametra.SalesOrder.Order
{
    /// <summary>
    /// Every field of the page is rebuilt on each request, so state that must survive a postback
    /// goes into ViewState or Session. A value such as strFields only lives from the validation
    /// step to the save step of one postback. Lookups through dbShell are read back from
    /// dbShell.theDataSet by the table name passed to ExecuteSelectCommand, so each lookup method
    /// uses its own name and reads back only that table.
    /// </summary>
    public class create_main : System.Web.UI.Page
    {

        #region Declare Variables
        /// <summary>
        /// The code uses the txt-prefixed boxes and ddlInvoiceType. It switches the boxes between
        /// editable with a white background and read-only with a silver one, to show whether the
        /// form is in add, edit or view mode.
        /// </summary>
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.TextBox TextBox9;
        protected System.Web.UI.WebControls.TextBox TextBox11;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.Label Label14;
        protected System.Web.UI.WebControls.Label Label15;
        protected System.Web.UI.WebControls.Label Label16;
        protected System.Web.UI.WebControls.Label Label17;
        protected System.Web.UI.WebControls.Label Label18;
        protected System.Web.UI.WebControls.Label Label19;
        protected System.Web.UI.WebControls.Label Label20;
        protected System.Web.UI.WebControls.Label Label21;
        protected System.Web.UI.WebControls.Label Label22;
        protected System.Web.UI.WebControls.Label Label23;
        protected System.Web.UI.WebControls.Label Label24;
        protected System.Web.UI.WebControls.TextBox TextBox16;
        protected System.Web.UI.WebControls.DropDownList aDropDownList1;
        protected System.Web.UI.WebControls.TextBox TextBox20;
        protected System.Web.UI.WebControls.TextBox TextBox21;
        protected System.Web.UI.WebControls.TextBox TextBox22;
        protected System.Web.UI.WebControls.TextBox TextBox23;
        /// <summary>
        /// Holds the numbering prefix. When it is non-empty and editable, InsBlurData generates the
        /// order number from it and locks txtSaleOrderID. When it is emptied, the order number is
        /// typed by hand.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        /// <summary>
        /// Order number of at most nine ASCII letters and digits. Read-only means the number was
        /// generated from a prefix, and Page_Load uses that after saving to decide whether to
        /// advance the stored counter.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
        protected System.Web.UI.WebControls.TextBox txtInputDate;
        protected System.Web.UI.WebControls.TextBox txtClientID;
        /// <summary>
        /// Only displays status text. The status written to the database is always the literal
        /// 'NA', set in AddSaleOrderID and AddRecord.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.TextBox txtExchange_rate;
        protected System.Web.UI.WebControls.TextBox txtClientDocNum;
        protected System.Web.UI.WebControls.TextBox txtDepot;
        protected System.Web.UI.WebControls.TextBox txtCess;
        protected System.Web.UI.WebControls.TextBox txtDeptID;
        protected System.Web.UI.WebControls.TextBox txtAgio;
        protected System.Web.UI.WebControls.TextBox txtPrepDate;
        protected System.Web.UI.WebControls.TextBox txtLucreName;
        protected System.Web.UI.WebControls.TextBox txtSaleMan;
        protected System.Web.UI.WebControls.TextBox txtFreightMode;
        protected System.Web.UI.WebControls.TextBox txtGetheringTerm;
        protected System.Web.UI.WebControls.TextBox txtUpperLimit;
        /// <summary>
        /// The selected item's Value is written as 发票联式 on save. FillData selects an item by its
        /// display text for the stored codes "2" to "5".
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlInvoiceType;
        protected System.Web.UI.WebControls.TextBox txtLowerLimit;
        protected System.Web.UI.WebControls.TextBox txtInvoiceAddress;
        protected System.Web.UI.WebControls.TextBox txtGoodsAddress;
        protected System.Web.UI.WebControls.TextBox txtRemark;
        #region Variables Declared
        //Connect to SQLServer\Brametra
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        //定义一个全局变量dbShell,类型为DatabaseCenter，用于对数据库进行一系列操作.
        protected DatabaseCenter dbShell = new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Web.UI.WebControls.Label Label25;
        protected System.Web.UI.WebControls.Label Label26;
        protected System.Web.UI.WebControls.Label Label27;
        protected System.Web.UI.WebControls.TextBox txtAreaID;
        //定义一个全局字符串变量strFields，用于存储字段名称
        protected string strFields = null;
        //定义一个全局字符串变量strValues，用于存储字段对应的值
        protected string strValues = null;
        /// <summary>
        /// Filled from the client record's credit limit in GetDataByClientID. Nothing in this page
        /// writes it back to the database.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtCreditLimit;
        protected System.Web.UI.WebControls.TextBox txtCreditBalance;
        /// <summary>
        /// Receives the current user's staff name in ShowData. It is locked by the view-mode
        /// methods and never unlocked by the add or edit toggles, so it stays read-only.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtMakeList;
        protected System.Web.UI.WebControls.TextBox txtDealTerm;
        protected System.Web.UI.WebControls.Label Label12;
        #endregion

        #endregion

        #region Function
        #region SQL文本转义
        //将字符串中的单引号转义，用于拼接SQL语句
        private static string SqlText(string strValue)
        {
            // A null input comes back as null, and string.Format renders a null argument as empty
            // text. A null ID therefore produces a condition such as 客户编号='' instead of an
            // exception.
            if (strValue == null)
            {
                return null;
            }
            // Doubles every single quote so the value can sit between the quotes of a SQL string
            // literal. For example, it's becomes it''s, which the database reads back with one
            // quote.
            return strValue.Replace("'", "''");
        }
        #endregion

        #region Events Setting
        //退出编辑时，文本框设为只读
        private void EnableTxtToFalseByEdit()
        {
            // Puts the form into view mode: every header box, including the prefix, the order
            // number and the maker name, becomes read-only and silver. The text is kept, so a
            // loaded order stays visible. Page_Load calls this on first load, on ExitEdit and
            // after a successful edit save.
            txtPrefix.ReadOnly = true;
            txtSaleOrderID.ReadOnly = true;
            txtAgio.ReadOnly = true;
            txtAreaID.ReadOnly = true;
            txtCess.ReadOnly = true;
            txtClientDocNum.ReadOnly = true;
            txtClientID.ReadOnly = true;
            txtDealTerm.ReadOnly = true;
            txtDepot.ReadOnly = true;
            txtDeptID.ReadOnly = true;
            txtExchange_rate.ReadOnly = true;
            txtFreightMode.ReadOnly = true;
            txtGetheringTerm.ReadOnly = true;
            txtGoodsAddress.ReadOnly = true;
            txtInputDate.ReadOnly = true;
            txtInvoiceAddress.ReadOnly = true;
            txtLowerLimit.ReadOnly = true;
            txtLucreName.ReadOnly = true;
            txtMakeList.ReadOnly = true;
            txtPrepDate.ReadOnly = true;
            txtRemark.ReadOnly = true;
            txtSaleMan.ReadOnly = true;
            txtUpperLimit.ReadOnly = true;

            //改变文本框的背景色为灰色
            txtPrefix.BackColor = System.Drawing.Color.Silver;
            txtSaleOrderID.BackColor = System.Drawing.Color.Silver;
            txtAgio.BackColor = System.Drawing.Color.Silver;
            txtAreaID.BackColor = System.Drawing.Color.Silver;
            txtCess.BackColor = System.Drawing.Color.Silver;
            txtClientDocNum.BackColor = System.Drawing.Color.Silver;
            txtClientID.BackColor = System.Drawing.Color.Silver;
            txtDealTerm.BackColor = System.Drawing.Color.Silver;
            txtDepot.BackColor = System.Drawing.Color.Silver;
            txtDeptID.BackColor = System.Drawing.Color.Silver;
            txtExchange_rate.BackColor = System.Drawing.Color.Silver;
            txtFreightMode.BackColor = System.Drawing.Color.Silver;
            txtGetheringTerm.BackColor = System.Drawing.Color.Silver;
            txtGoodsAddress.BackColor = System.Drawing.Color.Silver;
            txtInputDate.BackColor = System.Drawing.Color.Silver;
            txtInvoiceAddress.BackColor = System.Drawing.Color.Silver;
            txtLowerLimit.BackColor = System.Drawing.Color.Silver;
            txtLucreName.BackColor = System.Drawing.Color.Silver;
            txtPrepDate.BackColor = System.Drawing.Color.Silver;
            txtRemark.BackColor = System.Drawing.Color.Silver;
            txtSaleMan.BackColor = System.Drawing.Color.Silver;
            txtUpperLimit.BackColor = System.Drawing.Color.Silver;
        }
        //编辑时，文本框设为可编辑
        private void EnableTxtToTrueByEdit()
        {
            // Edit mode unlocks every header box except the prefix, the order number and the maker
            // name. The order being edited keeps its key, and the numbering branch of InsBlurData,
            // which needs an editable txtPrefix, stays inactive.
            txtAgio.ReadOnly = false;
            txtAreaID.ReadOnly = false;
            txtCess.ReadOnly = false;
            txtClientDocNum.ReadOnly = false;
            txtClientID.ReadOnly = false;
            txtDealTerm.ReadOnly = false;
            txtDepot.ReadOnly = false;
            txtDeptID.ReadOnly = false;
            txtExchange_rate.ReadOnly = false;
            txtFreightMode.ReadOnly = false;
            txtGetheringTerm.ReadOnly = false;
            txtGoodsAddress.ReadOnly = false;
            txtInputDate.ReadOnly = false;
            txtInvoiceAddress.ReadOnly = false;
            txtLowerLimit.ReadOnly = false;
            txtLucreName.ReadOnly = false;
            txtPrepDate.ReadOnly = false;
            txtRemark.ReadOnly = false;
            txtSaleMan.ReadOnly = false;
            txtUpperLimit.ReadOnly = false;
            //恢复文本框的底色为白色
            txtAgio.BackColor = System.Drawing.Color.White;
            txtAreaID.BackColor = System.Drawing.Color.White;
            txtCess.BackColor = System.Drawing.Color.White;
            txtClientDocNum.BackColor = System.Drawing.Color.White;
            txtClientID.BackColor = System.Drawing.Color.White;
            txtDealTerm.BackColor = System.Drawing.Color.White;
            txtDepot.BackColor = System.Drawing.Color.White;
            txtDeptID.BackColor = System.Drawing.Color.White;
            txtExchange_rate.BackColor = System.Drawing.Color.White;
            txtFreightMode.BackColor = System.Drawing.Color.White;
            txtGetheringTerm.BackColor = System.Drawing.Color.White;
            txtGoodsAddress.BackColor = System.Drawing.Color.White;
            txtInputDate.BackColor = System.Drawing.Color.White;
            txtInvoiceAddress.BackColor = System.Drawing.Color.White;
            txtLowerLimit.BackColor = System.Drawing.Color.White;
            txtLucreName.BackColor = System.Drawing.Color.White;
            txtPrepDate.BackColor = System.Drawing.Color.White;
            txtRemark.BackColor = System.Drawing.Color.White;
            txtSaleMan.BackColor = System.Drawing.Color.White;
            txtUpperLimit.BackColor = System.Drawing.Color.White;
        }
        //退出增加时，清空文本框并设为只读
        private void EnableTxtToFalseByAdd()
        {

            // Leaving add mode wipes the typed header values before locking the boxes. The input
            // date, planned date, state and maker name keep their text, so the default dates and
            // the user's name remain for the next order.
            txtPrefix.Text = "";
            txtSaleOrderID.Text = "";
            txtAgio.Text = "";
            txtAreaID.Text = "";
            txtCess.Text = "";
            txtClientDocNum.Text = "";
            txtClientID.Text = "";
            txtDealTerm.Text = "";
            txtDepot.Text = "";
            txtDeptID.Text = "";
            txtExchange_rate.Text = "";
            txtFreightMode.Text = "";
            txtGetheringTerm.Text = "";
            txtGoodsAddress.Text = "";
            txtInvoiceAddress.Text = "";
            txtLowerLimit.Text = "";
            txtLucreName.Text = "";
            txtRemark.Text = "";
            txtSaleMan.Text = "";
            txtUpperLimit.Text = "";

            // Uses the same locking set as EnableTxtToFalseByEdit, so after leaving add mode the
            // form looks the same as view mode.
            txtPrefix.ReadOnly = true;
            txtSaleOrderID.ReadOnly = true;
            txtAgio.ReadOnly = true;
            txtAreaID.ReadOnly = true;
            txtCess.ReadOnly = true;
            txtClientDocNum.ReadOnly = true;
            txtClientID.ReadOnly = true;
            txtDealTerm.ReadOnly = true;
            txtDepot.ReadOnly = true;
            txtDeptID.ReadOnly = true;
            txtExchange_rate.ReadOnly = true;
            txtFreightMode.ReadOnly = true;
            txtGetheringTerm.ReadOnly = true;
            txtGoodsAddress.ReadOnly = true;
            txtInputDate.ReadOnly = true;
            txtInvoiceAddress.ReadOnly = true;
            txtLowerLimit.ReadOnly = true;
            txtLucreName.ReadOnly = true;
            txtMakeList.ReadOnly = true;
            txtPrepDate.ReadOnly = true;
            txtRemark.ReadOnly = true;
            txtSaleMan.ReadOnly = true;
            txtUpperLimit.ReadOnly = true;

            //改变文本框的背景色为灰色
            txtPrefix.BackColor = System.Drawing.Color.Silver;
            txtSaleOrderID.BackColor = System.Drawing.Color.Silver;
            txtAgio.BackColor = System.Drawing.Color.Silver;
            txtAreaID.BackColor = System.Drawing.Color.Silver;
            txtCess.BackColor = System.Drawing.Color.Silver;
            txtClientDocNum.BackColor = System.Drawing.Color.Silver;
            txtClientID.BackColor = System.Drawing.Color.Silver;
            txtDealTerm.BackColor = System.Drawing.Color.Silver;
            txtDepot.BackColor = System.Drawing.Color.Silver;
            txtDeptID.BackColor = System.Drawing.Color.Silver;
            txtExchange_rate.BackColor = System.Drawing.Color.Silver;
            txtFreightMode.BackColor = System.Drawing.Color.Silver;
            txtGetheringTerm.BackColor = System.Drawing.Color.Silver;
            txtGoodsAddress.BackColor = System.Drawing.Color.Silver;
            txtInputDate.BackColor = System.Drawing.Color.Silver;
            txtInvoiceAddress.BackColor = System.Drawing.Color.Silver;
            txtLowerLimit.BackColor = System.Drawing.Color.Silver;
            txtLucreName.BackColor = System.Drawing.Color.Silver;
            txtPrepDate.BackColor = System.Drawing.Color.Silver;
            txtRemark.BackColor = System.Drawing.Color.Silver;
            txtSaleMan.BackColor = System.Drawing.Color.Silver;
            txtUpperLimit.BackColor = System.Drawing.Color.Silver;

        }
        //增加时，文本框设为可编辑
        private void EnableTxtToTrueByAdd()
        {
            // Add mode unlocks the prefix but not the order number. The number starts out
            // generated by ShowData, and InsBlurData unlocks txtSaleOrderID only when the user
            // clears the prefix.
            txtPrefix.ReadOnly = false;
            txtAgio.ReadOnly = false;
            txtAreaID.ReadOnly = false;
            txtCess.ReadOnly = false;
            txtClientDocNum.ReadOnly = false;
            txtClientID.ReadOnly = false;
            txtDealTerm.ReadOnly = false;
            txtDepot.ReadOnly = false;
            txtDeptID.ReadOnly = false;
            txtExchange_rate.ReadOnly = false;
            txtFreightMode.ReadOnly = false;
            txtGetheringTerm.ReadOnly = false;
            txtGoodsAddress.ReadOnly = false;
            txtInputDate.ReadOnly = false;
            txtInvoiceAddress.ReadOnly = false;
            txtLowerLimit.ReadOnly = false;
            txtLucreName.ReadOnly = false;
            txtPrepDate.ReadOnly = false;
            txtRemark.ReadOnly = false;
            txtSaleMan.ReadOnly = false;
            txtUpperLimit.ReadOnly = false;

            //恢复文本框的底色为白色
            txtPrefix.BackColor = System.Drawing.Color.White;
            // Silver matches txtSaleOrderID staying read-only, because the block above does not
            // unlock it.
            txtSaleOrderID.BackColor = System.Drawing.Color.Silver;
            txtAgio.BackColor = System.Drawing.Color.White;
            txtAreaID.BackColor = System.Drawing.Color.White;
            txtCess.BackColor = System.Drawing.Color.White;
            txtClientDocNum.BackColor = System.Drawing.Color.White;
            txtClientID.BackColor = System.Drawing.Color.White;
            txtDealTerm.BackColor = System.Drawing.Color.White;
            txtDepot.BackColor = System.Drawing.Color.White;
            txtDeptID.BackColor = System.Drawing.Color.White;
            txtExchange_rate.BackColor = System.Drawing.Color.White;
            txtFreightMode.BackColor = System.Drawing.Color.White;
            txtGetheringTerm.BackColor = System.Drawing.Color.White;
            txtGoodsAddress.BackColor = System.Drawing.Color.White;
            txtInputDate.BackColor = System.Drawing.Color.White;
            txtInvoiceAddress.BackColor = System.Drawing.Color.White;
            txtLowerLimit.BackColor = System.Drawing.Color.White;
            txtLucreName.BackColor = System.Drawing.Color.White;
            txtPrepDate.BackColor = System.Drawing.Color.White;
            txtRemark.BackColor = System.Drawing.Color.White;
            txtSaleMan.BackColor = System.Drawing.Color.White;
            txtUpperLimit.BackColor = System.Drawing.Color.White;

        }
        #endregion

        #region 根据编号得到其名称
        //根据编号获得其对应的名称
        private string GetNameByID(string strID, string strFlag)
        {
            //定义一个标准字符串变量strSql，存储SQL语句；strName，用于储存编号对应的名称
            string strSql = null, strName = null;

            // strFlag selects one of nine code tables, and each query returns the display name in
            // the first column for the given ID. For example, ("01", "DeptID") reads 部门名称 from
            // 基础信息_部门编号 where 部门编号='01'. Flags are exact, case-sensitive matches, and any other
            // flag leaves strSql null.
            if (strFlag == "ClientID")
            {
                //strSql存储SQL语句，得到客户名称
                strSql = string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'", SqlText(strID));
            }

            if (strFlag == "DeptID")
            {
                //strSql存储SQL语句，得到部门名称
                strSql = string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'", SqlText(strID));
            }

            if (strFlag == "SaleMan")
            {
                //strSql存储SQL语句，得到员工姓名
                strSql = string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'", SqlText(strID));
            }

            if (strFlag == "MakeList")
            {
                //strSql存储SQL语句，得到员工姓名
                strSql = string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'", SqlText(strID));
            }

            if (strFlag == "AreaID")
            {
                //strSql存储SQL语句，得到地区名称
                strSql = string.Format("select  地区名称  from  基础信息_地区分类   where   分类编号='{0}'", SqlText(strID));
            }

            if (strFlag == "FreightMode")
            {
                //strSql存储SQL语句，得到货运方式名称
                strSql = string.Format("select   发运名称   from  基础信息_发运方式  where   发运编号='{0}'", SqlText(strID));
            }

            if (strFlag == "GetheringTerm")
            {
                //strSql存储SQL语句，得到收款条件名称
                strSql = string.Format("select   付款条件名称   from  基础信息_付款条件   where   付款条件编号='{0}'", SqlText(strID));
            }
            if (strFlag == "DealTerm")
            {
                //strSql存储SQL语句，得到交易条件
                strSql = string.Format("select    说明     from   基础信息_交易条件    where   交易条件='{0}'", SqlText(strID));
            }
            if (strFlag == "Depot")
            {
                //strSql存储SQL语句，得到仓库名称
                strSql = string.Format("select   仓库名称   from   仓储库存_仓库编号   where  仓库编号='{0}'", SqlText(strID));
            }

            // The flag also serves as the result table name. Lookups with different flags
            // therefore keep separate tables in theDataSet, and the read below always sees the
            // rows for this flag.
            dbShell.ExecuteSelectCommand(strSql, strFlag);
            //检测得到的strFlag表记录数，如不为0,则取第一行第一列的值，然后返回到strName，如记录数为0,则strName为空
            if (dbShell.theDataSet.Tables[strFlag].Rows.Count != 0)
            {
                // Only the first row's first column is used, trimmed. When no row matches, strName
                // stays null, and callers that join it after "." produce text such as "01." with
                // nothing after the dot.
                strName = dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
            }
            return strName;
        }
        #endregion

        #region 根据货币名称得到货币符号
        //根据货币名称得到货币符号
        private string GetIDByLucreName(string strLucreName)
        {
            //定义一个标准字符串变量strLucreID，用于存储KEY，即币种ID;strSql，用于存储SQL语句
            string strLucreID = null, strSql = null;
            //strSql存储SQL语句，用于得到货币种类的记录
            strSql = string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'", SqlText(strLucreName));
            // Maps a currency name to its symbol through 基础信息_货币种类. The result table is named
            // "货币符号" and is read back immediately below.
            dbShell.ExecuteSelectCommand(strSql, "货币符号");
            //检查得到的货币种类表的记录情况,如记录条数不为0,则取第一行，第一列的字段返回到strLucreID,如记录数为0,则strLucreID为空
            if (dbShell.theDataSet.Tables["货币符号"].Rows.Count != 0)
            {
                // Returns the trimmed symbol from the first matching row, or null when the name is
                // unknown. FillData and GetDataByClientID append it to the currency name as
                // "name.symbol".
                strLucreID = dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
            }
            return strLucreID;
        }
        #endregion

        #region 根据地址编号得到地址
        //根据地址编号得到地址，该地址可以是发票地址或到货地址
        private string GetAddressByID(string strClientAddressID, string strClientID)
        {
            string strAddress = null;
            // An address ID is only looked up within one client, so the filter needs both the
            // client ID and the address ID. InspectClientAddress validates the same pair.
            string strSql = string.Format("select  地址   from    基础信息_客户地址    where   客户编号='{0}' and  地址编号='{1}'", SqlText(strClientID), SqlText(strClientAddressID));
            dbShell.ExecuteSelectCommand(strSql, "基础信息_客户地址");
            if (dbShell.theDataSet.Tables["基础信息_客户地址"].Rows.Count != 0)
            {
                // Unlike the other lookups, the address text is not trimmed, so trailing spaces
                // stored in 地址 reach the text box.
                strAddress = dbShell.theDataSet.Tables["基础信息_客户地址"].Rows[0][0].ToString();
            }
            return strAddress;
        }
        #endregion

        #region 根据税率编号，得到税率
        /// <summary>
        /// Turns a tax-rate ID into the rate text stored for it, or null when the ID is unknown.
        /// FillData shows the rate itself in txtCess, and InspectCess performs the reverse lookup
        /// when the order is saved.
        /// </summary>
        private string GetCessByCessID(string strCessID)
        {
            string strCess = null, strSql = null;
            strSql = string.Format("select   税率   from   基础信息_税率编号    where   税率编号='{0}'", SqlText(strCessID));
            dbShell.ExecuteSelectCommand(strSql, "税率编号");
            if (dbShell.theDataSet.Tables["税率编号"].Rows.Count != 0)
            {
                strCess = dbShell.theDataSet.Tables["税率编号"].Rows[0][0].ToString().Trim();
            }
            return strCess;
        }
        #endregion

        #region 单据编号更改
        //更新单据编号
        private void AddCurrentID()
        {
            // The counter is only advanced after ShowData or GetSaleOrderIDByPrefix have stored
            // both the prefix and the number read from 系统数据_单据编号. Without both values nothing is
            // written.
            if (ViewState["iCurrentID"] == null || ViewState["strPrefix"] == null)
            {
                return;
            }
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            // Closing first lets Open succeed when an earlier method left the shared connection
            // open; Close on an already closed SqlConnection does nothing. Every method that uses
            // sqlConnection1 follows this Close-then-Open pattern.
            sqlConnection1.Close();
            sqlConnection1.Open();
            // The value used is the counter as it was read, not as it is now stored: with 41 in
            // ViewState the row is set to 42. The ViewState copy is not increased, so a later call
            // without a fresh read writes the same value again.
            int iCurrentID = (int)ViewState["iCurrentID"];
            iCurrentID++;

            // Updates only the 'ORD' group row for this prefix, so each prefix keeps its own
            // running number for sales orders.
            objSqlCmd.CommandText = string.Format(" update  系统数据_单据编号  set  当前编号={0}  where  组别='ORD' and  前缀='{1}'", iCurrentID, SqlText(ViewState["strPrefix"].ToString()));
            try
            {
                objSqlCmd.ExecuteNonQuery();
            }
            catch (Exception E)
            {
                // On failure the user gets an alert with the database message and the counter
                // stays unchanged. Callers receive no status, because the method returns void.
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + E.Message);
                sqlConnection1.Close();
                return;
            }
            sqlConnection1.Close();
        }
        #endregion

        #region 更改客户编号
        //更改客户编号
        private int UpdateClientID(string strNewClientID, string strSaleOrderID)
        {
            // Moves an existing order to another client by rewriting 客户编号 in both the main table
            // and the detail table for that order number. Returns 0 when both updates run, and -1
            // after an alert when either one throws.
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            objSqlCmd.CommandText = string.Format("update  销售订单_订单主表  set  客户编号='{0}'  where   销售订单号='{1}'", SqlText(strNewClientID), SqlText(strSaleOrderID));
            try
            {
                objSqlCmd.ExecuteNonQuery();
            }
            catch (Exception E)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + E.Message);
                sqlConnection1.Close();
                return -1;
            }
            // The detail-table update reuses the same command object with new text. No parameters
            // are involved, so nothing has to be cleared between the two statements.
            objSqlCmd.CommandText = string.Format("update  销售订单_订单子表  set  客户编号='{0}'  where   销售订单号='{1}'", SqlText(strNewClientID), SqlText(strSaleOrderID));
            try
            {
                objSqlCmd.ExecuteNonQuery();
            }
            catch (Exception E)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + E.Message);
                sqlConnection1.Close();
                return -1;
            }
            sqlConnection1.Close();
            return 0;
        }
        #endregion

        #region 填充数据--根据查询到的不同信息自动填充
        //填充数据--根据查询到的不同信息自动填充
        private void FillData()
        {
            // Column list for the select below. The numbered comments give each column's position,
            // but the row is read back by column name, so the order here only affects the select
            // text.
            string[] strFields = new string[]{
				"销售订单号",		//0
				"单据日期",		//1
				"客户编号",		//2
				"客户单号",		//3
				"销售员",       //4
                "部门编号",     //5
				"地区编号",		//6
                "收款条件",     //7
				"货运方式",		//8
				"交易条件",		//9
                "货币名称",     //10
                "汇率",         //11
                "折扣率",       //12	
                "税率编号",     //13 
 				"发票联式",		//14
                "允出上限",     //15
                "允出下限",     //16
				"预出仓库",		//17
				"预出日期",		//18
				"发票地址",		//19
				"到货地址",		//20
                "备注",         //21
                "状态"          //22
                };
            //定义一个标准字符串变量strSql，用于储存SQL语句
            string strSql = null;
            //定义一个DATATable变量dtSaleOrderMain,存储符合条件的记录
            DataTable dtSaleOrderMain;
            // Builds "select 销售订单号,单据日期,..." by joining the array with commas. GetUpperBound(0) is
            // the last index, 22 for the 23 names.
            strSql = "select " + strFields[0];
            for (int i = 1; i <= strFields.GetUpperBound(0); i++)
            {
                strSql += "," + strFields[i];
            }
            // ViewState["strSelectMain"] must already hold the order number chosen in another
            // frame. Page_Load copies it from Session just before calling this method.
            strSql += string.Format(" from  销售订单_订单主表  where 销售订单号='{0}'", SqlText(ViewState["strSelectMain"].ToString()));
            dbShell.ExecuteSelectCommand(strSql, "销售订单_订单主表");
            dtSaleOrderMain = dbShell.theDataSet.Tables["销售订单_订单主表"];
            // An unknown order number leaves the form as it was instead of clearing it.
            if (dtSaleOrderMain == null || dtSaleOrderMain.Rows.Count == 0)
            {
                return;
            }
            txtSaleOrderID.Text = dtSaleOrderMain.Rows[0]["销售订单号"].ToString().Trim();
            // The displayed state is fixed text. It does not come from the 状态 column that was
            // selected.
            txtState.Text = "NA.未审核";

            // 单据日期 is parsed and shown as a short date in the server culture. It is read without
            // an emptiness check, unlike 预出日期 just below.
            txtInputDate.Text = Convert.ToDateTime(dtSaleOrderMain.Rows[0]["单据日期"].ToString().Trim()).ToShortDateString();
            txtClientDocNum.Text = dtSaleOrderMain.Rows[0]["客户单号"].ToString().Trim();
            txtExchange_rate.Text = dtSaleOrderMain.Rows[0]["汇率"].ToString().Trim();
            txtAgio.Text = dtSaleOrderMain.Rows[0]["折扣率"].ToString().Trim();
            txtUpperLimit.Text = dtSaleOrderMain.Rows[0]["允出上限"].ToString().Trim();
            txtLowerLimit.Text = dtSaleOrderMain.Rows[0]["允出下限"].ToString().Trim();
            // An empty planned date stays empty instead of going through Convert.ToDateTime, which
            // throws on an empty string.
            txtPrepDate.Text = dtSaleOrderMain.Rows[0]["预出日期"].ToString().Trim() == "" ? "" : Convert.ToDateTime(dtSaleOrderMain.Rows[0]["预出日期"].ToString().Trim()).ToShortDateString();
            txtRemark.Text = dtSaleOrderMain.Rows[0]["备注"].ToString().Trim();
            if (dtSaleOrderMain.Rows[0]["预出仓库"].ToString() != "")
            {
                // Each code field is shown as "ID.name": warehouse "W1" named "Main" becomes
                // "W1.Main". Later validation splits on "." and keeps only the part before the
                // first dot. The emptiness test uses the untrimmed value, so a value of only
                // spaces still triggers a lookup.
                txtDepot.Text = dtSaleOrderMain.Rows[0]["预出仓库"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["预出仓库"].ToString().Trim(), "Depot");
            }
            if (dtSaleOrderMain.Rows[0]["发票地址"].ToString() != "")
            {
                // Addresses are resolved under the order's own client ID, so invoice and delivery
                // address IDs are looked up in that client's address list.
                txtInvoiceAddress.Text = dtSaleOrderMain.Rows[0]["发票地址"].ToString().Trim() + "." + GetAddressByID(dtSaleOrderMain.Rows[0]["发票地址"].ToString().Trim(), dtSaleOrderMain.Rows[0]["客户编号"].ToString().Trim());
            }
            if (dtSaleOrderMain.Rows[0]["到货地址"].ToString() != "")
            {
                txtGoodsAddress.Text = dtSaleOrderMain.Rows[0]["到货地址"].ToString().Trim() + "." + GetAddressByID(dtSaleOrderMain.Rows[0]["到货地址"].ToString().Trim(), dtSaleOrderMain.Rows[0]["客户编号"].ToString().Trim());
            }
            if (dtSaleOrderMain.Rows[0]["客户编号"].ToString() != "")
            {
                txtClientID.Text = dtSaleOrderMain.Rows[0]["客户编号"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["客户编号"].ToString().Trim(), "ClientID");
            }
            if (dtSaleOrderMain.Rows[0]["销售员"].ToString() != "")
            {
                txtSaleMan.Text = dtSaleOrderMain.Rows[0]["销售员"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["销售员"].ToString().Trim(), "SaleMan");
            }
            if (dtSaleOrderMain.Rows[0]["部门编号"].ToString() != "")
            {
                txtDeptID.Text = dtSaleOrderMain.Rows[0]["部门编号"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["部门编号"].ToString().Trim(), "DeptID");
            }
            if (dtSaleOrderMain.Rows[0]["地区编号"].ToString() != "")
            {
                txtAreaID.Text = dtSaleOrderMain.Rows[0]["地区编号"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["地区编号"].ToString().Trim(), "AreaID");
            }
            if (dtSaleOrderMain.Rows[0]["收款条件"].ToString() != "")
            {
                txtGetheringTerm.Text = dtSaleOrderMain.Rows[0]["收款条件"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["收款条件"].ToString().Trim(), "GetheringTerm");
            }
            if (dtSaleOrderMain.Rows[0]["货运方式"].ToString() != "")
            {
                txtFreightMode.Text = dtSaleOrderMain.Rows[0]["货运方式"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["货运方式"].ToString().Trim(), "FreightMode");
            }
            if (dtSaleOrderMain.Rows[0]["交易条件"].ToString() != "")
            {
                txtDealTerm.Text = dtSaleOrderMain.Rows[0]["交易条件"].ToString().Trim() + "." + GetNameByID(dtSaleOrderMain.Rows[0]["交易条件"].ToString().Trim(), "DealTerm");
            }
            if (dtSaleOrderMain.Rows[0]["货币名称"].ToString() != "")
            {
                // Currency is shown as "name.symbol", the reverse of the other fields, because the
                // stored value is the name and the symbol is looked up from it.
                txtLucreName.Text = dtSaleOrderMain.Rows[0]["货币名称"].ToString().Trim() + "." + GetIDByLucreName(dtSaleOrderMain.Rows[0]["货币名称"].ToString().Trim());
            }
            if (dtSaleOrderMain.Rows[0]["税率编号"].ToString() != "")
            {
                // Only the rate value is shown, not its ID. InspectCess maps the rate back to an
                // ID when the order is saved.
                txtCess.Text = GetCessByCessID(dtSaleOrderMain.Rows[0]["税率编号"].ToString().Trim());
            }

            if (dtSaleOrderMain.Rows[0]["发票联式"].ToString() != "")
            {
                string strCessID = dtSaleOrderMain.Rows[0]["发票联式"].ToString().Trim();
                // Stored invoice-type codes are matched to list items by display text. A code
                // outside "2" to "5" leaves the current selection untouched.
                switch (strCessID)
                {
                    case "2":
                        ddlInvoiceType.SelectedIndex = ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("二联"));
                        break;
                    case "3":
                        ddlInvoiceType.SelectedIndex = ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("三联"));
                        break;
                    case "4":
                        ddlInvoiceType.SelectedIndex = ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("三联式收银机"));
                        break;
                    case "5":
                        ddlInvoiceType.SelectedIndex = ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("收据"));
                        break;
                }
            }


        }
        #endregion

        #region 展示数据
        //展示数据--当加载页面，单击“增加”时展示
        private void ShowData()
        {
            //定义一个标准字符串变量strPrefix，用于存储查询到的前缀
            string strPrefix = null;
            //定义一个整数变量iCurrentID，用于存储查询到的当前编号
            int iCurrentID = 0;
            //定义一个字符串变量strSaleOrderID,用于存储销售订单号
            string strSaleOrderID = null;

            //定义数据库连接对象objSqlCmd和返回记录对象objReader，显示当前记录制单人姓名
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            // ShowData runs on first load. It fills the maker name, picks the user's prefix and
            // proposes the next order number, storing the prefix and counter in ViewState for
            // AddCurrentID.
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();

            //获得当前制单人
            objSqlCmd.CommandText = string.Format("select   员工姓名    from   系统数据_单据用户   where   用户帐号='{0}'", SqlText(Session["uid"].ToString()));
            // Session["uid"] is the logged-in account. Page_Load redirects to the login page when
            // it is missing or empty.
            SqlDataReader objReader = null;
            objReader = objSqlCmd.ExecuteReader();
            // Only the first matching user row is read. When none matches, txtMakeList keeps its
            // previous text.
            if (objReader.Read())
            {
                txtMakeList.Text = objReader[0].ToString().Trim();
            }
            objReader.Close();

            //获得当前用户对应的预设前缀
            objSqlCmd.CommandText = string.Format("SELECT   A.前缀   FROM 系统数据_单据用户 A INNER JOIN   系统数据_单据编号 B ON A.前缀 = B.前缀    WHERE (B.当前编号 <> B.结束编号)  and   A.组别='ORD' and  A.用户帐号='{0}'", SqlText(Session["uid"].ToString()));
            // The join keeps only prefixes assigned to this user in group 'ORD' whose current
            // number differs from the end number, so an exhausted prefix is skipped. The first
            // such prefix read is used.
            objReader = objSqlCmd.ExecuteReader();
            if (objReader.Read())
            {
                strPrefix = objReader[0].ToString().Trim();
                // ViewState.Add replaces any earlier value under the same key, so the prefix
                // stored last is the one AddCurrentID advances.
                ViewState.Add("strPrefix", strPrefix);
                txtPrefix.Text = objReader[0].ToString().Trim();
            }
            objReader.Close();

            //如strPrefix为null,则应返回，不执行后续操作
            if (strPrefix == null)
            {
                // With no usable prefix, the order number stays as it was and nothing goes into
                // ViewState. AddCurrentID then does nothing, and the user must type a number or a
                // prefix.
                sqlConnection1.Close();
                return;
            }
            //检索当前编号
            objSqlCmd.CommandText = string.Format("select  当前编号  from  系统数据_单据编号   where  组别='ORD' and 前缀='{0}'", SqlText(strPrefix));
            objReader = objSqlCmd.ExecuteReader();
            if (objReader.Read())
            {
                // The counter is parsed with int.Parse, so a non-numeric stored value throws here.
                iCurrentID = int.Parse(objReader[0].ToString().Trim());
                ViewState.Add("iCurrentID", iCurrentID);
                strSaleOrderID = strPrefix;
                //生成新单据号,由预设前缀+必要位数的0+当前编号组成
                int iZero = 9 - strPrefix.Length - iCurrentID.ToString().Length;
                // Pads with zeros to nine characters in total. Prefix "SO" with counter 37 gives
                // iZero = 9 - 2 - 2 = 5 and the number "SO0000037". When prefix and counter
                // together exceed nine characters, iZero is negative, no zeros are added and the
                // result is longer than nine, which InspectData rejects at save time.
                for (int i = 0; i < iZero; i++)
                {
                    strSaleOrderID += "0";
                }
                strSaleOrderID += iCurrentID.ToString();
            }
            objReader.Close();
            // If the counter row is missing, strSaleOrderID is still null and the box becomes
            // empty.
            txtSaleOrderID.Text = strSaleOrderID;
            sqlConnection1.Close();
        }
        #endregion

        #region 检测销售订单号是否已被使用
        //检测该销售订单号是否已被使用
        private bool RepeatSaleOrderID(string strSaleOrderID)
        {
            // True when 销售订单_订单主表 already has a row with this order number and that row's number
            // is not blank. Used before saving, on blur and while generating numbers.
            bool bRepeatSaleOrderID = false;
            //定义数据库连接对象objSqlCmd和返回记录对象objReader，用于检测该单据号是否已存在
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            objSqlCmd.CommandText = string.Format("select  销售订单号   from  销售订单_订单主表   where   销售订单号='{0}'", SqlText(strSaleOrderID));
            SqlDataReader objReader = objSqlCmd.ExecuteReader();
            // Read returns false when no row matches, so the blank check only runs on an existing
            // row.
            if (objReader.Read() && objReader[0].ToString().Trim() != "")
            {
                bRepeatSaleOrderID = true;
            }
            objReader.Close();
            sqlConnection1.Close();
            return bRepeatSaleOrderID;
        }
        #endregion

        #region 检测输入值是否有效
        //检测数值小数
        private bool Inspect(string strTemp)
        {
            // Accepts anything float.Parse accepts in the current culture; null or empty text
            // makes Parse throw, so the method returns false. Used for discount, exchange rate,
            // limits and tax rate before those values are placed unquoted into SQL.
            try
            {
                float.Parse(strTemp);
            }
            catch
            {
                //如转换出错，返回false
                return false;
            }
            return true;
        }
        //检测时间日期
        private bool InsDate(string strDate)
        {
            // Same pattern with Convert.ToDateTime. The text is only tested here, and callers
            // parse it again when they need the value.
            try
            {
                Convert.ToDateTime(strDate);
            }
            catch
            {
                //如转换出错，返回false
                return false;
            }
            return true;
        }
        //检测客户编号
        private bool InspectClientID(string strClientID)
        {
            //如传递的编号为空，返回false
            if (strClientID == null)
            {
                return false;
            }
            // The Inspect* lookups share one pattern: null returns false without a query,
            // otherwise the code is looked up and the result is true only when at least one row
            // matches. Each method reads back its own result-table name from dbShell.
            string strSql = string.Format("select  客户编号  from  基础信息_客户档案  where  客户编号='{0}'", SqlText(strClientID));
            dbShell.ExecuteSelectCommand(strSql, "客户编号");
            if (dbShell.theDataSet.Tables["客户编号"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测部门编号
        private bool InspectDeptID(string strDeptID)
        {
            if (strDeptID == null)
            {
                return false;
            }
            string strSql = string.Format("select  部门编号  from  基础信息_部门编号  where  部门编号='{0}'", SqlText(strDeptID));
            dbShell.ExecuteSelectCommand(strSql, "部门编号");
            if (dbShell.theDataSet.Tables["部门编号"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测地区编号
        private bool InspectAreaID(string strAreaID)
        {
            if (strAreaID == null)
            {
                return false;
            }
            string strSql = string.Format("select  分类编号  from  基础信息_地区分类  where 分类编号='{0}'", SqlText(strAreaID));
            dbShell.ExecuteSelectCommand(strSql, "分类编号");
            if (dbShell.theDataSet.Tables["分类编号"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测业务员编号
        private bool InspectSaleMan(string strSaleMan)
        {
            if (strSaleMan == null)
            {
                return false;
            }
            string strSql = string.Format("select  员工编号  from  基础信息_员工编号  where  员工编号='{0}'", SqlText(strSaleMan));
            dbShell.ExecuteSelectCommand(strSql, "员工编号");
            if (dbShell.theDataSet.Tables["员工编号"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测币种名称
        private bool InspectLucreName(string strLucreName)
        {
            if (strLucreName == null)
            {
                return false;
            }
            string strSql = string.Format("select  货币名称  from  基础信息_货币种类  where  货币名称='{0}'", SqlText(strLucreName));
            dbShell.ExecuteSelectCommand(strSql, "货币种类");
            if (dbShell.theDataSet.Tables["货币种类"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测发运方式编号
        private bool InspectFreightMode(string strFreightMode)
        {
            if (strFreightMode == null)
            {
                return false;
            }
            string strSql = string.Format("select   发运编号   from  基础信息_发运方式  where  发运编号='{0}'", SqlText(strFreightMode));
            dbShell.ExecuteSelectCommand(strSql, "发运编号");
            if (dbShell.theDataSet.Tables["发运编号"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测收款条件编号
        private bool InspectGetheringTerm(string strGetheringTerm)
        {
            if (strGetheringTerm == null)
            {
                return false;
            }
            string strSql = string.Format("select   付款条件编号   from  基础信息_付款条件  where   付款条件编号='{0}'", SqlText(strGetheringTerm));
            dbShell.ExecuteSelectCommand(strSql, "收款条件");
            if (dbShell.theDataSet.Tables["收款条件"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测交易条件编号
        private bool InspectDealTerm(string strDealTerm)
        {
            if (strDealTerm == null)
            {
                return false;
            }
            string strSql = string.Format("select   交易条件   from  基础信息_交易条件  where   交易条件='{0}'", SqlText(strDealTerm));
            dbShell.ExecuteSelectCommand(strSql, "交易条件");
            if (dbShell.theDataSet.Tables["交易条件"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测预出仓库
        private bool InspectDepotID(string strDepotID)
        {
            if (strDepotID == null)
            {
                return false;
            }
            string strSql = string.Format("select  仓库编号  from  仓储库存_仓库编号  where  仓库编号='{0}'", SqlText(strDepotID));
            dbShell.ExecuteSelectCommand(strSql, "仓库编号");
            if (dbShell.theDataSet.Tables["仓库编号"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        //检测地址编号
        private bool InspectClientAddress(string strClientAddress, string strClientID)
        {
            if (strClientAddress == null)
            {
                return false;
            }
            // Both the client and the address ID must match, so an address belonging to a
            // different client fails even when the address ID exists.
            string strSql = string.Format("select   地址编号  from  基础信息_客户地址    where   客户编号='{0}'  and  地址编号='{1}'", SqlText(strClientID), SqlText(strClientAddress));
            dbShell.ExecuteSelectCommand(strSql, "ClientAddress");
            if (dbShell.theDataSet.Tables["ClientAddress"].Rows.Count != 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 根据客户编号得到其数据
        /// <summary>
        /// Pre-fills header boxes from the chosen client's master record: tax rate, discount,
        /// currency with symbol and this month's rate, area, salesman, credit limit, freight mode,
        /// payment term and managing department. A blank column leaves its box as it was.
        /// InsBlurData calls this only when the client ID changes.
        /// </summary>
        private void GetDataByClientID(string strClientID)
        {
            System.Data.DataTable dtClient;
            string strSql = null;
            //查询税率，折扣率，货币名称，地区编号，业务员，信用额度，发运方式，付款条件，分管部门
            strSql = string.Format("select  税率,折扣率,货币名称,地区编号,业务员,信用额度,发运方式,付款条件,分管部门   from  基础信息_客户档案  where   客户编号='{0}'", SqlText(strClientID));
            dbShell.ExecuteSelectCommand(strSql, "基础信息_客户档案");
            dtClient = dbShell.theDataSet.Tables["基础信息_客户档案"];
            if (dtClient != null && dtClient.Rows.Count != 0)
            {
                // Columns 0 and 1 are 税率 and 折扣率 in the select order; the remaining columns are
                // read by name.
                if (dtClient.Rows[0][0].ToString().Trim() != "")
                {
                    // The parsed tax rate and discount go to ViewState, so Page_Load can pass them
                    // to the detail frame through Session["fCess"] and Session["fAgio"] when rows
                    // are added or saved. float.Parse throws if the stored text is not a number.
                    ViewState.Add("fCess", float.Parse(dtClient.Rows[0][0].ToString().Trim()));
                    txtCess.Text = dtClient.Rows[0][0].ToString().Trim();
                }
                if (dtClient.Rows[0][1].ToString().Trim() != "")
                {
                    ViewState.Add("fAgio", float.Parse(dtClient.Rows[0][1].ToString().Trim()));
                    txtAgio.Text = dtClient.Rows[0][1].ToString().Trim();

                }
                if (dtClient.Rows[0]["货币名称"].ToString().Trim() != "")
                {
                    string strLucreID = GetIDByLucreName(dtClient.Rows[0]["货币名称"].ToString().Trim());
                    txtLucreName.Text = dtClient.Rows[0]["货币名称"].ToString().Trim() + "." + strLucreID;
                    // The exchange rate is looked up with the current calendar month, 1 to 12, as
                    // the 会计期间 value. A month with no stored rate leaves txtExchange_rate
                    // unchanged.
                    int iMonth = System.DateTime.Now.Month;
                    float f = GetExchange_RateByLucreName(dtClient.Rows[0]["货币名称"].ToString().Trim(), iMonth);
                    if (f != -1)
                    {
                        txtExchange_rate.Text = f.ToString();
                    }
                }
                if (dtClient.Rows[0]["地区编号"].ToString().Trim() != "")
                {
                    string strName = GetNameByID(dtClient.Rows[0]["地区编号"].ToString().Trim(), "AreaID");
                    txtAreaID.Text = dtClient.Rows[0]["地区编号"].ToString().Trim() + "." + strName;
                }
                if (dtClient.Rows[0]["业务员"].ToString().Trim() != "")
                {
                    string strSaleMan = GetNameByID(dtClient.Rows[0]["业务员"].ToString().Trim(), "SaleMan");
                    txtSaleMan.Text = dtClient.Rows[0]["业务员"].ToString().Trim() + "." + strSaleMan;
                }
                if (dtClient.Rows[0]["信用额度"].ToString().Trim() != "")
                {
                    txtCreditLimit.Text = dtClient.Rows[0]["信用额度"].ToString().Trim();
                }
                if (dtClient.Rows[0]["发运方式"].ToString().Trim() != "")
                {
                    string strFreightMode = GetNameByID(dtClient.Rows[0]["发运方式"].ToString().Trim(), "FreightMode");
                    txtFreightMode.Text = dtClient.Rows[0]["发运方式"].ToString().Trim() + "." + strFreightMode;
                }
                if (dtClient.Rows[0]["付款条件"].ToString().Trim() != "")
                {
                    string strGetheringTerm = GetNameByID(dtClient.Rows[0]["付款条件"].ToString().Trim(), "GetheringTerm");
                    txtGetheringTerm.Text = dtClient.Rows[0]["付款条件"].ToString().Trim() + "." + strGetheringTerm;
                }
                if (dtClient.Rows[0]["分管部门"].ToString().Trim() != "")
                {
                    string strName = GetNameByID(dtClient.Rows[0]["分管部门"].ToString().Trim(), "DeptID");
                    txtDeptID.Text = dtClient.Rows[0]["分管部门"].ToString().Trim() + "." + strName;
                }
            }
        }
        #endregion

        //检测该销售订单号是否正确
        private bool InspectSaleOrderID(string strTemp)
        {

            // Returns false if any character falls outside 0-9, a-z and A-Z, so accented letters,
            // spaces, dots and dashes all fail. An empty string has no characters to reject and
            // returns true, so callers test for emptiness first.
            bool bSaleOrderID = true;

            // The loop does not stop at the first bad character. The result is the same; it only
            // scans the whole string.
            for (int i = 0; i < strTemp.Length; i++)
            {
                if (strTemp[i] < '0' || strTemp[i] > '9')
                {
                    if (strTemp[i] < 'a' || strTemp[i] > 'z')
                    {
                        if (strTemp[i] < 'A' || strTemp[i] > 'Z')
                        {
                            bSaleOrderID = false;
                        }
                    }
                }
            }
            return bSaleOrderID;
        }

        #region 根据前缀得到销售订单号
        //根据前缀得到销售订单号
        private void GetSaleOrderIDByPrefix(string strPrefix)
        {
            // Handles a typed prefix: it reads that prefix's current number and builds the padded
            // order number. If that number is already taken, it advances the stored counter and
            // tries again until an unused number is found.
            bool bPrefix = false;
            // Stays -1 when the prefix row exists but its counter is blank. bPrefix then stays
            // false, and the method reports a bad prefix before the -1 reaches the box.
            int iCurrentID = -1;
            string strSaleOrderID = null;
            //定义数据库连接对象objSqlCmd和返回记录对象objReader，用来检测当前编号是否已存在
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            objSqlCmd.CommandText = string.Format("select  当前编号  from  系统数据_单据编号  where  组别='ORD' and  前缀='{0}'", SqlText(strPrefix));
            SqlDataReader objReader = null;
            objReader = objSqlCmd.ExecuteReader();
            if (objReader.Read())
            {
                // Only a prefix row with a non-blank counter counts as valid. Unlike the ShowData
                // query, this one does not compare the current number with the end number.
                if (objReader[0].ToString().Trim() != "")
                {
                    bPrefix = true;
                    iCurrentID = int.Parse(objReader[0].ToString().Trim());
                    // Stored so that AddCurrentID can advance this prefix's counter, either after
                    // the order is saved or when the number collides below.
                    ViewState.Add("strPrefix", strPrefix);
                    ViewState.Add("iCurrentID", iCurrentID);
                }
                // Same padding as ShowData: prefix "AB1" with counter 512 gives 9 - 3 - 3 = 3
                // zeros and "AB1000512".
                strSaleOrderID = strPrefix;
                //生成新单据号,由预设前缀+必要位数的0+当前编号组成
                int iZero = 9 - strPrefix.Length - iCurrentID.ToString().Length;
                for (int i = 0; i < iZero; i++)
                {
                    strSaleOrderID += "0";
                }
                strSaleOrderID += iCurrentID.ToString();
            }
            objReader.Close();
            sqlConnection1.Close();
            // An unknown prefix shows an alert, moves the cursor back to txtPrefix through a
            // startup script, and leaves txtSaleOrderID untouched.
            if (!bPrefix)
            {
                //弹出消息框提示
                JSUtil.Alert(this, "您输入的预设前缀有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrefix.focus();");
                return;
            }
            // Collision loop: with counter 8 and "SO0000008" already saved, AddCurrentID writes 9,
            // and the recursive call reads 9 back and proposes "SO0000009". Each round costs one
            // database update and one call frame. The loop ends only at a number not present in
            // 销售订单_订单主表.
            if (RepeatSaleOrderID(strSaleOrderID))
            {
                AddCurrentID();
                GetSaleOrderIDByPrefix(strPrefix);
            }
            else
            {
                txtSaleOrderID.Text = strSaleOrderID;
            }
        }
        #endregion

        #region 根据币种名称得到汇率
        //根据币种名称得到汇率
        private float GetExchange_RateByLucreName(string strLucreName, int iMonth)
        {
            // -1 means no rate was found. Callers compare against it and leave the rate box
            // unchanged.
            float fExchange_rate = -1;
            string strSql = null;
            // The month is an int formatted into the SQL text unquoted, while the currency name is
            // quoted.
            strSql = string.Format("select  汇率值  from  基础信息_货币汇率  where  货币名称='{0}'and 会计期间={1}", SqlText(strLucreName), iMonth);
            dbShell.ExecuteSelectCommand(strSql, "货币汇率");
            // The outer if has no braces and governs only the inner if. The rate is used only when
            // a row exists and its value is not blank.
            if (dbShell.theDataSet.Tables["货币汇率"].Rows.Count != 0)
                if (dbShell.theDataSet.Tables["货币汇率"].Rows[0][0].ToString().Trim() != "")
                {
                    fExchange_rate = float.Parse(dbShell.theDataSet.Tables["货币汇率"].Rows[0][0].ToString().Trim());
                }
            return fExchange_rate;
        }
        #endregion

        #region 增加记录
        /// <summary>
        /// Inserts one 销售订单_订单子表 row per row of ViewState["dtSave"], which Page_Load copies from
        /// the detail frame's Session["dtSave"]. Returns 0 when every insert runs, and -1 when the
        /// order number is missing or an insert fails. On -1, Page_Load deletes the whole order.
        /// </summary>
        private int AddRecord()
        {
            // Page_Load sets ViewState["strSaleOrderID"] from txtSaleOrderID just before calling
            // this method.
            if (ViewState["strSaleOrderID"] == null)
            {
                return -1;
            }
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            string strFields = null;
            string strValues = null;
            //原记录显示的数据集
            DataTable dt = (DataTable)ViewState["dtSave"];
            // i is the row count. Rows are inserted in table order, each with its own statement.
            int i = dt.Rows.Count;
            for (int j = 0; j < i; j++)
            {
                strFields = null;
                strValues = null;
                // The same command object is reused for every row, so the previous row's
                // parameters are removed first. Parameter names repeat across rows because they
                // are built from column positions.
                objSqlCmd.Parameters.Clear();

                strFields = "销售订单号";
                // Every detail row repeats header values: the order number, today's date as a
                // short date string, the creating user, the client ID taken before the first dot
                // of txtClientID, and the optional upper and lower limits.
                strValues = "'" + SqlText(ViewState["strSaleOrderID"].ToString()) + "'";

                //得到当前日期
                DateTime objTemptime = System.DateTime.Today;
                string strCreateTime = objTemptime.ToShortDateString();
                strFields += ",创建日期";
                strValues += ",'" + strCreateTime + "'";
                //得到当前制单人
                strFields += ",创建人";
                strValues += ",'" + SqlText(Session["uid"].ToString().Trim()) + "'";

                string[] strTemp = txtClientID.Text.ToString().Trim().Split('.');

                strFields += ",客户编号";
                strValues += ",'" + SqlText(strTemp[0]) + "'";
                // Limits are appended unquoted and are not re-checked here. InspectData, which
                // runs earlier in the same request, has already passed them through Inspect.
                if (txtUpperLimit.Text.Trim() != "")
                {
                    strFields += ",允出上限";
                    strValues += "," + txtUpperLimit.Text.ToString().Trim();
                }
                if (txtLowerLimit.Text.Trim() != "")
                {
                    strFields += ",允出下限";
                    strValues += "," + txtLowerLimit.Text.ToString().Trim();
                }
                // Rows without a material number are skipped entirely. The header fields built
                // above are discarded, because they are reset at the start of the next row.
                if (dt.Rows[j]["物料编号"].ToString() == "")
                {
                    continue;
                }
                // Each non-empty cell is mapped by its column Caption to a detail-table column.
                // Cells with a blank value are left out of the insert.
                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    if (dt.Rows[j][k].ToString() != "")
                    {
                        // The stock-type display text "S.库存" is stored as 'S' and "N.非库存" as 'N'.
                        if (dt.Columns[k].Caption.ToString() == "库存")
                        {
                            strFields += ",库存";
                            if (dt.Rows[j][k].ToString().Trim() == "S.库存")
                            {
                                strValues += ",'S'";
                            }
                            else if (dt.Rows[j][k].ToString().Trim() == "N.非库存")
                            {
                                strValues += ",'N'";
                            }
                        }
                        else if (dt.Columns[k].Caption.ToString() == "物料编号")
                        {
                            strFields += ",物料编号";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "客户物料编号")
                        {
                            strFields += ",客户物料编号";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "物料名称")
                        {
                            // Name, list price and specification are not inserted; continue moves
                            // on to the next column.
                            continue;
                        }
                        else if (dt.Columns[k].Caption.ToString() == "定价")
                        {
                            continue;
                        }
                        else if (dt.Columns[k].Caption.ToString() == "物料规格")
                        {
                            continue;
                        }
                        else if (dt.Columns[k].Caption.ToString() == "预出仓库")
                        {
                            // The warehouse cell holds "ID.name", and only the ID before the first
                            // dot is stored.
                            string[] strDepotID = dt.Rows[j][k].ToString().Trim().Split('.');
                            strFields += ",预出仓库";
                            strValues += ",'" + SqlText(strDepotID[0]) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "单位")
                        {
                            // The grid caption 单位 maps to the detail column 销售单位.
                            strFields += ",销售单位";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "产品配制")
                        {
                            strFields += ",产品配制";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString().Trim()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "原因码")
                        {
                            strFields += ",原因码";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString().Trim()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "预出货日")
                        {
                            // One grid value fills two columns: 预出货日 as a quoted literal, and 预发日期
                            // through the parameter @vk, where k is the column index. For column 9
                            // the parameter is @v9.
                            strFields += ",预出货日,预发日期";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString().Trim()) + "',@v" + k.ToString();
                            objSqlCmd.Parameters.Add("@v" + k.ToString(), dt.Rows[j][k].ToString().Trim());
                        }
                        else if (dt.Columns[k].Caption.ToString() == "预完工日")
                        {
                            strFields += ",预完工日";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString().Trim()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "状态")
                        {
                            // Status is always written as 'NA', whatever the grid holds.
                            strFields += ",状态";
                            strValues += ",'NA'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "备注")
                        {
                            strFields += ",备注";
                            strValues += ",'" + SqlText(dt.Rows[j][k].ToString().Trim()) + "'";
                        }
                        else if (dt.Columns[k].Caption.ToString() == "不含税单价")
                        {
                            // Tax-exclusive price and amount are stored as 单价 and 金额. They are
                            // passed as parameters carrying the cell's own value type.
                            strFields += ",单价";
                            strValues += ",@v" + k.ToString();
                            objSqlCmd.Parameters.Add("@v" + k.ToString(), dt.Rows[j][k]);
                        }
                        else if (dt.Columns[k].Caption.ToString() == "不含税金额")
                        {
                            strFields += ",金额";
                            strValues += ",@v" + k.ToString();
                            objSqlCmd.Parameters.Add("@v" + k.ToString(), dt.Rows[j][k]);
                        }
                        else
                        {
                            // Any other caption is used directly as the column name, so grid
                            // captions must match 销售订单_订单子表 column names or the insert fails.
                            strFields = strFields + "," + dt.Columns[k].Caption.ToString();
                            strValues = strValues + ",@v" + k.ToString();
                            objSqlCmd.Parameters.Add("@v" + k.ToString(), dt.Rows[j][k]);
                        }
                    }
                }
                // The statement combines quoted literals with @v placeholders, and the parameters
                // added above supply the placeholders.
                objSqlCmd.CommandText = string.Format(" insert into  销售订单_订单子表({0}) values({1})", strFields, strValues);
                try
                {
                    objSqlCmd.ExecuteNonQuery();
                }
                catch (Exception E)
                {
                    JSUtil.Alert(this, "更新数据库出错，请重新再试！" + E.Message);
                    sqlConnection1.Close();
                    // Rows inserted before the failure remain in the table. Page_Load then calls
                    // DeleteSaleOrder, which removes them together with the header.
                    return -1;
                }
            }
            sqlConnection1.Close();
            return 0;
        }
        #endregion

        #region 删除销售订单
        //删除未完整保存的销售订单（主表与子表）
        private void DeleteSaleOrder(string strSaleOrderID)
        {
            // Removes an order's detail rows and then its header in one batch, passing the order
            // number as a parameter. Any exception propagates to the caller after finally closes
            // the connection.
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            // Detail rows are deleted first and the header row last.
            objSqlCmd.CommandText = "delete from  销售订单_订单子表  where  销售订单号=@SaleOrderID; delete from  销售订单_订单主表  where  销售订单号=@SaleOrderID";
            objSqlCmd.Parameters.Add(new SqlParameter("@SaleOrderID", strSaleOrderID));
            try
            {
                objSqlCmd.ExecuteNonQuery();
            }
            finally
            {
                // finally closes the shared connection whether or not the delete throws.
                sqlConnection1.Close();
            }
        }
        #endregion

        #region 检测税率，并得到其编号
        //根据输入的税率值，得到其对应的编号
        private bool InspectCess(string strCess, ref string strCessID)
        {
            bool bInspectCess = false;
            // The text must parse as a float first; the ID whose 税率 equals that value is then
            // returned through strCessID. Non-numeric text, or a rate with no matching row,
            // returns false and leaves strCessID unchanged.
            if (!Inspect(strCess))
            {
                return false;
            }
            float fCess = float.Parse(strCess);
            //定义数据库连接对象objSqlCmd和返回记录对象objReader，用来检得到编号
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            // The float is formatted into the SQL using the current culture, so "17" becomes 17,
            // and "0.17" becomes 0.17 where the decimal separator is a dot. Matching is numeric
            // equality, so a stored 17.00 matches 17.
            objSqlCmd.CommandText = string.Format("select   税率编号   from   基础信息_税率编号  where  税率={0}", fCess);
            SqlDataReader objReader = null;
            objReader = objSqlCmd.ExecuteReader();
            if (objReader.Read())
            {
                bInspectCess = true;
                // When several IDs share one rate, the first row read wins.
                strCessID = objReader[0].ToString().Trim();
            }
            objReader.Close();
            sqlConnection1.Close();
            return bInspectCess;
        }
        #endregion

        #region 根据销售订单号得到该定单所属客户编号
        //根据销售订单号得到该定单所属客户编号
        private string GetClientIDBySaleOrderID(string strSaleOrderID)
        {
            // Returns the client ID stored on an existing order, or null when the order number is
            // unknown. SaveSaleOrderByEdit calls it before its update to remember the previous
            // client.
            string strClientID = null;
            //定义数据库连接对象objSqlCmd和返回记录对象objReader，用来检得到编号
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            objSqlCmd.CommandText = string.Format("select   客户编号   from   销售订单_订单主表  where  销售订单号='{0}'", SqlText(strSaleOrderID));
            SqlDataReader objReader = null;
            objReader = objSqlCmd.ExecuteReader();
            if (objReader.Read())
            {
                strClientID = objReader[0].ToString().Trim();
            }
            objReader.Close();
            sqlConnection1.Close();
            return strClientID;
        }
        #endregion

        #region 根据客户编号自动得到其发票地址与到货地址
        //根据客户编号自动得到其发票地址与到货地址
        private void GetAddressByClientID(string strClientID)
        {
            string strAddress = null, strSql = null;
            //根据客户编号得到其发票地址与到货地址
            strSql = string.Format("select  地址编号, 地址   from  基础信息_客户地址  where   客户编号='{0}'", SqlText(strClientID));
            // Takes the client's first two address rows as defaults, in the order the query
            // returns them. Row 0 becomes the invoice address and row 1 the delivery address, each
            // shown as "ID.address". With one address the delivery box is cleared; with none, both
            // boxes keep their text.
            dbShell.ExecuteSelectCommand(strSql, "客户地址");
            if (dbShell.theDataSet.Tables["客户地址"].Rows.Count != 0)
            {
                // A blank ID in the first row clears the invoice box instead of showing an address
                // with no ID.
                if (dbShell.theDataSet.Tables["客户地址"].Rows[0][0].ToString().Trim() != "")
                {
                    strAddress = dbShell.theDataSet.Tables["客户地址"].Rows[0][0].ToString().Trim();
                    if (dbShell.theDataSet.Tables["客户地址"].Rows[0][1].ToString().Trim() != "")
                    {
                        strAddress += "." + dbShell.theDataSet.Tables["客户地址"].Rows[0][1].ToString().Trim();
                    }
                    txtInvoiceAddress.Text = strAddress;
                }
                else
                {
                    txtInvoiceAddress.Text = "";
                }
                // Rows.Count > 1 is tested first, so Rows[1] is only read when a second row
                // exists.
                if (dbShell.theDataSet.Tables["客户地址"].Rows.Count > 1 && dbShell.theDataSet.Tables["客户地址"].Rows[1][0].ToString().Trim() != "")
                {
                    strAddress = dbShell.theDataSet.Tables["客户地址"].Rows[1][0].ToString().Trim();
                    if (dbShell.theDataSet.Tables["客户地址"].Rows[1][1].ToString().Trim() != "")
                    {
                        strAddress += "." + dbShell.theDataSet.Tables["客户地址"].Rows[1][1].ToString().Trim();
                    }
                    txtGoodsAddress.Text = strAddress;
                }
                else
                {
                    txtGoodsAddress.Text = "";
                }
            }
        }
        #endregion
        #endregion

        #region 数据检测，合法性测试

        #region 增加记录时检测数据是否符合要求
        //增加记录时检测保存的数据有那些应符合一定的条件
        private bool InspectData()
        {
            //检测销售订单号是否为空
            if (txtSaleOrderID.Text.Trim() == "")
            {
                // InspectData validates the header of a new order and, as it goes, builds
                // strFields (the column list) and strValues (the matching values) for the INSERT
                // in AddSaleOrderID. Each failure alerts, usually focuses the offending box, and
                // returns false. AddSaleOrderID may only run after it returns true.
                JSUtil.Alert(this, "销售订单号不允许为空！");
                return false;
            }
            //检测销售订单号的长度
            if (txtSaleOrderID.Text.ToString().Trim().Length > 9)
            {
                // Nine characters is also the length the number generator pads to, so a generated
                // number that fits is exactly nine characters.
                JSUtil.Alert(this, "您输入的销售订单号的位数过大！(不大于9位)");
                return false;
            }
            //检测输入的销售订单号是否正确
            if (!InspectSaleOrderID(txtSaleOrderID.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的销售订单号有误！");
                return false;
            }
            //检测该销售订单号是否已被使用
            if (RepeatSaleOrderID(txtSaleOrderID.Text.ToString().Trim()))
            {
                // Numbers are checked for reuse again at save time, including numbers that were
                // generated and checked earlier.
                JSUtil.Alert(this, "您输入的销售订单号已经被使用 , 请重新输入！");
                return false;
            }
            // These assignments start both lists afresh. The order number is inserted without
            // SqlText because InspectSaleOrderID has already limited it to ASCII letters and
            // digits, which contain no quote.
            strFields = "销售订单号";
            strValues = "'" + txtSaleOrderID.Text.ToString().Trim() + "'";

            //检测输入日期
            if (txtInputDate.Text.Trim() == "")
            {
                JSUtil.Alert(this, "输入日期不能为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInputDate.focus();");
                return false;
            }
            if (!InsDate(txtInputDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的输入日期有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInputDate.focus();");
                return false;
            }
            strFields += ",单据日期";
            strValues += ",'" + SqlText(txtInputDate.Text.ToString().Trim()) + "'";

            //检测预出日期
            if (txtPrepDate.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "预出日期不允许为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return false;
            }
            if (!InsDate(txtPrepDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的预出日期有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return false;
            }
            //比较预出日期与输入日期
            System.DateTime dtpPreDate = System.Convert.ToDateTime(txtInputDate.Text.ToString().Trim());
            System.DateTime dtpcPreDate = System.Convert.ToDateTime(txtPrepDate.Text.ToString().Trim());

            // The planned date must not be earlier than the input date; equal dates pass, and a
            // planned date one day before the input date fails.
            if (dtpcPreDate < dtpPreDate)
            {
                JSUtil.Alert(this, "预出日期不允许小于输入日期！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return false;
            }
            strFields += ",预出日期";
            strValues += ",'" + SqlText(txtPrepDate.Text.ToString().Trim()) + "'";

            //检测输入的客户编号
            if (txtClientID.Text.Trim() == "")
            {
                JSUtil.Alert(this, "客户编号不能为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtClientID.focus();");
                return false;
            }
            // The client box holds "ID.name" or just the ID, and Split('.') keeps the part before
            // the first dot.
            string[] strClientID = txtClientID.Text.ToString().Trim().Split('.');
            if (!InspectClientID(strClientID[0]))
            {
                JSUtil.Alert(this, "您输入的客户编号有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtClientID.focus();");
                return false;
            }
            strFields += ",客户编号";
            strValues += ",'" + SqlText(strClientID[0]) + "'";

            //检测预出仓库
            if (txtDepot.Text.Trim() == "")
            {
                JSUtil.Alert(this, "预出仓库不能为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();");
                return false;
            }
            string[] strDepotID = txtDepot.Text.ToString().Trim().Split('.');
            if (!InspectDepotID(strDepotID[0]))
            {
                JSUtil.Alert(this, "您输入的预出有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();");
                return false;
            }
            strFields += ",预出仓库";
            strValues += ",'" + SqlText(strDepotID[0]) + "'";

            //检测客户单号不为空
            if (txtClientDocNum.Text.Trim() != "")
            {
                strFields += ",客户单号";
                strValues += ",'" + SqlText(txtClientDocNum.Text.ToString().Trim()) + "'";
            }

            //检测折扣率
            if (txtAgio.Text.ToString() != "")
            {
                if (!Inspect(txtAgio.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this, "您输入的折扣率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtAgio.focus();");
                    return false;
                }
                // The discount is kept in ViewState so Page_Load can forward it to the detail
                // frame as Session["fAgio"].
                ViewState.Add("fAgio", float.Parse(txtAgio.Text.ToString().Trim()));
                strFields += ",折扣率";
                strValues += "," + txtAgio.Text.ToString().Trim();
            }

            //检测汇率
            if (txtExchange_rate.Text.Trim() != "")
            {
                if (!Inspect(txtExchange_rate.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this, "您输入的汇率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtExchange_rate.focus();");
                    return false;
                }
                strFields += ",汇率";
                strValues += "," + txtExchange_rate.Text.ToString().Trim();
            }
            //检测税率
            if (txtCess.Text.Trim() != "")
            {
                string strCessID = null;
                // The tax box holds a rate, not an ID. The ID saved in 税率编号 is found from the rate
                // by InspectCess.
                if (!InspectCess(txtCess.Text.ToString().Trim(), ref strCessID))
                {
                    JSUtil.Alert(this, "您输入的税率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtCess.focus();");
                    return false;
                }
                ViewState.Add("fCess", float.Parse(txtCess.Text.ToString().Trim()));
                strFields += ",税率编号";
                strValues += ",'" + SqlText(strCessID) + "'";
            }

            //检测部门编号
            if (txtDeptID.Text.ToString().Trim() != "")
            {
                string[] strDeptID = txtDeptID.Text.ToString().Trim().Split('.');
                if (!InspectDeptID(strDeptID[0]))
                {
                    JSUtil.Alert(this, "您输入的部门编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDeptID.focus();");
                    return false;
                }
                strFields += ",部门编号";
                strValues += ",'" + SqlText(strDeptID[0]) + "'";
            }
            //检测地区编号
            if (txtAreaID.Text.Trim() != "")
            {
                string[] strAreaID = txtAreaID.Text.ToString().Trim().Split('.');
                if (!InspectAreaID(strAreaID[0]))
                {
                    JSUtil.Alert(this, "您输入的地区编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtAreaID.focus();");
                    return false;
                }
                strFields = strFields + ",地区编号";
                strValues = strValues + ",'" + SqlText(strAreaID[0]) + "'";
            }
            //检测币种名称
            if (txtLucreName.Text.Trim() != "")
            {
                string[] strLucreName = txtLucreName.Text.ToString().Trim().Split('.');
                if (!InspectLucreName(strLucreName[0]))
                {
                    JSUtil.Alert(this, "您输入的货币名称有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtLucreName.focus();");
                    return false;
                }
                strFields += ",货币名称";
                strValues += ",'" + SqlText(strLucreName[0]) + "'";
            }
            //检测业务员
            if (txtSaleMan.Text.Trim() != "")
            {
                string[] strSaleMan = txtSaleMan.Text.ToString().Trim().Split('.');
                if (!InspectSaleMan(strSaleMan[0]))
                {
                    JSUtil.Alert(this, "您输入的销售员有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtSaleMan.focus();");
                    return false;
                }
                strFields += ",销售员";
                strValues += ",'" + SqlText(strSaleMan[0]) + "'";
            }
            //检测发运方式
            if (txtFreightMode.Text.Trim() != "")
            {
                string[] strFreightMode = txtFreightMode.Text.ToString().Trim().Split('.');
                if (!InspectFreightMode(strFreightMode[0]))
                {
                    JSUtil.Alert(this, "您输入的货运方式有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtFreightMode.focus();");
                    return false;
                }
                strFields += ",货运方式";
                strValues += ",'" + SqlText(strFreightMode[0]) + "'";
            }
            //检测收款条件
            if (txtGetheringTerm.Text.Trim() != "")
            {
                string[] strGetheringTerm = txtGetheringTerm.Text.ToString().Trim().Split('.');
                if (!InspectGetheringTerm(strGetheringTerm[0]))
                {
                    JSUtil.Alert(this, "您输入的收款条件有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtGetheringTerm.focus();");
                    return false;
                }
                strFields += ",收款条件";
                strValues += ",'" + SqlText(strGetheringTerm[0]) + "'";
            }
            //检测交易条件
            if (txtDealTerm.Text.Trim() != "")
            {
                string[] strTrueTrem = txtDealTerm.Text.ToString().Trim().Split('.');
                if (!InspectDealTerm(strTrueTrem[0]))
                {
                    JSUtil.Alert(this, "您输入的交易条件有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDealTerm.focus();");
                    return false;
                }
                strFields += ",交易条件";
                strValues += ",'" + SqlText(strTrueTrem[0]) + "'";
            }

            //检测发票联式
            if (ddlInvoiceType.SelectedIndex != -1)
            {
                // Written only when an item is selected; the stored value is the item's Value, not
                // its text.
                strFields += ",发票联式";
                strValues += ",'" + SqlText(ddlInvoiceType.SelectedItem.Value.ToString()) + "'";
            }

            //检测允出限制
            if (txtUpperLimit.Text.Trim() != "")
            {
                if (!Inspect(txtUpperLimit.Text.Trim()))
                {
                    JSUtil.Alert(this, "您输入的允出上限有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtUpperLimit.focus();");
                    return false;
                }
                strFields += ",允出上限";
                strValues += "," + txtUpperLimit.Text.ToString().Trim();
            }
            if (txtLowerLimit.Text.Trim() != "")
            {
                if (!Inspect(txtLowerLimit.Text.Trim()))
                {
                    JSUtil.Alert(this, "您输入的允出下限有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtLowerLimit.focus();");
                    return false;
                }
                strFields += ",允出下限";
                strValues += "," + txtLowerLimit.Text.ToString().Trim();
            }

            //检测发票地址
            if (txtInvoiceAddress.Text.Trim() == "")
            {
                JSUtil.Alert(this, "发票地址不允许为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInvoiceAddress.focus();");
                return false;
            }
            // The invoice address is required, and it must belong to the client entered above,
            // checked by client ID and address ID together.
            string[] strInvoiceAddress = txtInvoiceAddress.Text.Trim().ToString().Split('.');
            string[] strClientIDTem = txtClientID.Text.ToString().Trim().Split('.');
            if (!InspectClientAddress(strInvoiceAddress[0], strClientIDTem[0]))
            {
                JSUtil.Alert(this, "您输入的发票地址有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInvoiceAddress.focus();");
                return false;
            }
            strFields += ",发票地址";
            strValues += ",'" + SqlText(strInvoiceAddress[0]) + "'";

            //检测到货地址
            if (txtGoodsAddress.Text.Trim() != "")
            {
                string[] strGoodsAddress = txtGoodsAddress.Text.ToString().Trim().Split('.');
                string[] strClientIDTem2 = txtClientID.Text.ToString().Trim().Split('.');
                if (!InspectClientAddress(strGoodsAddress[0], strClientIDTem2[0]))
                {
                    JSUtil.Alert(this, "您输入的到货地址有误");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtGoodsAddress.focus();");
                    return false;
                }
                strFields += ",到货地址";
                strValues += ",'" + SqlText(strGoodsAddress[0]) + "'";
            }

            //检测备注条件
            if (txtRemark.Text.Trim() != "")
            {
                strFields += ",备注";
                strValues += ",'" + SqlText(txtRemark.Text.ToString().Trim()) + "'";
            }
            // On true, strFields and strValues hold every header column for the INSERT except
            // status, creation date, creator, group and total, which AddSaleOrderID appends.
            return true;
        }
        #endregion

        #region  填充保存数据
        //填充保存数据
        private int AddSaleOrderID()
        {
            // Null lists mean InspectData did not reach its list-building step in this request. In
            // that case nothing is inserted and -1 is returned.
            if (strFields == null || strValues == null)
            {
                return -1;
            }
            // The header is always created with status 'NA', today's date as a short date string,
            // the current user and the group 'ORD'.
            strFields += ",状态";
            strValues += ",'NA'";
            //字符串变量strCreateTime用来存储当前的日期
            string strCreateTime = System.DateTime.Today.ToShortDateString();
            // Accumulates the total of tax-exclusive amounts over every row of dtSave with a
            // non-blank amount. For example, 120.5 and 79.5 give 200.
            float fCountCash = 0;
            strFields += ",创建日期";
            strValues += ",'" + strCreateTime + "'";
            strFields += ",创建人";
            strValues += ",'" + SqlText(Session["uid"].ToString().Trim()) + "'";
            strFields += ",业务编号";
            strValues += ",'ORD'";

            DataTable dt = (DataTable)ViewState["dtSave"];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["不含税金额"].ToString().Trim() != "")
                {
                    fCountCash += float.Parse(dt.Rows[i]["不含税金额"].ToString().Trim());
                }
            }
            strFields += ",合计金额";
            // The float is appended as unquoted text, formatted with the current culture.
            strValues += "," + fCountCash;

            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            // On success the header exists before any detail row. AddRecord then adds the detail
            // rows, and DeleteSaleOrder removes both if a detail insert fails.
            objSqlCmd.CommandText = string.Format(" insert into  销售订单_订单主表({0}) values({1})", strFields, strValues);
            try
            {
                objSqlCmd.ExecuteNonQuery();
            }
            catch (Exception E)
            {
                JSUtil.Alert(this, "更新数据库出错！" + E.Message.ToString());
                sqlConnection1.Close();
                return -1;
            }
            sqlConnection1.Close();
            return 0;
        }
        #endregion

        #region 检测编辑的数据情况
        //检测编辑的数据情况
        private bool InspectDataByEdit()
        {
            //检测输入日期
            if (txtInputDate.Text.Trim() == "")
            {
                JSUtil.Alert(this, "输入日期不能为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInputDate.focus();");
                return false;
            }
            if (!InsDate(txtInputDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的输入日期有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInputDate.focus();");
                return false;
            }
            // InspectDataByEdit builds a SET clause in strFields for updating an existing header,
            // starting here and replacing whatever strFields held. Optional boxes left blank are
            // written as null, or as 0 for numeric columns, so clearing a box in edit mode clears
            // the stored value.
            strFields = " 单据日期= '" + SqlText(txtInputDate.Text.ToString().Trim()) + "'";

            //检测预出日期
            if (txtPrepDate.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "预出日期不允许为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return false;
            }
            if (!InsDate(txtPrepDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的预出日期有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return false;
            }
            //比较预出日期与输入日期
            System.DateTime dtpPreDate = System.Convert.ToDateTime(txtInputDate.Text.ToString().Trim());
            System.DateTime dtpcPreDate = System.Convert.ToDateTime(txtPrepDate.Text.ToString().Trim());

            if (dtpcPreDate < dtpPreDate)
            {
                JSUtil.Alert(this, "预出日期不允许小于输入日期！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return false;
            }
            strFields = strFields + ", 预出日期= '" + SqlText(txtPrepDate.Text.ToString().Trim()) + "'";

            //检测输入的客户编号
            if (txtClientID.Text.Trim() == "")
            {
                JSUtil.Alert(this, "客户编号不能为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtClientID.focus();");
                return false;
            }
            string[] strClientID = txtClientID.Text.ToString().Trim().Split('.');
            if (!InspectClientID(strClientID[0]))
            {
                JSUtil.Alert(this, "您输入的客户编号有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtClientID.focus();");
                return false;
            }
            strFields = strFields + ", 客户编号= '" + SqlText(strClientID[0]) + "'";

            //检测预出仓库
            if (txtDepot.Text.Trim() == "")
            {
                JSUtil.Alert(this, "预出仓库不能为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();");
                return false;
            }
            string[] strDepotID = txtDepot.Text.ToString().Trim().Split('.');
            if (!InspectDepotID(strDepotID[0]))
            {
                JSUtil.Alert(this, "您输入的预出仓库有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();");
                return false;
            }
            strFields = strFields + ", 预出仓库= '" + SqlText(strDepotID[0]) + "'";

            //检测客户单号不为空
            if (txtClientDocNum.Text.Trim() != "")
            {
                strFields = strFields + ", 客户单号= '" + SqlText(txtClientDocNum.Text.ToString().Trim()) + "'";
            }
            else
            {
                // A blank client document number clears the stored one.
                strFields += ", 客户单号=null ";
            }

            //检测折扣率
            if (txtAgio.Text.ToString() != "")
            {
                if (!Inspect(txtAgio.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this, " 您输入的折扣率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtAgio.focus();");
                    return false;
                }
                ViewState.Add("fAgio", float.Parse(txtAgio.Text.ToString().Trim()));
                strFields = strFields + ", 折扣率= " + txtAgio.Text.ToString().Trim();
            }
            else
            {
                // A blank discount is stored as 0, as are a blank exchange rate and blank allowed
                // limits below, not as null.
                strFields += ", 折扣率=0 ";
            }

            //检测汇率
            if (txtExchange_rate.Text.Trim() != "")
            {
                if (!Inspect(txtExchange_rate.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this, "您输入的汇率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtExchange_rate.focus();");
                    return false;
                }
                strFields = strFields + ", 汇率= " + txtExchange_rate.Text.ToString().Trim();
            }
            else
            {
                strFields += ", 汇率=0 ";
            }

            //检测税率
            if (txtCess.Text.Trim() != "")
            {
                string strCessID = null;
                if (!InspectCess(txtCess.Text.ToString().Trim(), ref strCessID))
                {
                    JSUtil.Alert(this, "您输入的税率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtCess.focus();");
                    return false;
                }
                ViewState.Add("fCess", float.Parse(txtCess.Text.ToString().Trim()));
                strFields = strFields + ", 税率编号= '" + SqlText(strCessID) + "'";
            }
            else
            {
                strFields += ",税率编号=null";
            }

            //检测部门编号
            if (txtDeptID.Text.ToString().Trim() != "")
            {
                string[] strDeptID = txtDeptID.Text.ToString().Trim().Split('.');
                if (!InspectDeptID(strDeptID[0]))
                {
                    JSUtil.Alert(this, "您输入的部门编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDeptID.focus();");
                    return false;
                }
                strFields = strFields + ", 部门编号= '" + SqlText(strDeptID[0]) + "'";
            }
            else
            {
                strFields += ",部门编号=null";
            }
            //检测地区编号
            if (txtAreaID.Text.Trim() != "")
            {
                string[] strAreaID = txtAreaID.Text.ToString().Trim().Split('.');
                if (!InspectAreaID(strAreaID[0]))
                {
                    JSUtil.Alert(this, "您输入的地区编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtAreaID.focus();");
                    return false;
                }
                strFields = strFields + ", 地区编号= '" + SqlText(strAreaID[0]) + "'";
            }
            else
            {
                strFields += ",地区编号=null";
            }
            //检测币种名称
            if (txtLucreName.Text.Trim() != "")
            {
                string[] strLucreName = txtLucreName.Text.ToString().Trim().Split('.');
                if (!InspectLucreName(strLucreName[0]))
                {
                    JSUtil.Alert(this, "您输入的货币名称有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtLucreName.focus();");
                    return false;
                }
                strFields = strFields + ", 货币名称= '" + SqlText(strLucreName[0]) + "'";
            }
            else
            {
                strFields += ",货币名称=null";
            }
            //检测业务员
            if (txtSaleMan.Text.Trim() != "")
            {
                string[] strSaleMan = txtSaleMan.Text.ToString().Trim().Split('.');
                if (!InspectSaleMan(strSaleMan[0]))
                {
                    JSUtil.Alert(this, "您输入的销售员有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtSaleMan.focus();");
                    return false;
                }
                strFields = strFields + ", 销售员= '" + SqlText(strSaleMan[0]) + "'";
            }
            else
            {
                strFields += ",销售员=null";
            }
            //检测发运方式
            if (txtFreightMode.Text.Trim() != "")
            {
                string[] strFreightMode = txtFreightMode.Text.ToString().Trim().Split('.');
                if (!InspectFreightMode(strFreightMode[0]))
                {
                    JSUtil.Alert(this, "您输入的货运方式有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtFreightMode.focus();");
                    return false;
                }
                strFields = strFields + ", 货运方式= '" + SqlText(strFreightMode[0]) + "'";
            }
            else
            {
                strFields += ",货运方式=null";
            }
            //检测收款条件
            if (txtGetheringTerm.Text.Trim() != "")
            {
                string[] strGetheringTerm = txtGetheringTerm.Text.ToString().Trim().Split('.');
                if (!InspectGetheringTerm(strGetheringTerm[0]))
                {
                    JSUtil.Alert(this, "您输入的收款条件有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtGetheringTerm.focus();");
                    return false;
                }
                strFields = strFields + ", 收款条件= '" + SqlText(strGetheringTerm[0]) + "'";
            }
            else
            {
                strFields += ", 收款条件=null ";
            }
            //检测交易条件
            if (txtDealTerm.Text.Trim() != "")
            {
                string[] strDealTerm = txtDealTerm.Text.ToString().Trim().Split('.');
                if (!InspectDealTerm(strDealTerm[0]))
                {
                    JSUtil.Alert(this, "您输入的交易条件有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDealTerm.focus();");
                    return false;
                }
                strFields = strFields + ", 交易条件= '" + SqlText(strDealTerm[0]) + "'";
            }
            else
            {
                strFields += ", 交易条件=null ";
            }

            //检测发票联式
            if (ddlInvoiceType.SelectedIndex != -1)
            {
                // The invoice type is set only when an item is selected; otherwise the stored
                // value is not part of the update.
                strFields = strFields + ", 发票联式= '" + SqlText(ddlInvoiceType.SelectedItem.Value.ToString()) + "'";
            }

            //检测允出限制
            if (txtUpperLimit.Text.Trim() != "")
            {
                if (!Inspect(txtUpperLimit.Text.Trim()))
                {
                    JSUtil.Alert(this, "您输入的允出上限有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtUpperLimit.focus();");
                    return false;
                }
                strFields = strFields + ", 允出上限= " + txtUpperLimit.Text.ToString().Trim();
            }
            else
            {
                strFields += ", 允出上限=0 ";
            }
            if (txtLowerLimit.Text.Trim() != "")
            {
                if (!Inspect(txtLowerLimit.Text.Trim()))
                {
                    JSUtil.Alert(this, "您输入的允出下限有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtLowerLimit.focus();");
                    return false;
                }
                strFields = strFields + ", 允出下限= " + txtLowerLimit.Text.ToString().Trim();
            }
            else
            {
                strFields += ", 允出下限=0 ";
            }

            //检测发票地址
            if (txtInvoiceAddress.Text.Trim() == "")
            {
                JSUtil.Alert(this, "发票地址不允许为空！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInvoiceAddress.focus();");
                return false;
            }
            string[] strInvoiceAddress = txtInvoiceAddress.Text.Trim().ToString().Split('.');
            string[] strClientIDTem = txtClientID.Text.ToString().Trim().Split('.');
            if (!InspectClientAddress(strInvoiceAddress[0], strClientIDTem[0]))
            {
                JSUtil.Alert(this, "您输入的发票地址有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInvoiceAddress.focus();");
                return false;
            }
            strFields = strFields + ", 发票地址= '" + SqlText(strInvoiceAddress[0]) + "'";

            //检测到货地址
            if (txtGoodsAddress.Text.Trim() != "")
            {
                string[] strGoodsAddress = txtGoodsAddress.Text.ToString().Trim().Split('.');
                string[] strClientIDTem2 = txtClientID.Text.ToString().Trim().Split('.');
                if (!InspectClientAddress(strGoodsAddress[0], strClientIDTem2[0]))
                {
                    JSUtil.Alert(this, "您输入的到货地址有误");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtGoodsAddress.focus();");
                    return false;
                }
                strFields = strFields + ", 到货地址= '" + SqlText(strGoodsAddress[0]) + "'";
            }
            else
            {
                strFields += ", 到货地址=null ";
            }

            //检测备注条件
            if (txtRemark.Text.Trim() != "")
            {
                strFields = strFields + ", 备注= '" + SqlText(txtRemark.Text.ToString().Trim()) + "'";
            }
            else
            {
                strFields += ", 备注=null ";
            }
            // On true, strFields is a complete comma-separated SET list ready for
            // SaveSaleOrderByEdit.
            return true;
        }
        #endregion

        #region 编辑后保存
        //编辑后保存
        private int SaveSaleOrderByEdit()
        {
            // Needs the order chosen for display (ViewState["strSelectMain"], stored when FillData
            // loaded it) and a SET clause built by InspectDataByEdit in this request. Otherwise it
            // returns -1.
            if (ViewState["strSelectMain"] == null || strFields == null)
            {
                return -1;
            }
            // The previous client ID must be read before the UPDATE below, which overwrites 客户编号
            // in the header.
            string strQClientID = GetClientIDBySaleOrderID(ViewState["strSelectMain"].ToString());
            // Each edit save increments the modification counter in the same statement as the
            // other changes.
            strFields += ", 修改次数=修改次数+1 ";
            //连接与数据库Brametra
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            // The SET list is inserted as built, and the WHERE clause targets the order that
            // FillData loaded.
            objSqlCmd.CommandText = string.Format(" update   销售订单_订单主表  set  {0}   where  销售订单号='{1}'", strFields, SqlText(ViewState["strSelectMain"].ToString()));
            try
            {
                objSqlCmd.ExecuteNonQuery();
            }
            catch (Exception E)
            {
                JSUtil.Alert(this, "更新数据库出错！" + E.Message.ToString());
                sqlConnection1.Close();
                return -1;
            }
            sqlConnection1.Close();
            string[] strQClientIDTem = txtClientID.Text.ToString().Trim().Split('.');
            // The new client ID is the part of txtClientID before the first dot. When it differs
            // from the client stored before the update, UpdateClientID rewrites it on the header
            // and on all detail rows of the order.
            if (strQClientID.CompareTo(strQClientIDTem[0]) != 0)
            {
                if (UpdateClientID(strQClientIDTem[0], ViewState["strSelectMain"].ToString()) == -1)
                {
                    return -1;
                }
            }
            return 0;
        }
        #endregion
        #endregion

        #region 加载后各事件处理
        //加载后各事件处理
        private int ShowTextBoxData()
        {
            #region 地址编号列扩大搜索
            //扩大搜索发票地址
            if (Request["Dbl_InvoiceAddress"] == "true")
            {
                // A posted Dbl_InvoiceAddress value of "true" asks for the address chooser. A
                // startup script sets the field back to "false", so the next postback does not
                // open the chooser again.
                JSUtil.ExecuteStartup(this, "document.all.Dbl_InvoiceAddress.value=\"false\";");
                // A request for the address chooser is ignored while the invoice address box is
                // locked.
                if (txtInvoiceAddress.ReadOnly == true)
                {
                    return 0;
                }
                string[] strClientID = txtClientID.Text.Trim().ToString().Split('.');
                // The chooser gets the client ID through Session["ClientID"], and ViewState
                // records which address box is waiting for the choice.
                Session.Add("ClientID", strClientID[0]);
                ViewState.Add("strInvoiceAddress", "yes");
                // Returning 0 tells Page_Load that this postback was handled, so InsBlurData is
                // skipped.
                JSUtil.OpenDialog(this, "clientaddress_choose.aspx", 480, 350, "create_main");
                return 0;
            }
            //扩大搜索到货地址
            if (Request["Dbl_GoodsAddress"] == "true")
            {
                JSUtil.ExecuteStartup(this, "document.all.Dbl_GoodsAddress.value=\"false\";");
                if (txtGoodsAddress.ReadOnly == true)
                {
                    return 0;
                }
                string[] strClientID = txtClientID.Text.Trim().ToString().Split('.');
                Session.Add("ClientID", strClientID[0]);
                ViewState.Add("strGoodsAddress", "yes");
                JSUtil.OpenDialog(this, "clientaddress_choose.aspx", 480, 350, "create_main");
                return 0;
            }
            // A chosen address arrives in Session["strClientAddressID"] on a later postback. The
            // ViewState marker set above decides which box receives it, with the invoice box
            // taking precedence, and the Session value is removed in either case.
            if (Session["strClientAddressID"] != null)
            {
                if (ViewState["strInvoiceAddress"] != null)
                {
                    ViewState.Remove("strInvoiceAddress");
                    txtInvoiceAddress.Text = Session["strClientAddressID"].ToString();
                }
                else
                if (ViewState["strGoodsAddress"] != null)
                {
                    ViewState.Remove("strGoodsAddress");
                    txtGoodsAddress.Text = Session["strClientAddressID"].ToString();
                }
                Session.Remove("strClientAddressID");
                return 0;
            }
            #endregion

            //预出仓库扩大搜索
            if (Session["strStockID"] != null)
            {
                // Each block from here handles one value left in Session by a chooser dialog. If
                // the target box is read-only the value is dropped; otherwise it is copied into
                // the box. Either way the key is removed and 0 is returned, so only one value is
                // taken per postback. Page_Load also writes Session["strStockID"] and
                // Session["strClientID"] before submitting the lower frame.
                if (txtDepot.ReadOnly == true)
                {
                    Session.Remove("strStockID");
                    return 0;
                }
                txtDepot.Text = Session["strStockID"].ToString();
                txtDepot.ToolTip = Session["strStockID"].ToString();
                Session.Remove("strStockID");
                return 0;
            }
            //扩大搜索输入日期值
            if (Session["ChooseDateTime"] != null)
            {
                if (txtInputDate.ReadOnly == true)
                {
                    Session.Remove("ChooseDateTime");
                    return 0;
                }
                txtInputDate.Text = Session["ChooseDateTime"].ToString();
                Session.Remove("ChooseDateTime");
                return 0;
            }
            //扩大搜索预出日期
            if (Session["ChooseDateTime1"] != null)
            {
                if (txtPrepDate.ReadOnly == true)
                {
                    Session.Remove("ChooseDateTime1");
                    return 0;
                }
                txtPrepDate.Text = Session["ChooseDateTime1"].ToString();
                Session.Remove("ChooseDateTime1");
                return 0;
            }
            //扩大搜索税率
            if (Session["fCess"] != null)
            {
                if (txtCess.ReadOnly == true)
                {
                    Session.Remove("fCess");
                    return 0;
                }
                // Session["fCess"] is also written by Page_Load for the detail frame. This block
                // takes whatever value is present when it runs.
                txtCess.Text = Session["fCess"].ToString();
                Session.Remove("fCess");
                return 0;
            }
            //扩大搜索客户编号
            if (Session["strClientID"] != null)
            {
                if (txtClientID.ReadOnly == true)
                {
                    Session.Remove("strClientID");
                    return 0;
                }
                txtClientID.Text = Session["strClientID"].ToString();
                txtClientID.ToolTip = Session["strClientID"].ToString();
                JSUtil.ExecuteStartup(this, "window.document.all.txtClientID.focus();");
                Session.Remove("strClientID");
                return 0;
            }
            //扩大搜索币种名称
            if (Session["strLucreName"] != null)
            {
                if (txtLucreName.ReadOnly == true)
                {
                    Session.Remove("strLucreName");
                    return 0;
                }
                txtLucreName.Text = Session["strLucreName"].ToString();
                txtLucreName.ToolTip = txtLucreName.Text.ToString();
                JSUtil.ExecuteStartup(this, "window.document.all.txtLucreName.focus();");
                Session.Remove("strLucreName");
                return 0;
            }
            //扩大搜索部门编号
            if (Session["strDeptID"] != null)
            {
                if (txtDeptID.ReadOnly == true)
                {
                    Session.Remove("strDeptID");
                    return 0;
                }
                txtDeptID.Text = Session["strDeptID"].ToString();
                txtDeptID.ToolTip = Session["strDeptID"].ToString();
                Session.Remove("strDeptID");
                return 0;
            }
            //扩大搜索销售人编号
            if (Session["strSaleMan"] != null)
            {
                if (txtSaleMan.ReadOnly == true)
                {
                    Session.Remove("strSaleMan");
                    return 0;
                }
                txtSaleMan.Text = Session["strSaleMan"].ToString();
                txtSaleMan.ToolTip = Session["strSaleMan"].ToString();
                Session.Remove("strSaleMan");
                return 0;
            }
            //扩大搜索预设前缀
            if (Session["strPrefixID"] != null)
            {
                // A chosen prefix only fills txtPrefix. The order number is generated later, when
                // InsBlurData runs on a postback with a non-empty, editable prefix.
                if (txtPrefix.ReadOnly == true)
                {
                    Session.Remove("strPrefixID");
                    return 0;
                }
                txtPrefix.Text = Session["strPrefixID"].ToString();
                Session.Remove("strPrefixID");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrefix.focus();");
                return 0;
            }
            //扩大搜索地区编号
            if (Session["strAreaID"] != null)
            {
                if (txtAreaID.ReadOnly == true)
                {
                    Session.Remove("strAreaID");
                    return 0;
                }
                txtAreaID.Text = Session["strAreaID"].ToString();
                txtAreaID.ToolTip = Session["strAreaID"].ToString();
                Session.Remove("strAreaID");
                return 0;
            }
            //扩大搜索发运编号
            if (Session["strFreightMode"] != null)
            {
                if (txtFreightMode.ReadOnly == true)
                {
                    Session.Remove("strFreightMode");
                    return 0;
                }
                txtFreightMode.Text = Session["strFreightMode"].ToString();
                txtFreightMode.ToolTip = Session["strFreightMode"].ToString();
                Session.Remove("strFreightMode");
                return 0;
            }
            //扩大搜索付款条件
            if (Session["strGetheringTerm"] != null)
            {
                if (txtGetheringTerm.ReadOnly == true)
                {
                    Session.Remove("strGetheringTerm");
                    return 0;
                }
                txtGetheringTerm.Text = Session["strGetheringTerm"].ToString();
                txtGetheringTerm.ToolTip = Session["strGetheringTerm"].ToString();
                Session.Remove("strGetheringTerm");
                return 0;
            }
            //扩大搜索交易条件
            if (Session["strDealTerm"] != null)
            {
                if (txtDealTerm.ReadOnly == true)
                {
                    Session.Remove("strDealTerm");
                    return 0;
                }
                txtDealTerm.Text = Session["strDealTerm"].ToString();
                txtDealTerm.ToolTip = Session["strDealTerm"].ToString();
                Session.Remove("strDealTerm");
                return 0;
            }
            // -1 means no dialog result or request was pending, and Page_Load goes on to
            // InsBlurData.
            return -1;

        }
        /// <summary>
        /// Runs on postbacks that no Session flag or dialog result claimed. It checks the editable
        /// header boxes and fills dependent values, stopping at the first failed check with an
        /// alert and a focus script, so later boxes are not checked in that request.
        /// </summary>
        private void InsBlurData()
        {
            #region 主表数据检测
            //检测客户编号
            if (txtClientID.ReadOnly == false && txtClientID.Text.Trim() != "")
            {
                // Only editable boxes are checked, so values shown in view mode are never
                // re-validated here.
                string[] strClientID = txtClientID.Text.ToString().Trim().Split('.');
                if (!InspectClientID(strClientID[0]))
                {
                    JSUtil.Alert(this, "您输入的客户编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtClientID.focus();");
                    return;
                }
                // The box is rewritten as "ID. name", with a space after the dot. The later
                // Split('.') still yields the ID as its first part.
                txtClientID.Text = strClientID[0] + ". " + GetNameByID(strClientID[0], "ClientID");
                // ViewState["ClientID"] remembers the last client whose defaults were loaded.
                // Defaults overwrite the form only on the first client entry or when the ID
                // changes, so leaving the box again with the same client keeps manual edits to the
                // other fields.
                if (ViewState["ClientID"] == null)
                {
                    ViewState.Add("ClientID", strClientID[0]);
                    GetDataByClientID(strClientID[0]);
                    GetAddressByClientID(strClientID[0]);
                }
                else
                {
                    if (ViewState["ClientID"].ToString().Trim().CompareTo(strClientID[0].Trim()) != 0)
                    {
                        GetDataByClientID(strClientID[0]);
                        GetAddressByClientID(strClientID[0]);
                        ViewState.Add("ClientID", strClientID[0]);
                    }
                }
            }
            //检测销售订单号
            if (txtSaleOrderID.ReadOnly == false && txtSaleOrderID.Text != "" && txtSaleOrderID.Text.ToString().Trim().Length > 9)
            {
                // The three order-number checks apply only while the number is typed by hand, that
                // is, while txtSaleOrderID is editable.
                JSUtil.Alert(this, "您输入的销售订单号的位数过大！(不大于9位)");
                JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();");
                return;
            }
            if (txtSaleOrderID.ReadOnly == false && txtSaleOrderID.Text != "" && !InspectSaleOrderID(txtSaleOrderID.Text.Trim()))
            {
                JSUtil.Alert(this, "您输入的销售订单号有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();");
                return;
            }
            if (txtSaleOrderID.ReadOnly == false && txtSaleOrderID.Text != "" && RepeatSaleOrderID(txtSaleOrderID.Text.Trim().ToString()))
            {
                JSUtil.Alert(this, "您输入的销售订单号已经被使用,请重新输入！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtSaleOrderID.focus();");
                return;
            }
            // A non-empty, editable prefix generates the number and locks txtSaleOrderID. This
            // runs on every such postback, so the number is rebuilt from the stored counter each
            // time.
            if (txtPrefix.ReadOnly == false && txtPrefix.Text.Trim() != "")
            {
                GetSaleOrderIDByPrefix(txtPrefix.Text.Trim().ToString());
                txtSaleOrderID.ReadOnly = true;
                txtSaleOrderID.BackColor = System.Drawing.Color.Silver;
            }
            else
            if (txtPrefix.ReadOnly == false)
            {
                // With the prefix cleared, a previously generated number is removed and the box
                // becomes editable for manual entry. A number the user already typed is kept.
                if (txtSaleOrderID.ReadOnly == true)
                {
                    txtSaleOrderID.Text = "";
                }
                txtSaleOrderID.ReadOnly = false;
                txtSaleOrderID.BackColor = System.Drawing.Color.White;
            }
            //检测输入日期
            if (txtInputDate.ReadOnly == false && txtInputDate.Text.Trim() != "" && !InsDate(txtInputDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的输入日期值有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtInputDate.focus();");
                return;
            }
            if (txtPrepDate.ReadOnly == false && txtPrepDate.Text.Trim() != "" && !InsDate(txtPrepDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的预出日期值有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrepDate.focus();");
                return;
            }
            //检测预出仓库
            if (txtDepot.ReadOnly == false && txtDepot.Text.Trim() != "")
            {
                string[] strDepotID = txtDepot.Text.Trim().ToString().Split('.');
                if (!InspectDepotID(strDepotID[0]))
                {
                    JSUtil.Alert(this, "您输入的预出仓库有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDepot.focus();");
                    return;
                }
            }
            //检测发票地址
            if (txtClientID.ReadOnly == false && txtClientID.Text.Trim() != "" && txtInvoiceAddress.Text.Trim() != "")
            {
                // The invoice address is re-checked only while the client box is editable and
                // non-empty, against the client ID before the first dot.
                string[] strInvoiceAddress = txtInvoiceAddress.Text.ToString().Trim().Split('.');
                string[] strClientIDTem = txtClientID.Text.ToString().Trim().Split('.');
                if (!InspectClientAddress(strInvoiceAddress[0], strClientIDTem[0]))
                {
                    JSUtil.Alert(this, "您输入的发票地址有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtInvoiceAddress.focus();");
                    return;
                }
            }
            //检测币种名称
            if (txtLucreName.ReadOnly == false && txtLucreName.Text.Trim() != "")
            {
                // A valid currency also sets the exchange rate: 人民币 is fixed at 1.00, and any
                // other currency takes the current month's stored rate when one exists.
                string[] strLucreName = txtLucreName.Text.ToString().Split('.');
                if (!InspectLucreName(strLucreName[0]))
                {
                    JSUtil.Alert(this, "您输入的货币名称有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtLucreName.focus();");
                    return;
                }
                else
                {
                    //设定汇率
                    if (strLucreName[0].ToString().Trim() == "人民币")
                    {
                        txtExchange_rate.Text = "1.00";
                    }
                    else
                    {
                        int iMonth = System.DateTime.Now.Month;
                        float f = GetExchange_RateByLucreName(strLucreName[0], iMonth);
                        if (f != -1)
                        {
                            txtExchange_rate.Text = f.ToString();
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region 加入数据库日志
        //加入数据库日志
        private void Log()
        {
            //连接与数据库Brametra,用于加入系统日志
            SqlCommand objSqlCmd = new SqlCommand();
            objSqlCmd.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            // Looks up the saved header's 自动编号 by the order number in the box. It passes that
            // value to DBUtil.WriteLog together with the user, the request's host address and the
            // fixed code 272. If the header is not found, nothing is logged.
            objSqlCmd.CommandText = string.Format("select  自动编号  from  销售订单_订单主表   where  销售订单号='{0}'", SqlText(txtSaleOrderID.Text.ToString().Trim()));
            SqlDataReader objReader = null;
            objReader = objSqlCmd.ExecuteReader();
            if (objReader.Read())
            {
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 272, objReader[0].ToString(), " 增加销售订单成功！");
            }
            objReader.Close();
            sqlConnection1.Close();
        }
        #endregion

        #region 加载后事件
        /// <summary>
        /// Runs on every request. After the login check and first-load setup it tests Session flags
        /// in a fixed order (strSelectMain, AddRow, AddRowByEdit, dtSave, SaveAdd, Event), handles
        /// the first one present and returns. Only when none is present does it go on to dialog
        /// results and blur checks, so moving a block changes which flag wins when several are set.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty user ID sends the browser to the login page, and Response.End
            // stops the rest of this request.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            //如果是第一次加载
            if (!this.IsPostBack)
            {
                //为销售订单号定义Onblur交互事件
                txtSaleOrderID.Attributes.Add("Onblur", "Blur()");

                //得到输入日期默认为当日
                txtInputDate.Text = System.DateTime.Today.ToShortDateString();
                // On first load both dates default to today as short date strings in the server
                // culture.
                txtPrepDate.Text = System.DateTime.Today.ToShortDateString();

                //得到状态默认为NA
                txtState.Text = "NA .未审核";

                //为需要的字段设置双击事件
                txtPrefix.Attributes.Add("Ondblclick", "dblPrefix()");
                // These calls add onblur and ondblclick attributes naming browser script
                // functions: double-click is tied to chooser scripts, and blur to Blur().
                txtPrefix.Attributes.Add("Onblur", "Blur()");
                txtClientID.Attributes.Add("Ondblclick", "dblClick()");
                txtClientID.Attributes.Add("Onblur", "Blur()");
                txtInputDate.Attributes.Add("Ondblclick", "dblClickDate()");
                txtPrepDate.Attributes.Add("Ondblclick", "dblClickDate1()");
                txtInputDate.Attributes.Add("Onblur", "Blur()");
                txtPrepDate.Attributes.Add("Onblur", "Blur()");
                txtAreaID.Attributes.Add("Ondblclick", "dblClkAreaID()");
                txtDepot.Attributes.Add("Ondblclick", "dblClkDepot()");
                txtDeptID.Attributes.Add("Ondblclick", "dblClkDeptID()");
                txtDepot.Attributes.Add("Onblur", "Blur()");
                txtFreightMode.Attributes.Add("Ondblclick", "dblClkFreightMode()");
                txtInvoiceAddress.Attributes.Add("Ondblclick", "dblClkInvoiceAddress()");
                txtGoodsAddress.Attributes.Add("Ondblclick", "dblClkGoodsAddress()");
                txtInvoiceAddress.Attributes.Add("Onblur", "Blur()");
                txtLucreName.Attributes.Add("Ondblclick", "dblClkLucreName()");
                txtLucreName.Attributes.Add("Onblur", "Blur()");
                txtGetheringTerm.Attributes.Add("Ondblclick", "dblClkGetheringTerm()");
                txtDealTerm.Attributes.Add("Ondblclick", "dblClkDealTerm()");
                txtCess.Attributes.Add("Ondblclick", "dblClkCess()");
                txtSaleMan.Attributes.Add("Ondblclick", "dblClkSaleMan()");
                txtDealTerm.Attributes.Add("Ondblclick", "dblClkDealTerm()");
                //预设前缀，单据编号，制单人，状态
                ShowData();
                // The first load ends in view mode with the proposed number visible. Add mode is
                // entered later through Session["Event"] = "Add".
                EnableTxtToFalseByEdit();
            }
            //如果点击了“显示明细按钮”
            #region 点击显示明细按钮
            if (Session["strSelectMain"] != null)
            {
                // Another frame asks for an order to be displayed by leaving its number in
                // Session. The number moves to ViewState so FillData and a later edit save can use
                // it. txtPrefix is emptied first, and InsBlurData generates numbers only from a
                // non-empty prefix.
                ViewState.Add("strSelectMain", Session["strSelectMain"].ToString());
                Session.Remove("strSelectMain");
                txtPrefix.Text = "";
                FillData();
                return;
            }
            #endregion
            //如果点击"增加"
            #region 当点击"增加"时，记录制单数据

            if (Session["AddRow"] != null)
            {
                // The flag is removed before validation, so a failed check is not retried on the
                // next postback.
                Session.Remove("AddRow");
                if (InspectData())
                {
                    // On success, the tax rate, discount, client ID and warehouse are handed over
                    // through Session. JSUtil.SubmitForm is then given the lower frame's form
                    // create_addbom.
                    if (ViewState["fCess"] != null)
                    {
                        Session.Add("fCess", (float)ViewState["fCess"]);
                    }
                    if (ViewState["fAgio"] != null)
                    {
                        Session.Add("fAgio", (float)ViewState["fAgio"]);
                    }
                    string[] strTemp = txtClientID.Text.ToString().Trim().Split('.');
                    Session.Add("strClientID", strTemp[0]);
                    Session.Add("strStockID", txtDepot.Text.ToString().Trim());
                    Session.Add("AddRow", "yes");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_addbom");
                }
                return;
            }
            #endregion

            //如果点击添加或编辑后的“保存”
            #region 添加或编辑后的"保存"
            if (Session["AddRowByEdit"] != null)
            {
                // Same hand-off for edit mode, also passing the allowed limits when present, and
                // then targeting the lower frame's form create_below.
                Session.Remove("AddRowByEdit");
                if (InspectDataByEdit())
                {
                    if (ViewState["fCess"] != null)
                    {
                        Session.Add("fCess", (float)ViewState["fCess"]);
                    }
                    if (ViewState["fAgio"] != null)
                    {
                        Session.Add("fAgio", (float)ViewState["fAgio"]);
                    }
                    string[] strTemp = txtClientID.Text.ToString().Trim().Split('.');
                    Session.Add("strClientID", strTemp[0]);
                    Session.Add("strStockID", txtDepot.Text.ToString().Trim());
                    if (txtUpperLimit.Text.Trim() != "")
                    {
                        Session.Add("UpperLimit", txtUpperLimit.Text.ToString().Trim());
                    }
                    if (txtLowerLimit.Text.Trim() != "")
                    {
                        Session.Add("LowerLimit", txtLowerLimit.Text.ToString().Trim());
                    }
                    Session.Add("AddRowByEdit", "yes");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
                }
                return;
            }
            #endregion
            //如果得到要保存的数据
            #region 要求保存，保存数据
            if (Session["dtSave"] != null)
            {
                // The detail frame supplies its rows as a DataTable in Session["dtSave"], which is
                // moved into ViewState so AddSaleOrderID and AddRecord can read it. The save runs
                // in order: InspectData, header insert, detail inserts, success flags, log, then
                // the counter update.
                DataTable dtSaveTemp = (DataTable)Session["dtSave"];
                Session.Remove("dtSave");
                ViewState.Add("dtSave", dtSaveTemp);
                ViewState.Add("strSaleOrderID", txtSaleOrderID.Text.ToString().Trim());
                if (InspectData() && AddSaleOrderID() != -1)
                {
                    // A failed detail insert removes the header and any inserted detail rows. The
                    // method then returns before the success flags and the top-frame submit are
                    // reached.
                    if (AddRecord() == -1)
                    {
                        DeleteSaleOrder(txtSaleOrderID.Text.ToString().Trim());
                        return;
                    }
                    Session.Add("SaveSucceed", "yes");
                    Session.Add("strSaleOrderID", txtSaleOrderID.Text.ToString().Trim());
                    Log();
                    // Only a generated number advances the prefix counter; a hand-typed number
                    // leaves the counter alone.
                    if (txtSaleOrderID.ReadOnly == true)
                    {
                        AddCurrentID();
                    }
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_top");
                }
                return;
            }
            #endregion
            //要求保存并且增加
            #region 保存并且增加
            if (Session["SaveAdd"] != null)
            {
                // Save-and-add only validates the header here and then hands over to the lower
                // frame's create_addbom. Nothing is written to the database in this request.
                Session.Remove("SaveAdd");
                if (InspectData())
                {
                    Session.Add("SaveAdd", "yes");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_addbom");
                }
                return;
            }
            #endregion
            //如单击了“增加”、“编辑”等按钮
            #region 点击按钮时

            if (Session["Event"] != null)
            {
                //增加时
                if (Session["Event"].ToString() == "Add")
                {
                    // Session["Event"] carries the toolbar action. Add, Edit, ExitAdd and ExitEdit
                    // switch the form between modes, and SaveEdit validates and saves the edited
                    // header.
                    EnableTxtToTrueByAdd();
                }
                else
                if (Session["Event"].ToString() == "Edit")
                {
                    EnableTxtToTrueByEdit();
                }
                else
                if (Session["Event"].ToString() == "ExitAdd")
                {
                    EnableTxtToFalseByAdd();
                }
                else
                if (Session["Event"].ToString() == "ExitEdit")
                {
                    EnableTxtToFalseByEdit();
                }
                else
                //要求保存
                if (Session["Event"].ToString() == "SaveEdit")
                {
                    // strFields is reset before InspectDataByEdit rebuilds it; SaveSaleOrderByEdit
                    // returns -1 when it is still null.
                    strFields = null;
                    if (InspectDataByEdit() && SaveSaleOrderByEdit() != -1)
                    {
                        EnableTxtToFalseByEdit();
                        Session.Add("SaveSuccessByEdit", "yes");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_top");
                    }
                }
                // The event is removed whether or not the save succeeded, so each toolbar action
                // runs once.
                Session.Remove("Event");
                return;
            }
            #endregion
            //加载后处理
            if (ShowTextBoxData() == 0)
            {
                // A handled dialog result or request ends the request here, so blur validation
                // does not run on the same postback.
                return;
            }
            InsBlurData();
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load and the two PreRender handlers before base.OnInit
        /// raises Init, so they are in place for this request.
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
            this.txtInvoiceAddress.PreRender += new System.EventHandler(this.txtInvoiceAddress_PreRender);
            this.txtGoodsAddress.PreRender += new System.EventHandler(this.txtGoodsAddress_PreRender);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Re-registers the hidden field with the value posted in this request. Dbl_InvoiceAddress
        /// is then present on every rendered page and carries its value to the next postback, where
        /// ShowTextBoxData reads it.
        /// </summary>
        private void txtInvoiceAddress_PreRender(object sender, System.EventArgs e)
    {
        //注册Dbl_InvoiceAddress控件为Register Hidden控件
        RegisterHiddenField("Dbl_InvoiceAddress", Request["Dbl_InvoiceAddress"]);
    }

    /// <summary>
    /// Does the same for Dbl_GoodsAddress, which drives the delivery-address chooser branch in
    /// ShowTextBoxData.
    /// </summary>
    private void txtGoodsAddress_PreRender(object sender, System.EventArgs e)
    {
        //注册Dbl_GoodsAddress控件为Register Hidden控件
        RegisterHiddenField("Dbl_GoodsAddress", Request["Dbl_GoodsAddress"]);
    }
    }
}
