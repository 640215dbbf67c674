/*
 * Drives the header part of a sales quote inside a framed page. On first load it fills default
 * dates, the maker and a generated quote number, and locks every field. On each postback it reacts
 * to the first Session key it finds, left by pickers, the toolbar frame or the detail frame: a
 * picked value, a quote to show, an add-row or save request, or a mode event. InspectData and
 * InspectDataByEdit check the textboxes and build SQL text into strFields/strValues, which
 * AddQuoteID or SaveQuoteByEdit then run in the same request. Detail rows arrive as a DataTable in
 * Session and are inserted one by one with parameters by AddRecord, then logged by AddLog.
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
	public class create_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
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
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtLucreName;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.TextBox txtAvailaDate;
		protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.TextBox txtPrefix;

		/// <summary>
		/// Shared by the ADO.NET helpers below. Each one calls Close then Open before use, because
		/// SqlConnection.Open throws if the connection is already open, and closes it again when
		/// done.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled by InspectData as a comma list of values that matches strFields column by column.
		/// Plain fields are not kept between postbacks, so validation and the insert that uses them
		/// must happen in the same request.
		/// </summary>
		protected string strValues=null; 
		/// <summary>
		/// Holds the INSERT column list after InspectData, or the whole SET clause after
		/// InspectDataByEdit.
		/// </summary>
		protected string strFields=null;
		/// <summary>
		/// Every select through this helper passes a table name, and the caller then reads the rows
		/// from theDataSet.Tables under that same name.
		/// </summary>
		protected DatabaseCenter dbShell=new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.TextBox txtUrgeDate;

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="strTemp"></param>
		/// <returns></returns>
		private static string SqlQuote(string strTemp)
		{
			// Null passes through unchanged so callers can quote optional values.
			if(strTemp==null)
				return null;
			// Doubling each single quote lets the value sit inside a '...' SQL literal, so O'Neil
			// becomes O''Neil.
			return strTemp.Replace("'","''");
		}
		
		/// <summary>
		/// 通过客户编号取得客户简称
		/// </summary>
		/// <param name="strID"></param>
		/// <param name="strFlag"></param>
		/// <returns>返回名称</returns>
		private string GetNameByID(string strID,string strFlag)
		{
			// Looks up a display name for a code, using one of four lookups chosen by strFlag. The
			// result table takes the flag as its name, and null is returned when no row matches.
			string strName=null;
			string strSQL=null;
			if(strFlag=="ClientID")
			{
				strSQL=string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'",SqlQuote(strID));
			}
			else if(strFlag=="DeptID")
			{
				strSQL=string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'",SqlQuote(strID));
			}
			else if(strFlag=="SaleMan")
			{
				strSQL=string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'",SqlQuote(strID));
			}
			else if(strFlag=="MakeList")
			{
				strSQL=string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'",SqlQuote(strID));
			}
			dbShell.ExecuteSelectCommand(strSQL,strFlag);
			if(dbShell.theDataSet.Tables[strFlag].Rows.Count!=0)
			{
				// Only the first column of the first row is used, trimmed of padding.
				strName=dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
			}
			return strName;
		}
		/// <summary>
		/// Returns the currency symbol stored for a currency name, or null when the name is
		/// unknown. FillData uses it to show the currency as "name.symbol".
		/// </summary>
		private string GetIDByLucreName(string strLucreName)
		{
			string strID=null;
			string strSQL=null;
			strSQL=string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'",SqlQuote(strLucreName));
			dbShell.ExecuteSelectCommand(strSQL,"货币符号");
			if(dbShell.theDataSet.Tables["货币符号"].Rows.Count!=0)
			{
				strID=dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
			}
			return strID;
		}


		/// <summary>
		/// Loads the header row of the quote whose number is in ViewState["strSelectMain"] and
		/// shows it in the textboxes. Page_Load sets that key just before calling this method.
		/// </summary>
		private void FillData()
		{
			// The rows are read by position below, so this order is fixed: 0 number, 1 client, 2
			// department, 3 to 5 dates, 6 currency, 7 salesman, 8 maker, 9 remark, 10 rate, 11
			// state.
			string[] strArray=new string[12];
			strArray[0]="报价单号";
			strArray[1]="客户编号";
			strArray[2]="部门编号";
			// DATENAME returns text, so the year, month and day parts are joined with hyphens as
			// strings rather than returned as a date value.
			strArray[3]="DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			strArray[4]="DATENAME(yyyy, 有效日期) + '-' + DATENAME(mm, 有效日期) + '-' + DATENAME(day, 有效日期)  AS  有效日期";
			strArray[5]="DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期";
			strArray[6]="货币名称";
			strArray[7]="销售员";
			strArray[8]="制单人";
			strArray[9]="备注";
			strArray[10]="汇率";
			strArray[11]="状态";


			string strSQL=null;
			strSQL="select "+strArray[0];
			// GetUpperBound(0) is 11, so columns 1 to 11 are appended after the first one, each
			// preceded by a comma.
			for(int i=1;i<=strArray.GetUpperBound(0);i++)
				strSQL=strSQL+","+strArray[i];
			strSQL+=string.Format(" from  销售订单_报价主表  where 报价单号='{0}'",SqlQuote(ViewState["strSelectMain"].ToString()));
			dbShell.ExecuteSelectCommand(strSQL,"销售订单_报价主表");
			DataTable dt=dbShell.theDataSet.Tables["销售订单_报价主表"];
			if(dt!=null)
			{
				if(dt.Rows.Count!=0)
				{
					for(int i=0;i<dt.Columns.Count;i++)
					{
						txtQuoteID.Text=dt.Rows[0][0].ToString();
						txtQuoteDate.Text=dt.Rows[0][3].ToString();
						txtAvailaDate.Text=dt.Rows[0][4].ToString();
						txtUrgeDate.Text=dt.Rows[0][5].ToString();
						// Codes are shown as "code.name", for example "C001.Name". InspectData
						// splits on '.' and keeps "C001", so this format is what makes a loaded
						// quote pass validation again.
						txtClientID.Text=dt.Rows[0][1].ToString()+"."+GetNameByID(dt.Rows[0][1].ToString().Trim(),"ClientID");
						txtClientID.ToolTip=txtClientID.Text.ToString();
						// Department, currency and salesman are only written when the stored value
						// is not blank. A blank value leaves the box with the text it already had.
						if(dt.Rows[0][2].ToString().Trim()!="")
						{
							txtDeptID.Text=dt.Rows[0][2].ToString()+"."+GetNameByID(dt.Rows[0][2].ToString().Trim(),"DeptID");
							txtDeptID.ToolTip=txtDeptID.Text.ToString();
						}
						if(dt.Rows[0]["货币名称"].ToString().Trim()!="")
						{
							txtLucreName.Text=dt.Rows[0]["货币名称"].ToString()+"."+GetIDByLucreName(dt.Rows[0]["货币名称"].ToString().Trim());
						}
						if(dt.Rows[0][7].ToString().Trim()!="")
						{
							txtSaleMan.Text=dt.Rows[0][7].ToString()+"."+GetNameByID(dt.Rows[0][7].ToString().Trim(),"SaleMan");
							txtSaleMan.ToolTip=txtSaleMan.Text.ToString();
						}
						// The maker box shows only the name looked up from the user account,
						// without the code.
						txtMakeList.Text=GetNameByID(dt.Rows[0][8].ToString().Trim(),"MakeList");
						txtRemark.Text=dt.Rows[0][9].ToString();
						txtExchange_rate.Text=dt.Rows[0][10].ToString();
						// Maps state codes 1 to 4 to their labels. Any other value leaves txtState
						// unchanged.
						if(dt.Rows[0][11].ToString().Trim()=="1")
						{
							txtState.Text="1.未审核";
						}
						else if(dt.Rows[0][11].ToString().Trim()=="2")
						{
							txtState.Text="2.已审核";
						}	
						else if(dt.Rows[0][11].ToString().Trim()=="3")
						{
							txtState.Text="3.已确认";
						}	
						else if(dt.Rows[0][11].ToString().Trim()=="4")
						{
							txtState.Text="4.已关闭";
						}	
						
					}
				}
			}
		}

		/// <summary>
		/// 使文本框属性为可编辑(增加时)
		/// </summary>
		private void EnabledTrueByAdd()
		{
			// Opens the form for a new quote. The quote number stays read-only because it starts
			// out as the generated number, while the prefix opens so the user can pick another
			// one. ReadOnly also decides whether Page_Load accepts picker results and runs its
			// blur checks.
			txtClientID.ReadOnly=false;
			txtDeptID.ReadOnly=false;
			txtExchange_rate.ReadOnly=false;
			txtLucreName.ReadOnly=false;
			txtQuoteDate.ReadOnly=false;
			txtQuoteID.ReadOnly=true;
			txtRemark.ReadOnly=false;
			txtSaleMan.ReadOnly=false;
			txtPrefix.ReadOnly=false;
			txtUrgeDate.ReadOnly=false;

			txtAvailaDate.ReadOnly=false;

			txtQuoteID.BackColor=System.Drawing.Color.Silver;
			txtAvailaDate.BackColor=System.Drawing.Color.White;
			txtClientID.BackColor=System.Drawing.Color.White;
			txtDeptID.BackColor=System.Drawing.Color.White;
			txtExchange_rate.BackColor=System.Drawing.Color.White;
			txtLucreName.BackColor=System.Drawing.Color.White;
			txtQuoteDate.BackColor=System.Drawing.Color.White;
			txtRemark.BackColor=System.Drawing.Color.White;
			txtSaleMan.BackColor=System.Drawing.Color.White;	
			txtPrefix.BackColor=System.Drawing.Color.White;
			txtUrgeDate.BackColor=System.Drawing.Color.White;


		}

		/// <summary>
		/// 使文本框属性为可编辑(修改时)
		/// </summary>
		private void EnabledTrueByEdit()
		{
			// Opens the form for editing an existing quote. The quote number and the prefix stay
			// locked, because SaveQuoteByEdit updates the row by the number held in
			// ViewState["strSelectMain"].
			txtClientID.ReadOnly=false;
			txtDeptID.ReadOnly=false;
			txtExchange_rate.ReadOnly=false;
			txtLucreName.ReadOnly=false;
			txtQuoteDate.ReadOnly=false;
			txtRemark.ReadOnly=false;
			txtSaleMan.ReadOnly=false;
			txtUrgeDate.ReadOnly=false;

			txtAvailaDate.ReadOnly=false;

			txtAvailaDate.BackColor=System.Drawing.Color.White;
			txtClientID.BackColor=System.Drawing.Color.White;
			txtDeptID.BackColor=System.Drawing.Color.White;
			txtExchange_rate.BackColor=System.Drawing.Color.White;
			txtLucreName.BackColor=System.Drawing.Color.White;
			txtQuoteDate.BackColor=System.Drawing.Color.White;
			txtRemark.BackColor=System.Drawing.Color.White;
			txtSaleMan.BackColor=System.Drawing.Color.White;
			txtUrgeDate.BackColor=System.Drawing.Color.White;

		}

		/// <summary>
		/// 使文本框属性为只读与不可编辑(取消增加时)
		/// </summary>
		private void EnabledFalseByAdd()
		{
			// Cancels adding a quote: it clears the text of the editable boxes, then locks them
			// and greys them out.
			txtClientID.Text="";
			txtDeptID.Text="";
			txtExchange_rate.Text="";
			txtLucreName.Text="";
			txtQuoteDate.Text="";
			txtQuoteID.Text="";
			txtRemark.Text="";
			txtSaleMan.Text="";
			txtPrefix.Text="";

			txtAvailaDate.Text="";
			txtUrgeDate.Text="";

			
			txtAvailaDate.ReadOnly=true;
			txtClientID.ReadOnly=true;
			txtDeptID.ReadOnly=true;
			txtExchange_rate.ReadOnly=true;
			txtLucreName.ReadOnly=true;
			txtQuoteDate.ReadOnly=true;
			txtQuoteID.ReadOnly=true;
			txtRemark.ReadOnly=true;
			txtSaleMan.ReadOnly=true;
			txtPrefix.ReadOnly=true;
			txtUrgeDate.ReadOnly=true;
			
			
			

			
			txtAvailaDate.BackColor=System.Drawing.Color.Silver;
			txtClientID.BackColor=System.Drawing.Color.Silver;
			txtDeptID.BackColor=System.Drawing.Color.Silver;
			txtExchange_rate.BackColor=System.Drawing.Color.Silver;
			txtLucreName.BackColor=System.Drawing.Color.Silver;
			txtQuoteDate.BackColor=System.Drawing.Color.Silver;
			txtQuoteID.BackColor=System.Drawing.Color.Silver;
			txtRemark.BackColor=System.Drawing.Color.Silver;
			txtSaleMan.BackColor=System.Drawing.Color.Silver;
			txtPrefix.BackColor=System.Drawing.Color.Silver;
			txtUrgeDate.BackColor=System.Drawing.Color.Silver;

		}

		/// <summary>
		/// 使文本框属性为只读与不可编辑(保存编辑后退出时)
		/// </summary>
		private void EnabledFalseByEdit()
		{
			// Locks every field but keeps its text, so saved values stay visible. Page_Load also
			// calls this on first load, so the page opens in view mode.
			txtClientID.ReadOnly=true;
			txtDeptID.ReadOnly=true;
			txtExchange_rate.ReadOnly=true;
			txtLucreName.ReadOnly=true;
			txtQuoteDate.ReadOnly=true;
			txtQuoteID.ReadOnly=true;
			txtRemark.ReadOnly=true;
			txtSaleMan.ReadOnly=true;
			txtPrefix.ReadOnly=true;
			txtUrgeDate.ReadOnly=true;

			txtAvailaDate.ReadOnly=true;

			txtAvailaDate.BackColor=System.Drawing.Color.Silver;
			txtClientID.BackColor=System.Drawing.Color.Silver;
			txtDeptID.BackColor=System.Drawing.Color.Silver;
			txtExchange_rate.BackColor=System.Drawing.Color.Silver;
			txtLucreName.BackColor=System.Drawing.Color.Silver;
			txtQuoteDate.BackColor=System.Drawing.Color.Silver;
			txtQuoteID.BackColor=System.Drawing.Color.Silver;
			txtRemark.BackColor=System.Drawing.Color.Silver;
			txtSaleMan.BackColor=System.Drawing.Color.Silver;
			txtPrefix.BackColor=System.Drawing.Color.Silver;
			txtUrgeDate.BackColor=System.Drawing.Color.Silver;
		}

		/// <summary>
		/// 验证string是否为数值型，是则返回true否则返回false
		/// </summary>
		/// <param name="strTemp">要验证的串</param>
		/// <returns></returns>
		private bool Inspect(string strTemp)
		{
			// float.Parse uses the current culture. Any exception, including the one thrown for
			// null, turns into false; "1.25" gives true and "abc" gives false.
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
		/// 输入的报价单号验证
		/// </summary>
		/// <param name="strTemp"></param>
		/// <returns></returns>
		private bool InspectQuoteID(string strTemp)
		{
			// Accepts only ASCII letters and digits, so "AB0000012" passes and "AB-12" fails. An
			// empty string returns true because the loop never runs, so callers check for empty
			// text first.
			bool flag=true;
			for(int i=0;i<strTemp.Length;i++)
			{
				if(!(strTemp[i]>='0' && strTemp[i]<='9'))
				{
					if(!(strTemp[i]>='a'&&	strTemp[i]<='z'))
					{
						if(!(strTemp[i]>='A' && strTemp[i]<='Z'))
						{
							flag=false;
						}
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// 验证输入的日期
		/// </summary>
		/// <param name="strDate"></param>
		/// <returns></returns>
		private bool InsDate(string strDate)
		{
			// Any string that Convert.ToDateTime cannot parse in the current culture gives false.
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
		/// 验证客户编号
		/// </summary>
		/// <param name="strClientID"></param>
		/// <returns></returns>
		private bool InspectClientID(string strClientID)
		{
			// Returns true when at least one client row has this code. Null is rejected before any
			// query runs.
			if(strClientID==null)
				return false;
			string strSQL=string.Format("select  客户编号  from  基础信息_客户档案  where  客户编号='{0}'",SqlQuote(strClientID));
			dbShell.ExecuteSelectCommand(strSQL,"客户编号");
			if((int)dbShell.theDataSet.Tables["客户编号"].Rows.Count!=0)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 验证部门编号
		/// </summary>
		/// <param name="strDeptID"></param>
		/// <returns></returns>
		private bool InspectDeptID(string strDeptID)
		{
			// Same existence check as InspectClientID, run against the department table.
			if(strDeptID==null)
				return false;
			string strSQL=string.Format("select  部门编号  from  基础信息_部门编号  where  部门编号='{0}'",SqlQuote(strDeptID));
			dbShell.ExecuteSelectCommand(strSQL,"部门编号");
			if(dbShell.theDataSet.Tables["部门编号"].Rows.Count!=0)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 验证员工编号
		/// </summary>
		/// <param name="strSaleMan"></param>
		/// <returns></returns>
		private bool InspectSaleMan(string strSaleMan)
		{
			// Same existence check, run against the employee table for the salesman code.
			if(strSaleMan==null)
				return false;
			string strSQL=string.Format("select  员工编号  from  基础信息_员工编号  where  员工编号='{0}'",SqlQuote(strSaleMan));
			dbShell.ExecuteSelectCommand(strSQL,"员工编号");
			if(dbShell.theDataSet.Tables["员工编号"].Rows.Count!=0)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 验证货币名称
		/// </summary>
		/// <param name="strLucreName"></param>
		/// <returns></returns>
		private bool InspectLucreName(string strLucreName)
		{
			// Same existence check, run against the currency table for the currency name.
			if(strLucreName==null)
				return false;
			string strSQL=string.Format("select  货币名称  from  基础信息_货币种类  where  货币名称='{0}'",SqlQuote(strLucreName));
			dbShell.ExecuteSelectCommand(strSQL,"货币种类");
			if(dbShell.theDataSet.Tables["货币种类"].Rows.Count!=0)
			{
				return true;
			}
			return false;
		}



		/// <summary>
		/// 重复报价单
		/// </summary>
		/// <param name="strQuoteID"></param>
		/// <returns></returns>
		private bool InspectRepeatQuoteID(string strQuoteID)
		{
			// True means the number is already present in the quote header table, so callers treat
			// true as a rejection.
			string strSQL=string.Format("select  报价单号  from  销售订单_报价主表  where  报价单号='{0}'",SqlQuote(strQuoteID));
			dbShell.ExecuteSelectCommand(strSQL,"重复报价单");
			if(dbShell.theDataSet.Tables["重复报价单"].Rows.Count!=0)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 通过客户编号查找相关数据(折扣率)
		/// </summary>
		/// <param name="strClientID"></param>
		private void GetDataByClientID(string strClientID)
		{
			// Stores the client's 税率 and 折扣率 in ViewState as floats under "fCess" and "fAgio". A
			// blank column skips its key, so an earlier value stays. A value that is not numeric
			// makes float.Parse throw. Page_Load's AddRow branch passes both values on through
			// Session.
			DataTable dt;
			string strSQL=null;
			strSQL=string.Format("select  税率,折扣率  from  基础信息_客户档案  where   客户编号='{0}'",SqlQuote(strClientID));
			dbShell.ExecuteSelectCommand(strSQL,"基础信息_客户档案");
			dt=dbShell.theDataSet.Tables["基础信息_客户档案"];
			if(dt!=null)
			{
				if(dt.Rows.Count!=0)
				{
					if(dt.Rows[0][0].ToString().Trim()!="")
					{
						ViewState.Add("fCess",(float)float.Parse(dt.Rows[0][0].ToString().Trim()));
					}
					if(dt.Rows[0][1].ToString().Trim()!="")
					{
						ViewState.Add("fAgio",(float)float.Parse(dt.Rows[0][1].ToString().Trim()));
					}
				}
			}
		}

		/// <summary>
		/// 增加报价单时验证数据
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			// Checks the header fields in a fixed order and alerts on the first failure, returning
			// false. While it checks, it builds strFields and strValues side by side for
			// AddQuoteID. The number is checked in this order: not empty, only letters and digits,
			// at most 9 characters, not already used.
			if(txtQuoteID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"报价单号不允许为空！");
				return false;
			}
			if(!InspectQuoteID(txtQuoteID.Text.Trim()))
			{
				JSUtil.Alert(this,"您输入的报价单号有误！");
				return false;
			}
			if(txtQuoteID.Text.ToString().Trim().Length>9)
			{
				JSUtil.Alert(this,"您输入的报价单号的位数过大！(不大于9位)");
				return false;
			}
			if(InspectRepeatQuoteID(txtQuoteID.Text.Trim()))
			{
				JSUtil.Alert(this,"您输入的报价单号已经被使用,请重新输入！");
				return false;
			}

			// Both lists are reset here, so each call starts fresh from the quote number.
			strFields="报价单号";
			strValues="'"+txtQuoteID.Text.ToString().Trim()+"'";

			if(txtQuoteDate.Text.Trim()=="")
			{
				JSUtil.Alert(this,"报价日期不允许为空！");
				return false;
			}
			if(txtQuoteDate.Text.Trim()!="")
			{
				if(!InsDate(txtQuoteDate.Text.Trim()))
				{
					JSUtil.Alert(this,"您输入的报价日期有误！");
					return false;
				}
				strFields += ",报价日期";
				// The date goes into the value list as it was typed, wrapped in quotes.
				strValues = strValues + ",'" + txtQuoteDate.Text.ToString().Trim()+"'";
			}

			if(txtClientID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"客户编号不允许为空！");										
				return false;
			}
			if(txtClientID.Text.Trim()!="")
			{
				// Only the code before the first '.' is used, so "C001.Name" gives "C001".
				string[] strClientID=txtClientID.Text.ToString().Split((char)'.'); 
				if(!InspectClientID(strClientID[0]))
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					return false;
				}
				// A side effect: this loads the client's tax and discount rates into ViewState.
				GetDataByClientID(strClientID[0]);
				strFields += ",客户编号";
				strValues = strValues + ",'" + SqlQuote(strClientID[0])+"'";
			}

			if(txtAvailaDate.Text.Trim()!="")
			{
				if(!InsDate(txtAvailaDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的有效日期有误！");
					return false;
				}
				// The quote date has already been checked as non-empty, so the column is added
				// whenever the date parses and is not earlier than the quote date. A date one
				// month after the quote date passes; one day before it fails.
				if(txtQuoteDate.Text.Trim() != "")
				{
					DateTime dtOwe=Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim());
					DateTime dtData=Convert.ToDateTime(txtAvailaDate.Text.ToString().Trim());
					if(dtData<dtOwe)
					{
						JSUtil.Alert(this," 有效日期不能小于报价日期！");
						return false;
					}
					strFields += ",有效日期";
					strValues = strValues + ",'" + txtAvailaDate.Text.ToString().Trim()+"'";
				}
			}

			if(txtUrgeDate.Text.Trim()!="")
			{
				if(!InsDate(txtUrgeDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的跟催日期有误！");
					return false;
				}
				if(txtQuoteDate.Text.Trim() != "")
				{
					DateTime dtOwe=Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim());
					DateTime dtData=Convert.ToDateTime(txtUrgeDate.Text.ToString().Trim());
					if(dtData<dtOwe)
					{
						JSUtil.Alert(this," 跟催日期不能小于报价日期！");
						return false;
					}
					strFields += ",跟催日期";
					strValues = strValues + ",'" + txtUrgeDate.Text.ToString().Trim()+"'";
				}
			}


			if(txtDeptID.Text.Trim()!="")
			{
				string[] strDeptID=txtDeptID.Text.ToString().Split((char)'.'); 
				if(!InspectDeptID(strDeptID[0]))
				{
					JSUtil.Alert(this,"您输入的部门编号有误！");
					return false;
				}
				strFields+=",部门编号";
				strValues = strValues + ",'" + SqlQuote(strDeptID[0])+"'";
			}
			

			if(txtLucreName.Text.Trim()!="")
			{
				string[] strLucreName=txtLucreName.Text.ToString().Trim().Split((char)'.'); 
				if(!InspectLucreName(strLucreName[0]))
				{
					JSUtil.Alert(this,"您输入的货币名称有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtLucreName.focus();");
					return false;
				}
                strFields += ",货币名称";
				strValues = strValues + ",'" + SqlQuote(strLucreName[0])+"'";
				// The rate for the current month overwrites txtExchange_rate before the rate check
				// below reads it, so the saved rate is the looked-up one when one exists. A result
				// of -1 means none was found, and the typed rate is kept.
				int iMonth=DateTime.Now.Month;


				//按当前月份取出汇率值
				float fExchange_Rate=(float)GetExchange_RateByLucreName(strLucreName[0],iMonth);
				if(fExchange_Rate!=-1)
				{
					txtExchange_rate.Text=fExchange_Rate.ToString();
				}
			}
			if(txtSaleMan.Text.Trim()!="")
			{
				string[] strSaleMan=txtSaleMan.Text.ToString().Split((char)'.');
				if(!InspectSaleMan(strSaleMan[0]))
				{
					JSUtil.Alert(this,"您输入的销售员有误！");
					return false;
				}
				strFields += ",销售员";
				strValues = strValues + ",'" + SqlQuote(strSaleMan[0])+"'";
			}
			if(txtExchange_rate.Text.Trim()!="")
			{
				if(!Inspect(txtExchange_rate.Text.Trim()))
				{
					JSUtil.Alert(this,"您输入的汇率有误！");
					return false;
				}
                strFields+=",汇率";
				// The rate is appended without quotes, as a numeric literal, after Inspect has
				// confirmed it parses.
				strValues = strValues + "," + txtExchange_rate.Text.ToString().Trim();
			}
			// The textbox only decides whether this column is included. The stored value is the
			// logged-in account from Session["uid"], not the text shown.
			if(txtMakeList.Text.Trim()!="")
			{
				strFields += ",制单人";
				strValues = strValues + ",'" + SqlQuote(Session["uid"].ToString())+"'";
			}
			if(txtRemark.Text.Trim()!="")
			{
				strFields += ",备注";
				strValues = strValues + ",'" + SqlQuote(txtRemark.Text.ToString().Trim())+"'";
			}
			return true;
		}

		/// <summary>
		/// 验证修改时输入的数据
		/// </summary>
		/// <returns></returns>
		private bool InspectDataByEdit()
		{
			// Builds strFields into the SET clause for SaveQuoteByEdit. Optional fields that are
			// blank become "= NULL", so clearing a box clears the column. The maker and the quote
			// number are not touched.
			if(txtQuoteDate.Text.Trim()=="")
			{
				JSUtil.Alert(this,"报价日期不允许为空！");
				return false;
			}
			if(txtQuoteDate.Text.Trim()!="")
			{
				if(!InsDate(txtQuoteDate.Text.Trim()))
				{
					JSUtil.Alert(this,"您输入的报价日期有误！");
					return false;
				}
				// This assignment replaces whatever strFields held before, so the clause always
				// starts with the quote date.
				strFields=" 报价日期= '" + txtQuoteDate.Text.ToString().Trim()+"'";
			}

			if(txtClientID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"客户编号不允许为空！");										
				return false;
			}
			if(txtClientID.Text.Trim()!="")
			{
				string[] strClientID=txtClientID.Text.ToString().Split((char)'.'); 
				if(!InspectClientID(strClientID[0]))
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					return false;
				}
				// As in InspectData, only the code before the '.' is stored.
				strFields  = strFields +", 客户编号= '" + SqlQuote(strClientID[0])+"'";
			}

			if(txtAvailaDate.Text.Trim()!="")
			{
				if(!InsDate(txtAvailaDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的有效日期有误！");
					return false;
				}
				if(txtQuoteDate.Text.Trim() != "")
				{
					DateTime dtOwe=Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim());
					DateTime dtData=Convert.ToDateTime(txtAvailaDate.Text.ToString().Trim());
					if(dtData<dtOwe)
					{
						JSUtil.Alert(this," 有效日期不能小于报价日期！");
						return false;
					}
					strFields = strFields + ", 有效日期= '" + txtAvailaDate.Text.Trim().ToString()+"'";
				}
			}
			else
				strFields = strFields + ", 有效日期= NULL";

			if(txtUrgeDate.Text.Trim()!="")
			{
				if(!InsDate(txtUrgeDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的跟催日期有误！");
					return false;
				}
				if(txtQuoteDate.Text.Trim() != "")
				{
					DateTime dtOwe=Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim());
					DateTime dtData=Convert.ToDateTime(txtUrgeDate.Text.ToString().Trim());
					if(dtData<dtOwe)
					{
						JSUtil.Alert(this," 跟催日期不能小于报价日期！");
						return false;
					}
					strFields = strFields + ", 跟催日期= '" + txtUrgeDate.Text.ToString().Trim()+"'";
				}
			}
			else
				strFields = strFields + ", 跟催日期= NULL";


			if(txtDeptID.Text.Trim()!="")
			{
				string[] strDeptID=txtDeptID.Text.ToString().Split((char)'.'); 
				if(!InspectDeptID(strDeptID[0]))
				{
					JSUtil.Alert(this,"您输入的部门编号有误！");
					return false;
				}
				strFields= strFields +", 部门编号='" + SqlQuote(strDeptID[0])+"'";
			}
			else
				strFields= strFields +", 部门编号= NULL";
			

			if(txtLucreName.Text.Trim()!="")
			{
				string[] strLucreName=txtLucreName.Text.ToString().Split((char)'.');
				if(!InspectLucreName(strLucreName[0]))
				{
					JSUtil.Alert(this,"您输入的货币名称有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtLucreName.focus();");
					return false;
				}
				// The currency name is trimmed here before it is quoted.
				strFields = strFields + ", 货币名称= '" + SqlQuote(strLucreName[0].Trim())+"'";
				int iMonth=DateTime.Now.Month;
				//按当前月份取出汇率值
				float fExchange_Rate=(float)GetExchange_RateByLucreName(strLucreName[0],iMonth);
				if(fExchange_Rate!=-1)
				{
					txtExchange_rate.Text=fExchange_Rate.ToString();
				}
			}
			else
				strFields = strFields + ", 货币名称= NULL";
			if(txtSaleMan.Text.Trim()!="")
			{
				string[] strSaleMan=txtSaleMan.Text.ToString().Split((char)'.'); 
				if(!InspectSaleMan(strSaleMan[0]))
				{
					JSUtil.Alert(this,"您输入的销售员有误！");
					return false;
				}
				strFields = strFields + ", 销售员= '" + SqlQuote(strSaleMan[0])+"'";
			}
			else
				strFields = strFields + ", 销售员= NULL";
			if(txtExchange_rate.Text.Trim()!="")
			{
				if(!Inspect(txtExchange_rate.Text.Trim()))
				{
					JSUtil.Alert(this,"您输入的汇率有误！");
					return false;
				}
				// The rate is written as a quoted literal, with its quotes escaped.
				strFields=strFields+ ", 汇率= '"+SqlQuote(txtExchange_rate.Text.ToString().Trim())+"'";
			}
			else
				strFields=strFields+ ", 汇率= NULL";
			if(txtRemark.Text.Trim()!="")
			{
				strFields = strFields +", 备注= '" + SqlQuote(txtRemark.Text.ToString().Trim())+"'";
			}
			else
				strFields = strFields +", 备注= NULL";
			return true;
		}

		/// <summary>
		/// 保存按纽事件(修改时)
		/// </summary>
		/// <returns></returns>
		private int SaveQuoteByEdit()
		{
			// Returns -1 without touching the database when no SET clause was built in this
			// request or no quote is selected. Also returns -1 on any exception; 0 means the
			// update ran. The UPDATE is run through dbShell.ExecuteInsertCommand.
			if(strFields==null || ViewState["strSelectMain"]==null)
				return -1;
			
			string strSQL=string.Format("update  销售订单_报价主表 set {0}  where 报价单号='{1}'",strFields,SqlQuote(ViewState["strSelectMain"].ToString()));
			try
			{
				dbShell.ExecuteInsertCommand(strSQL);
			}
			catch
			{
				return -1;
			}
			return 0;
		}



		/// <summary>
		/// 确定重复报价单号(这部分主要为存储过程来确定自动报价单号)
		/// </summary>
		/// <param name="strQuoteID"></param>
		/// <returns></returns>
		private bool RepeatQuoteID(string strQuoteID)
		{
			// A parameterized check over the shared connection. It returns true only when a row is
			// read and its first column is not blank.
			bool blTemp=false;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			myCommand.CommandText="select  报价单号   from  销售订单_报价主表   where   报价单号=@QuoteID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			SqlDataReader myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				if(myReader[0].ToString().Trim()!="")
				{
					blTemp=true;
				}
			}
			myReader.Close();
			sqlConnection1.Close();
			return blTemp;
		}


		/// <summary>
		/// 增加报价单(保存再新增按纽)
		/// </summary>
		/// <returns></returns>
		private int AddQuoteID()
		{
			// Returns -1 when InspectData has not filled both lists in this request, or when the
			// insert throws; otherwise it returns 0.
			if(strFields==null || strValues==null)
				return -1;
			string strSqlInsert=null;
			strSqlInsert=string.Format(" insert into  销售订单_报价主表({0}) values({1})",strFields,strValues);	
			try
			{
				dbShell.ExecuteInsertCommand(strSqlInsert);
			}
			catch
			{
				return -1;
			}
			return 0;
		}


		/// <summary>
		/// 增加报价单日志
		/// </summary>
		private void Log()
		{
			// After the header insert, reads the 自动编号 of the new row by its quote number and
			// writes one log entry with the user and host address. Nothing is logged if the row is
			// not found.
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			myCommand.CommandText="select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",txtQuoteID.Text.ToString().Trim()));
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,myReader[0].ToString(),"增加报价单成功！");
			}
			myReader.Close();
			sqlConnection1.Close();	
		}


		/// <summary>
		/// 加载时给文本框赋值或赋相对应的值
		/// </summary>
		private void ShowData()
		{
			// Runs on first load. It shows the maker's name, picks the user's first 'QUO' prefix
			// whose 当前编号 has not reached 结束编号, and builds the next quote number from that prefix's
			// counter.
			string strPrefix=null;
			int iCurrentID=0;
			string strNewID=null;
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			myCommand.CommandText="select   员工姓名    from   系统数据_单据用户   where   用户帐号=@uid";
			myCommand.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				txtMakeList.Text=myReader[0].ToString().Trim();
			}
			myReader.Close();
			// The same command is reused, so the @uid parameter added above is still attached;
			// @Prefix is added next to it later.
			myCommand.CommandText="SELECT   A.前缀   FROM 系统数据_单据用户 A INNER JOIN   系统数据_单据编号 B ON A.前缀 = B.前缀    WHERE (B.当前编号 <> B.结束编号)  and   A.组别='QUO' and  A.用户帐号=@uid";
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				strPrefix=myReader[0].ToString().Trim();
				ViewState.Add("strPrefix",strPrefix);
				txtPrefix.Text=myReader[0].ToString().Trim();
			}
			myReader.Close();
			// With no usable prefix, the quote number stays empty and the counter is not stored.
			if(strPrefix==null)
			{
				sqlConnection1.Close();
				return;
			}
			myCommand.CommandText="select  当前编号  from  系统数据_单据编号   where  组别='QUO' and 前缀=@Prefix";
			myCommand.Parameters.Add(new SqlParameter("@Prefix",strPrefix));
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				iCurrentID=int.Parse(myReader[0].ToString().Trim());
				// The counter and prefix are kept in ViewState so AddCurrentID can advance the
				// right row after a save.
				ViewState.Add("iCurrentID",iCurrentID);
				strNewID=strPrefix;
				// Pads with zeros to 9 characters in total. Prefix "QA" and counter 37 give
				// 9-2-2=5 zeros, so "QA0000037". If the prefix and digits already exceed 9, no
				// zeros are added and the number is longer.
				int iZero=9-strPrefix.Length-iCurrentID.ToString().Length;
				for(int i=0;i<iZero;i++)
					strNewID+="0";
				strNewID+=iCurrentID.ToString();	
			}
			myReader.Close();
			txtQuoteID.Text=strNewID;
			sqlConnection1.Close();
		}


		/// <summary>
		/// 通过前缀显示报价单号
		/// </summary>
		/// <param name="strPrefix"></param>
		private void GetQuoteIDByPrefix(string strPrefix)
		{
			// Builds the quote number for a prefix the user typed, with the same padding rules as
			// ShowData, and shows it in txtQuoteID.
			bool blTemp=false;
			int iCurrentID=-1;
			string strNewID=null;
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			myCommand.CommandText="select  当前编号  from  系统数据_单据编号  where  组别='QUO' and  前缀=@Prefix";
			myCommand.Parameters.Add(new SqlParameter("@Prefix",strPrefix));
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				// A missing row or a blank counter leaves blTemp false, and the method ends in the
				// prefix alert below.
				if(myReader[0].ToString().Trim()!="")
				{
					blTemp=true;
					iCurrentID=int.Parse(myReader[0].ToString().Trim());
					ViewState.Add("strPrefix",strPrefix);
					ViewState.Add("iCurrentID",iCurrentID);
				}
				strNewID=strPrefix;
				int iZero=9-strPrefix.Length-iCurrentID.ToString().Length;
				for(int i=0;i<iZero;i++)
					strNewID+="0";
				strNewID+=iCurrentID.ToString();	
			}
			myReader.Close();
			sqlConnection1.Close();
			if(!blTemp)
			{
				JSUtil.Alert(this,"您输入的预设前缀有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtPrefix.focus();");
				return;
			}
			// If the number is already taken, the stored counter is advanced and the method calls
			// itself, which reads the counter again. It keeps stepping forward until it finds a
			// free number.
			if(RepeatQuoteID(strNewID))
			{
				AddCurrentID();
				GetQuoteIDByPrefix(strPrefix);
				return;
			}
			txtQuoteID.Text=strNewID;
		}


		/// <summary>
		/// 增加系统数据_单据编号当前编号
		/// </summary>
		private void AddCurrentID()
		{
			// Writes the ViewState counter plus one back to the numbering row for the ViewState
			// prefix, so 37 becomes 38. It does nothing when either key is missing. ViewState
			// itself is not updated; the next read of the counter refreshes it.
			if(ViewState["iCurrentID"]==null || ViewState["strPrefix"]==null)
				return;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			int iCurrentID=(int)ViewState["iCurrentID"];
			iCurrentID++;
			myCommand.CommandText=string.Format(" update  系统数据_单据编号  set  当前编号={0}  where  组别='QUO' and  前缀=@Prefix",iCurrentID);
			myCommand.Parameters.Add(new SqlParameter("@Prefix",ViewState["strPrefix"].ToString()));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				// On failure the exception message is shown, and the counter keeps its old value.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
		}



		/// <summary>
		/// 增加报价单记录
		/// </summary>
		/// <returns></returns>
		private int AddRecord()
		{
			// Inserts each detail row from ViewState["dtSale"] into 销售订单_报价子表 with parameters,
			// using captions as column names. Returns -1 when no quote number is stored or an
			// insert fails, and 0 otherwise.
			if(ViewState["strQuoteID"]==null)
				return -1;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			string strField=null;
			string strValue=null;
			DataTable dtSale=(DataTable)ViewState["dtSale"];
			int iRow=dtSale.Rows.Count;
			for(int i=0;i<iRow;i++)
			{
				strField=null;
				strValue=null;
				// The same command is reused for every row, so the parameters are cleared and
				// @QuoteID is added again each time.
				myCommand.Parameters.Clear();
				strField="报价单号";
				strValue="@QuoteID";
				myCommand.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strQuoteID"].ToString()));
				// Rows whose second column is empty are skipped. AddLog uses this same column as
				// the material code.
				if(dtSale.Rows[i][1].ToString()=="")
					continue;
				for(int j=0;j<dtSale.Columns.Count;j++)
				{
					// Empty cells are left out of the statement, so the table's default or NULL
					// applies to them.
					if(dtSale.Rows[i][j].ToString()!="")
					{
						// Parameter names use the column index, so a cell at index 1 and one at
						// index 4 give "@QuoteID,@p1,@p4". Material code and unit go in as strings
						// and product setup is trimmed. Name, price and spec are not stored, and
						// every other caption is used as a column name with the raw cell value.
						if(dtSale.Columns[j].Caption.ToString()=="物料编号")
						{
							strField+=",物料编号";
							strValue=strValue+",@p"+j;
							myCommand.Parameters.Add(new SqlParameter("@p"+j,dtSale.Rows[i][j].ToString()));
						}
						else if(dtSale.Columns[j].Caption.ToString()=="物料名称" ||
							dtSale.Columns[j].Caption.ToString()=="定价" ||
							dtSale.Columns[j].Caption.ToString()=="物料规格")
						{
						}
						else if(dtSale.Columns[j].Caption.ToString()=="单位")
						{
							strField+=",单位";
							strValue=strValue+",@p"+j;
							myCommand.Parameters.Add(new SqlParameter("@p"+j,dtSale.Rows[i][j].ToString()));
						}
						else if(dtSale.Columns[j].Caption.ToString()=="产品配制")
						{
							strField+=",产品配制";
							strValue=strValue+",@p"+j;
							myCommand.Parameters.Add(new SqlParameter("@p"+j,dtSale.Rows[i][j].ToString().Trim()));
						}
						else
						{
							strField+="," + dtSale.Columns[j].Caption.ToString();
							strValue=strValue+",@p"+j;
							myCommand.Parameters.Add(new SqlParameter("@p"+j,dtSale.Rows[i][j]));
						}
					}
				}			
				myCommand.CommandText=string.Format(" insert into  销售订单_报价子表({0}) values({1})",strField,strValue);
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					// Stops at the first row that fails. Rows inserted before it stay, because no
					// transaction wraps the loop.
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// 向日志中添加记录
		/// </summary>
		private void AddLog()
		{
			// For each detail row, finds the inserted row by quote number and column-1 value and
			// logs its 自动编号. Each reader is closed before the next ExecuteReader, since the
			// connection allows only one open reader.
			if(ViewState["strQuoteID"]==null)
				return;
			DataTable dtSale=(DataTable)ViewState["dtSale"];
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			myCommand.CommandText="select  自动编号  from  销售订单_报价子表   where  报价单号=@QuoteID and 物料编号=@MaterialID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strQuoteID"].ToString()));
			myCommand.Parameters.Add(new SqlParameter("@MaterialID",""));
			for(int i=0;i<dtSale.Rows.Count;i++)
			{
				// @MaterialID is added once, above the loop; only its value changes for each row.
				myCommand.Parameters["@MaterialID"].Value=dtSale.Rows[i][1].ToString();
				myReader=myCommand.ExecuteReader();
				if(myReader.Read())
				{
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,myReader[0].ToString(),"增加报价记录项成功！");
				}
				myReader.Close();
			}
			sqlConnection1.Close();
			return;
		}

		/// <summary>
		/// 通过货币名称与会计期间查找相应的汇率值
		/// </summary>
		/// <param name="strLucreName"></param>
		/// <param name="iMonth"></param>
		/// <returns></returns>
		private float GetExchange_RateByLucreName(string strLucreName,int iMonth)
		{
			// Returns -1 when there is no rate for this currency name and accounting month (1 to
			// 12) or the stored value is blank. A value that is not numeric makes float.Parse
			// throw.
			float fTemp=-1;
			string strSQL=null;
			strSQL=string.Format("select  汇率值  from  基础信息_货币汇率  where  货币名称='{0}'and 会计期间={1}",SqlQuote(strLucreName),iMonth);
			dbShell.ExecuteSelectCommand(strSQL,"货币汇率");
			if(dbShell.theDataSet.Tables["货币汇率"].Rows.Count!=0)
			{
				if(dbShell.theDataSet.Tables["货币汇率"].Rows[0][0].ToString().Trim()!="")
				{
					fTemp=float.Parse(dbShell.theDataSet.Tables["货币汇率"].Rows[0][0].ToString().Trim());
				}
			}
			return fTemp;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in account are sent to the login page.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// On first load: default dates set to today, today plus one month and today plus seven
			// days, state 1, RMB at rate 1.00, and client script handlers attached to the boxes.
			if(!IsPostBack)
			{
				//添加报价单时默认当前日期为报价日期
				txtQuoteDate.Text=DateTime.Today.ToShortDateString();
				//添加报价单时默认当前日期再加一个月为有效日期
				txtAvailaDate.Text=DateTime.Today.AddMonths(1).ToShortDateString();
				//添加报价单时默认当前日期的后一周为跟催日期
				txtUrgeDate.Text=DateTime.Today.AddDays(7).ToShortDateString();
				//添加报价单时只读文本框默认设置
				txtState.Text="1.未审核";
				// These attach client script functions by name to the blur and double-click
				// events.
				txtQuoteDate.Attributes.Add("Onblur","Blur()");
				txtQuoteID.Attributes.Add("Onblur","Blur()");
				txtAvailaDate.Attributes.Add("Ondblclick","dblAvailaDate()");
				txtClientID.Attributes.Add("Ondblclick","dblClick()");//客户查询
				txtPrefix.Attributes.Add("Ondblclick","dblClick4()");//前缀查询
				txtPrefix.Attributes.Add("Onblur","Blur()");//前缀查询
				txtDeptID.Attributes.Add("Ondblclick","dblClick1()");//部门查询
				txtSaleMan.Attributes.Add("Ondblclick","dblClick2()");//销售员查询
				txtLucreName.Attributes.Add("Onblur","Blur()");
				txtLucreName.Attributes.Add("Ondblclick","dblClick3()");//货币查询
				txtExchange_rate.Text="1.00";
				txtLucreName.Text="人民币.RMB";
				txtQuoteDate.Attributes.Add("Ondblclick","dblClickDate()");
				txtUrgeDate.Attributes.Add("Ondblclick","dblUrgeDate()");
				// The generated number and maker are filled first, then everything is locked until
				// an Add or Edit event arrives.
				ShowData();
				EnabledFalseByEdit();
			}
			//修改报价单时防止用户输入非日期型数据的处理手段
			if(Request["Dbl_AvailaDate"] == "true")
			{
				JSUtil.ExecuteStartup(this,"document.all.Dbl_AvailaDate.value=\"false\";");
				ViewState.Add("strAvaila","yes");
				JSUtil.OpenDialog(this,"datetime_choose1.aspx",320,225,"create_main");
			}

			//修改报价单时防止用户输入非日期型数据的处理手段
			if(Request["Dbl_UrgeDate"] == "true")
			{
				JSUtil.ExecuteStartup(this,"document.all.Dbl_UrgeDate.value=\"false\";");
				ViewState.Add("strUrge","yes");
				JSUtil.OpenDialog(this,"datetime_choose1.aspx",320,225,"create_main");
			}

			// Both date dialogs return through ChooseDateTime1, and the strAvaila/strUrge flags
			// decide which box gets the value. The else-if chain means only the first matching
			// Session key is handled in each request.
			if(Session["ChooseDateTime1"] != null)
			{
				if(ViewState["strAvaila"]!=null)
				{
					ViewState.Remove("strAvaila"); 
					if(!txtAvailaDate.ReadOnly)
					{
						txtAvailaDate.Text = Session["ChooseDateTime1"].ToString().Trim();
					}
				}
				else
				{
					if(ViewState["strUrge"]!=null)
					{
						ViewState.Remove("strUrge"); 
						if(!txtUrgeDate.ReadOnly)
						{
							txtUrgeDate.Text = Session["ChooseDateTime1"].ToString().Trim();
						}
					}
				}
				Session.Remove("ChooseDateTime1");
			}
			else if(Session["strClientID"]!=null)
			{
				// A picked value is dropped when its field is read-only, but the key is still
				// removed so it is not applied on a later postback.
				if(txtClientID.ReadOnly==true)
				{
					Session.Remove("strClientID");
				}
				else
				{
					txtClientID.Text=Session["strClientID"].ToString();
					txtClientID.ToolTip=Session["strClientID"].ToString();
					Session.Remove("strClientID");
				}
			}
			else if(Session["strLucreName"]!=null)
			{
				if(txtLucreName.ReadOnly==true)
				{
					Session.Remove("strLucreName");
				}
				else
				{
					txtLucreName.Text=Session["strLucreName"].ToString();
					txtLucreName.ToolTip=txtLucreName.Text.ToString();
					JSUtil.ExecuteStartup(this,"window.document.all.txtLucreName.focus();");
					Session.Remove("strLucreName");
				}
			}
			else if(Session["ChooseDateTime"] != null)
			{
				if(txtQuoteDate.ReadOnly==true)
				{
					Session.Remove("ChooseDateTime");
				}
				else
				{
					txtQuoteDate.Text = Session["ChooseDateTime"].ToString();
					JSUtil.ExecuteStartup(this,"window.document.all.txtQuoteDate.focus();");
					Session.Remove("ChooseDateTime");
				}
			}
			else if(Session["ChooseDateTime1"] != null)
			{
				if(txtUrgeDate.ReadOnly==true)
				{
					Session.Remove("ChooseDateTime1");
				}
				else
				{
					txtUrgeDate.Text = Session["ChooseDateTime1"].ToString();
					Session.Remove("ChooseDateTime1");
				}
			}
			else if(Session["strDeptID"]!=null)
			{
				if(txtDeptID.ReadOnly==true)
				{
					Session.Remove("strDeptID");
				}
				else
				{
					txtDeptID.Text=Session["strDeptID"].ToString();
					txtDeptID.ToolTip=Session["strDeptID"].ToString();
					Session.Remove("strDeptID");
				}
			}
			else if(Session["strSaleMan"]!=null)
			{
				if(txtSaleMan.ReadOnly==true)
				{
					Session.Remove("strSaleMan");
				}
				else
				{
					txtSaleMan.Text=Session["strSaleMan"].ToString();
					txtSaleMan.ToolTip=Session["strSaleMan"].ToString();
					Session.Remove("strSaleMan");
				}
			}
			else if(Session["strPrefixID"]!=null)
			{
				if(txtPrefix.ReadOnly==true)
				{
					Session.Remove("strPrefixID");
				}
				else
				{
					txtPrefix.Text=Session["strPrefixID"].ToString();
					Session.Remove("strPrefixID");
					JSUtil.ExecuteStartup(this,"window.document.all.txtPrefix.focus();");
				}
			}
			else if(Session["strSelectMain"]!=null)
			{
				// The selected quote number moves from Session into ViewState, so FillData now and
				// SaveQuoteByEdit later can both read it.
				ViewState.Add("strSelectMain",Session["strSelectMain"].ToString());
				Session.Remove("strSelectMain");
				txtPrefix.Text="";
				FillData();
			}
			else if(Session["AddRow"]!=null)
			{
				Session.Remove("AddRow");
				// The header must pass validation before the detail frame may add a row. The
				// client rates and a fresh AddRow flag are passed to that frame through Session.
				if(InspectData())
				{
					if(ViewState["fCess"]!=null)
					{
						Session.Add("fCess",(float)ViewState["fCess"]);
					}
					if(ViewState["fAgio"]!=null)
					{
						Session.Add("fAgio",(float)ViewState["fAgio"]);
					}
					Session.Add("AddRow","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].create_addbom");
				}
			}
			else if(Session["SaveAdd"]!=null)
			{
				Session.Remove("SaveAdd");
				if(InspectData())
				{
					Session.Add("SaveAdd","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].create_addbom");
				}
			}
			else if(Session["dtSave"]!=null)
			{
				//取得物料列表中的数据
				DataTable dt=(DataTable)Session["dtSave"];
				Session.Remove("dtSave");
				ViewState.Add("dtSale",dt);
				ViewState.Add("strQuoteID",txtQuoteID.Text.ToString().Trim());
				if(InspectData())
				{
					if(AddQuoteID()!=-1)
					{
						Session.Add("SaveSucceed","yes");
						Session.Add("strQuoteID",txtQuoteID.Text.ToString().Trim());
						//保存报价单成功之后加载日志
						Log();
						//保存报价单成功之后当前报价单号只能自动生成
						if(txtQuoteID.ReadOnly)
							AddCurrentID();
						if(AddRecord()!=-1)
							AddLog();
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
					}
				}
			}
			else if(Session["Event"]!=null)
			{
				//增加报价单时相应事件
				if(Session["Event"].ToString()=="Add")
				{
					EnabledTrueByAdd();
				}
					//修改报价单时相应事件
				else if(Session["Event"].ToString()=="Edit")
				{
					EnabledTrueByEdit();
				}
					//取消增加报价单时相应事件
				else if(Session["Event"].ToString()=="ExitAdd")
				{
					EnabledFalseByAdd();
				}
					//取消修改报价单时相应事件
				else if(Session["Event"].ToString()=="ExitEdit")
				{
					EnabledFalseByEdit();
				}
					//保存修改的报价单信息时相应事件
				else if(Session["Event"].ToString()=="SaveEdit")
				{
					if(InspectDataByEdit())
					{
						if(SaveQuoteByEdit()!=-1)
						{
							EnabledFalseByEdit();
							Session.Add("SaveSuccessByEdit","yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
					}
				}
				// The event is removed after handling so it does not run again on the next
				// postback.
				Session.Remove("Event");
			}
			else
			{
				// A plain postback, for example after a blur, runs field checks in order. Any
				// alert stops the rest. A valid quote date fills an empty validity date with the
				// quote date plus one month.
				if(!txtQuoteDate.ReadOnly)
				{
					if(txtQuoteDate.Text.Trim()!="")
					{
						if(InsDate(txtQuoteDate.Text.ToString().Trim()))
						{
							if(txtAvailaDate.Text.Trim() == "")
							{
								txtAvailaDate.Text=Convert.ToDateTime(txtQuoteDate.Text.ToString().Trim()).AddMonths(1).ToShortDateString();
							}
						}
						else
						{
							JSUtil.Alert(this,"您输入的报价日期有误！");
							return;
						}
					}
				}
				if(!txtQuoteID.ReadOnly && txtQuoteID.Text!="")
				{
					if(txtQuoteID.Text.ToString().Trim().Length>9)
					{
						JSUtil.Alert(this,"您输入的报价单号的位数过大！(不大于9位)");
						JSUtil.ExecuteStartup(this,"window.document.all.txtQuoteID.focus();");
						return;
					}
				}
				if(!txtQuoteID.ReadOnly && txtQuoteID.Text!="")
				{
					if(!InspectQuoteID(txtQuoteID.Text.Trim()))
					{
						JSUtil.Alert(this,"您输入的报价单号有误！");
						JSUtil.ExecuteStartup(this,"window.document.all.txtQuoteID.focus();");
						return;
					}
				}
				if(!txtQuoteID.ReadOnly && txtQuoteID.Text!="")
				{
					if(InspectRepeatQuoteID(txtQuoteID.Text.Trim().ToString()))
					{
						JSUtil.Alert(this,"您输入的报价单号已经被使用,请重新输入！");
						JSUtil.ExecuteStartup(this,"window.document.all.txtQuoteID.focus();");
						return;
					}
				}
				// A typed prefix generates the number and locks it. An editable but empty prefix
				// unlocks the number for manual entry and clears a generated one.
				if(!txtPrefix.ReadOnly && txtPrefix.Text.Trim()!="")
				{	
					
					GetQuoteIDByPrefix(txtPrefix.Text.Trim().ToString());
					txtQuoteID.ReadOnly=true;
					txtQuoteID.BackColor=System.Drawing.Color.Silver;
					
				}
				else if(!txtPrefix.ReadOnly)
				{
					if(txtQuoteID.ReadOnly)
						txtQuoteID.Text="";
					txtQuoteID.ReadOnly=false;
					txtQuoteID.BackColor=System.Drawing.Color.White;
				}
				if(!txtLucreName.ReadOnly && txtLucreName.Text.Trim()!="")
				{
					string[] strLucreName=txtLucreName.Text.ToString().Split((char)'.');
					if(!InspectLucreName(strLucreName[0]))
					{
						JSUtil.Alert(this,"您输入的货币名称有误！");
						JSUtil.ExecuteStartup(this,"window.document.all.txtLucreName.focus();");
						return;
					}
					// RMB always gets rate 1.00 and skips the lookup. Other currencies take the
					// stored rate for the current month when one exists.
					if(strLucreName[0].ToString().Trim()=="人民币")
					{
						txtExchange_rate.Text="1.00";
						return;
					}
					DateTime dt=System.DateTime.Now;
					int iMonth=dt.Month;
					//按当前月份取出汇率值
					float fExchange_Rate=(float)GetExchange_RateByLucreName(strLucreName[0],iMonth);
					if(fExchange_Rate!=-1)
					{
						txtExchange_rate.Text=fExchange_Rate.ToString();
					}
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
			// InitializeComponent runs before base.OnInit, so Page_Load and the PreRender handlers
			// are attached before those events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtAvailaDate.PreRender += new System.EventHandler(this.txtAvailaDate_PreRender);
			this.txtUrgeDate.PreRender += new System.EventHandler(this.txtUrgeDate_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void txtAvailaDate_PreRender(object sender, System.EventArgs e)
		{
			// Echoes the posted hidden-field value back into the page so the flag checked in
			// Page_Load is posted again on the next request.
			RegisterHiddenField("Dbl_AvailaDate",Request["Dbl_AvailaDate"]);
		}

		private void txtUrgeDate_PreRender(object sender, System.EventArgs e)
		{
			// Same echo for the follow-up date flag.
			RegisterHiddenField("Dbl_UrgeDate",Request["Dbl_UrgeDate"]);		
		}

	}
}
