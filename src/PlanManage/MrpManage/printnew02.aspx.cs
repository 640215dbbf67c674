/*
 * Builds a Crystal Reports record-selection filter from the ticked CheckBoxList1 items, a fixed
 * MPS件 = 'N' condition and an optional cut-off date. It loads the report, stores it in
 * Session["reportSource"] and redirects to the common print page. When Hidden1 arrives as
 * "DblClicked", Page_Load opens the date dialog, and a date left in Session["ChooseDate"] fills
 * the box on a later request. The date limit is added only while CheckBox1 is ticked, and
 * CheckBox1 also enables or disables the date box.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using CrystalDecisions.CrystalReports.Engine;

	public class printnew02 : System.Web.UI.Page
    {
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.
			Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

       private void Page_Load(object sender, System.EventArgs e)
		{
		   this.txtDate.Attributes.Add("ondblclick","DblClick()");

			// The marker is cleared before the dialog opens, so the next postback does not open
			// the dialog again.
			if (this.Hidden1.Value.Equals("DblClicked"))
			{
				this.Hidden1.Value=null;
				JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"printnew02");
				return;
			}
			
			// The chosen date is copied once and then removed, so later postbacks keep whatever
			// the user types.
			if (Session["ChooseDate"] !=null)
			{
				this.txtDate.Text=Session["ChooseDate"].ToString();
				Session["ChooseDate"]=null;
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				//关闭按钮
				JSUtil.CloseWindow(this);
				return;
			}
            
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				if ( File.Exists(Server.MapPath( Request.ApplicationPath)+@"\help\PlanManage\MrpManage\printnew.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/printnew.htm",250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MrpManage/printnew.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/printnew.aspx",250);
				}
				else
				{
					JSUtil.Alert(this ,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnPrint")
		     {
				string sql0="";
				
				//构成选择查询条件项目
				for (int i=0;i<this.CheckBoxList1.Items.Count;i++)
				{
					if (this.CheckBoxList1.Items[i].Selected)
					{
						sql0 +="  {物料档案_基本档案.购制}='" +this.CheckBoxList1.Items[i].Value+ "'  OR";					
					} 
				}
				// TrimEnd removes trailing O and R characters, which drops the final dangling OR.
				// Each item's condition ends in a quote and spaces, so the trim stops there.
				sql0=sql0.TrimEnd(new char[] {'O','R'});
				if (sql0.Length>0) sql0="("+sql0+")";
				sql0=sql0+" AND {计划管理_供需展开.MPS件}='N' ";
				// With nothing ticked the filter would begin with AND, because " AND {..MPS件}='N'
				// " trims to "AND {...}='N'". TrimStart then reduces it to " {...}='N'".
				sql0=sql0.Trim().TrimStart(new char[] {'A','N','D'});
				if (this.CheckBox1.Checked)
				{
					try
					{
						// Parse only validates the text. An unparseable date throws, and the catch
						// clears the box, shows an alert and skips printing.
						DateTime.Parse(this.txtDate.Text).ToShortDateString();
						sql0=sql0 +" and {计划管理_供需展开.供需日期}< CDate('" + FormulaString(this.txtDate.Text) + "')";
					}
					catch
					{
						this.txtDate.Text=null;
						JSUtil.Alert(this,"日期格式无效");
						return;	
					}					
				}

				//用rpt			
				//先编写rpt,再打印	
				CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = new ReportDocument();
				rpt.Load(Server.MapPath(Request.ApplicationPath + "/PlanManage/MrpManage/CrystalReport5.rpt"));
				// The filter is appended to any formula already stored in the report file.
				rpt.DataDefinition.RecordSelectionFormula += sql0 ;
				Session["reportSource"] = rpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");			
			} 
		}

		/// <summary>
		/// Doubles single quotes so a value stays inside a quoted formula literal, so O'B becomes
		/// O''B. A null value yields an empty string.
		/// </summary>
		private static string FormulaString(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.CheckBox1.Checked)
			{
				this.txtDate.Enabled=true;
				this.txtDate.BackColor=Color.White;				
			}
			else
			{
				this.txtDate.Text=null;
				this.txtDate.BackColor =Color.Silver;
				this.txtDate.Enabled=false;
			}
		}

	}
}
