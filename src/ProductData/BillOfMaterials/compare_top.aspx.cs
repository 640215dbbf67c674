/*
 * Runs the top frame of a two-item comparison screen. It reads two item codes from text boxes,
 * looks each one up to label a three-choice radio list, and reacts to toolbar clicks by storing
 * the codes and an event name in Session and then submitting or reloading the sibling frames
 * frame_main and frame_print_output. Page_Load works in a fixed order: it resets state on first
 * load, toggles buttons, rebuilds labels, navigates on a selection, checks login, does one-time
 * setup, handles client flag fields, consumes handed-off codes and finally acts on
 * Session["Event"]. The fullcheck page does nothing beyond wiring an empty load handler.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Xml.Serialization;
namespace brametra.ProductData.BillOfMaterials
{
	public class compare_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// One connection per page instance, built from the app setting. Every query below opens it
		/// just before executing and closes it right after its reader.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.IsPostBack)
			{
				this.ViewState.Add("iPage",-1);
				Session.Remove("arrLst_A");
				Session.Remove("arrlst_B");
				Session.Remove("CompareStuffA");
				Session.Remove("CompareStuffB");
				Session.Remove("Event_Compare");
			}

			// CompareStuffA is set only by the Compare, Print and Output buttons, so these buttons
			// stay disabled until one of those has run.
			if (Session["CompareStuffA"] != null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
				//set the print and output is enable
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
				//set the print and output is not enable
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",false);
			}

			// Labels are rebuilt on every request. The radio list needs at least three items,
			// because items 1 and 2 receive the per-code text.
			if ( TextBox1.Text != "" && TextBox2.Text != "")
			{
				RadioButtonList1.Visible				=	true;
				// Pass 0 handles TextBox1 and pass 1 handles TextBox2. Each pass writes item i+1
				// and extends item 0.
				for(int i=0;i<2;i++)
				{
					System.Data.SqlClient.SqlCommand scm		=	new System.Data.SqlClient.SqlCommand();
					string	strBomID						=	null;
					if(i==0)
					{
						strBomID							=	TextBox1.Text;					
					}
					else if(i==1)
					{
						strBomID							=	TextBox2.Text;
					}
					scm.Connection=sqlConnection1;
					scm.CommandText="Select  物料编号,物料名称,物料规格  from  物料档案_基本档案  where  物料编号=@BomID";
					// The parameter keeps the typed code out of the SQL text. Trimming means
					// surrounding spaces do not prevent a match.
					scm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BomID",strBomID.Trim()));
					sqlConnection1.Open();
					System.Data.SqlClient.SqlDataReader sdr=scm.ExecuteReader();
					if(sdr.Read())
					{
						RadioButtonList1.Items[i+1].Text	=	Server.HtmlEncode(sdr[0].ToString().Trim())+"，"+Server.HtmlEncode(sdr[1].ToString().Trim())+"，"+Server.HtmlEncode(sdr[2].ToString().Trim())+"，"+"<FONT face=\"宋体\"><DIV style=\"DISPLAY: inline; FONT-SIZE: 10pt; COLOR: red; BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none\" ms_positioning=\"FlowLayout\">专用件</DIV></FONT>"+" 。";
						// strBomID is replaced by the item name when a row is found, and otherwise
						// stays the typed code. For example, a found code A1 with name Bolt makes
						// item 0 start "Bolt&nbsp和&nbsp".
						strBomID							=	sdr[1].ToString().Trim();
					}

					sdr.Close();
					sqlConnection1.Close();
					if (i==0)
					{
						// This plain assignment discards last request's text, so item 0 is rebuilt
						// from scratch before pass 1 appends to it.
						RadioButtonList1.Items[0].Text	=	Server.HtmlEncode(strBomID)+"&nbsp"+"和"+"&nbsp";
					}
					else
					{
						RadioButtonList1.Items[0].Text		=	RadioButtonList1.Items[0].Text+Server.HtmlEncode(strBomID)+@"&nbsp<FONT face=""宋体""><DIV style=""DISPLAY: inline; FONT-SIZE: 10pt; COLOR: red; BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none"" ms_positioning=""FlowLayout"">公用件</DIV></FONT>"+@"。";
					}
				}
			}
			else
			{
				RadioButtonList1.Visible	=false;
			}
 
			// A pending Session["Event"] is handled at the end of the method instead, so this
			// block is skipped while one exists.
			if (RadioButtonList1.SelectedIndex>-1&&Session["Event"]==null)
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tb == null)
				{
					return;
				}
				// A button left in its "全部" state from an earlier Search or Filter is reset to its
				// normal label and icon only when the user moved to a different section.
				if ((tb.Text=="全部")&&(int)this.ViewState["iPage"]!=this.RadioButtonList1.SelectedIndex)
				{
					tb.Text = "搜索";
					tb.ImageUrl = "../../images/search.png";	
				}	
				
				tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tb == null)
				{
					return;
				}
				if ((tb.Text=="全部")&&((int)this.ViewState["iPage"]!=this.RadioButtonList1.SelectedIndex))
				{
					tb.Text = "筛选";
					tb.ImageUrl = "../../images/filter.png";
				}	
				
				// The main frame is reloaded on every qualifying postback, not only when the index
				// changes. IsPage records which section page was loaded.
				if(RadioButtonList1.SelectedIndex==0)
				{
					Session.Add("IsPage","top");

					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"compare_main_top.aspx\"");
				}
				if(RadioButtonList1.SelectedIndex==1)
				{
					Session.Add("IsPage","middle");

					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"compare_main_middle.aspx\"");
				}
				if(RadioButtonList1.SelectedIndex==2)
				{
					Session.Add("IsPage","below");

					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"compare_main_below.aspx\"");
				}

				this.ViewState.Add("iPage",RadioButtonList1.SelectedIndex);
			}
			
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Response.End stops the request here, so nothing below runs for a user without a
				// session uid.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"360");
				if(Session["nMenuNO"] !=null)
				{
					// The size string is expected as three comma-separated parts. For example,
					// "800,600,max" gives an upper bound of 2, a width of 800 and a height of 600.
					string strTemp		=	DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strTemp!=null)
					{
						string[] arrTemp	=	strTemp.Split(new Char[] {','});
						if(arrTemp.GetUpperBound(0)==2&&arrTemp[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							// A part that is not a number is ignored, and the dialog keeps its
							// default width or height.
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(arrTemp[0]);
							}
							catch(Exception er)
							{
							}
							
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(arrTemp[1]);
							}
							catch(Exception er)
							{
							}
						}
					}
				}
				// These handlers run only in the browser. They call client functions that set the
				// TransTB and txt hidden fields this method reads on the next postback.
				TextBox1.Attributes.Add("OnDblClick","TB1_DblClick();"); 
				TextBox2.Attributes.Add("OnDblClick","TB2_DblClick();");
				TextBox1.Attributes.Add("onblur","txt1_onblur();"); 
				TextBox2.Attributes.Add("onblur","txt2_onblur();"); 
			}
			
			if (Request["TransTB1"]=="true")
			{
				JSUtil.ExecuteStartup(this, "window.document.all.txt1.value=\"false\";");
				JSUtil.ExecuteStartup(this,"document.all.TransTB1.value=\"false\"");
			}
			
			if (Request["TransTB2"]=="true")
			{
				JSUtil.ExecuteStartup(this, "window.document.all.txt2.value=\"false\";");
				JSUtil.ExecuteStartup(this,"document.all.TransTB2.value=\"false\"");
			}
			
			// The flag is reset first so the lookup runs once per blur rather than on every later
			// postback.
			if (Request["txt1"]=="true" &&  Request["TransTB1"]!="true")
			{
				JSUtil.ExecuteStartup(this, "window.document.all.txt1.value=\"false\";");
				JSUtil.Alert(this,string.Format("{0}",TextBox1.Text));
				InspectBomID(TextBox1.Text.ToString().Trim());
			}
			
			if (Request["txt2"]=="true" && Request["TransTB2"]!="true" )
			{
				JSUtil.ExecuteStartup(this, "window.document.all.txt2.value=\"false\";");
				JSUtil.Alert(this,string.Format("{0}",TextBox2.Text));
				InspectBomID(TextBox2.Text.ToString().Trim());
			}
			
			if (Session["BomID"]!=null)
			{
				TextBox1.Text=	Session["BomID"].ToString();
				Session.Remove("BomID");
				InspectBomID(TextBox1.Text.ToString().Trim());
			}
			if (Session["BomID1"]!=null)
			{
				TextBox2.Text=	Session["BomID1"].ToString();
				Session.Remove("BomID1");
				InspectBomID(TextBox2.Text.ToString().Trim());
			}
			// Search and Filter switch their button to the "全部" state and resubmit the current
			// section's form in the main frame. Any other Event value, such as Print_top, matches
			// no case and does nothing here.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(tb == null)
						{
							return;
						}
						tb.Text = "全部";
						tb.ImageUrl = "../../images/all.png";
						if(RadioButtonList1.SelectedIndex==0)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_top");
						}
						if(RadioButtonList1.SelectedIndex==1)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_middle");
						}
						if(RadioButtonList1.SelectedIndex==2)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_below");
						}
						break;
					case "Filter":
						tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tb.Text = "全部";
						tb.ImageUrl = "../../images/all.png";
						if(RadioButtonList1.SelectedIndex==0)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_top");
							Session.Add("IsPage","top");
						}
						if(RadioButtonList1.SelectedIndex==1)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_middle");
							Session.Add("IsPage","middle");
						}
						if(RadioButtonList1.SelectedIndex==2)
						{
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_below");
							Session.Add("IsPage","below");
						}
						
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
			// InitializeComponent runs before base.OnInit, so the Load and toolbar handlers are
			// attached before the Load event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.TextBox2.PreRender += new System.EventHandler(this.TextBox2_PreRender);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.TextBox1.PreRender += new System.EventHandler(this.TextBox1_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " plus the button
		/// ID, so renaming an ID breaks its branch.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()== "ToolbarButton - btnExit" )
			{
				// Clearing every comparison key means the next opening of this screen starts with
				// the buttons disabled.
				Session.Remove("arrLst_A");
				Session.Remove("arrlst_B");
				Session.Remove("Event");
				Session.Remove("Event_Compare");
				Session.Remove("CompareStuffA");
				Session.Remove("CompareStuffB");
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()== "ToolbarButton - btnHelp" )
			{
				// A local help file is preferred. Without one, a help record in the database is
				// shown through Help.aspx, and otherwise a stored message is displayed.
				System.IO.FileInfo a=new System.IO.FileInfo(Server.MapPath(Request.ApplicationPath)+ "\\help\\ProductData\\BillOfMaterials\\compare.htm");
				if (!a.Exists)
				{
					if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/compare.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+ "/CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/compare.aspx",250);
						return;
					}
					else
					{
						ZenberiaDataBase db=new ZenberiaDataBase();
						JSUtil.Alert(this,db.Info(1400));
						return;
					}

				}
					
				JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/ProductData/BillOfMaterials/compare.htm",250);

			}
			else if (sender.ToString()=="ToolbarButton - btnCompare")
			{
				if(TextBox1.Text != "" && TextBox2.Text != "" )
				{
					// The old keys are removed before they are added again. Setting CompareStuffA
					// is what enables the other buttons on later loads.
					Session.Remove("CompareStuffA");
					Session.Remove("CompareStuffB");
					Session.Remove("Event_Compare");
					Session.Add("Event_Compare","Compare");
					Session.Add("CompareStuffA",TextBox1.Text.ToString().Trim());
					Session.Add("CompareStuffB",TextBox2.Text.ToString().Trim());
					if(RadioButtonList1.SelectedIndex==0)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_top");
					}
					if(RadioButtonList1.SelectedIndex==1)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_middle");
					}
					if(RadioButtonList1.SelectedIndex==2)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_below");
					}
					// This page's own form is submitted as well, so its labels are rebuilt even
					// when no section is selected and no main-frame form was submitted.
					JSUtil.SubmitForm(this);				
				}
				else
				{
					JSUtil.Alert(this, "物料编号不可以为空！");
					return;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Remove("Event");
				// Session.Add replaces existing keys, so the current box values overwrite those
				// stored by the last comparison.
				Session.Add("CompareStuffA",TextBox1.Text.ToString().Trim());
				Session.Add("CompareStuffB",TextBox2.Text.ToString().Trim());
				// With no section selected, Event stays removed, and the print frame is submitted
				// with no Event value.
				if(RadioButtonList1.SelectedIndex==0)
				{
					Session.Add("Event","Print_top");
				}
				if(RadioButtonList1.SelectedIndex==1)
				{
					Session.Add("Event","Print_middle");
				}
				if(RadioButtonList1.SelectedIndex==2)
				{
					Session.Add("Event","Print_below");
				}
				JSUtil.SubmitForm(this, "parent.frames[\"frame_print_output\"].compare_print_output");

			}
			else if (sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Remove("Event");
				Session.Add("CompareStuffA",TextBox1.Text.ToString().Trim());
				Session.Add("CompareStuffB",TextBox2.Text.ToString().Trim());

				if(RadioButtonList1.SelectedIndex==0)
				{
					Session.Add("Event","Output_top");
				}
				if(RadioButtonList1.SelectedIndex==1)
				{
					Session.Add("Event","Output_middle");
				}
				if(RadioButtonList1.SelectedIndex==2)
				{
					Session.Add("Event","Output_below");
				}

				JSUtil.SubmitForm(this, "parent.frames[\"frame_print_output\"].compare_print_output");
				
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tb == null)
				{
					return;
				}
				// The label doubles as state. "搜索" opens the search dialog aimed back at this
				// page; any other label restores the button and resubmits the main frame.
				if (tb.Text == "搜索")
				{  
					Session.Remove("Event");
					JSUtil.OpenDialog(this, "../../BaseInfo/UserManage/sys_user_search_dialog.aspx", 240, 180, "compare_top");
				}
				else
				{
					tb.Text = "搜索";
					tb.ImageUrl = "../../images/search.png";	
					if(RadioButtonList1.SelectedIndex==0)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_top");
					}
					if(RadioButtonList1.SelectedIndex==1)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_middle");
					}
					if(RadioButtonList1.SelectedIndex==2)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_below");
					}

				}	
			}
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				//筛选按钮
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tb == null)
				{
					return;
				}
				// This follows the same toggle pattern as Search, using the filter dialog and the
				// "筛选" label.
				if (tb.Text == "筛选")
				{
					Session.Remove("Event");
					JSUtil.OpenDialog(this,"compare_filter_dialog.aspx",380,310,"compare_top");
					
				}
				else
				{
					tb.Text = "筛选";
					tb.ImageUrl = "../../images/filter.png";
					if(RadioButtonList1.SelectedIndex==0)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_top");
					}
					if(RadioButtonList1.SelectedIndex==1)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_middle");
					}
					if(RadioButtonList1.SelectedIndex==2)
					{
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].compare_main_below");
					}
					
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				//设置按钮
				Session.Remove("Event");
				// The setup dialog is aimed at the main-frame form of the selected section.
				// Nothing opens when no section is selected.
				if (RadioButtonList1.SelectedIndex==0)
				{
					JSUtil.OpenDialog(this, "compare_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].compare_main_top");
				}
				if (RadioButtonList1.SelectedIndex==1)
				{
					JSUtil.OpenDialog(this, "compare_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].compare_main_middle");
				}
				if (RadioButtonList1.SelectedIndex==2)
				{
					JSUtil.OpenDialog(this, "compare_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].compare_main_below");
				}
				
			}
		}
		
		private void TextBox1_PreRender(object sender, System.EventArgs e)
		{
			// The posted flag values are written back as hidden fields, so the client flags
			// survive each round trip. On first load, Request returns null for them.
			RegisterHiddenField("TransTB1",Request["TransTB1"]);
			RegisterHiddenField("txt1",Request["txt1"]);
		}
		
		private void TextBox2_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("TransTB2",Request["TransTB2"]);
			RegisterHiddenField("txt2",Request["txt2"]);
		}
		//===========================================================================
		private void Confirm(System.Web.UI.Page page, string description,string FormName)
		{	string str_script ="";
			// Quotes, backslashes, carriage returns and line feeds in the message are escaped so
			// the text can sit inside the JavaScript string literal below.
			string str_js = description.Replace("\"", "\\\"");
			str_js = str_js.Replace("\\","\\\\");
			str_js = str_js.Replace("\r","\\r");
			str_js = str_js.Replace("\n","\\n");
			str_script = "<script language=javascript>\n";
			str_script +="\tif (window.confirm(\"" + str_js + "\")==true)\n";
			str_script +="\t{\n";
			// The dialog opens only when the user accepts the confirm box, at a fixed size of 480
			// by 350.
			str_script +="        retValue=window.showModalDialog( \""+FormName+"\",null,\"dialogWidth:480px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");\n";
			str_script +="    }\n";
			str_script +="</script>";
			string key = System.DateTime.Now.ToString();
			page.RegisterStartupScript(key,str_script);
		}
		//===========================================================================
		private void	InspectBomID(string strBomID)
		{
			// tf marks an item whose category is "99". Only such items reach the third query.
			bool	tf		=	false;
			string	product=	null;
			bool	isSpecial	=false;

			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// One parameter serves all three queries, because only CommandText changes between
			// them.
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BomID",strBomID));
			// Closing first lets Open succeed even if the connection was left open earlier in the
			// request.
			sqlConnection1.Close();
			this.sqlConnection1.Open();
			//	第一步:	查询是否是矩阵物料	============================================
			cmd.CommandText=" select   矩阵父项,产品系列  from  物料档案_设计档案  where 物料编号=@BomID";
			System.Data.SqlClient.SqlDataReader sdr=cmd.ExecuteReader();
			// The empty-string check keeps GetBoolean from reading a null matrix-parent column.
			if (sdr.Read() && !sdr[0].ToString().Equals(""))
			{
				isSpecial	=	sdr.GetBoolean(0);
				if (isSpecial)
				{
					product	=	sdr[1].ToString().Trim();
				}
			}
			sdr.Close();
			sqlConnection1.Close();
			// An item flagged as matrix parent stores its product series in Session for the option
			// dialog and returns before the category check.
			if	(isSpecial)
			{
				Session.Add("strProduct",product);
				string str	=	" 您要选择选项吗？";
				Confirm(this, str, "chooseitem.dialog.aspx");
				return;
			}

			
			//	第二步:	查询是否是标准配置物料档案_基本档案=============================================
			cmd.CommandText	=	" select  物料分类  from  物料档案_基本档案   where  物料编号=@BomID";
			sqlConnection1.Close();
			sqlConnection1.Open();
			sdr	=	cmd.ExecuteReader();
			if (sdr.Read() && !sdr[0].ToString().Trim().Equals(""))
			{
				if (sdr[0].ToString().Trim()==("99"))
				{
					tf	=	true;						
				}
			}
			sdr.Close();
			sqlConnection1.Close();

			if	(tf)
			{
				// The code is looked up here as a preconfiguration number. The item code and its
				// configuration go into ViewState only when they are non-empty.
				cmd.CommandText	=	"select  物料编号,产品配置  from  产品结构_预配置表  where  预配置号=@BomID";
				sqlConnection1.Close();
				this.sqlConnection1.Open();
				sdr	=	cmd.ExecuteReader();
				if (sdr.Read())
				{
					if(!sdr[0].ToString().Trim().Equals(""))
					{
						this.ViewState.Add("strQueryID",sdr[0].ToString().Trim());
						
					}
					if(!sdr[1].ToString().Trim().Equals(""))
					{
						this.ViewState.Add("strProductItem",sdr[1].ToString().Trim());
					}
				}
				sdr.Close();
				sqlConnection1.Close();
			}
		}
	}

	/// <summary>
	/// An empty page class whose only behaviour is wiring a load handler that does nothing.
	/// </summary>
	public class fullcheck : System.Web.UI.Page
	{
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
