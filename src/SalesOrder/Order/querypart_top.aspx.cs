/*
 * Collects a shipment-date range and status checkboxes, turns them into a SQL where term, and
 * drives the main frame through Session flags and form submits. The Query button and every status
 * checkbox change call InsTextBox and then InsCheckBox, store the term as strQueryTerm together
 * with strQuery, and submit querypart_main. The Search and Filter buttons open a dialog or ask the
 * main frame for its table. Once a dialog sets Event, this page relabels that button 全部 and
 * submits the main frame; clicking 全部 sends ShowAll to restore the full list. Page_Load also
 * handles date-picker double clicks and the EnableSearch_Filter reply from the main frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
//连接数据库
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;


namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// querypart_top 的摘要说明。
	/// </summary>
	public class querypart_top : System.Web.UI.Page
	{
		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Stays null until the first condition is added. Each builder tests for null to decide
		/// whether to put "and" before its own fragment.
		/// </summary>
		protected string strQueryTerm=null;
		
		protected System.Web.UI.WebControls.Label Label1; 
		protected System.Web.UI.WebControls.Label Label2; 
		protected System.Web.UI.WebControls.CheckBox cbxNA; 
		protected System.Web.UI.WebControls.CheckBox cbxOP; 
		protected System.Web.UI.WebControls.CheckBox cbxSH; 
		protected System.Web.UI.WebControls.CheckBox cbxCL; 
		protected System.Web.UI.WebControls.CheckBox cbxPE; 
		protected System.Web.UI.WebControls.TextBox txtBeginDate; 
		protected System.Web.UI.WebControls.TextBox txtEndDate; 
		
		/// <summary>
		/// Returns false when Convert.ToDateTime throws on the text, using the current culture;
		/// otherwise true.
		/// </summary>
		private bool InsDate(String strDate)
		{
			try
			{
				Convert.ToDateTime(strDate);
			}
			catch
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Formats as an eight-digit date followed by time to milliseconds, with invariant culture,
		/// so the server receives the same literal whatever the web culture.
		/// </summary>
		private string SqlDate(String strDate)
		{
			return Convert.ToDateTime(strDate).ToString("yyyyMMdd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Each unchecked status adds an exclusion, and checked ones add nothing. For example, with
		/// no date term and only NA and CL unchecked, the term becomes " A.状态!='NA'  and
		/// A.状态!='CL' ".
		/// </summary>
		private void InsCheckBox()
		{
			if(!cbxNA.Checked)
			{
				if (strQueryTerm!=null)
					strQueryTerm+=" and ";
				strQueryTerm+=" A.状态!='NA' ";
			}
			if(!cbxCL.Checked)
			{
				if (strQueryTerm!=null)
					strQueryTerm+=" and ";
				strQueryTerm+=" A.状态!='CL' ";
			}
			if(!cbxOP.Checked)
			{
				if (strQueryTerm!=null)
					strQueryTerm+=" and ";
				strQueryTerm+=" A.状态!='OP' ";
			}
			if(!cbxPE.Checked)
			{
				if (strQueryTerm!=null)
					strQueryTerm+=" and ";
				strQueryTerm+=" A.状态!='PE' ";
			}
			if(!cbxSH.Checked)
			{
				if (strQueryTerm!=null)
					strQueryTerm+=" and ";
				strQueryTerm+=" A.状态!='SH' ";
			}

		}
		/// <summary>
		/// Returns -1 after showing an alert on bad input, otherwise 0. "ALL" means no bound. An
		/// empty start date also means no bound, but an empty end date is rejected. Valid dates
		/// append 预出货日&gt;= and 预出货日&lt;= comparisons.
		/// </summary>
		private int InsTextBox()
		{
			if(txtBeginDate.Text.ToString().Trim()!="ALL" && txtBeginDate.Text.Trim()!="")
			{
				if( this.InsDate(txtBeginDate.Text.ToString().Trim())==false )	 //若输入日期错误则返回-1
				{
					JSUtil.Alert(this," 您输入的起始预计出货日有误！");
					return -1;
				}
				if(strQueryTerm!=null)
					strQueryTerm+=" and ";
				strQueryTerm=strQueryTerm+" 预出货日>= '"+this.SqlDate(txtBeginDate.Text.ToString().Trim())+"'";
							
			}
						

			// This check runs after a start bound may already have been appended, so callers must
			// discard the term on -1.
			if(txtEndDate.Text.Trim()=="")
			{
				JSUtil.Alert(this," 结束预计出货日不能为空！");
				return -1;
			}

			if(txtEndDate.Text.ToString().Trim()!="ALL")
			{
				if( this.InsDate(txtEndDate.Text.ToString().Trim())==false)	 //若输入日期错误则返回-1
				{
					JSUtil.Alert(this," 您输入的结束预计出货日有误！");
					return -1;
				}

				if(txtBeginDate.Text.ToString().Trim()!="ALL" && txtBeginDate.Text.ToString().Trim()!="")
				{
					DateTime dateBegin=Convert.ToDateTime(txtBeginDate.Text.ToString().Trim());
					DateTime dateEnd=Convert.ToDateTime(txtEndDate.Text.ToString().Trim());
					// The order check only runs when both fields hold dates; with a start of ALL,
					// any valid end date is accepted.
					if(dateBegin>dateEnd)	 
					{
						JSUtil.Alert(this," 结束预计出货日不能小于起始预计出货日！");
						return -1;
					}

					if(strQueryTerm!=null)
						strQueryTerm+="and ";
					
					strQueryTerm=strQueryTerm+" 预出货日<= '"+this.SqlDate(txtEndDate.Text.ToString().Trim())+"'";
				}
				else        
				{
					if(strQueryTerm!=null)
						strQueryTerm+="and ";

					strQueryTerm=strQueryTerm+" 预出货日<= '"+this.SqlDate(txtEndDate.Text.ToString().Trim())+"'";
				}
			}

			return 0;
		}
		
		/// <summary>
		/// Works in a fixed order: login check, first-load setup, then the tblShowFilter,
		/// date-picker, EnableSearch_Filter and Event flags. The early returns mean at most one of
		/// tblShowFilter, ChooseDateTime or EnableSearch_Filter is handled per request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				//设置工具条
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "494"); //494
				// Search and filter stay disabled until the main frame reports that it has rows.
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
				
				//为文本框添加JavaScript处理函数
				txtBeginDate.Attributes.Add("onfocus","textbox_onfocus(this)");
				// These handlers are client-side script functions that the server only attaches.
				txtBeginDate.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				txtEndDate.Attributes.Add("onfocus","textbox_onfocus(this)");
				txtEndDate.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				txtBeginDate.Attributes.Add("Ondblclick","dblClick()");
				txtEndDate.Attributes.Add("Ondblclick","dblClick1()");

				//为预出货日起始与结束范围赋初值
				txtBeginDate.Text="ALL";
				txtEndDate.Text="ALL";

				//设置状态的CheckBox初始值
				cbxCL.Checked=true;
				cbxNA.Checked=true;
				cbxOP.Checked=true;
				cbxPE.Checked=true;
				cbxSH.Checked=true;
			}

			//从筛选下拉栏返回的信息
			if(Session["tblShowFilter"]!=null)
			{
				// The main frame's table is renamed to tblShowBom, the key
				// querypart_filter_frame's Page_Load reads, before that dialog is opened.
				DataTable tblShowBom = (DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",tblShowBom);
				Session.Remove("tblShowFilter");
				JSUtil.OpenDialog(this,"querypart_filter_dialog.aspx",380,285,"querypart_top");
				return;
			}

			//处理日期的双击事件
			if(Request["Dbl_BeginDate"]=="true")
			{
				// The hidden field is reset so the dialog does not reopen on the next postback.
				// The ViewState marker remembers which box asked for the date.
				JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginDate.value=\"false\";");
				this.ViewState.Add("strBeginDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"querypart_top");
			}
			if(Request["Dbl_EndDate"]=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.Dbl_EndDate.value=\"false\";");
				this.ViewState.Add("strEndDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"querypart_top");
			}

			//处理具体日期对话框传回的信息
			if(Session["ChooseDateTime"]!=null)
			{
				// If both markers are set, the start date takes the chosen value and the end
				// marker stays for a later pick.
				if(this.ViewState["strBeginDate"]!=null)
				{
					this.ViewState.Remove("strBeginDate");
					txtBeginDate.Text=Session["ChooseDateTime"].ToString().Trim();
				}
				else if(this.ViewState["strEndDate"]!=null)
				{
					this.ViewState.Remove("strEndDate");
					txtEndDate.Text=Session["ChooseDateTime"].ToString().Trim();
				}
                
				Session.Remove("ChooseDateTime");

				return;
			}

			//从主区域传来的信息
			if(Session["EnableSearch_Filter"]!=null)
			{
				// Set by querypart_main's ShowAll from whether its query returned rows.
				if(Session["EnableSearch_Filter"].ToString()=="true")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
				}
				else if(Session["EnableSearch_Filter"].ToString()=="false")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
				}
				Session.Remove("EnableSearch_Filter");

				return;

			}

			// Event is left set here. querypart_main clears it after running the search or filter
			// that this submit triggers.
			if(Session["Event"]!=null)
			{
				ToolbarButton ltb;
                switch(Session["Event"].ToString())
				{
					
					case "Search":
						ltb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						(ltb as ToolbarLabel).Text="全部";
						(ltb as ToolbarLabel).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
						break;
					case "Filter":
						ltb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						(ltb as ToolbarLabel).Text="全部";
						(ltb as ToolbarLabel).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
						break;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtBeginDate.PreRender+=new System.EventHandler(txtBeginDate_PreRender);
			this.txtEndDate.PreRender+=new System.EventHandler(txtEndDate_PreRender);
			this.cbxNA.CheckedChanged+=new System.EventHandler(cbxNA_CheckedChanged);
			this.cbxOP.CheckedChanged+=new System.EventHandler(cbxOP_CheckedChanged);
			this.cbxSH.CheckedChanged+=new System.EventHandler(cbxSH_CheckedChanged);
			this.cbxCL.CheckedChanged+=new System.EventHandler(cbxCL_CheckedChanged);
			this.cbxPE.CheckedChanged+=new System.EventHandler(cbxPE_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//工具栏的点击事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's text form "ToolbarButton - id".
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}

			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton ltb0=null;
				if (UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch")==null)
					return;
				else
					ltb0 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				
				// The label shows the mode. 搜索 opens the search dialog, and anything else (全部)
				// restores the unsearched list.
				if((ltb0 as ToolbarLabel).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"querypart_top");
					// Resubmitting this frame lets Page_Load see the Event set by the dialog.
					JSUtil.SubmitForm(this,"querypart_top");
				}
				else
				{
					(ltb0 as ToolbarLabel).Text="搜索";
					(ltb0 as ToolbarLabel).ImageUrl = "../../images/search.png";
				
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
				}
			}

			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton ltb1=null;
				if (UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter")==null)
					return;
				else
					ltb1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");

				// 筛选 asks the main frame for its cached table, and the reply arrives as
				// tblShowFilter on a later load of this page.
				if((ltb1 as ToolbarLabel).Text=="筛选")
				{
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
				}
				else
				{
					(ltb1 as ToolbarLabel).Text="筛选";
					(ltb1 as ToolbarLabel).ImageUrl = "../../images/filter.png";
				
					// ShowAll in the main frame reruns the query with the term still held in its
					// ViewState.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnQuery") 
			{
				// On a date error, no flags are set and the main frame keeps its current rows.
				if(this.InsTextBox()==-1)
				{
					return;
				}

				this.InsCheckBox();

				// With all dates ALL and every box checked, no term is stored, and the main frame
				// lists every joined line.
				if(strQueryTerm!=null)
					Session.Add("strQueryTerm",strQueryTerm);
				
				Session.Add("strQuery","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//为离线查看帮助准备的。
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+ "\\help\\SalesOrder\\Order\\querypart.htm"))//根据文件是否存在来判断启动html Help或Database版Help
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/querypart.htm",250);
					return;
				}

				//使用数据库数据建立的help网页。为在线方式准备的。
				String strHelpFileName="SalesOrder/Order/querypart.aspx";
				// Without a local help file, the database-backed help page is tried. If that is
				// missing too, an info message from the database class is shown.
				if(DBUtil.IsHelpExists(strHelpFileName))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName="+strHelpFileName,250);
					return;
				}
				ZenberiaDataBase zenberiaDB=new ZenberiaDataBase();

				JSUtil.Alert(this, zenberiaDB.Info(1400));
			}
		}

		private void txtBeginDate_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers the posted value on each render, so the double-click flag survives into
			// the next postback.
			this.RegisterHiddenField("Dbl_BeginDate",Request["Dbl_BeginDate"]);
		}
		private void txtEndDate_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("Dbl_EndDate",Request["Dbl_EndDate"]);
		}

		

		/// <summary>
		/// Performs the same steps as the Query button, so toggling a status reruns the query with
		/// the current dates.
		/// </summary>
		private void cbxNA_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.InsTextBox()==-1)
			{
				return;
			}
			this.InsCheckBox();

			if(strQueryTerm!=null)
				Session.Add("strQueryTerm",strQueryTerm);
			
			Session.Add("strQuery","yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
		}
		private void cbxPE_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.InsTextBox()==-1)
			{
				return;
			}
			this.InsCheckBox();

			if(strQueryTerm!=null)
				Session.Add("strQueryTerm",strQueryTerm);
			
			Session.Add("strQuery","yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
		}
		private void cbxOP_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.InsTextBox()==-1)
			{
				return;
			}
			this.InsCheckBox();

			if(strQueryTerm!=null)
				Session.Add("strQueryTerm",strQueryTerm);
			
			Session.Add("strQuery","yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
		}
		private void cbxSH_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.InsTextBox()==-1)
			{
				return;
			}
			this.InsCheckBox();

			if(strQueryTerm!=null)
				Session.Add("strQueryTerm",strQueryTerm);
			
			Session.Add("strQuery","yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
		}
		private void cbxCL_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.InsTextBox()==-1)
			{
				return;
			}
			this.InsCheckBox();

			if(strQueryTerm!=null)
				Session.Add("strQueryTerm",strQueryTerm);
			
			Session.Add("strQuery","yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].querypart_main");
		}
	}
}
