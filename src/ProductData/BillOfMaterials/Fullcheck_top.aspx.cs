/*
 * Top toolbar frame for a bill-of-materials check over a range of material numbers. It checks the
 * start and end numbers against the material master table and passes work to the lower frame
 * through Session keys. Page_Load reads flags left in Session by dialogs or by this page ("BomID",
 * "BomID1", "Clear", "Show", "Event") and removes most of them after one use. Toolbar1_ButtonClick
 * writes "Event", "BeginBomID" and "EndBomID", then either resubmits the lower frame's form or
 * reloads that frame. Search, filter, setup, print and output are disabled on first load and are
 * enabled only when a "Show" flag arrives.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Fullcheck_top 的摘要说明。
	/// </summary>
	public class fullcheck_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Built from the app setting when the page instance is created. Only InspectBom uses it,
		/// and it opens and closes the connection around each query.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Web.UI.WebControls.Label Label4;
	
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
			this.ID = "fullcheck_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Returns 0 if the master table has at least one row whose number equals strBomID, and -1
		/// if the reader yields no row. Example: "A100" with no matching row gives -1. Both paths
		/// close the reader before the connection, so the field is left closed for the next call.
		/// </summary>
		private int InspectBom(string strBomID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;

			//查询该物料编号是否存在！
			cmd.CommandText = @"select  物料编号  from  物料档案_基本档案   where   物料编号=@BomID ";
			// The number is sent as a parameter, so its text is not spliced into the SQL.
			cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
			
			//为查询作好准备，并执行SQL语句
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();

			if (!dreader.Read() )
			{  
				dreader.Close();
				sqlConnection1.Close();

				return -1;    //该物料编号不存在，返回－1！
			}

			dreader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Login guard: with no uid the request is redirected, and End stops the rest of
			// Page_Load from running.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if( ! IsPostBack )
			{
				// "ALL" here and an empty box are both read by the check handler as an open bound.
				TextBox1.Text = "ALL";
				TextBox2.Text = "ALL";

				this.TextBox1.Attributes.Add("onfocus", "textbox_onfocus(this)");
				this.TextBox2.Attributes.Add("onfocus", "textbox_onfocus(this)");

				this.TextBox1.Attributes.Add("onkeydown", "return  txt_Onclick(this)");
				this.TextBox2.Attributes.Add("onkeydown", "return  txt_Onclick(this)");

				// Each box gets its own double-click script. Separately, the Session keys BomID
				// and BomID1 below fill the start and end boxes.
				this.TextBox1.Attributes.Add("OnDblClick", "dblClick();");
				this.TextBox2.Attributes.Add("OnDblClick", "dblClick1();");
			}

			// A number left in Session is copied into the start box and removed, so it applies
			// once. The early return skips toolbar setup and Event handling for this request.
			if(Session["BomID"] != null)
			{
				TextBox1.Text = Session["BomID"].ToString();
				Session.Remove("BomID");

				return ;
			}

			if(Session["BomID1"] != null)
			{
				TextBox2.Text = Session["BomID1"].ToString();
				Session.Remove("BomID1");

				return ;
			}

			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "70");

				if (Session["nMenuNO"] != null)
				{
					// The size string is expected as "width,height,max". Only exactly three parts
					// with a third part of "max" in any case maximise the dialog at -1,-1.
					// Example: "800,600,MAX" sets width 800 and height 600. A part that fails to
					// parse is ignored and leaves that size unchanged.
					string strX = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strX != null)
					{
						string[] strTemp = strX.Split(',');
						if (strTemp.GetUpperBound(0) == 2)
						{
							if (strTemp[2].ToLower() == "max")
							{
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;

								try
								{
									DialogDblMaxMin1.DialogWidth  = int.Parse(strTemp[0]);
								}
								catch
								{
								}
								try
								{
									DialogDblMaxMin1.DialogHeight  = int.Parse(strTemp[1]);
								}
								catch
								{
								}

							}
						}//有50/150结束  有max结束
					}//有50/150/max结束
				}
			}

			// "Clear" only blanks the status label and ends the load.
			if(Session["Clear"] != null)
			{
				Label4.Text = "";
				Session.Remove("Clear");
				return ;
			}

			// "Show" enables the five buttons and removes the waiting text. Because the disabling
			// block below runs after this one, a first (non-postback) load with "Show" set still
			// ends with the buttons disabled.
			if (Session["Show"] != null)
			{		
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", true);

				Label4.Text = "";
				Session.Remove("Show");
			}

			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", false);
			}

			// The query-string event is copied to Session. The script points the form's action at
			// the bare page URL, so later postbacks do not carry the query string again.
			if (Request.QueryString["Event"] != null)
			{
				Session.Add("Event", Request.QueryString["Event"]);

				JSUtil.ExecuteBlock(this, "fullcheck_top.action=\"fullcheck_top.aspx\"");
			}

		// "Event" is not removed here. Search and Filter relabel their button "全部" (All) and
		// submit the lower frame's form. Any other value is ignored.
		if (Session["Event"] != null)
			{
				//编辑状态 
				string strTemp = Session["Event"].ToString();
				switch (strTemp)
				{
					case "Search":
					{
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						btn.Text = "全部";
						btn.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].fullcheck_below");
						break;
					}

					case "Filter":
					{
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						btn.Text = "全部";
						btn.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].fullcheck_below");
						break;
					}

					default :
						break;

				} //swith 结束
			}  //Session[Event]换结束
		}

		/// <summary>
		/// Buttons are told apart by the sender's string form, "ToolbarButton - " plus the button
		/// ID. Search and Filter toggle on their label. With the original label they open a dialog
		/// and resubmit this frame. Otherwise they restore the label and icon, set Event to
		/// "ShowAll" and submit the lower frame.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}

			if( sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (btn == null)
					return ;

				if (btn.Text == "搜索")
				{
					//打开搜索对话框
					JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 240, 180,"fullcheck_top" );

					JSUtil.SubmitForm(this,"fullcheck_top");
					return ;
				}
				else
				{
					btn.Text = "搜索";
					btn.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].fullcheck_below");
				}

				return ;
			}

			if( sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (btn == null)
					return ;

				if (btn.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "fullcheck_filter_dialog.aspx", 380, 290, "fullcheck_top");

					JSUtil.SubmitForm(this, "fullcheck_top");
					return ;
				}
				else
				{
					btn.Text = "筛选";
					btn.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].fullcheck_below");
				}

				return ;
			}

			if( sender.ToString() == "ToolbarButton - btnInspect")
			{
				//to get the query-conditianal "物料编号"1
				if ( TextBox1.Text.ToString().Trim() == "ALL" || TextBox1.Text.ToString().Trim() == "" )
				{
					Session.Add("BeginBomID", "ALL");
				}
				else
				{
					if ( InspectBom(TextBox1.Text.ToString().Trim()) == -1)
					{
						JSUtil.Alert(this, "您输入的开始物料编号不存在！");
						return ;
					}
					Session.Add("BeginBomID", TextBox1.Text.ToString().Trim());
				}

				if( TextBox2.Text.ToString().Trim() == "ALL" || TextBox2.Text.ToString().Trim() == "" )
				{
					Session.Add("EndBomID", "ALL");
				}
				else
				{
					if ( InspectBom(TextBox2.Text.ToString().Trim()) == -1)
					{
						JSUtil.Alert(this, "您输入的结束物料编号不存在！");
						return ;
					}
					Session.Add("EndBomID", TextBox2.Text.ToString().Trim());
				}

				// Bounds are compared as strings only when neither is "ALL"; e.g. "A100" is
				// greater than "A099".
				if ( Session["BeginBomID"].ToString() != "ALL" && Session["EndBomID"].ToString() != "ALL"
					&& Session["BeginBomID"].ToString().CompareTo(Session["EndBomID"].ToString()) > 0)
				{
					JSUtil.Alert(this, "开始物料编号不能大于结束物料编号！");
					return ;
				}

				// The lower frame is reloaded from fullcheck_below.aspx instead of being
				// submitted. "InspectBom" stays in Session with the two bounds, and the label
				// shows the waiting text.
				Session.Add("Event", "InspectBom");
				Label4.Text = " 正在检查中, 请等待··· ";
				JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_below\"].location=\"fullcheck_below.aspx\"");

				return ;
			}
			
			if( sender.ToString() == "ToolbarButton - btnSetup")
			{
				// The setup dialog's target is the lower frame's form, not this page.
				JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_below\"].fullcheck_below");
				return ;
			}

			if( sender.ToString() == "ToolbarButton - btnOutput")
			{
				// Output and Print only set Event and submit the lower frame's form.
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].fullcheck_below");
				return ;
			}

			if( sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].fullcheck_below");
				return ;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the app root, then a help entry
				// registered in the database, then an alert with a stored message.
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\fullcheck.htm") )
				{
					JSUtil.OpenIEWindowRight(this, "../../help/ProductData/BillOfMaterials/fullcheck.htm", 250);
				}
				else if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/fullcheck.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/fullcheck.aspx", 250);
				}
				else
				{
					//缺少该帮助文件！
					JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
				}

				return ;
			}


		}//function  结束
	}
}
