/*
 * Three code-behind pages make up an application-category picker. The first page takes a category
 * name from Session["wang"] or the Event query value and keeps it in ViewState. ShowAll then looks
 * up that category, its approval-flow entries and each entry's starting steps, and writes them
 * into DIV1 as an HTML table of radio buttons. An Event of btnOk instead copies TextBox1 into
 * Session, sets window.returnValue and closes the window. The dialog page re-emits the Event
 * request value as a hidden field, and the middle page rewrites DIV1's text after its first colon
 * with the D_Bird query value.
 */
using System;
using System.Collections;
using System.Data;   
using System.Web.UI;
using System.Web.UI.WebControls;  
using System.Web.UI.HtmlControls; 
 
namespace brametra.Office.assistant
{
	public class application_maintain_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Its client-side button clicks are routed to the script function toolbar_onbuttonclick by
		/// an attribute added on each load.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl DIV1;
		/// <summary>
		/// ShowAll replaces this table after each query: first with the category rows, then with
		/// the flow-entry rows it loops over.
		/// </summary>
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		/// <summary>
		/// Holds the step rows of the flow entry that ShowAll is currently rendering.
		/// </summary>
		protected System.Data.DataTable Table1=new System.Data.DataTable();
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected string[] w_Flow;
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (SwitchCaseTables.ApplicationMaintainFrame==null)
            {
                // Builds the event-name-to-case table only once and shares it through the static
                // SwitchCaseTables.ApplicationMaintainFrame; unknown names look up to null and Page_Load returns without rendering.
                Hashtable cb1 = new Hashtable(20, 0.5f);
                cb1.Add("用车", 0);
                cb1.Add("车辆维修", 1);
                cb1.Add("办公用品领用", 2);
                cb1.Add("办公用品采购", 3);
                cb1.Add("用款", 4);
                cb1.Add("报销", 5);
                cb1.Add("会议室", 6);
                cb1.Add("公务接待", 7);
                cb1.Add("文档发布", 8);
                cb1.Add("btnOk", 9);
                SwitchCaseTables.ApplicationMaintainFrame = cb1;
            }
            Toolbar1.Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");
            // A Session value is rendered once and then cleared. If an Event query value is also
            // present, ShowAll runs again and overwrites DIV1.
            if (Session["wang"] != null && Session["wang"].ToString() != "")
            {
                ViewState["用品名称"] = Session["wang"].ToString();
                ShowAll();
                Session["wang"] = null;
            }
            if (Request.QueryString["Event"] != null)
            {
                string sEvent = Request.QueryString["Event"].ToString();
                object oEvent = SwitchCaseTables.ApplicationMaintainFrame[sEvent];
                // Names not in the table end the load with DIV1 left as it is.
                if (oEvent == null) return;
                // Cases 0 to 8 do the same thing: they store the event name as the category and
                // render its flows.
                switch ((int)oEvent)
                {
                    case 0://用车
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break;
                    case 1:
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break; ;
                    case 2://办公用品领用
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break;
                    case 3://办公用品采购
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break;
                    case 4://费用申请
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break;
                    case 5://报销申请
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break;
                    case 6://会议管理
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        this.ShowAll();
                        break;
                    case 7: //公务接待
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        ShowAll();
                        break;
                    case 8://文档发布
                        ViewState["用品名称"] = Request.QueryString["Event"].ToString();
                        ShowAll();
                        break;
                    case 9://选中点确定
                        // Session["流程序号"] takes whatever TextBox1 holds when the postback arrives.
                        Session["流程序号"] = TextBox1.Text;
						// The return value is set before the window closes so the opener can read
						// "SubmitForm".
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
						JSUtil.CloseWindow(this);
                        break;
                    default:
                       
                        break;
                }
                

            }
		}
		private void ShowAll()
		{
            // Single quotes are doubled so that a name such as O'Neil stays inside the SQL string
            // literal.
            string str = string.Format(" select * from 协同办公_事务类别  where 类别名称='{0}'", ViewState["用品名称"].ToString().Replace("'", "''"));
            DBZenberia oDataBase = new DBZenberia();
            oDataBase.ExecuteSelectCommand(str, "协同办公_申请类别");
            DTable = oDataBase.theDataSet.Tables["协同办公_申请类别"];
            // With no matching category, DIV1 keeps its previous markup and no table is started.
            if (DTable.Rows.Count < 1) return;
            // Only the first matching category row's number is used to find flow entries.
            str = string.Format("select * from 协同办公_审批流程入口 where 审请类别 ='{0}'", DTable.Rows[0]["类别编号"].ToString());
            DBZenberia oData = new DBZenberia();
            oData.ExecuteSelectCommand(str, "协同办公_审批流程入口");
            DTable = oData.theDataSet.Tables["协同办公_审批流程入口"];
            if (DTable.Rows.Count < 1) return;
            // k counts entry rows and n counts radio buttons across all entries. n gives each
            // button a unique id, from Radio1 up to RadioN.
            int k = 0, n = 0;
            string[] flow = new string[DTable.Rows.Count];
            DIV1.InnerHtml = "<TABLE border='1' bordercolor='lightblue' cellpadding='0' cellspacing='0' ><TR><TD colspan =2>当前申请类别：" + Server.HtmlEncode(ViewState["用品名称"].ToString()) + "</TD></TR>";
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                // For each entry, only the steps whose entry flag is '1' are fetched and shown as
                // choices.
                str = string.Format("select * from 协同办公_审批流程  where 入口序号='{0}' and  流程入口标志='1'", DTable.Rows[i]["入口序号"].ToString());
                DBZenberia oData1 = new DBZenberia();
                oData1.ExecuteSelectCommand(str, "协同办公_审批流程");
                Table1 = oData1.theDataSet.Tables["协同办公_审批流程"];
                flow[i] = DTable.Rows[i]["流程名称"].ToString();
                k++;
                // The path label uses the zero-based loop index, so the first entry is shown as
                // 审批路径0.
                DIV1.InnerHtml = DIV1.InnerHtml + "<TR><td align =center >审批路径" + i + "</td><TD align =center >" + Server.HtmlEncode(DTable.Rows[i]["流程名称"].ToString()) + "</TD></Tr>";
                for (int j = 0; j < Table1.Rows.Count; j++)
                {
                    n++;
                    // Every button shares the name B_wang, so only one can be selected. Its value
                    // is "step,entry"; for example, step 12 under entry 3 gives "12,3".
                    DIV1.InnerHtml = DIV1.InnerHtml + "<TR><td align =center ><input name=B_wang id=Radio" + n + " value=\"" + Server.HtmlEncode(Table1.Rows[j]["流程序号"].ToString() + "," + DTable.Rows[i]["入口序号"].ToString()) + "\"  type =radio></td><td align =center >" + Server.HtmlEncode(Table1.Rows[j]["审批点名称"].ToString()) + "</td></TR>";
                }
               
            }
            DIV1.InnerHtml = DIV1.InnerHtml + " <TR><Td colspan =2>请选择一个审批流程</td></TR>";
            // For example, two entries with 3 and 1 starting steps give k=2 and n=4.
            DIV1.InnerHtml = DIV1.InnerHtml + "<TR><Td colspan =2>有" + k + "个审批路径，" + n + "个审批流程<td></TR>";
            DIV1.InnerHtml = DIV1.InnerHtml + "</TABLE>";
		}
 

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Load handler is attached
			// before the Load event fires.
			base.OnInit(e);
		}
        
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
    /// <summary>
    /// It passes the Event value through to client script as a hidden field named qq.
    /// </summary>
    public class application_maintain_frame_dialog : System.Web.UI.Page
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Request["Event"] checks the query string, form, cookies and server variables in that
            // order, so it is not limited to the query string.
            this.Page.RegisterHiddenField("qq", Request["Event"]);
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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }

    public class application_middle : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl DIV1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Request.QueryString["D_Bird"] != null && Request.QueryString["D_Bird"] != "")
            {
                // Only the text before the first colon is kept. For example, "Status:old:x" with
                // D_Bird=new becomes "Status:new". An empty or missing D_Bird leaves the markup
                // text unchanged.
                this.DIV1.InnerText = this.DIV1.InnerText.Split(':')[0] + ":" + Request.QueryString["D_Bird"].ToString();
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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
