/*
 * Lets a user pick a range of order numbers, order rows and edit dates plus a type from a radio
 * list, then prints the matching purchase-order rows through a Crystal Reports document. During
 * Init, myStatement attaches client-side handlers to the inputs. On every Load, myEvent copies
 * values left in Session by pickers back into the boxes and re-focuses a date box whose blurred
 * value did not parse. When OK is clicked, required fields and dates are checked and HaveData runs
 * CG_print_varyorder to collect (order number, row) pairs. Those pairs become the report's record
 * selection formula, and the report goes to Session["reportSource"] before a redirect to the
 * common print page.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data.OleDb;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Purchase.Print
{
	/// <summary>
	/// Summary description for varyorder_frame.
	/// </summary>
	public class varyorder_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.TextBox row1;
		
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;
		protected System.Web.UI.WebControls.TextBox row2;
		
		protected System.Web.UI.WebControls.TextBox txtEditDate1;
		protected System.Web.UI.WebControls.TextBox txtEditDate2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

		/// <summary>
		/// Used only by HaveData, which opens it just before reading and closes it after the reader
		/// is closed.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
  
		/// <summary>
		/// Called from the Init handler, so the attributes are added on every request, postback or
		/// not. Double-click on order and date boxes calls SelectOrderNum() or SelectDate(), blur
		/// on date boxes calls HaveDate(), and focus and key events go to shared client handlers.
		/// </summary>
		private void myStatement()
		{
			txtOrderNum1.Attributes.Add("OnDblClick","SelectOrderNum()");
			txtOrderNum2.Attributes.Add("OnDblClick","SelectOrderNum()");
			
			txtEditDate1.Attributes.Add("OnDblClick","SelectDate()");
			txtEditDate2.Attributes.Add("OnDblClick","SelectDate()");
			
			txtEditDate1.Attributes.Add("OnBlur","HaveDate()");
			txtEditDate2.Attributes.Add("OnBlur","HaveDate()");
			
			txtOrderNum1.Attributes.Add("onfocus","myfocus()");
			txtOrderNum2.Attributes.Add("onfocus","myfocus()");
			txtEditDate1.Attributes.Add("onfocus","myfocus()");
			txtEditDate2.Attributes.Add("onfocus","myfocus()");
			row1.Attributes.Add("onfocus","myfocus()");
			row2.Attributes.Add("onfocus","myfocus()");

			row1.Attributes.Add("onkeydown","MyOnKeyDown()");
			row2.Attributes.Add("onkeydown","MyOnKeyDown()");

			row1.Attributes.Add("onkeyup","MyOnKeyUp()");
			row2.Attributes.Add("onkeyup","MyOnKeyUp()");
		}

		/// <summary>
		/// Fills the two lists in step: arraylist1 gets column 0 and arraylist2 gets column 1 of
		/// each returned row, so index i in both lists describes the same record. Returns true as
		/// soon as at least one row was read.
		/// </summary>
		private bool HaveData(ref ArrayList arraylist1, ref ArrayList arraylist2)
		{
			bool boolvalue =  false;

			SqlCommand cmdproc = new SqlCommand("CG_print_varyorder",sqlConnection1); 
			cmdproc.CommandType = CommandType.StoredProcedure; 
			// 3600 seconds, so a slow procedure run is allowed up to an hour.
			cmdproc.CommandTimeout=3600; 

			cmdproc.Parameters.Add("@startdate", SqlDbType.DateTime);
			// An empty start date, or one on or before 1800-1-1, is sent as 1800-1-1; any other
			// text is passed as typed and converted by the DateTime parameter.
			// Toolbar1_ButtonClick checks a non-empty start date with HaveDate first, so
			// DateTime.Parse here gets parsable text on that path.
			if (txtEditDate1.Text.ToString().Equals(""))
			{
				cmdproc.Parameters["@startdate"].Value = "1800-1-1";
			}
			else
			{
				if ((DateTime.Parse(txtEditDate1.Text.ToString())).CompareTo(DateTime.Parse("1800-1-1"))<=0)
				{
					cmdproc.Parameters["@startdate"].Value = "1800-1-1";
				}
				else
				{
					cmdproc.Parameters["@startdate"].Value = txtEditDate1.Text.ToString();
				}
			}
			
			// Same rule for the end date: for example 1799-12-31 is sent as 1800-1-1, while
			// 2005-3-1 is passed through unchanged.
			cmdproc.Parameters.Add("@enddate", SqlDbType.DateTime);
			if (txtEditDate2.Text.ToString().Equals(""))
			{
				cmdproc.Parameters["@enddate"].Value = "1800-1-1";
			}
			else
			{
				if ((DateTime.Parse(txtEditDate2.Text.ToString())).CompareTo(DateTime.Parse("1800-1-1"))<=0)
				{
					cmdproc.Parameters["@enddate"].Value = "1800-1-1";
				}
				else
				{
					cmdproc.Parameters["@enddate"].Value = txtEditDate2.Text.ToString();
				}
				
			}
			
			// A blank order number is sent as "0"; the parameter holds at most 9 characters.
			cmdproc.Parameters.Add("@startordernum", SqlDbType.NVarChar,9);
			if (txtOrderNum1.Text.ToString().Equals(""))
			{
				cmdproc.Parameters["@startordernum"].Value = "0";
			}
			else
			{
				cmdproc.Parameters["@startordernum"].Value = txtOrderNum1.Text.ToString();
			}

			cmdproc.Parameters.Add("@endordernum", SqlDbType.NVarChar,9);
			if (txtOrderNum2.Text.ToString().Equals(""))
			{
				cmdproc.Parameters["@endordernum"].Value = "0";
			}
			else
			{
				cmdproc.Parameters["@endordernum"].Value = txtOrderNum2.Text.ToString();
			}

			// Blank row bounds become 0; other text is converted to smallint by the parameter, so
			// non-numeric text makes ExecuteReader throw.
			cmdproc.Parameters.Add("@startrow", SqlDbType.SmallInt);
			if (row1.Text.ToString().Equals(""))
			{
				cmdproc.Parameters["@startrow"].Value = "0";
			}
			else
			{
				cmdproc.Parameters["@startrow"].Value = row1.Text.ToString();
			}
			
			cmdproc.Parameters.Add("@endrow", SqlDbType.SmallInt);
			if (row2.Text.ToString().Equals(""))
			{
				cmdproc.Parameters["@endrow"].Value = "0";
			}
			else
			{
				cmdproc.Parameters["@endrow"].Value = row2.Text.ToString();
			}
			
			cmdproc.Parameters.Add("@type", SqlDbType.Char,1);
			// SelectedIndex is zero-based and -1 when nothing is chosen, so the first item sends
			// 1, the second 2, and no selection sends 0.
			cmdproc.Parameters["@type"].Value = RadioButtonList1.SelectedIndex+1;

			cmdproc.Connection.Open();
			SqlDataReader dr = cmdproc.ExecuteReader();
			while (dr.Read())
			{
				arraylist1.Add(dr[0].ToString());
				arraylist2.Add(dr[1].ToString());
				boolvalue = true;
			}
			dr.Close();
			cmdproc.Connection.Close();
			return boolvalue;
		}

		private void myEvent()
		{
			string strscript;

			// The target box id comes from the clickedid query string; the cast assumes it names a
			// TextBox on this page. The Session value is cleared after use so it is applied only
			// once.
			if (Session["mySelectedOrderNum"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["mySelectedOrderNum"].ToString().Trim();
				Session["mySelectedOrderNum"] = null;
			}

			if (Session["mySelectedData"] != null)
			{	
				// Only txtEditDate1 and txtEditDate2 are recognised; any other id leaves the boxes
				// unchanged, but the Session value is still cleared.
				if (Request.QueryString["dateclickedid"]!=null)
				{
					switch(Request.QueryString["dateclickedid"].ToString())
					{
						case "txtEditDate1":
							txtEditDate1.Text = Session["mySelectedData"].ToString();
							break;
						case "txtEditDate2":
							txtEditDate2.Text = Session["mySelectedData"].ToString();
							break;
					}
				}  
				Session["mySelectedData"] = null;
			}

			// When the client reports a blurred date, a value that fails HaveDate gets its alert
			// there, and a startup script then focuses and selects that box. DateTime.Now is
			// appended to the script key so that registrations made at different times use
			// different keys.
			if (Request.QueryString["dateonblur"]!=null && Request.QueryString["dateonblurid"]!=null)
			{
				if (HaveDate(Request.QueryString["dateonblur"].ToString().Trim()).Equals(false))
				{
					TextBox dateBox = this.Page.FindControl(Request.QueryString["dateonblurid"].ToString()) as TextBox;
					if (dateBox != null)
					{
						strscript= "<script language=javascript>";
						strscript= strscript  + String.Format("document.all.{0}.focus();document.all.{1}.select();",
							dateBox.ClientID,dateBox.ClientID);
						strscript= strscript + "</script>";
						this.RegisterStartupScript("onblurdate" + System.DateTime.Now.ToString(),strscript);	
					}
				}
			}			
		}

		/// <summary>
		/// Returns false and shows an alert only when DateTime.Parse throws; the parsed value
		/// itself is discarded.
		/// </summary>
		private bool HaveDate(string strs1)
		{
			bool boolvalue =true;
			DateTime mytime = System.DateTime.Parse("1900-01-01");
			try
			{
				mytime = System.DateTime.Parse(strs1);
			}
			catch
			{
				boolvalue = false;
				JSUtil.Alert(this,"输入的日期有误！");
			}
			
			return boolvalue;
		}


		/// <summary>
		/// Load runs before the toolbar click event on a postback, so values from the pickers are
		/// in the boxes before they are validated.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			myEvent();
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.varyorder_frame_Init);
		}
		#endregion
		
		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with fixed text, so these strings
		/// must match what each toolbar button returns.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				string strscript;
				// The end order number, end row and end date are required. Each missing one
				// registers an alert that focuses that box and stops. Blank start values are
				// allowed because HaveData defaults them.
				if (txtOrderNum2.Text.ToString().Trim().Equals(""))
				{
					strscript= "<script language=javascript>";
					strscript= strscript + "alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
					strscript= strscript + "</script>";
					this.RegisterStartupScript("txtOrderNum2" + System.DateTime.Now.ToString(),strscript);
					return;
				}
				
				if (row2.Text.ToString().Trim().Equals(""))
				{
					strscript= "<script language=javascript>";
					strscript= strscript + "alert('此栏位必须填入！');document.all.row2.focus();";
					strscript= strscript + "</script>";
					this.RegisterStartupScript("row2" + System.DateTime.Now.ToString(),strscript);
					return;
				}

				if (txtEditDate2.Text.ToString().Trim().Equals(""))
				{
					strscript= "<script language=javascript>";
					strscript= strscript + "alert('此栏位必须填入！');document.all.txtEditDate2.focus();";
					strscript= strscript + "</script>";
					this.RegisterStartupScript("txtEditDate2" + System.DateTime.Now.ToString(),strscript);
					return;
				}

				// The start date is checked only when filled in, the end date always. HaveDate
				// shows its own alert, and short-circuiting means a bad start date produces only
				// one alert.
				if((!txtEditDate1.Text.ToString().Equals("") && !HaveDate(txtEditDate1.Text.ToString())) || !HaveDate(txtEditDate2.Text.ToString()))
				{
					return;
				}

				ArrayList arraylist1 = new ArrayList();
				ArrayList arraylist2 = new ArrayList();
				// Stopping on no data also ensures that arraylist1[0] and arraylist2[0] exist for
				// the formula below.
				if (HaveData(ref arraylist1, ref arraylist2).Equals(false))
				{
					JSUtil.Alert(this,"无任何数据！");
					return;
				}

				ReportDocument crp = new ReportDocument();
				crp.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printvaryorder.rpt"));
				
				// Each pair becomes an order-number test in quotes AND a row test without quotes,
				// and the pairs are joined with OR. For example, (A1,1) and (A1,2) give "...='A1'
				// AND ...=1 OR ...='A1' AND ...=2".
				string resultstring = "{采购进货_订单子表.采购订单号}='" + ((string)arraylist1[0]).ToString() + "' AND {采购进货_订单子表.采购订单行号}=" + ((string)arraylist2[0]).ToString();
				for (int i=1; i<arraylist1.Count;i++)
				{
					resultstring = resultstring + " OR {采购进货_订单子表.采购订单号}='" + ((string)arraylist1[i]).ToString() + "' AND {采购进货_订单子表.采购订单行号}=" + ((string)arraylist2[i]).ToString();
				}

				crp.DataDefinition.RecordSelectionFormula = resultstring;
				// Response.Redirect with one argument ends the response, so the return after it is
				// not reached.
				Session["reportSource"]=crp;
				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				return;
			}
			
			
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is found in this order: a static htm under the application's help folder,
				// then a help entry checked through DBUtil.IsHelpExists, and otherwise an alert
				// showing the text from Info(1400).
				if (System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+ "\\help\\Purchase\\Print\\varyorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Print/varyorder.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Print/varyorder.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Print/varyorder.aspx",250);
					}
					else
					{
                        JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}

		/// <summary>
		/// Wires the client-side attributes during Init through myStatement.
		/// </summary>
		private void varyorder_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}

	}
}
