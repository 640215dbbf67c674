/*
 * Shows and saves the header of one purchase requisition: number, date, requester and department,
 * stored in 采购进货_请购主表. Page_Load routes each request by session keys. Session["Event"] picks add,
 * save or edit handling in EventDealWith. Other keys carry a record picked from a grid or values
 * chosen in picker dialogs. When no event is pending, Check validates fields according to
 * query-string flags. New numbers come from a per-prefix counter in 系统数据_单据编号, followed by probing
 * for numbers already taken. After a save or entering edit mode, the page puts the number and the
 * next event in session and submits create_main2 in frame_main2, so those session keys are the
 * hand-off to that frame.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;




namespace brametra.Purchase.Petition
{
	/// <summary>
	/// The page mode is carried by which text boxes are enabled: add, edit or view. SaveParent
	/// later reads txtPrePrefix.Enabled to choose between insert and update, so any change to the
	/// state methods affects saving.
	/// </summary>
	public class create_main1 : System.Web.UI.Page
	{
		///<summary>
		///设计器所需变量。
		///</summary>
		protected System.Web.UI.WebControls.Button Button1;
		/// <summary>
		/// Filled once on first load by SetLiterial with the read-only label inputs.
		/// </summary>
		protected System.Web.UI.WebControls.Literal Literal1;
		/// <summary>
		/// Holds prefix plus zero-padded number. It stays disabled except when Check sees the
		/// haveNum flag and allows manual entry.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStockNum;
		protected System.Web.UI.WebControls.TextBox txtStockData;
		/// <summary>
		/// Shows "code.name". The save paths keep only the text before the first '.'.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStockPerson;
		protected System.Web.UI.WebControls.TextBox txtDepartmentCode;
		/// <summary>
		/// Enabled only by AddState, which is how SaveParent recognises add mode.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtPrePrefix;

		/// <summary>
		/// Used by most queries. Each method opens it around a single command and closes it before
		/// returning.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Exists so the name lookups can run while SetRQSinfo still has a reader open on
		/// sqlConnection1. One SqlConnection cannot run a second command while a reader on it is
		/// open.
		/// </summary>
		SqlConnection sqlConnection2=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 数据操作
		//根据员工编号得到员工名称
		private string GetEmployeeName(string thestrs1)
		{
			// Returns the trimmed name for an employee code, or "" when no row matches. It uses
			// sqlConnection2 because SetRQSinfo calls it mid-read.
			string theemployeename="";
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection2;
			sqlCommand1.CommandText="select 员工姓名 from 基础信息_员工编号 where 员工编号=@employeeNum";
			sqlCommand1.Parameters.Add(new SqlParameter("@employeeNum",thestrs1));
			sqlConnection2.Open();
			SqlDataReader myReader1=sqlCommand1.ExecuteReader();
			if(myReader1.Read()==true)
			{
				theemployeename=myReader1[0].ToString().Trim();
			}
			myReader1.Close();
			sqlConnection2.Close();

			return theemployeename;
		}

		//根据部门编号得到部门名称
		private string GetDepartmentName(string depNum)
		{
			// Same pattern as GetEmployeeName: the department name, or "" when the code is
			// unknown.
			string theDepartmentName="";
			
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection2;
			sqlCommand1.CommandText="select 部门名称 from 基础信息_部门编号 where 部门编号=@depNum";
			sqlCommand1.Parameters.Add(new SqlParameter("@depNum",depNum));
			sqlConnection2.Open();
			SqlDataReader myReader1=sqlCommand1.ExecuteReader();
			if(myReader1.Read()==true)
			{
				theDepartmentName=myReader1[0].ToString().Trim();
			}
			myReader1.Close();
			sqlConnection2.Close();

			return theDepartmentName;
			
		}

		/// <summary>
		/// Add mode. txtStockNum stays disabled because EventAdd fills it from the counter.
		/// </summary>
		private void AddState()
		{
			txtPrePrefix.Enabled=true;
			txtStockNum.Enabled=false;
			txtStockData.Enabled=true;
			txtStockPerson.Enabled=true;
			txtDepartmentCode.Enabled=true;

			
		}

		/// <summary>
		/// Places each box absolutely next to its label from SetLiterial (e.g. txtStockNum at LEFT
		/// 330 beside the label at LEFT 245) and adds an IE drop-shadow filter. It is called on
		/// first load and by SetNone.
		/// </summary>
		private void SetStyle()
		{
			txtPrePrefix.Attributes.Add("style","Z-INDEX: 107; LEFT: 95px; POSITION: absolute; TOP: 10px;FILTER:progid:DXImageTransform.Microsoft.dropshadow(OffX=4, OffY=4, Color='gray', Positive='true');");
			txtStockData.Attributes.Add("style","Z-INDEX: 108; LEFT: 95px; POSITION: absolute; TOP: 38px;FILTER:progid:DXImageTransform.Microsoft.dropshadow(OffX=4, OffY=4, Color='gray', Positive='true');");
			txtStockPerson.Attributes.Add("style","Z-INDEX: 109; LEFT: 330px; POSITION: absolute; TOP: 36px;FILTER:progid:DXImageTransform.Microsoft.dropshadow(OffX=4, OffY=4, Color='gray', Positive='true');");
			txtDepartmentCode.Attributes.Add("style","Z-INDEX: 110; LEFT: 95px; POSITION: absolute; TOP: 67px;FILTER:progid:DXImageTransform.Microsoft.dropshadow(OffX=4, OffY=4, Color='gray', Positive='true');");
			txtStockNum.Attributes.Add("style","Z-INDEX: 111; LEFT: 330px; POSITION: absolute; TOP: 11px;FILTER:progid:DXImageTransform.Microsoft.dropshadow(OffX=4, OffY=4, Color='gray', Positive='true');");
			Button1.Attributes.Add("style","Z-INDEX:106;LEFT:296px;POSITION:absolute;TOP:69px;FILTER:progid:DXImageTransform.Microsoft.dropshadow(OffX=4, OffY=4, Color='gray', Positive='true');");

		}

		/// <summary>
		/// Same as add mode except the prefix is disabled, so SaveParent takes the EditParent
		/// update path and the number cannot change.
		/// </summary>
		private void EditState()
		{
			txtPrePrefix.Enabled=false;
			txtStockNum.Enabled=false;
			txtStockData.Enabled=true;
			txtStockPerson.Enabled=true;
			txtDepartmentCode.Enabled=true;
		}

		/// <summary>
		/// View mode: all five boxes disabled. Used on first load, after loading a record and after
		/// a successful save.
		/// </summary>
		private void ObserveState()
		{
			txtPrePrefix.Enabled=false;
			txtStockNum.Enabled=false;
			txtStockData.Enabled=false;
			txtStockPerson.Enabled=false;
			txtDepartmentCode.Enabled=false;	
		}

		private void SetObserveValue(string strs1)
		{
			SetRQSinfo(strs1);
		}

		/// <summary>
		/// Disables and empties every box. Used when a selected number has no header row or when
		/// shownoneinmain1 is set.
		/// </summary>
		private void SetNone()
		{
			txtPrePrefix.Enabled=false;
			txtStockNum.Enabled=false;
			txtStockData.Enabled=false;
			txtStockPerson.Enabled=false;
			txtDepartmentCode.Enabled=false;	
			SetStyle();
			txtPrePrefix.Text="";
			txtStockNum.Text="";
			txtStockData.Text="";
			txtStockPerson.Text="";
			txtDepartmentCode.Text="";
			
		}

		//得到对应前缀的最大值
		private string GetPrePrefix()
		{
			// Returns the prefix of the first numbering row for group '6000' level '2', or "" if
			// none. With no ORDER BY, which row comes first is left to the database.
			string str1="";
			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText = "select 前缀 from 系统数据_单据编号 where 组别='6000' and 级数='2' ";

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();

			if(myReader1.Read()==true)
			{
				str1=myReader1[0].ToString().Trim();
			}
		
			myReader1.Close();
			sqlConnection1.Close();

			return str1;			
		}

		private void SetRQSinfo(string strs1)
		{
			// Loads the header row for a number into the boxes. Both branches end in view mode
			// because ObserveState runs again after the if/else.
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			// CommandText starts empty, so the concatenation just sets the query.
			myCommand.CommandText=myCommand.CommandText+ "select 请购单号,请购日期,请购人,部门编号 from 采购进货_请购主表 where 请购单号=@stockNum";
			myCommand.Parameters.Add(new SqlParameter("@stockNum",strs1));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();
			if(myReader.Read()==true)
			{
				txtPrePrefix.Text="";
				txtStockNum.Text=myReader[0].ToString().Trim();
				// The stored date is parsed and re-shown as a short date in the current culture.
				// An empty or unparsable value throws here.
				txtStockData.Text=DateTime.Parse(myReader[1].ToString().Trim()).ToShortDateString();
				if(myReader[2].ToString().Trim()!="")
				{
					// E.g. code "E01" shows as "E01.<name>". If no name is found it shows "E01.",
					// which the save paths still split back to "E01".
					txtStockPerson.Text=myReader[2].ToString().Trim()+"."+GetEmployeeName(myReader[2].ToString().Trim());
				}
				else
				{
					txtStockPerson.Text="";
				}
				if(myReader[3].ToString().Trim() != "")
				{
					
					txtDepartmentCode.Text=myReader[3].ToString().Trim()+"."+GetDepartmentName(myReader[3].ToString().Trim());
				}
				else
				{
					txtDepartmentCode.Text="";
				}
				ObserveState();
			}
			else
			{
				// No header row for this number: blank the form instead of keeping stale values.
				SetNone();
			}
			myReader.Close();
			sqlConnection1.Close();


			ObserveState();
		}

		private string GetMaxValue(string strPrefix)
		{
			// Returns the current counter for the given prefix. If the counter has reached the end
			// number, it alerts and returns the sentinel "currentvalueisnotexits" instead.
			string strvalue="";
			string strMaxvalue="";

			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText = myCommand1.CommandText+ "select 当前编号,结束编号 from 系统数据_单据编号 where 组别='6000' and 级数='2' and 前缀=@prefix ";
			myCommand1.Parameters.Add(new SqlParameter("@prefix",strPrefix));

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();
			if(myReader1.Read()==true)
			{
				strvalue=myReader1[0].ToString().Trim();
				strMaxvalue=myReader1[1].ToString().Trim();				
			}
			myReader1.Close();
			sqlConnection1.Close();

			// Compared as numbers: current "499" with end "500" passes, and the caller's first
			// candidate is then 500. If no row matched, both strings are "" and long.Parse throws
			// FormatException, which Page_Load's catch around Check absorbs.
			if(long.Parse(strvalue)>=long.Parse(strMaxvalue))
			{
				
				JSUtil.Alert(this,"当前编号已满，请与系统管理员联系！");
				strvalue="currentvalueisnotexits";
			}
			
			return strvalue;
		}

		private string GetMaxValue_first(string strPrefix)
		{
			// Picks the prefix itself: the first row in prefix order whose current number is below
			// its end number. It writes that prefix into txtPrePrefix and returns its current
			// number; strPrefix does not enter the query. With no such row it closes, alerts and
			// returns the sentinel.
			string strvalue="";
			

			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText = myCommand1.CommandText+ string.Format("select 当前编号,前缀 from 系统数据_单据编号 where 组别='6000' and 级数='2' and 当前编号<结束编号 order by 前缀 ",strPrefix);

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();
			if(myReader1.Read()==true)
			{
				// This side effect is needed: EventAdd pads and builds the number from
				// txtPrePrefix.Text.
				txtPrePrefix.Text=myReader1[1].ToString().Trim();
				strvalue=myReader1[0].ToString().Trim();				
			}
			else
			{
				myReader1.Close();
				sqlConnection1.Close();
				JSUtil.Alert(this,"前缀已用完，请与系统管理员联系！");
				return "currentvalueisnotexits";
			}
			myReader1.Close();
			sqlConnection1.Close();
			
			return strvalue;
		}



		private void EventAdd()
		{
			// Starts a new header: today's date, empty requester and department, then a
			// counter-based number. The person and department are cleared before the number is
			// chosen.
			txtStockData.Text=DateTime.Now.ToShortDateString();
			txtStockPerson.Text="";
			txtDepartmentCode.Text="";

			//得到当前预设前缀的当前编号
			string strvalue="";			
			
			//得到第一个预设前缀
			strvalue = GetMaxValue_first(txtPrePrefix.Text.ToString().Trim());

			// No prefix has room: clear the number and focus the prefix box if it is enabled.
			if(strvalue=="currentvalueisnotexits")
			{
				txtStockNum.Text="";
				string strmyscript1="<script language=javascript>";
				strmyscript1=strmyscript1+"if(document.all.txtPrePrefix.disabled==false) {document.all.txtPrePrefix.focus();document.all.txtPrePrefix.select();}";
				strmyscript1=strmyscript1+"</script>";

				// The key carries the current time text. RegisterStartupScript ignores a second
				// script registered under a key the page already holds.
				RegisterStartupScript("focusprefix2"+System.DateTime.Now.ToString(),strmyscript1);
				return;
			}

			long value2;
			value2=long.Parse(strvalue);

			// Each pass adds one, pads, and stops at the first number absent from the header
			// table. E.g. prefix "PR" with counter 41 tries "PR0000042", then "PR0000043" if that
			// is taken. Each probe is a separate query.
			for(int i=0;i<99999999;i++)
			{
				value2=value2+1;
				strvalue=value2.ToString();
				// The width is 9 minus the prefix length, so prefix plus digits totals 9
				// characters. PadLeft never truncates, so a longer number is kept whole.
				strvalue=strvalue.PadLeft(9-txtPrePrefix.Text.ToString().Trim().Length,'0');
				if(this.TestHaveStockNum(txtPrePrefix.Text.ToString().Trim()+strvalue)==false)
				{
					break;
				}				
			}

			

			// The number is not reserved here. The counter only moves when SaveAdd calls
			// UpdateMaxValue.
			txtStockNum.Text=txtPrePrefix.Text.ToString().Trim()+strvalue;
			
			}

		/// <summary>
		/// Strings shorter than 8 characters are right-padded with '0' to 8 and returned, e.g. "12"
		/// becomes "12000000". Longer strings have one added to the character code of their last
		/// character, using reversal so that character is handled first.
		/// </summary>
		private string AddOne(string strs1)
		{
			//输出串
			string value1="";

			//按右边靠齐用0补齐
			if(strs1.Length<8)
			{
				value1=strs1.PadRight(8,'0');
				return value1;
			}

			//倒置
			CharEnumerator myEnumerator1=strs1.GetEnumerator ();
			// Rebuilds the string reversed by inserting each character at index 0: "123" becomes
			// "321".
			strs1="";
			while (myEnumerator1.MoveNext()) 
			{          		
				strs1=strs1.Insert(0,myEnumerator1.Current.ToString());
			}

			//定义一个枚举变量来接收字符串中的每个字符。
			CharEnumerator myEnumerator=strs1.GetEnumerator ();
			bool IfLimit=false;

			// The first reversed character is the original last one, so "12345678" has '8' raised
			// to '9'. IfLimit is set only if the increment wrapped past the end of the char range.
			if (myEnumerator.MoveNext()) //读取字符串中的第一个字符加一，并保存到value1中
			{          														
				char value=myEnumerator.Current;
				value++;	
				value1=value1+value;					
				if(value.CompareTo(myEnumerator.Current)<0)
				{						
					IfLimit=true;
				}
			}

			//如果取值没有取到最后一位执行如下操作
			while (myEnumerator.MoveNext())
			{		
				char value=myEnumerator.Current;
			
				if(value+1<myEnumerator.Current)
				{
					IfLimit=true;
				}			
		
				if(IfLimit==true)
				{
					value++;
					IfLimit=false;
				}
				value1=value1+value;						
			
			}

			//最后倒置
			CharEnumerator myEnumerator2=value1.GetEnumerator ();
			string value2="";
			while (myEnumerator2.MoveNext()) 
			{          		   
				value2=value2.Insert(0,myEnumerator2.Current.ToString());
			}

			return value2;
		}


		private bool SaveAdd()
		{
			

			// Inserts a new header row. It returns false when the number already exists
			// (HaveStockNum alerts), when the number is empty, or when a database step fails.
			// EventDealWith then skips the hand-off to frame_main2.
			string thestockNum=txtStockNum.Text.ToString().Trim();
			string thestockdata=txtStockData.Text.ToString().Trim();
			string thestockperson="";
			string thedepartmentnum="";

			try
			{
				// Person and department are stored as the code before the first '.', since the
				// boxes show "code.name". With no '.', Substring throws and that value stays empty.
				thestockperson=txtStockPerson.Text.ToString().Trim().Substring(0,txtStockPerson.Text.ToString().Trim().IndexOf('.'));
			}
			catch
			{}
			try
			{
				thedepartmentnum=txtDepartmentCode.Text.ToString().Trim().Substring(0,txtDepartmentCode.Text.ToString().Trim().IndexOf('.'));
			}
			catch
			{}

			//判断该单号是否已存在, true为存在, false为不存在
			if(this.HaveStockNum(thestockNum)==true)
			{
				return false;
			}

			if(thestockNum=="")
			{
				return false;
			}

			//更新预设前缀的编号值
			if(txtPrePrefix.Text.ToString().Trim() != "")
			{				
				// The counter stores the numeric part of the number. E.g. "PR0000042" with prefix
				// "PR": Remove(0,2) gives "0000042", parsed as 42 and saved as "42", so the next
				// GetMaxValue candidate is 43. Non-digits after the prefix make long.Parse throw.
				if(this.UpdateMaxValue(long.Parse(thestockNum.Remove(0,txtPrePrefix.Text.ToString().Trim().Length)),txtPrePrefix.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"更新出错,请重试！");
					return false;
				}
			}
			

			
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			// The date is passed as the entered text; conversion to the column type is left to SQL
			// Server.
			myCommand1.CommandText ="insert into 采购进货_请购主表(请购单号,请购日期,请购人,部门编号) "
				+" values(@stockNum,@stockDate,@stockPerson,@departmentNum)";
			myCommand1.Parameters.Add(new SqlParameter("@stockNum",thestockNum));
			myCommand1.Parameters.Add(new SqlParameter("@stockDate",thestockdata));
			myCommand1.Parameters.Add(new SqlParameter("@stockPerson",thestockperson));
			myCommand1.Parameters.Add(new SqlParameter("@departmentNum",thedepartmentnum));
			sqlConnection1.Open();
			try
			{
				myCommand1.ExecuteNonQuery();

				

				// The log entry (code 410) is written only when the posted form contains a field
				// named yyy0. Session["uid"] is non-empty here because Page_Load redirects
				// otherwise.
				if(Request.Form["yyy0"]!=null)
				{
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,410,null,string.Format("请购单增加成功！（{0}）",thestockNum));

				}
			}
			catch(Exception e1)
			{
				// The counter update before the insert has already run as its own command. Only
				// the connection is closed before returning false.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e1.Message);
				sqlConnection1.Close();
				return false;
			}
			
			
			sqlConnection1.Close();
			return true;
		}

		private bool UpdateMaxValue(long maxvalue,string strprefix)
		{
			// Sets the prefix's current number to the value as text. A SQL error alerts and
			// returns false. Zero rows updated still returns true, since the row count is not
			// read.
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText ="update 系统数据_单据编号 set 当前编号=@maxValue where  组别='6000' and 级数='2' and 前缀=@prefix ";
			myCommand1.Parameters.Add(new SqlParameter("@maxValue",maxvalue.ToString()));
			myCommand1.Parameters.Add(new SqlParameter("@prefix",strprefix));
			sqlConnection1.Open();
			try
			{
				myCommand1.ExecuteNonQuery();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e1.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}
		
		private bool EditParent()
		{

			// Updates date, requester and department by number, using the same "code.name" split
			// as SaveAdd. The number box is disabled in edit mode, so the key is the number that
			// was loaded. Zero matched rows still returns true.
			string thestockNum=txtStockNum.Text.ToString().Trim();
			string thestockdata=txtStockData.Text.ToString().Trim();
			string thestockperson="";
			string thedepartmentnum="";

			try
			{
				thestockperson=txtStockPerson.Text.ToString().Trim().Substring(0,txtStockPerson.Text.ToString().Trim().IndexOf('.'));
			}
			catch
			{}
			try
			{
				thedepartmentnum=txtDepartmentCode.Text.ToString().Trim().Substring(0,txtDepartmentCode.Text.ToString().Trim().IndexOf('.'));
			}
			catch
			{}
 
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText ="update 采购进货_请购主表 set 请购日期=@stockDate,请购人=@stockPerson,部门编号=@departmentNum where 请购单号=@stockNum";
			myCommand1.Parameters.Add(new SqlParameter("@stockDate",thestockdata));
			myCommand1.Parameters.Add(new SqlParameter("@stockPerson",thestockperson));
			myCommand1.Parameters.Add(new SqlParameter("@departmentNum",thedepartmentnum));
			myCommand1.Parameters.Add(new SqlParameter("@stockNum",thestockNum));
			sqlConnection1.Open();
			try
			{
				myCommand1.ExecuteNonQuery();

				

				// Same log condition as SaveAdd, with a different message.
				if(Request.Form["yyy0"]!=null)
				{
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,410,null,string.Format("请购单修改成功！（{0}）",thestockNum));

				}
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e1.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();

			return true;
		}

		private void SetLiterial()
		{
			// Five read-only inputs act as labels, positioned to pair with the text boxes placed
			// by SetStyle. Set on first load only; the Literal keeps its text across postbacks
			// through view state.
			string strhtml="<INPUT style=\"BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 101; LEFT: 245px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 12px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center\" readOnly type=\"text\" size=\"7\" value=\"请购单号\">";
			strhtml=strhtml+"<INPUT style=\"BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 102; LEFT: 10px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 9px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center\" readOnly type=\"text\" size=\"7\" value=\"预设前缀\">";
			strhtml=strhtml+"<INPUT style=\"BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 103; LEFT: 10px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 38px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center\" readOnly type=\"text\" size=\"7\" value=\"请购日期\">";
			strhtml=strhtml+"<INPUT style=\"BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 104; LEFT: 245px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 37px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center\" readOnly type=\"text\" size=\"7\" value=\"请购人\">";
			strhtml=strhtml+"<INPUT style=\"BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 105; LEFT: 10px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 68px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center\" readOnly type=\"text\" size=\"7\" value=\"部门代号\">";
			this.Literal1.Text=strhtml;
						
		}

		//事件处理,主要处理父窗口的事件
		private void EventDealWith()
		{
			
			
			// Every case clears Session["Event"] first so the action runs once per request. A
			// successful save or edit sets it again (SaveChild or EditChild) for frame_main2,
			// which also makes Page_Load skip Check on this request.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{	
				case "Add":					
					Session["Event"]=null;
					// AddState must run before EventAdd so the prefix box is enabled, which marks
					// the later save as an insert.
					AddState();
					EventAdd();
					break;

				case "SaveParent":
					bool myback=true;
					Session["Event"]=null;
					// Only AddState enables the prefix box, so an enabled prefix means the header
					// is new and must be inserted; otherwise it is updated.
					if(txtPrePrefix.Enabled==true)
					{
						if(SaveAdd()==true)
						{
							// Session.Add with an existing key replaces the value. frame_main2
							// receives the saved number under myStockNum.
							Session.Add("myStockNum",txtStockNum.Text.ToString().Trim());
							Session.Add("Event","SaveChild");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].create_main2");
						}
						else
						{
							myback=false;
						}
					}
					else
					{
						if(EditParent()==true)
						{							
							Session.Add("myStockNum",txtStockNum.Text.ToString().Trim());
							Session.Add("Event","SaveChild");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].create_main2");
						}
						else
						{
							myback=false;
						}
					}

					// On failure the boxes keep their state, so the user can correct the entry and
					// save again.
					if(myback==false)
					{
						break;
					}
					ObserveState();
					break;

				case "Edit":
					Session["Event"]=null;
					
					//判断该单据是否确认、作废或转采购
					string thestate1=HasConfirm(txtStockNum.Text.ToString().Trim());
					if(thestate1.Equals("OP"))
					{
						JSUtil.Alert(this,"本单据已确认！");
						break;
					}
					if(thestate1.Equals("FC"))
					{
						JSUtil.Alert(this,"本单据已作废！");
						break;
					}

					if(thestate1.Equals("CL"))
					{
						JSUtil.Alert(this,"本单据已转采购！");
						break;
					}

					// Only "NA" enters edit mode. HasConfirm also returns it when no detail row
					// exists. Any other status falls through without a message.
					if(thestate1.Equals("NA"))
					{
						EditState();
						
						Session.Add("Event","EditChild");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].create_main2");
					}

					break;
				}
			}
		}	

		
		private string HasConfirm(string stocknum)
		{

			// Returns the status of the first detail row (请购子表) for the number, or "NA" when there
			// are none. With no ORDER BY, whichever row is returned first decides. The value is
			// not trimmed before the exact comparisons in EventDealWith.
			string thestate1="NA";

			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText=myCommand1.CommandText+ "select 状态 from 采购进货_请购子表 where 请购单号=@stockNum ";
			myCommand1.Parameters.Add(new SqlParameter("@stockNum",stocknum));

			sqlConnection1.Open();
			SqlDataReader myReader1=myCommand1.ExecuteReader();
			if(myReader1.Read())
			{
				thestate1=myReader1[0].ToString();
			}
			myReader1.Close();
			sqlConnection1.Close();

			return thestate1;
			}

		private void EventDeclare()
		{
			// Wires the boxes' blur and double-click events to the named client functions. This
			// runs on every request, before EventDealWith.
			txtStockNum.Attributes.Add("OnBlur","txtStockNumOnBlur()");
			txtPrePrefix.Attributes.Add("OnBlur","txtPrePrefixOnBlur()");
			txtPrePrefix.Attributes.Add("OnDblClick","txtPrePrefixDblClick()");
			txtDepartmentCode.Attributes.Add("OnDblClick","txtDepartmentCodeDblClick()");
			txtDepartmentCode.Attributes.Add("OnBlur","txtDepartmentCodeOnBlur()");
			txtStockData.Attributes.Add("OnDblClick","txtStockDataDblClick()");
			txtStockData.Attributes.Add("OnBlur","txtStockDataOnBlur()");
			txtStockPerson.Attributes.Add("OnDblClick","txtStockPersonDblClick()");
			txtStockPerson.Attributes.Add("OnBlur","txtStockPersonOnBlur()");			
		}		

		private bool HavePrePrefix(string strs1)
		{
			// True when any 系统数据_单据用户 row has group '6000' and this prefix. Only existence is
			// checked; no column is read.
			bool thehasprefix=false;
			
			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText=myCommand1.CommandText+ "select * from 系统数据_单据用户 where 组别='6000' and 前缀=@prefix";
			myCommand1.Parameters.Add(new SqlParameter("@prefix",strs1));

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();
			if(myReader1.Read()==true)
			{
				thehasprefix=true;
			}
			myReader1.Close();
			sqlConnection1.Close();

			return thehasprefix;					
		}

		private bool HaveDepartmentCode(string depNum)
		{
			// Accepts a plain code or "code.name". On a match it rewrites the box as code plus the
			// current name, e.g. "D01.old" becomes "D01.<name from table>". The box is left
			// unchanged on a miss.
			bool havedepartmentcode=false;
			
			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;

			if(depNum.IndexOf('.')!=-1)
			{
				// The code is cut from txtDepartmentCode.Text, not from depNum. Check passes that
				// same trimmed text, so the two agree there.
				string thedepartmentcode=txtDepartmentCode.Text.ToString().Trim().Substring(0,txtDepartmentCode.Text.ToString().Trim().IndexOf('.'));
				myCommand1.CommandText=myCommand1.CommandText+ "select 部门名称 from 基础信息_部门编号 where 部门编号=@depNum";
				myCommand1.Parameters.Add(new SqlParameter("@depNum",thedepartmentcode));

				sqlConnection1.Open();
				myReader1 = myCommand1.ExecuteReader();
				if(myReader1.Read()==true)
				{
					txtDepartmentCode.Text=thedepartmentcode+"."+myReader1[0].ToString().Trim();
					havedepartmentcode=true;
				}
				myReader1.Close();


			}
			else
			{
				myCommand1.CommandText=myCommand1.CommandText+ "select 部门名称 from 基础信息_部门编号 where 部门编号=@depNum";
				myCommand1.Parameters.Add(new SqlParameter("@depNum",depNum));

				sqlConnection1.Open();
				myReader1 = myCommand1.ExecuteReader();
				if(myReader1.Read()==true)
				{
					txtDepartmentCode.Text=depNum+"."+myReader1[0].ToString().Trim();
					havedepartmentcode=true;
				}
				myReader1.Close();

			}
			sqlConnection1.Close();

			return havedepartmentcode;					
		}
		
		private bool HaveStockPerson(string employee)
		{
			// Same logic as HaveDepartmentCode, for the requester box and the employee table.
			bool havestockperson=false;
			
			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;

			if(employee.IndexOf('.')!=-1)
			{
				// Like the department case, the code is taken from the box text, which equals the
				// argument when called from Check.
				string thestockperson=txtStockPerson.Text.ToString().Trim().Substring(0,txtStockPerson.Text.ToString().Trim().IndexOf('.'));
				myCommand1.CommandText=myCommand1.CommandText+ "select 员工姓名 from 基础信息_员工编号 where 员工编号=@employeeNum";
				myCommand1.Parameters.Add(new SqlParameter("@employeeNum",thestockperson));

				sqlConnection1.Open();
				myReader1 = myCommand1.ExecuteReader();
				if(myReader1.Read()==true)
				{
					txtStockPerson.Text=thestockperson+"."+myReader1[0].ToString().Trim();
					havestockperson=true;
				}
				myReader1.Close();


			}
			else
			{
				myCommand1.CommandText=myCommand1.CommandText+ "select 员工姓名 from 基础信息_员工编号 where 员工编号=@employeeNum";
				myCommand1.Parameters.Add(new SqlParameter("@employeeNum",employee));

				sqlConnection1.Open();
				myReader1 = myCommand1.ExecuteReader();
				if(myReader1.Read()==true)
				{
					txtStockPerson.Text=employee+"."+myReader1[0].ToString().Trim();
					havestockperson=true;
				}
				myReader1.Close();

			}
			sqlConnection1.Close();

			return havestockperson;					
		}

		private bool HaveStockData(string strs1)
		{
			// True when DateTime.Parse accepts the text under the current culture. Empty or
			// malformed text alerts and returns false.
			bool havestockdata=true;
			
			DateTime mindate1=DateTime.Parse("1900-01-01");

			try
			{
				DateTime mydate1=DateTime.Parse(strs1);
			}
			catch
			{
				havestockdata=false;

				JSUtil.Alert(this,"输入的日期有误！");
			}
			


			return havestockdata;					
		}

		private bool HaveStockNum(string strs1)
		{		
			// Reports whether a header row with this number exists, and alerts when it does. Used
			// where the user should be told.
			bool havestocknum=false;
			

			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText="select 自动编号 from 采购进货_请购主表 where 请购单号=@stockNum";
			myCommand1.Parameters.Add(new SqlParameter("@stockNum",strs1));

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();
			if(myReader1.Read())
			{
				JSUtil.Alert(this,"该请购单已存在！");
				havestocknum=true;
			}
			myReader1.Close();
			sqlConnection1.Close();

			return havestocknum;		
		}

		private bool TestHaveStockNum(string strs1)
		{		
			// Silent version of HaveStockNum, used by the probing loops so each taken candidate
			// does not raise an alert.
			bool havestocknum=false;
			

			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText="select 自动编号 from 采购进货_请购主表 where 请购单号=@stockNum";
			myCommand1.Parameters.Add(new SqlParameter("@stockNum",strs1));

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();
			if(myReader1.Read())
			{
				
				havestocknum=true;
			}
			myReader1.Close();
			sqlConnection1.Close();

			return havestocknum;		
		}

		//得到最小单号 
		private string GetMinNum(string thestr1)
		{	
			
			// MIN over numbers starting with the prefix. With no matches MIN yields NULL, whose
			// ToString is "". Any % or _ in the prefix acts as a LIKE wildcard.
			string minnum="";
			
			SqlDataReader myReader1;
			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;
			myCommand1.CommandText=myCommand1.CommandText+ "select min(请购单号) from 采购进货_请购主表 where 请购单号 like @prefix+'%'";
			myCommand1.Parameters.Add(new SqlParameter("@prefix",thestr1));

			sqlConnection1.Open();
			myReader1 = myCommand1.ExecuteReader();
			if(myReader1.Read()==true)
			{
				minnum=myReader1[0].ToString();
			}
			myReader1.Close();
			sqlConnection1.Close();

			return minnum;
		}

		/// <summary>
		/// Each query-string flag equal to "true" runs one validation. Several can run in one
		/// request, in this order: prefix, department, requester, date, manual number, duplicate
		/// number. Called only when no event is pending, inside a catch that swallows exceptions.
		/// </summary>
		private void Check()
		{
			//检查预设前缀
			if(Request.QueryString["havePrePrefix"]!=null
				&&
				Request.QueryString["havePrePrefix"].ToString().CompareTo("true")==0)
			{
				//检查预设前缀是否存在
				if(HavePrePrefix(txtPrePrefix.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this,"无此预设前缀或此预设前缀已禁用, 请查验!");
					string strmyscript1="<script language=javascript>";
					strmyscript1=strmyscript1+"if(document.all.txtPrePrefix.disabled==false) {document.all.txtPrePrefix.focus();document.all.txtPrePrefix.select();}";
					strmyscript1=strmyscript1+"</script>";

					RegisterStartupScript("focuspreprefix"+System.DateTime.Now.ToString(),strmyscript1);
				}
				else
				{
					//创建一个新的新编号
					txtStockNum.Enabled=false;
					//得到当前预设前缀的当前编号
					string strvalue="";


					// Mirrors EventAdd but keeps the typed prefix and reads its own counter
					// through GetMaxValue, instead of choosing the first prefix with room.
					strvalue = GetMaxValue(txtPrePrefix.Text.ToString().Trim());
				
					if(strvalue=="currentvalueisnotexits")
					{
						txtStockNum.Text="";
						string strmyscript1="<script language=javascript>";
						strmyscript1=strmyscript1+"if(document.all.txtPrePrefix.disabled==false) {document.all.txtPrePrefix.focus();document.all.txtPrePrefix.select();}";
						strmyscript1=strmyscript1+"</script>";

						RegisterStartupScript("focusprefix1"+System.DateTime.Now.ToString(),strmyscript1);
						return;
					}
					long value2;
					value2=long.Parse(strvalue);

					// Same probing as EventAdd: each pass adds one and pads to 9 characters in
					// total, stopping at the first number not yet used.
					for(int i=0;i<99999999;i++)
					{
						value2=value2+1;
						strvalue=value2.ToString();
						strvalue=strvalue.PadLeft(9-txtPrePrefix.Text.ToString().Trim().Length,'0');
						if(this.TestHaveStockNum(txtPrePrefix.Text.ToString().Trim()+strvalue)==false)
						{
							break;
						}					
					}

							

					txtStockNum.Text=txtPrePrefix.Text.ToString().Trim()+strvalue;
				}
				
			}
				
			//检查部门代号
			if(Request.QueryString["haveDepartmentCode"]!=null
				&&
				Request.QueryString["haveDepartmentCode"].ToString().CompareTo("true")==0)
			{
				//检查部门代号是否存在
				if(HaveDepartmentCode(txtDepartmentCode.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this,"无此部门的资料, 请先检查！");
					string strmyscript1="<script language=javascript>";
					strmyscript1=strmyscript1+"if(document.all.txtDepartmentCode.disabled==false) {document.all.txtDepartmentCode.focus();document.all.txtDepartmentCode.select();}";
					strmyscript1=strmyscript1+"</script>";

					RegisterStartupScript("focusdepartmentcode"+System.DateTime.Now.ToString(),strmyscript1);
				}
			}

			//检查请购人
			if(Request.QueryString["haveStockPerson"]!=null
				&&
				Request.QueryString["haveStockPerson"].ToString().CompareTo("true")==0)
			{
				//检查员工是否存在
				if(HaveStockPerson(txtStockPerson.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this,"无此员工的资料, 请先检查！");
					string strmyscript1="<script language=javascript>";
					strmyscript1=strmyscript1+"if(document.all.txtStockPerson.disabled==false) {document.all.txtStockPerson.focus();document.all.txtStockPerson.select();}";
					strmyscript1=strmyscript1+"</script>";

					RegisterStartupScript("focusstockperson"+System.DateTime.Now.ToString(),strmyscript1);
				}
			}

			//检查日期
			if(Request.QueryString["haveStockData"]!=null
				&&
				Request.QueryString["haveStockData"].ToString().CompareTo("true")==0)
			{
				//检查日期
				if(HaveStockData(txtStockData.Text.ToString().Trim()).Equals(false))
				{
					string strmyscript1="<script language=javascript>";
					strmyscript1=strmyscript1+"if(document.all.txtStockData.disabled==false) {document.all.txtStockData.focus();document.all.txtStockData.select();}";
					strmyscript1=strmyscript1+"</script>";

					RegisterStartupScript("focusstockdata"+System.DateTime.Now.ToString(),strmyscript1);
				}
			}

			//允许手工输入单号
			if(Request.QueryString["haveNum"]!=null
				&&
				Request.QueryString["haveNum"].ToString().CompareTo("true")==0)
			{
				
				// Manual entry: the number box is enabled and focused. Only the haveStockNum check
				// then guards against duplicates.
				txtStockNum.Enabled=true;
					
				string strmyscript1="<script language=javascript>";
				strmyscript1=strmyscript1+"if(document.all.txtStockNum.disabled==false) {document.all.txtStockNum.focus();document.all.txtStockNum.select();}";
				strmyscript1=strmyscript1+"</script>";

				RegisterStartupScript("focuspreprefix"+System.DateTime.Now.ToString(),strmyscript1);
				
			}

			//输入单号同时, 检查是否已存在, 交给提交后处理
			if(Request.QueryString["haveStockNum"]!=null
				&&
				Request.QueryString["haveStockNum"].ToString().CompareTo("true")==0)
			{
				// HaveStockNum shows the alert itself; this only returns focus to the number box.
				if(HaveStockNum(txtStockNum.Text.ToString().Trim()).Equals(true))
				{
					JSUtil.ExecuteStartup(this,"if(document.all.txtStockNum.disabled==false) document.all.txtStockNum.focus()");
				}
			}
			
		}
		#endregion

		/// <summary>
		/// Order per request: login check, first-load setup, EventDeclare, EventDealWith, grid
		/// selection (which returns early), clear request, picker values, then Check if no event is
		/// pending.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Response.Redirect with one argument already ends the request, so the code after
				// it does not run.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// First load only. Later postbacks keep the boxes' text and enabled state from view
			// state.
			if(!IsPostBack)
			{
				//初始化
				Session["Event"]=null;
				
				this.SetStyle();

				this.ObserveState();
				this.SetLiterial();
			}

			//声明事件及其它属性
			this.EventDeclare();
					
			//处理父窗口的事件
			this.EventDealWith();

			

			// A row picked in the grid is shown read-only and frame_main2 is refreshed. The early
			// return skips picker values and Check. The key is not cleared here, so this repeats
			// on later loads while it stays set.
			if(Session["DataGridSelectionleft"]!=null)
			{
				this.SetObserveValue(Session["DataGridSelectionleft"].ToString().Trim());
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].create_main2");
				
				Session["Event"]=null;
				return;
			}

			// Blanks the form and refreshes frame_main2. This key is also not removed here.
			if(Session["shownoneinmain1"]!=null)
			{
				Session["Event"]=null;
				SetNone();
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].create_main2");
			}

			//得到选择的员工
			if(Session["mySelectedEmployee"]!=null)
			{
				// Picker results arrive as separate code and name keys. They are combined into
				// "code.name", cleared so they apply once, and focus moves on to the department
				// box.
				txtStockPerson.Text=Session["mySelectedEmployee"].ToString().Trim()+"."+Session["mySelectedEmployeeName"].ToString().Trim();
				
				Session["mySelectedEmployee"]=null;
				Session["mySelectedEmployeeName"]=null;
                JSUtil.ExecuteStartup(this, "document.all.txtDepartmentCode.focus();");
			}

			if(Session["mySelectedPrePrefix"]!=null)
			{
				// A chosen prefix only fills the box. The counter-based number comes later from
				// Check when the havePrePrefix flag is sent.
				txtPrePrefix.Text=Session["mySelectedPrePrefix"].ToString().Trim();
				
				Session["mySelectedPrePrefix"]=null;
                JSUtil.ExecuteStartup(this, "document.all.txtPrePrefix.focus();");
			}

			if(Session["mySelectedDepartment"]!=null)
			{
				txtDepartmentCode.Text=Session["mySelectedDepartment"].ToString().Trim()+"."+Session["mySelectedDepartmentName"].ToString().Trim();
				
				Session["mySelectedDepartment"]=null;
				Session["mySelectedDepartmentName"]=null;
			}


			if(Session["mySelectedData"]!=null)
			{
				// The chosen date is copied as text; it is validated only by Check's haveStockData
				// flag.
				txtStockData.Text=Session["mySelectedData"].ToString().Trim();
				
				Session["mySelectedData"]=null;
                JSUtil.ExecuteStartup(this, "document.all.txtStockPerson.focus();");
			}


			// Exceptions from validation, such as GetMaxValue's FormatException on an unknown
			// prefix, are swallowed here, leaving the fields as they are.
			if(Session["Event"]==null)
			{	
				try
				{			
					this.Check();				
				}
				catch
				{}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so Page_Load is attached before the Load
		/// event fires.
		/// </summary>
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Passes the current number under two session keys and opens create_remarkdata.aspx as a
		/// 480x360 dialog. With no record loaded, both keys hold "".
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			
			//打开备注信息维护窗口			
			Session.Add("strQuoteIDMain",txtStockNum.Text.ToString().Trim());
			Session.Add("strSelectQuoteID",txtStockNum.Text.ToString().Trim());
			JSUtil.OpenDialog(this,"create_remarkdata.aspx",480,360,"create_main1");
		}

		

}
}
