/*
 * Runs a stock-return posting by calling the stored procedure pr_invAffirmHave for a range of
 * issue document numbers and document dates. The file also holds MyFirst, which finds the next
 * document number for a group. On the page, a double-click reloads it with db=true. OnDBClick then
 * opens a picker dialog and records in ViewState["no"] which field asked: 1 for the start number,
 * 2 for the end number, 3 for the start date, 4 for the end date. On a later request, Page_Load
 * copies the dialog's Session value into that field. The OK button checks the ranges, Stores posts
 * them, and the window closes.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Data;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	using System.Data.SqlTypes;
	using Microsoft.Web.UI.WebControls;
	using System.IO ;

	/// <summary>
	///		materieluntread 的摘要说明。
	/// </summary>
	public class materieluntread : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox bgProduceID;
		protected System.Web.UI.WebControls.TextBox endProduceID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// There is one connection per page instance. Each method that uses it opens it just before
		/// its command and closes it before returning, so one such method must not run while
		/// another holds the connection open.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Web 窗体设计器生成的代码
		#endregion

		/// <summary>
		/// Handles three cases in order: a double-click request, a date picked in the dialog, and a
		/// document number picked in the dialog. Each case returns once it is handled.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ( Request.QueryString["db"] == "true" )
			{
				// A db=true request comes from a double-click. These scripts point the form's
				// action at the page with other query values, and then the dialog for the clicked
				// field is opened.
				JSUtil.ExecuteBlock(this,"window.document.materieluntread.action='materieluntread.aspx?bl=false';") ;
				JSUtil.ExecuteBlock(this,"window.document.materieluntread.action='materieluntread.aspx?db=false';") ;
				OnDBClick( Request.QueryString["txtdb"] ) ;
				return ;
			}

			// The date dialog returns its value in Session["mySelectedData"]. ViewState["no"] 3 or
			// 4, set by OnDBClick, decides whether the value goes into the start or the end date.
			// Both keys are cleared so the value is copied only once.
			if (Session["mySelectedData"]!=null && ViewState["no"]!=null )
			{
				if ( (int)ViewState["no"]==3 || (int)ViewState["no"]==4 ) 
				{
				 
					if ( (int)ViewState["no"]==3 )
					{
						TextBox3.Text = Session["mySelectedData"].ToString();
						Session["mySelectedData"] = null;
						ViewState.Remove("no") ;
						return ;
					}
					if ( (int)ViewState["no"]==4 )
					{
						TextBox4.Text = Session["mySelectedData"].ToString();
						Session["mySelectedData"] = null;
						ViewState.Remove("no") ; 
						return ;
					}
				}  
			}
		
			//而从单据编号DBClick返回的值是放在Session["ProductionID"]中
			if (Session["ProductionID"]!=null && ViewState["no"]!=null )
			{
				// Codes 1 and 2 send the picked document number to the start or end field. The
				// Session entry is removed so a later postback does not copy it again.
				if ( (int)ViewState["no"]==1 || (int)ViewState["no"]==2 ) 
				{
				 
					if ( (int)ViewState["no"]==1 )
					{
						bgProduceID.Text = Session["ProductionID"].ToString(); 
						Session.Remove("ProductionID");
						return ;
					}
					if ( (int)ViewState["no"]==2 )
					{
						endProduceID.Text = Session["ProductionID"].ToString();
						Session.Remove("ProductionID");
					}
				}  
			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.TextBox4.TextChanged += new System.EventHandler(this.TextBox4_TextChanged);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// Returns false only when no row matches docNo as the detail-table 单据编号 and businessNo as the
		/// header 业务编号, and docNo equals the trimmed start or end field; that field is then cleared.
		/// When no row is found and neither field matches, it still returns true.
		/// </summary>
		private bool NumValid(string docNo,string businessNo )
		{
			// Joins header and detail rows on both 业务编号 and 单据编号. It keeps only rows whose header
			// has 有无订单 'R', status OP or CL and 反冲类型 'N', and whose detail has a 工序名称. Only
			// whether a first row exists matters.
			SqlCommand Command = new SqlCommand();
			Command.CommandText="  SELECT *" 
				+"  FROM 仓储库存_业务主表 ,"
				+"      仓储库存_业务子表 ";
			Command.CommandText += " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and  ( 仓储库存_业务子表.单据编号=@str1 and ";       
			Command.CommandText += " ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  ";
	 		Command.CommandText += " and   ( 仓储库存_业务主表.业务编号 = @str2 ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   "; 
			Command.CommandText += " ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and "; 
			Command.CommandText += " (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC" ;
			Command.Parameters.Add("@str1",SqlDbType.NVarChar).Value = docNo;
			Command.Parameters.Add("@str2",SqlDbType.NVarChar).Value = businessNo;
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Open();
			SqlDataReader DataRead = Command.ExecuteReader() ;
			// On no match, the field holding docNo is cleared, checking the start field first. So
			// when both fields hold the same number, only bgProduceID is emptied.
			if(DataRead.Read() == false) 
			{ 
				DataRead.Close();
				sqlConnection1.Close();
				if(bgProduceID.Text.Trim() == docNo )
				{
					bgProduceID.Text ="";
					return false;

				}
				if(endProduceID.Text.Trim() == docNo )
				{
					endProduceID.Text ="";
					return false;

				}
				

			}
			DataRead.Close();
			sqlConnection1.Close();
			return true;
		}
		/// <summary>
		/// Returns false when the number check fails or the procedure throws. The caller shows its
		/// own message for either result.
		/// </summary>
		private bool Stores( SqlDateTime startdate , SqlDateTime enddate , string startdocno , string enddocno )
		{
			// The first radio item selects transaction code 8101 and the other selects 8102.
			string numbertxcode = RadioButtonList1.Items[0].Selected ? "8101" : "8102" ;
			// Document numbers are checked against the chosen code only when ViewState["selectId"]
			// is present. The || stops at the first invalid field, so the end field is not looked
			// up or cleared once the start field fails.
			if ( ViewState["selectId"] != null )
			{
				if ( RadioButtonList1.Items[0].Selected )
				{
					if(NumValid(bgProduceID.Text.ToString(),numbertxcode )== false  || NumValid(endProduceID.Text.ToString(),numbertxcode)== false )
					{
						JSUtil.Alert(this,"输入的订单号无效！" ) ;
						return false;
					}
				}

				else
				{
					if( NumValid(bgProduceID.Text.ToString(),numbertxcode )   == false  || NumValid(endProduceID.Text.ToString(),numbertxcode )   == false)
					{
						JSUtil.Alert(this,"输入的订单号无效！" ) ;
						return false;
					}

				}

			}

            SqlCommand cmd=new SqlCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Connection = sqlConnection1;
			// Document numbers are declared at nine characters, the same width
			// MyFirst.addOneNumber pads numbers to. The code and the flags are declared at four
			// and one characters.
			cmd.Parameters.Add("@v_txcode",SqlDbType.NVarChar,4);
			cmd.Parameters.Add("@v_txformat",SqlDbType.NVarChar,1);
			cmd.Parameters.Add("@v_startdate",SqlDbType.DateTime);
			cmd.Parameters.Add("@v_enddate",SqlDbType.DateTime);
			cmd.Parameters.Add("@v_startdocno",SqlDbType.NVarChar,9);
			cmd.Parameters.Add("@v_enddocno",SqlDbType.NVarChar,9);
			cmd.Parameters.Add("@v_type",SqlDbType.NVarChar,1);		
 
			cmd.Parameters["@v_txcode"].Value= numbertxcode ;
			// Format 'R' and type 'N' are fixed here, the same values NumValid filters on for 有无订单
			// and 反冲类型.
			cmd.Parameters["@v_txformat"].Value= "R" ;
			cmd.Parameters["@v_startdate"].Value = startdate;
			cmd.Parameters["@v_enddate"].Value = enddate;
			cmd.Parameters["@v_startdocno"].Value = startdocno;
			cmd.Parameters["@v_enddocno"].Value = enddocno;
			cmd.Parameters["@v_type"].Value="N"; 
			cmd.CommandText = "pr_invAffirmHave";

 
			sqlConnection1.Open() ;
			 try
				{
		  
				  // An exception from the procedure closes the connection, is shown to the user
				  // with its message, and becomes a false result.
				  cmd.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					sqlConnection1.Close() ;
					JSUtil.Alert(this,"操作失败！出错原因为：" + e.Message.ToString() ) ;
					return false ;
				}
				sqlConnection1.Close() ;
				return true;
   
		}
		/// <summary>
		/// DateTime.Parse uses the server's current culture, so which text counts as a date depends
		/// on that culture. Any parse exception gives false.
		/// </summary>
		private bool IsDate(string date)
		{
			try
			{    
				DateTime.Parse(date);    
			}    
			catch    
			{    
			
				return false ;    
			}    
			return true;
					
		}


		/// <summary>
		/// An empty start date is written back as 1900-1-1. With an empty end date, no check runs
		/// and true is returned. Otherwise both dates must parse and the start must not be after
		/// the end: a start one day after the end makes Compare return a value above 0 and raises
		/// an alert.
		/// </summary>
		private bool DateCmp()
		{ 
			if(TextBox3.Text == "")
			{
				TextBox3.Text = "1900-1-1";
			}
			if( TextBox4.Text.Trim() !="" )
			{
				if(IsDate(TextBox3.Text) == false || IsDate(TextBox4.Text) == false)
				{
					JSUtil.Alert(this, "您输入的时间格式有错，请确认！") ;
					return false;
				}
	       
				DateTime d1 = Convert.ToDateTime(TextBox3.Text.ToString().Trim()) ;
				DateTime d2 = Convert.ToDateTime(TextBox4.Text.ToString().Trim()) ;
				
				if ( DateTime.Compare ( d1 , d2 ) > 0 )
				{
					JSUtil.Alert(this, "您输入的时间有错，请确认！") ;
					return false;
				
				}
			}
			return true; 
 
		}
 
		/// <summary>
		/// Opens the picker for the double-clicked field and stores its code in ViewState["no"], so
		/// the next request's Page_Load can place the result. Any name other than the four fields
		/// does nothing.
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			//先判断控件点击来源,如点击为单据编号
			if ( DBClick == "bgProduceID"  || DBClick =="endProduceID"  )
			{
				// The first radio item opens the rolemateriel order dialog and the other item
				// opens the roleuntread one, the same split as 8101/8102 in Stores.
				if ( RadioButtonList1.Items[0].Selected )
					JSUtil.OpenDialog(this,"rolemateriel_chooseOrderer_dialog.aspx",550,450,"materieluntread") ;

				else //非职能
					JSUtil.OpenDialog(this,"roleuntread_chooseOrderer_dialog.aspx",550,450,"materieluntread") ;
				if ( DBClick == "bgProduceID" )
				{
					ViewState.Add("no",(int)1);
				}
				if ( DBClick == "endProduceID" )
				{
					ViewState.Add("no",(int)2);
				}
				//在dialog窗口中，点击的单据号码数据放在"ProductionID"中，在PAGE_LOAD中取出	
				return ; 
			}
	 
			//其他点击，如点击为日期编号
			if(DBClick == "TextBox3"     || DBClick =="TextBox4" )
			{
				// Both date fields share one date dialog; only the ViewState code tells them
				// apart.
				JSUtil.OpenDialog(this,"../Working/create_selectdata_dialog.aspx",300,300,"materieluntread") ;

				if(DBClick == "TextBox3")
				{
					ViewState.Add("no",(int)3);
				}
				if(DBClick == "TextBox4" )
				{
					ViewState.Add("no",(int)4);
				}
				return ;
			}  
			 
		}
		
		/// <summary>
		/// Buttons are matched on the exact string that sender.ToString() returns.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以处理页面回发时所用的程序处理
 
			if ( sender.ToString() == "ToolbarButton - btnExit" )		//退出系统
			{
				JSUtil.CloseWindow(this);
				return ; 
			}
			if ( sender.ToString() == "ToolbarButton - btnOk" )		//保存记录
			{
			
				// Checks run in this order and stop at the first failure: end number present,
				// start not greater than end, end date present, then DateCmp. Numbers are compared
				// as strings, so the order is numeric only for numbers of the same width:
				// "A00000009" sorts before "A00000010". An empty start compares less than any end
				// and passes.
				if ( endProduceID.Text == "")
				{
					JSUtil.Alert(this,"结束 单据号码不能为空！") ;
					return;
				}
				if (bgProduceID.Text.ToString().CompareTo(endProduceID.Text.ToString())>0)       
				{
					JSUtil.Alert(this,"结束 单据号码小于起始 单据号码！") ;
					return;

				}
				if ( TextBox4.Text == "")
				{
					JSUtil.Alert(this,"请选择结束 单据日期") ;
					return;
				}

				if ( DateCmp() == false )
				{ 
					return ;
				}
				
			
				// Keeps Convert.ToDateTime below from receiving an empty start date.
				if(TextBox3.Text == "" )
				{
					TextBox3.Text = "1900-1-1" ;
				}
				// Whatever Stores returns, a message is shown, the window's return value is set to
				// "SubmitForm", and the window closes.
				if ( Stores(Convert.ToDateTime(TextBox3.Text) , Convert.ToDateTime(TextBox4.Text) , bgProduceID.Text.ToString() , endProduceID.Text.ToString() ) == true  )
				{
					JSUtil.Alert(this,"成功完成！"); 
				}
				else
				{
					JSUtil.Alert(this,"无相关数据处理！") ; 
				}

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"") ;
				JSUtil.CloseWindow(this);
				return ; 				
 
			}
			else if ( sender.ToString() == "ToolbarButton - btnHelp" )	//系统帮助
			{
				// Help falls back in this order: a static page under help\Production\Complete,
				// then a help entry that DBUtil knows, then the text that ZenberiaDataBase.Info
				// returns.
				if ( File.Exists( Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Complete\\materieluntread.htm" ) == true )
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/Production\\Complete/materieluntread.htm",250);
				}
				else if ( DBUtil.IsHelpExists("Production\\Complete/materieluntread.aspx") == true )
				{
 					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production\\Complete/materieluntread.aspx",250) ;
				}			 
				else
				{
					ZenberiaDataBase zenberia = new ZenberiaDataBase() ; 
					JSUtil.Alert(this,zenberia.Info(1400)) ;
				}
			}	 
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		private void TextBox4_TextChanged(object sender, System.EventArgs e)
		{

		}
	}


	#region 数据库类
/// <summary>
/// Finds document numbers for one group (业务编号) and one user. Group comes from the constructor.
/// UserNumber, and whether when needed, are set before FirstNumber is called; Prefix and OddNumber
/// are filled as it runs.
/// </summary>
public class MyFirst
{
	#region 类的成员
	protected string _strPrefix = "";
	protected string _strGroup="";				//业务按钮编号
	protected string _strUserNumber = "";
	protected string _strOddNumber = "";
	/// <summary>
	/// When true, ExistNumber also treats a number found in 仓储库存_调整主表 as taken.
	/// </summary>
	protected bool _bwhether = false ;			//是否判断调整业务表
	#endregion
	#region 构造函数

	//	获得记录号
	public MyFirst(string strGroup)
	{
		_strGroup = strGroup;
		
	}
	#endregion
	
	public bool whether
	{
		get{return _bwhether;}
		set{_bwhether = value;}
	}
	public string OddNumber
	{
		get{return _strOddNumber;}
		set{_strOddNumber =value.ToString();}
	}
	
	public string UserNumber
	{
		get{return _strUserNumber ;}
		set{_strUserNumber = value.ToString();}
	}
	
	public string Prefix
	{
		get{return _strPrefix ;}
		set{_strPrefix = value.ToString();}
	}
	
	public string Group 
	{
		get{return _strGroup ;}
		set{_strGroup = value.ToString();}
	}

	/// <summary>
	/// Doubles single quotes so a value can sit inside the '...' literals of the SQL below; null
	/// becomes empty.
	/// </summary>
	private static string SqlText(string value)
	{
		return value == null ? "" : value.Replace("'", "''");
	}

    //添加记录的方法,返回新的ID值
    public string FirstNumber()
    {
		// An empty group returns "" without any query.
		if(_strGroup == "")
		{
			return "" ;
		}
        //获取该部门的前缀和当前的编号，如果为空，则返回空
		string  InstrSql ;
		DBZenberia TheDbHexi ; 
		DataTable TheDataTable; 
		// Selects the enabled level-2 counter rows for the group whose prefix is linked to the
		// user and whose current number is below its end number, or which have no end number. Only
		// the first row is used.
		InstrSql = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,"
			+"系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where "
			+"(系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 "
			+"or 系统数据_单据编号.结束编号 is null ) and  "
		    +" 系统数据_单据编号.组别='" + SqlText(_strGroup)+"' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N' "
			+" and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  "
			+"and 系统数据_单据用户.用户帐号='"+SqlText(_strUserNumber)+"'";
			
		TheDbHexi = new DBZenberia();
		TheDbHexi.ExecuteSelectCommand(InstrSql,"系统数据_单据编号");
		TheDataTable = TheDbHexi.theDataSet.Tables["系统数据_单据编号"];
        //若没有，则为空
        if (TheDataTable.Rows.Count <= 0) 
		{
		    return "";
		}
		 		
		//获取部门号前缀,因前缀需做为内部人员编号的一部分，所以必须包括在各种条件中选择
		_strPrefix = TheDataTable.Rows[0][2].ToString();
		// The candidate is the prefix followed by the current number padded to nine characters:
		// prefix "AB" and 当前编号 37 give "AB0000037". _strPrefix, set just above, is what
		// PrefixCheck reads.
		_strOddNumber = addOneNumber(TheDataTable.Rows[0][2].ToString().Trim(),TheDataTable.Rows[0][3].ToString()) ;
		//判断是否存在
		if ( ExistNumber() == true )
		{
		// 存在本前缀的本业务单据号
			if ( PrefixCheck() == true )
			{
			 
				// The candidate is taken. PrefixCheck moves the counter on until a free number is
				// found (false), or returns true when no usable counter row remains or the update
				// fails, which gives "" here.
				return "";
			}
			else
			{
				// The counter now points at a free number, so the lookup runs again. The outer
				// call then returns _strOddNumber as the nested call left it.
				FirstNumber();
			}
		
		}
		
		// When the first candidate is free, it is returned and no counter update is made here.
		return _strOddNumber ;

	}
	
	/// <summary>
	/// Pads with zeros after the prefix up to nine characters in total and keeps the number's
	/// value. Prefix "AB" and number "007" parse to 7 and give "AB0000007". Anything already nine
	/// or more characters long gets no padding, and text that is not an Int64 gives "".
	/// </summary>
	private string addOneNumber(string strPrefix, string strNumber)
	{
		Int64 intNumber = 0;
       
		try
		{
			intNumber = System.Convert.ToInt64(strNumber);
		}
		catch 
		{
			return "";
		}
		//按照序列中的位数，计算总位数
		string strReturn = strPrefix;
		//获取的行数以9位计
		for( int i = 0; i < 9 - strPrefix.Length - intNumber.ToString().Length; i++)
		{
		    strReturn = strReturn + "0";
		}
		//返回对应与数据库规定的位数
		return strReturn += intNumber.ToString();
	}


	  //判读本部门的某个单据号码是否存在的方法
	public bool ExistNumber()
	{
		// A number counts as taken if the business header table has it for this group, or, when
		// whether is set, the adjustment header table has it.
		string  InstrSql ;
		DBZenberia TheDbHexi ;
		InstrSql = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='"+SqlText(_strGroup)+"' and 单据编号='"+SqlText(_strOddNumber)+"'"; 
		TheDbHexi = new DBZenberia();
		if(TheDbHexi.ExecuteSelectCommand(InstrSql,"仓储库存_业务主表") > 0)
		{ 
			return true;
		}
		
		if ( _bwhether )
		{
			InstrSql = "Select  单据编号 from 仓储库存_调整主表 where  业务编号='"+SqlText(_strGroup)+"' and 单据编号='"+SqlText(_strOddNumber)+"'";
			if(TheDbHexi.ExecuteSelectCommand(InstrSql,"仓储库存_调整主表") > 0)
			{ 
				return true;
			}
		}
	
		return false;
	}

	/// <summary>
	/// When strNumber exists in 生产控制_工序完工, it moves the current number forward by one for this group and
	/// for prefix strPrefix.
	/// </summary>
	public void HaveExistNumber(string strNumber , string strPrefix)
	{
		////判断生产控制_工序完工的某个单据号码是否存在的方法								
		string  InstrSql ="select 单据编号  from 生产控制_工序完工 where 单据编号 ='"+SqlText(strNumber)+"' ";
				DBZenberia TheDbHexi ;
		TheDbHexi = new DBZenberia();
		if(TheDbHexi.ExecuteSelectCommand(InstrSql,"生产控制_工序完工") > 0)
		{ 
			// Adds one to 当前编号 of the level-2 counter row for this group and strPrefix.
			InstrSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='{0}' and  级数='2' and 前缀='{1}'", SqlText(_strGroup),SqlText(strPrefix)) ;

			try
			{
				TheDbHexi.ExecuteModifyCommand(InstrSql);
			}
			catch(Exception e)
			{throw e;}

		}
	}
	/// <summary>
	/// Works like HaveExistNumber, but looks the number up in 生产控制_工序不良.
	/// </summary>
	public void HaveExistNumber2(string strNumber , string strPrefix)
	{
		////判断生产控制_工序不良的某个单据号码是否存在的方法								
		string  InstrSql ="select 单据编号 from 生产控制_工序不良 where 单据编号 ='"+SqlText(strNumber)+"' ";
		DBZenberia TheDbHexi ;
		TheDbHexi = new DBZenberia();
		if(TheDbHexi.ExecuteSelectCommand(InstrSql,"生产控制_工序完工") > 0)
		{ 
			InstrSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='{0}' and  级数='2' and 前缀='{1}'", SqlText(_strGroup),SqlText(strPrefix)) ;

			try
			{
				TheDbHexi.ExecuteModifyCommand(InstrSql);
			}
			catch(Exception e)
			{throw e;}

		}
	}
 
	/// <summary>
	/// Returns true when no usable counter row remains for this group and _strPrefix, or when the
	/// counter update throws. Returns false once the number built from the current counter is free.
	/// While the number is taken, it adds one to 当前编号 and recurses. The row filter stops the
	/// recursion once 当前编号 reaches 结束编号, and k taken numbers in a row cost k updates.
	/// </summary>
	public bool PrefixCheck()
	{
		//获取该部门的前缀和当前的编号，如果为空，则返回空
		string  InstrSql ;
		DBZenberia TheDbHexi ; 
		DataTable TheDataTable; 
		InstrSql = "select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  "
			+ " (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 "
			+" or 系统数据_单据编号.结束编号 is null ) and "
			+"系统数据_单据编号.组别='" + SqlText(_strGroup)+"' and  系统数据_单据编号.级数='2' and 前缀='"
			+SqlText(_strPrefix)+"' and  禁用='N'";
			
		TheDbHexi = new DBZenberia();
		TheDbHexi.ExecuteSelectCommand(InstrSql,"系统数据_单据编号");
		TheDataTable = TheDbHexi.theDataSet.Tables["系统数据_单据编号"];
        //若没有，则为空   
		if (TheDataTable.Rows.Count <= 0) 
		{
			return true;
		}
		 		
		
		_strOddNumber = addOneNumber(TheDataTable.Rows[0][2].ToString().Trim(),TheDataTable.Rows[0][3].ToString()) ;
		//判断是否存在
		if ( ExistNumber() == true )
		{
			// 存在本单据号,则更新
			InstrSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='{0}' and  级数='2' and 前缀='{1}'", SqlText(_strGroup),SqlText(_strPrefix) );

			try
			{
				TheDbHexi.ExecuteModifyCommand(InstrSql );
			}
			catch
			{
				return true;
			} 
			return PrefixCheck();
		}

		return false;
	}
 
}




	#endregion 
}
