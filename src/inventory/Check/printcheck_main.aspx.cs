/*
 * Prints a stock-count report over a range of either 盘点单号 or 仓库编号 values, with the field chosen by
 * RadioButtonList1. Double-clicking a range box posts that box's key through HiddenCommon.
 * Page_Load saves the key in ViewState["KindCommon"] and opens a chooser dialog. On a later
 * postback it copies Session["thingNumber"] into the matching box and clears both values. The OK
 * button loads printcheckReport.rpt, filters it by the range, fills its three parameters, stores
 * the document in Session["reportSource"] and redirects to the shared print page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.IO;
using brametra;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.inventory.Check
{
	public class printcheck_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Label LabelStartGroup;
		protected System.Web.UI.WebControls.Label labelEndGroup;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{


			#region 网页载入时的权限检查代码，由系统产生
			// A session without a uid is sent to the login page, and Response.End stops the rest
			// of the request from running.
			if(  Session[ "uid" ] == null || Session[ "uid" ].ToString() == ""  )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" ) ;
				Response.End();
				return;

			}

			#endregion 网页载入时的权限检查代码

			if(!IsPostBack)
			{
				// Each attribute carries the box's key, the same string the HiddenCommon switch
				// below matches. The attributes are added only on first load because they persist
				// in view state across postbacks.
				txtStartNumber.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始编号')");
				txtEndNumber.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束编号')");
			}
			
			// When a box was just filled from the chooser, handled keeps the HiddenCommon branch
			// from reopening a dialog on the same postback.
			bool handled=false;
			if(Session["thingNumber"]!=null)
			{	
				// KindCommon records which box opened the chooser. Without it, a thingNumber left
				// in session is ignored and not cleared.
				if(ViewState["KindCommon"]!=null)
				{
					handled=true;
					switch(ViewState["KindCommon"].ToString())
					{
						case "开始编号":
						{
							// Warehouse mode casts thingNumber to string[] and takes element 0, so
							// that mode's chooser must store an array. Count-sheet mode just calls
							// ToString on the value.
							if(RadioButtonList1.Items[1].Selected)
							{
								txtStartNumber.Text=((string[])Session["thingNumber"])[0];
							}
							if(RadioButtonList1.Items[0].Selected)
							{
								txtStartNumber.Text=Session["thingNumber"].ToString();
							}
							// Both values are cleared so the chooser's result is consumed exactly
							// once.
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
						}
							break;
						case "结束编号":
						{
							if(RadioButtonList1.Items[1].Selected)
							{
								txtEndNumber.Text=((string[])Session["thingNumber"])[0];
							}
							if(RadioButtonList1.Items[0].Selected)
							{
								txtEndNumber.Text=Session["thingNumber"].ToString();
							}
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
						}
							break;
					}
				}
			}

			// The chooser page depends on the current mode: the Purchase warehouse dialog for item
			// 1, or checknumber_choose.aspx for item 0.
			if(!handled && Request["HiddenCommon"]!=null &&Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "结束编号":
						// The key is kept in ViewState so the postback after the dialog closes
						// knows which box to fill.
						ViewState["KindCommon"]=Request["HiddenCommon"];
						if(RadioButtonList1.Items[1].Selected)
						{
							JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"printcheck_main");
						}
						if(RadioButtonList1.Items[0].Selected)
						{
							JSUtil.OpenDialog(this,"checknumber_choose.aspx",380,500,"printcheck_main");
						}
						break;
					case "开始编号":
						ViewState["KindCommon"]=Request["HiddenCommon"];
						if(RadioButtonList1.Items[1].Selected)
						{
							JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"printcheck_main");
						}
						if(RadioButtonList1.Items[0].Selected)
						{
							JSUtil.OpenDialog(this,"checknumber_choose.aspx",380,500,"printcheck_main");
						}
						break;
					default:
						break;
				}
			}
			// On every load, this sends script that blanks HiddenCommon in the main frame's
			// printcheck_main form, so the same key is not posted again.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].printcheck_main.HiddenCommon.value=\"\"");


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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.printcheck_main_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{


			// Buttons are told apart by the exact ToString text of the sender, so these literals
			// must match what the toolbar button objects return.
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this) ;
				return;
			}

			if( sender.ToString() =="ToolbarButton - btnOK" )
			{

				#region 输入参数检查代码，通常是不能为空的文本框，由系统产生 

				// Only the end number is required. An empty start makes the lower bound '', which
				// every value satisfies.
				if( txtEndNumber.Text.Trim() == "" )
				{
					// Substring(3,4) takes four characters from index 3 of the end label, so the
					// label needs at least 7 characters. For "结束 仓库编号：" it yields "仓库编号".
					JSUtil.Alert( this , labelEndGroup.Text.Substring(3,4)+"不能为空！" );
					return;

				}

				#endregion 输入参数检查代码

				#region 打开报表的代码，由系统产生，若不需要，请删除

				ReportDocument crReportDocument = new ReportDocument();


				crReportDocument.Load( Server.MapPath(Request.ApplicationPath + "/inventory/Check/printcheckReport.rpt")) ;
				
				// Single quotes are doubled because the values go inside single-quoted literals in
				// the Crystal formula. For example, A'1 becomes 'A''1'.
				string startNumber=txtStartNumber.Text.Replace("'","''");
				string endNumber=txtEndNumber.Text.Replace("'","''");
				// Each radio item is tested on its own. If neither is selected, no selection
				// formula is set. With warehouse mode, A01 and A09 give {仓储库存_盘点数量.仓库编号}>='A01'
				// and …<='A09', which is a string comparison.
				if(RadioButtonList1.Items[1].Selected)
				{
					crReportDocument.DataDefinition.GroupSelectionFormula="{仓储库存_盘点数量.仓库编号}>='"
						+startNumber+"' and   {仓储库存_盘点数量.仓库编号}<='"+endNumber+"'";
				}
				if(RadioButtonList1.Items[0].Selected)
				{	
					crReportDocument.DataDefinition.GroupSelectionFormula="{仓储库存_盘点数量.盘点单号}>='"
						+startNumber+"' and   {仓储库存_盘点数量.盘点单号}<='"+endNumber+"'";

				}

				ParameterValues crParameters;	
				ParameterDiscreteValue crParameter ;


				crParameters=new ParameterValues();
				crParameter = new ParameterDiscreteValue();
				// bDisplay is the inverse of CheckBox1: a checked box sends false and an unchecked
				// box sends true.
				if(CheckBox1.Checked)
				{
					crParameter.Value = false;
				}
				else
				{
					crParameter.Value = true;
				}
				crParameters.Add(crParameter);
				// ApplyCurrentValues makes this one-item list the parameter's current value.
				crReportDocument.DataDefinition.ParameterFields["bDisplay"].ApplyCurrentValues(crParameters);


				// A new value and a new list are created for each parameter, so no two parameter
				// fields share one list.
				crParameter = new ParameterDiscreteValue();
				crParameters = new ParameterValues();
				// This default is kept when the lookup below finds no row.
				crParameter.Value = "系统管理员";

				// Finds the post name linked to the logged-in account. The uid has its quotes
				// doubled because it is inlined as a SQL literal. If several posts match, only row
				// 0 is used.
				string sql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session[ "uid" ].ToString().Replace("'","''")+"')";
				DBZenberia db=new DBZenberia();
				if( db.ExecuteSelectCommand( sql , "基础信息_岗位编号" ) > 0 )
				{
					crParameter.Value=db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();

				}
				crParameters.Add(crParameter);
				crReportDocument.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(crParameters);
				
				crParameter = new ParameterDiscreteValue();
				crParameters = new ParameterValues();
				// The caption uses the raw box text rather than the quote-doubled copies, because
				// it is a parameter value and not formula text.
				if(RadioButtonList1.Items[0].Selected)
				{
                    crParameter.Value="[盘点单号： "+txtStartNumber.Text+" --  "+txtEndNumber.Text+"]";

				}			
				if(RadioButtonList1.Items[1].Selected)
				{
					crParameter.Value="[仓库编号： "+txtStartNumber.Text+" --  "+txtEndNumber.Text+"]";

				}			

				crParameters.Add(crParameter);
				crReportDocument.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(crParameters);

				// The prepared document reaches the common print page through Session. The
				// redirect ends this request, so the help check below is not reached.
				Session[ "reportSource" ] = crReportDocument ;
				Response.Redirect( UIUtil.GetCommonPagePath( Request ) + "/Print/Default.htm" ) ;


				#endregion 打开报表的代码
                
			}
			if( sender.ToString()=="ToolbarButton - btnHelp"  )
			{

				#region 弹出帮助信息窗口的代码，由系统产生 

				// A static help file under the application's help folder takes priority. Otherwise
				// DBUtil is asked whether help is stored for this page, and only then is the
				// shared Help.aspx opened.
				if ( File.Exists( Server.MapPath( Request.ApplicationPath ) + "\\help\\inventory\\Check\\printcheck.htm" )  )
				{
					JSUtil.OpenIEWindowRight( this , "../../help/inventory/Check/printcheck.htm" ,  250  ) ;
					return;

				}

				if( DBUtil.IsHelpExists( "inventory/Check/printcheck.aspx"  ) )
				{
					JSUtil.OpenIEWindowRight( this , Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/printcheck.aspx" , 250 ) ;
					return;
				}

				JSUtil.Alert( this , "帮助不存在！" ) ;
				return;

				#endregion 

			}
            
		}
		
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing mode relabels both boxes and empties them, because a 盘点单号 value is not a
			// 仓库编号 value. The relabel also changes what the Substring call at the OK button
			// extracts.
			if(RadioButtonList1.Items[0].Selected)
			{
				LabelStartGroup.Text="起始 盘点数量：";
				labelEndGroup.Text="结束 盘点数量：";
				txtEndNumber.Text="";
				txtStartNumber.Text="";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				LabelStartGroup.Text="起始 仓库编号：";
				labelEndGroup.Text="结束 仓库编号：";
				txtEndNumber.Text="";
				txtStartNumber.Text="";
			}
		}



		private void printcheck_main_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is registered with the posted value, so the field is present on every
			// render. Clearing it on the client is done by the script emitted in Page_Load.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
