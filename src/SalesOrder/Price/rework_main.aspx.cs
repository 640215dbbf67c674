/*
 * Shows one quote header for editing inside a frameset and writes changed fields back to
 * 销售订单_报价主表. Page_Load acts as a dispatcher on Session keys left by other frames and picker pages:
 * it handles one key per request, in a fixed order, and removes each key once it has been read.
 * The quote number arrives as Session strSelectMain and is moved into ViewState so later postbacks
 * keep it; FillData then loads the row and EnableToTrue opens the editable boxes. A save request
 * runs InspectData, which validates the boxes and builds a SET list in strFields, and then
 * SaveQuoteByEdit, which updates the row keyed by the ViewState number.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;


namespace brametra.SalesOrder.Price
{
	/// <summary>
	///		rework_main 的摘要说明。
	/// </summary>
	public class rework_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtDeptID;
		protected System.Web.UI.WebControls.TextBox txtQuoteDate;
		protected System.Web.UI.WebControls.TextBox txtSaleMan;
		protected System.Web.UI.WebControls.TextBox txtExchange_rate;
		protected System.Web.UI.WebControls.TextBox txtMakeList;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtLucreName;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.TextBox txtAvailaDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.TextBox txtUrgeDate;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region property
		protected string						strValues = null;//saved values
		/// <summary>
		/// InspectData builds this as "column= 'value'" pairs joined by ", ". It stays null when
		/// every optional box is empty, and SaveQuoteByEdit then returns -1.
		/// </summary>
		protected string						strFields = null;//the fields prepared to update
		/// <summary>
		/// Each lookup passes a table name to ExecuteSelectCommand and reads theDataSet.Tables
		/// under that same name, so the two names in a method must match.
		/// </summary>
		protected DatabaseCenter						dbShell = new DatabaseCenter(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#endregion

		#region method
		/// <summary>
		/// Doubles single quotes so a value can sit inside a '...' literal in the formatted SQL;
		/// a'b becomes a''b. Null comes back as null.
		/// </summary>
		private string SqlEscape(string strValue)
		{
			if(strValue == null)
			{
				return null;
			}

			return strValue.Replace("'", "''");
		}

		/// <summary>
		/// strFlag picks the table and key column and also names the result table. The name
		/// returned is the first column of the first row, trimmed, or null when no row matches.
		/// </summary>
		private string GetNameByID(string strID,string strFlag)
		{
			string			strName = null;
			string			strSql = null;

			if(strFlag == "ClientID")
			{
				strSql = string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'", SqlEscape(strID));
			}
			else if(strFlag == "DeptID")
			{
				strSql = string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'", SqlEscape(strID));
			}
			else if(strFlag == "SaleMan")
			{
				strSql = string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'", SqlEscape(strID));
			}
			else if(strFlag == "MakeList")
			{
				strSql = string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'",SqlEscape(strID));
			}
			
			// A flag other than the four handled above leaves strSql null at this point.
			dbShell.ExecuteSelectCommand(strSql,strFlag);
			
			if(dbShell.theDataSet.Tables[strFlag].Rows.Count != 0)
			{
				strName = dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
			}

			// Callers append this after "ID.", so a missing name yields text such as "C01." with
			// nothing after the dot.
			return strName;
		}

		/// <summary>
		/// FillData shows the currency as "name.symbol" using this symbol, and InspectData later
		/// keeps only the part before the first dot.
		/// </summary>
		private string GetIDByLucreName(string strLucreName)
		{
			string			ID = null;
			string			strSql = null;

			strSql = string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'",SqlEscape(strLucreName));
			dbShell.ExecuteSelectCommand(strSql,"货币符号");
			
			if(dbShell.theDataSet.Tables["货币符号"].Rows.Count != 0)
			{
				ID = dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
			}

			return ID;
		}

		/// <summary>
		/// Requires ViewState["strSelectMain"]; Page_Load sets it just before calling this method.
		/// </summary>
		private void FillData()
		{
			// The result columns follow this order: 0 quote number, 1 client, 2 department, 3 to 5
			// the three dates as DATENAME text, 6 currency, 7 sales person, 8 maker, 9 remark, 10
			// rate, 11 state. The numeric index reads below depend on that order.
			string[]				strFieldsArray = {"报价单号","客户编号","部门编号"
					,"DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期"
					,"DATENAME(yyyy, 有效日期) + '-' + DATENAME(mm, 有效日期) + '-' + DATENAME(day, 有效日期)  AS  有效日期"
					,"DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期"
					,"货币名称","销售员","制单人","备注","汇率","状态"};
			string					strSql = null;
			DataTable				dtMain;

			strSql = "select "+strFieldsArray[0];
			for (int i=1;i<=strFieldsArray.GetUpperBound(0);i++)
			{
				strSql += "," + strFieldsArray[i];
			}
			strSql += string.Format(" from  销售订单_报价主表  where 报价单号='{0}'",SqlEscape(ViewState["strSelectMain"].ToString()));

			dbShell.ExecuteSelectCommand(strSql,"销售订单_报价主表");
			dtMain = dbShell.theDataSet.Tables["销售订单_报价主表"];

			if(dtMain != null && dtMain.Rows.Count != 0)
			{
				for(int i=0;i<dtMain.Columns.Count;i++)
				{
					this.txtQuoteID.Text = dtMain.Rows[0][0].ToString();
						
					this.txtQuoteDate.Text = dtMain.Rows[0][3].ToString();
					this.txtAvailaDate.Text = dtMain.Rows[0][4].ToString();
					this.txtUrgeDate.Text = dtMain.Rows[0][5].ToString();
						
					// Client, department and sales-person boxes show "ID.name". The department,
					// currency and sales-person parts are skipped when the stored value is blank,
					// and those boxes then keep their current text.
					this.txtClientID.Text = dtMain.Rows[0][1].ToString()+"."+GetNameByID(dtMain.Rows[0][1].ToString().Trim(),"ClientID");
					this.txtClientID.ToolTip = this.txtClientID.Text.ToString();
					if(dtMain.Rows[0][2].ToString().Trim() != "")
					{
						this.txtDeptID.Text = dtMain.Rows[0][2].ToString()+"."+GetNameByID(dtMain.Rows[0][2].ToString().Trim(),"DeptID");
						this.txtDeptID.ToolTip = this.txtDeptID.Text.ToString();
					}

					if(dtMain.Rows[0]["货币名称"].ToString().Trim() != "")
					{
						// The currency box gets "name.symbol", for example "Dollar.USD", which
						// InspectData cuts back to "Dollar".
						this.txtLucreName.Text = dtMain.Rows[0]["货币名称"].ToString() +"."+ GetIDByLucreName(dtMain.Rows[0]["货币名称"].ToString().Trim());
					}

					if(dtMain.Rows[0][7].ToString().Trim() != "")
					{
						this.txtSaleMan.Text = dtMain.Rows[0][7].ToString()+"."+GetNameByID(dtMain.Rows[0][7].ToString().Trim(),"SaleMan");
						this.txtSaleMan.ToolTip = this.txtSaleMan.Text.ToString();
					}
					
					// Only the looked-up name is shown, not the account, so the box is empty when
					// no user matches.
					this.txtMakeList.Text = GetNameByID(dtMain.Rows[0][8].ToString().Trim(),"MakeList");
					this.txtRemark.Text = dtMain.Rows[0][9].ToString();
					this.txtExchange_rate.Text = dtMain.Rows[0][10].ToString();
					
					// States 1 to 4 map to numbered labels; any other value leaves txtState
					// unchanged.
					if(dtMain.Rows[0][11].ToString().Trim() == "1")
					{
						this.txtState.Text = "1.未审核";
					}
					else if(dtMain.Rows[0][11].ToString().Trim() == "2")
					{
						this.txtState.Text = "2.已审核";
					}
					else if(dtMain.Rows[0][11].ToString().Trim() == "3")
					{
						this.txtState.Text = "3.已确认";
					}
					else if(dtMain.Rows[0][11].ToString().Trim() == "4")
					{
						this.txtState.Text = "4.已关闭";
					}	
				}
			}
		}

		/// <summary>
		/// Returns true when float.Parse accepts the text; any exception counts as not numeric.
		/// </summary>
		private bool Inspect(string strTemp)
		{
			try
			{
				float.Parse(strTemp);
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Works the same way as Inspect, but for dates through Convert.ToDateTime.
		/// </summary>
		private bool InsDate(string strDate)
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
		/// Returns true only when a row with that client number exists; null returns false without
		/// a query. The Inspect methods below follow the same pattern, each with its own result
		/// table name.
		/// </summary>
		private bool InspectClientID(string strClientID)
		{
			string			strSql = null;

			if(strClientID == null)
			{
				return false;
			}

			strSql = string.Format("select  客户编号  from  基础信息_客户档案  where  客户编号='{0}'", SqlEscape(strClientID));
			dbShell.ExecuteSelectCommand(strSql,"客户编号");

			if(dbShell.theDataSet.Tables["客户编号"].Rows.Count != 0)
			{
				return true;
			}

			return false;
		}

		private bool InspectDeptID(string strDeptID)
		{
			string			strSql = null;

			if(strDeptID == null)
			{
				return false;
			}

			strSql = string.Format("select  部门编号  from  基础信息_部门编号  where  部门编号='{0}'", SqlEscape(strDeptID));
			dbShell.ExecuteSelectCommand(strSql,"部门编号");

			if(dbShell.theDataSet.Tables["部门编号"].Rows.Count != 0)
			{
				return true;
			}

			return false;
		}

		private bool InspectSaleMan(string strSaleMan)
		{
			string			strSql = null;

			if(strSaleMan == null)
			{
				return false;
			}

			strSql = string.Format("select  员工编号  from  基础信息_员工编号  where  员工编号='{0}'", SqlEscape(strSaleMan));
			dbShell.ExecuteSelectCommand(strSql,"员工编号");

			if(dbShell.theDataSet.Tables["员工编号"].Rows.Count != 0)
			{
				return true;
			}

			return false;
		}

		private bool InspectLucreName(string strLucreName)
		{
			string			strSql = null;

			if(strLucreName == null)
			{
				return false;
			}

			strSql = string.Format("select  货币名称  from  基础信息_货币种类  where  货币名称='{0}'", SqlEscape(strLucreName));
			dbShell.ExecuteSelectCommand(strSql,"货币种类");

			if(dbShell.theDataSet.Tables["货币种类"].Rows.Count != 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Stores the client's 税率 and 折扣率 in ViewState as fCess and fAgio, each only when it is
		/// non-blank; a non-numeric stored value makes float.Parse throw.
		/// </summary>
		private void GetDataByClientID(string strClientID)
		{
			DataTable				dt;
			string					strSql = null;
		
			strSql = string.Format("select  税率,折扣率  from  基础信息_客户档案  where   客户编号='{0}'",SqlEscape(strClientID));
			dbShell.ExecuteSelectCommand(strSql,"基础信息_客户档案");
			dt = dbShell.theDataSet.Tables["基础信息_客户档案"];

			if(dt != null && dt.Rows.Count!=0)
			{
				if(dt.Rows[0][0].ToString().Trim() != "")
				{
					ViewState.Add("fCess", float.Parse(dt.Rows[0][0].ToString().Trim()));
				}

				if(dt.Rows[0][1].ToString().Trim() != "")
				{
					ViewState.Add("fAgio", float.Parse(dt.Rows[0][1].ToString().Trim()));
				}	
			}
		}

		/// <summary>
		/// Only these seven boxes become writable with a white background; quote number, client,
		/// quote date, maker and state are left alone. Page_Load's picker branches test these
		/// ReadOnly flags before accepting a picked value.
		/// </summary>
		private void EnableToTrue()
		{
			txtAvailaDate.ReadOnly = false;
			txtDeptID.ReadOnly = false;
			txtLucreName.ReadOnly = false;
			txtSaleMan.ReadOnly = false;
			txtUrgeDate.ReadOnly = false;
			txtRemark.ReadOnly = false;
			txtExchange_rate.ReadOnly = false;			

			txtExchange_rate.BackColor = Color.White;
			txtAvailaDate.BackColor = Color.White;
			txtDeptID.BackColor = Color.White;
			txtLucreName.BackColor = Color.White;
			txtSaleMan.BackColor = Color.White;
			txtUrgeDate.BackColor = Color.White;
			txtRemark.BackColor = Color.White;
		}

		/// <summary>
		/// After showing an alert, returns false at the first invalid box and leaves strFields
		/// partly built; Page_Load calls SaveQuoteByEdit only on true. Empty boxes are skipped, so
		/// their columns are left unchanged.
		/// </summary>
		private bool InspectData()
		{
			string[]			strTemp;//the value in txtDeptID.Text
			string[]			strTemp1;//the value in txt_LucreName.Text
			string[]			strTemp2;//the value in txt_SaleMan.Text
			
			strFields = null; //clear strFields

			if(txtAvailaDate.Text.Trim() != "")//有效日期
			{
				if(!InsDate(txtAvailaDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的有效日期有误！");
					return false;
				}

				//　计算的日期不能小于报价日期。
				if(txtQuoteDate.Text.Trim() != "")
				{
					DateTime		dtQuote,dtAvaila;

					dtQuote = Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim());
					dtAvaila = Convert.ToDateTime(txtAvailaDate.Text.ToString().Trim());

					if(dtAvaila < dtQuote)
					{
						JSUtil.Alert(this," 有效日期不能小于报价日期！");
						return false;
					}

					// The pair is added only when the quote date box is non-empty, so a valid date
					// is checked but not saved when the quote date is blank. The same holds for
					// 跟催日期.
					strFields = strFields + " 有效日期= '" + SqlEscape(txtAvailaDate.Text.Trim().ToString()) + "'";
				}
			}

			if(txtUrgeDate.Text.Trim() != "")//跟催日期
			{
				if(!InsDate(txtUrgeDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的跟催日期有误！");
					return false;
				}

				//　计算的日期不能小于报价日期。
				if(txtQuoteDate.Text.Trim() != "")
				{
					DateTime		dtQuote,dtUrge;

					dtQuote = Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim());
					dtUrge = Convert.ToDateTime(txtUrgeDate.Text.ToString().Trim());

					if(dtUrge < dtQuote)
					{
						JSUtil.Alert(this," 跟催日期不能小于报价日期！");
						return false;
					}
				
					// Every pair after the first starts with ", ", and the TrimStart at the end
					// removes a leading separator.
					strFields = strFields + ", 跟催日期= '" + SqlEscape(txtUrgeDate.Text.ToString().Trim()) + "'";
				}
			}
			
			if(txtDeptID.Text.Trim() != "")
			{
				//　判断所输入的部门代码是否存在。
				strTemp = txtDeptID.Text.ToString().Split('.');

				// Split('.') always yields at least one element, so [0] is the whole text when
				// there is no dot; "D01.Sales" checks "D01".
				if(!InspectDeptID(strTemp[0]))
				{
					JSUtil.Alert(this,"您输入的部门编号有误！");
					return false;
				}
				
				strFields = strFields + ", 部门编号='" + SqlEscape(strTemp[0]) + "'";
			}

			if(txtLucreName.Text.Trim() != "")
			{
				//　判断所输入的币种是否存在。
				strTemp1 = txtLucreName.Text.ToString().Trim().Split('.');
				if(!InspectLucreName(strTemp1[0]))
				{
					JSUtil.Alert(this,"您输入的货币名称有误！");
					return false;
				}
						
				strFields = strFields + ", 货币名称= '" + SqlEscape(strTemp1[0]) + "'";
			}

			if(txtSaleMan.Text.Trim() != "")
			{
				//　判断所输入的工作编号是否存在。	
				strTemp2 = txtSaleMan.Text.ToString().Split('.');

				if(!InspectSaleMan(strTemp2[0]))
				{
					JSUtil.Alert(this,"您输入的销售员有误！");
					return false;
				}
			
				strFields = strFields + ", 销售员= '" + SqlEscape(strTemp2[0]) + "'";
			}
			
			if(txtExchange_rate.Text.Trim() != "")
			{
				if(!Inspect(txtExchange_rate.Text.Trim()))
				{
					JSUtil.Alert(this,"您输入的汇率有误！");
					return false;
				}
				// The rate is checked with float.Parse but stored as the trimmed text inside
				// quotes.
				strFields = strFields + ", 汇率= '" + SqlEscape(txtExchange_rate.Text.ToString().Trim()) + "'";
			}
			
			if(txtRemark.Text.Trim() != "")
			{
				strFields = strFields + ", 备注= '" + SqlEscape(txtRemark.Text.ToString().Trim()) + "'";
			}

			if(strFields != null)
			{
				// For example, when only the urge date and remark are filled, ", 跟催日期= 'x', 备注=
				// 'y'" becomes "跟催日期= 'x', 备注= 'y'". When the 有效日期 pair came first there is no
				// leading comma, and nothing is removed.
				strFields = strFields.TrimStart(',', ' ');
			}

			return true;
		}

		/// <summary>
		/// Returns 0 after the update and the log entry succeed. Returns -1 when there is nothing
		/// to set, when no quote is in ViewState, or when either call throws.
		/// </summary>
		private int SaveQuoteByEdit()
		{		
			string			strSql = null;
			
			if(strFields == null || ViewState["strSelectMain"] == null)
			{
				return -1;
			}
	
			strSql = string.Format("update  销售订单_报价主表 set {0}  where 报价单号='{1}'",strFields, SqlEscape(ViewState["strSelectMain"].ToString())) ;

			try
			{
				dbShell.ExecuteInsertCommand(strSql);
				// Runs only after the update succeeded; if this call throws, the method still
				// returns -1 although the row has already changed.
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 285, null, "修改报价单成功！");//日志
			}
			catch
			{
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// Returns -1 when no rate is found, either because no row matches or because the value is
		/// empty.
		/// </summary>
		private float GetExchange_RateByLucreName(string strLucreName,int iMonth)
		{
			float			fExchange_Rate = -1;
			string			strSql = null;
			
			// iMonth is used directly as 会计期间; in March, for example, the query reads 会计期间=3.
			strSql = string.Format("select  汇率值  from  基础信息_货币汇率  where  货币名称='{0}'and 会计期间={1}",SqlEscape(strLucreName),iMonth);
			dbShell.ExecuteSelectCommand(strSql,"货币汇率");
			if(dbShell.theDataSet.Tables["货币汇率"].Rows.Count != 0 && dbShell.theDataSet.Tables["货币汇率"].Rows[0][0].ToString().Trim() != "")
			{
				fExchange_Rate = float.Parse(dbShell.theDataSet.Tables["货币汇率"].Rows[0][0].ToString().Trim());
			}

			return fExchange_Rate;
		}

		#endregion 

		#region event handling
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{ 
                // Attributes are kept in view state, so client handlers added on the first request
                // stay on later postbacks.
                txtDeptID.Attributes.Add("Ondblclick", "dblClick1()");
				txtSaleMan.Attributes.Add("Ondblclick",  "dblClick2()");
				txtLucreName.Attributes.Add("Onblur",  "Blur()");
				txtLucreName.Attributes.Add("Ondblclick",  "dblClick3()");
				txtAvailaDate.Attributes.Add("Ondblclick",  "dblClickDate()");			
				txtUrgeDate.Attributes.Add("Ondblclick",  "dblClickDate1()");			
			}
		
			// Only the first matching key is handled per request, in this order, and each key is
			// removed once read so it acts only once. A quote selection takes priority over any
			// pending picker value or save request.
			if(Session["strSelectMain"] != null)
			{		
				// The number is copied into ViewState because the Session key is removed next;
				// FillData and SaveQuoteByEdit read this copy on later postbacks.
				ViewState.Add("strSelectMain", Session["strSelectMain"].ToString());//报价单号
				Session.Remove("strSelectMain");

				FillData();
				EnableToTrue();
			}
			else if(Session["strLucreName"] != null)
			{
				// A picked value is dropped while its box is read-only. The date, department and
				// sales-person branches below do the same.
				if(txtLucreName.ReadOnly)
				{
					Session.Remove("strLucreName");
					return;
				}

				txtLucreName.Text = Session["strLucreName"].ToString();
				txtLucreName.ToolTip = txtLucreName.Text.ToString();
				JSUtil.ExecuteStartup(this,"window.document.all.txtLucreName.focus();");
				Session.Remove("strLucreName");
			}
			else if(Session["ChooseDateTime"] != null)
			{
				if(txtAvailaDate.ReadOnly)
				{
					Session.Remove("ChooseDateTime");
					return;
				}

				txtAvailaDate.Text = Session["ChooseDateTime"].ToString();
				JSUtil.ExecuteStartup(this,"window.document.all.txtAvailaDate.focus();");
				Session.Remove("ChooseDateTime");
			}
			else if(Session["ChooseDateTime1"] != null)
			{
				if(txtUrgeDate.ReadOnly)
				{
					Session.Remove("ChooseDateTime1");
					return;
				}

				txtUrgeDate.Text = Session["ChooseDateTime1"].ToString();
				Session.Remove("ChooseDateTime1");
			}
			else if(Session["strDeptID"] != null)
			{
				if(txtDeptID.ReadOnly)
				{
					Session.Remove("strDeptID");
					return;
				}

				txtDeptID.Text = Session["strDeptID"].ToString();
				txtDeptID.ToolTip = Session["strDeptID"].ToString();
				Session.Remove("strDeptID");
			}
			else if(Session["strSaleMan"] != null)
			{
				if(txtSaleMan.ReadOnly)
				{
					Session.Remove("strSaleMan");
					return;
				}
				
				txtSaleMan.Text = Session["strSaleMan"].ToString();
				txtSaleMan.ToolTip = Session["strSaleMan"].ToString();
				Session.Remove("strSaleMan");
			}
			else if(Session["strSave"] != null)
			{
				// The key is removed before validation, so a failed save is not retried on the
				// next request.
				Session.Remove("strSave");

				//save to database
				if(InspectData())
				{
			
					if(SaveQuoteByEdit() != -1)
					{
						// Set only after a successful save, and then the top frame's form is
						// submitted.
						Session.Add("EnablebtnSave","yes");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].rework_top");
					}
				}
			}
			else
			{
				// Runs when no Session key is pending. When the currency box is editable and
				// filled, the currency is validated and the rate box gets the current month's
				// rate; when no rate is found, the box keeps the text it had.
				if(!txtLucreName.ReadOnly)
				{
					if(txtLucreName.Text.Trim() != "")
					{
						string[]		strTemp;
						int				iMonth;
						float			fExchange_rate;
						
						strTemp = txtLucreName.Text.ToString().Split('.'); //strTemp[0]是币种名称
			
						if(!InspectLucreName(strTemp[0]))
						{
							JSUtil.Alert(this,"您输入的货币名称有误！");
							JSUtil.ExecuteStartup(this,"window.document.all.txtLucreName.focus();");
							return;
						}
						//　当客户币值改变的时候，自动将汇率从货币汇率表中调出。
						iMonth = DateTime.Now.Month;//月份
						 fExchange_rate  = this.GetExchange_RateByLucreName(strTemp[0],iMonth);
						if(fExchange_rate != -1)
						{
							this.txtExchange_rate.Text = fExchange_rate.ToString();
						}
					}
				}
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent hooks Load before base.OnInit runs, so Page_Load fires later in
			// the page cycle.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.ID = "rework_main";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
