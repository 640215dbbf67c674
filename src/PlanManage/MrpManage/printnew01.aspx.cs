/*
 * Print options for CrystalReport5.rpt. The user ticks make/buy types in CheckBoxList1 and may
 * enable a cut-off date, and btnPrint turns those choices into a record selection formula. It then
 * stores the report in Session["reportSource"] and redirects to the shared print page. The date
 * box uses two requests: "DblClicked" in Hidden1 opens the date picker, and a later request copies
 * Session["ChooseDate"] into txtDate.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		printnew01 的摘要说明。
	/// </summary>
	public class printnew01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
        
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.txtDate.Attributes.Add("ondblclick","DblClick()");
            // Hidden1 is cleared before the dialog opens, so the picker opens once per
            // double-click.
            if(this.Hidden1.Value.Equals("DblClicked"))
            {
                this.Hidden1.Value=null;
                JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"printnew01");
            }
            else
            {
                // The picked date is copied once, and clearing the session value stops it from
                // overwriting a date the user types later.
                if(Session["ChooseDate"]!=null)
                {
                    this.txtDate.Text=Session["ChooseDate"].ToString();
                    Session["ChooseDate"] = null;
                }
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            // The date box is usable only while CheckBox1 is ticked. Unticking empties the box and
            // greys it out.
            if (this.CheckBox1.Checked == true)
            {
                this.txtDate.Enabled = true;
                this.txtDate.BackColor = Color.White;
            }
            else
            {
                this.txtDate.Text = null;
                this.txtDate.BackColor = Color.Silver;
                this.txtDate.Enabled = false;
            }
        }

        #region 导航条事件
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            switch(sender.ToString())
            {
                case "ToolbarButton - btnExit":
                    JSUtil.CloseWindow(this);
                    break;
                case "ToolbarButton - btnHelp":
                    if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\printnew.htm"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/printnew.htm",250);
                    }
                    else if(DBUtil.IsHelpExists("PlanManage/MrpManage/printnew.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/printnew.aspx",250);     
                    }
                    else
                    {
                        ZenberiaDataBase  hxaccess=new ZenberiaDataBase();
                        JSUtil.Alert(this,hxaccess.Info(1400));
                    }                        
                    break;
                case "ToolbarButton - btnPrint":
                    string sWhere="";
                    int i;
                    // Each ticked item adds one OR term on 物料档案_基本档案.购制. For example, with P and M
                    // ticked, sWhere becomes "  {…}='P'  OR  {…}='M'  OR".
                    for (i = 0; i < this.CheckBoxList1.Items.Count; i++)
                    {
                        if (this.CheckBoxList1.Items[i].Selected)
                        {
                            sWhere=sWhere+"  {物料档案_基本档案.购制}='"+ this.CheckBoxList1.Items[i].Value +"'  OR";
                        }
                    }
                    // TrimEnd strips the trailing OR, and the terms are then wrapped in
                    // parentheses and joined with AND. The example becomes "(  {…}='P'  OR
                    // {…}='M'  ) AND {计划管理_供需展开.MPS件}='N' ". With nothing ticked, only the
                    // MPS件='N' condition remains.
                    sWhere=sWhere.TrimEnd('O','R');
                    if (sWhere.Length > 0)
                    {
                        sWhere = "(" + sWhere + ") AND";
                    }
                    sWhere=sWhere+" {计划管理_供需展开.MPS件}='N' ";
                    if (CheckBox1.Checked == true)
                    {
                        try
                        {
                            // The parse only checks that the text is a date. The formula embeds
                            // the text as typed inside CDate, keeping rows whose 供需日期 falls before
                            // that day. Text that fails to parse clears the box, shows an alert
                            // and returns without printing.
                            System.DateTime tSrt=DateTime.Parse(txtDate.Text);
                            string dToDbDate=tSrt.ToShortDateString();
                            sWhere = sWhere + " and {计划管理_供需展开.供需日期}< CDate('" + this.txtDate.Text + "')";
                        }
                        catch
                        {
                            this.txtDate.Text = null; 
                            JSUtil.Alert(this, "日期格式无效");
                            return;
                        }
                    }
                    CrystalDecisions.CrystalReports.Engine.ReportDocument reportsource2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    reportsource2.Load(Server.MapPath(Request.ApplicationPath + "/PlanManage/MrpManage/CrystalReport5.rpt"));
                    // The conditions are appended to the formula already in the report. The
                    // redirect ends the response, so no later code in this handler runs.
                    reportsource2.DataDefinition.RecordSelectionFormula = reportsource2.DataDefinition.RecordSelectionFormula + sWhere;
                    Session["reportSource"] = reportsource2;
                    Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
                    break;
                default:
                    break;
            }
        }
        #endregion
	}
}
