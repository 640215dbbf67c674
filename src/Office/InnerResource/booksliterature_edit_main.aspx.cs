/*
 * Edits one book record in a dialog. On first load the book ID, taken from Session or the query
 * string, is kept in ViewState, and the book's row is copied into the text boxes by matching
 * column order to the TxtBox enum. Values handed back through Session keys fill the department,
 * category and date boxes on a later load. Saving runs InspectData, which also sets f_date, then
 * EditBooks, which replaces the row under the same ID in a single transaction, and finally hands
 * "SubmitForm" back and closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Data.OleDb;

namespace brametra.Office.InnerResource
{
	public class booksliterature_edit_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label4;  //图书编号
		protected System.Web.UI.WebControls.Label Label5;  //图书类别编号
		protected System.Web.UI.WebControls.Label Label6;  //ISBN号
		protected System.Web.UI.WebControls.TextBox txtNum;  //数量
		protected System.Web.UI.WebControls.TextBox txtBookName;  //书名
		protected System.Web.UI.WebControls.Label Label2;   //借阅人
		protected System.Web.UI.WebControls.Label Label1;   //借阅范围
		protected System.Web.UI.WebControls.Label Label3;   //所属类型
		protected System.Web.UI.WebControls.Label Label7;   //备注
		protected System.Web.UI.WebControls.Label Label8;   //作者
		protected System.Web.UI.WebControls.Label Label9;   //内容简介
		protected System.Web.UI.WebControls.Label Label10;  //出版社
		protected System.Web.UI.WebControls.Label Label11;  //价格
		protected System.Web.UI.WebControls.Label Label12;  //所属部门
		protected System.Web.UI.WebControls.Label Label14;  //出版日期
		protected System.Web.UI.WebControls.TextBox txtAuthor;  //作者
		protected System.Web.UI.WebControls.TextBox txtPlace;  //存放地点
		protected System.Web.UI.WebControls.TextBox txtPrice;   //价格
		protected System.Web.UI.WebControls.TextBox txtPublicHouse; //出版社
		protected System.Web.UI.WebControls.TextBox txtClassName;   //类别名称
		protected System.Web.UI.WebControls.TextBox txtDepartment;  //部门
		protected System.Web.UI.WebControls.TextBox txtPublishDate;  //出版日期
		protected System.Web.UI.WebControls.TextBox txtISBN;  //ISBN号
		protected System.Web.UI.WebControls.TextBox txtBriefContent;  //简介
		protected System.Web.UI.WebControls.TextBox txtRemark;   //备注
		protected System.Web.UI.WebControls.TextBox txtBorrowMan;  //借阅人
		protected System.Web.UI.WebControls.DropDownList ddlBorrowRange;  //借阅范围
		protected System.Web.UI.WebControls.DropDownList ddlBorrowState;  //借阅状态
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected DBZenberia ff_database = new DBZenberia();

		/// <summary>
		/// This is the normalised publication date, written only by InspectData and read by
		/// EditBooks. When the date box is empty it stays null, and String.Format writes it as an
		/// empty string.
		/// </summary>
		protected string f_date;
		#region Label - 标签枚举
		private enum Lbe:int
		{
			Label1=0,   //借阅范围
			Label2=1,   //借阅人
			Label3=2,   //类型名称
			Label4=3,   //图书编号
			Label5=4,   //类别编号
			Label6=5,   //ISBN号
			Label7=6,   //备注
			Label8=7,   //作者
			Label9=8,   //内容简介
			Label10=9,  //出版社
			Label11=10,  //价格
			Label12=11,  //部门
			Label14=12   //出版日期
			
		}
		#endregion

		#region TxtBox - 文本框枚举
		/// <summary>
		/// Member names must equal the text box IDs, because GetOriginalBookInfo finds controls by
		/// name. The values must also match the SELECT column order: 5 is the date column and 7 the
		/// category name.
		/// </summary>
		private enum TxtBox:int
		{
			txtBookName=0,				//书名
			txtBorrowMan=1,				//借阅人
			txtRemark=2,				//备注
			txtBriefContent=3,			//内容简介
			txtISBN=4,					//ISBN号
			txtPublishDate=5,			//出版日期
			txtDepartment=6,			//部门
			txtClassName=7,				//类别名称
			txtPublicHouse=8,			//出版社
			txtPrice=9,					//价格
			txtPlace=10,				//存放地址
			txtAuthor=11,				//作者
			txtNum=12					//数量
		}
		#endregion

		#region Page_Load - 首次载入...
		private void Page_Load(object sender, System.EventArgs e)
		{
			txtPrice.Attributes.Add("OnKeyDown","MyOnKeyDown()");	//仅允许输入数字、小数点、负号
			txtPrice.Attributes.Add("OnKeyUp","MyOnKeyUp()");		//仅允许输入数字、小数点、负号
			txtNum.Attributes.Add("OnKeyDown","MyOnKeyDown()");	//仅允许输入数字、小数点、负号
			txtNum.Attributes.Add("OnKeyUp","MyOnKeyUp()");		//仅允许输入数字、小数点、负号
			txtClassName.Attributes.Add("OnDblClick","txtClassName_DblClick()");
			txtDepartment.Attributes.Add("OnDblClick","txtDepartment_DblClick()");
			txtPublishDate.Attributes.Add("OnDblClick","txtPublishDate_DblClick()");
			if(!IsPostBack)
			{
				// Without an ID from either source the form stays empty, and the Session
				// hand-backs below are skipped too.
				if(Request["Book_ID"]==null && Session["Book_ID"]==null)
					return;
				// Session takes precedence over the query string. Clearing it stops a stale ID
				// from being reused the next time the dialog opens, while ViewState keeps the ID
				// across this dialog's postbacks.
				ViewState["Bookid"]=(Session["Book_ID"]!=null)?Session["Book_ID"]:Request["Book_ID"];
				Session["Book_ID"]=null;
				GetOriginalBookInfo(int.Parse(ViewState["Bookid"].ToString()));
			}

			// Each value handed back through Session is applied once and then removed. The
			// department value is an ID, which txtDepartment_TextChanged validates and replaces
			// with the department name.
			if(Session["strDepartmentID"]!=null)
			{
				txtDepartment.Text=Session["strDepartmentID"].ToString().Trim();
				txtDepartment_TextChanged(null,null);
				Session.Remove("strDepartmentID");
			}
			if(Session["BookClassID"]!=null)
			{
				txtClassName.Text=Session["BookClassID"].ToString().Trim();
				Session.Remove("BookClassID");
			}
			if(Session["Date"]!=null)
			{
				txtPublishDate.Text=Session["Date"].ToString();
				Session["Date"]=null;
			}
		}

		#endregion

		#region GetOriginalBookInfo- 读取图书原始记录
		/// <summary>
		/// Columns 0–12 of the query follow the TxtBox enum order, so the loop can fill each box by
		/// position; columns 13 and 14 feed the two drop-down lists. Nothing changes when no row
		/// matches.
		/// </summary>
		private void GetOriginalBookInfo(int Book_ID)
		{

			string sql="SELECT ";
			sql+=" 协同办公_图书明细.书名,协同办公_图书明细.借阅人,协同办公_图书明细.备注,协同办公_图书明细.内容简介,协同办公_图书明细.ISBN号,";
			// The date is rebuilt as year-month-day without zero padding, e.g. 2005-3-7.
			sql+="    出版日期=(CAST(DATEPART(yy, 协同办公_图书明细.出版日期 ) as varchar) ";
			sql+="+'-'+";
			sql+="    CAST(DATEPART(m, 协同办公_图书明细.出版日期 ) as varchar) ";
			sql+="+'-'+";
			sql+="    CAST(DATEPART(d, 协同办公_图书明细.出版日期 ) as varchar)),";
			sql+=" 协同办公_图书明细.所属部门,协同办公_图书类别.类别名称,协同办公_图书明细.出版社,协同办公_图书明细.价格,协同办公_图书明细.存放地点,协同办公_图书明细.作者,协同办公_图书明细.数量,协同办公_图书明细.借阅范围,协同办公_图书明细.借阅状态";
			sql+=" FROM 协同办公_图书明细,协同办公_图书类别";
			sql+=" WHERE 协同办公_图书明细.类别编号=协同办公_图书类别.类别编号 AND  ";
			sql+=String.Format("协同办公_图书明细.图书编号={0}",Book_ID);

			ff_database.ExecuteSelectCommand(sql,"result");
			DataTable xTable=ff_database.theDataSet.Tables["result"];
			if(xTable.Rows.Count>0)
			{
				for(int i=0;i<13;i++)
				{
					// Enum value i is turned into its name, e.g. 4 gives "txtISBN", and the
					// control with that ID receives column i.
					TextBox xText=(TextBox)Page.FindControl(((TxtBox)i).ToString());
					xText.Text=xTable.Rows[0][i].ToString();		            
				}
				// A range of 全体 selects item 1; any other value selects item 0.
				ddlBorrowRange.SelectedIndex=(xTable.Rows[0][13].ToString()=="全体")?1:0;
				// The state column holds the list index itself.
				ddlBorrowState.SelectedIndex=int.Parse(xTable.Rows[0][14].ToString());              
			}
		}
		#endregion

		#region InsertBooks - 添加新的图书
		/// <summary>
		/// Replaces the book row rather than updating it. The DELETE is prepared first, a duplicate
		/// check rejects another book with the same title, author, publisher and date, and the
		/// category name is turned into its ID. The DELETE and INSERT then run as one batch.
		/// Returns 0 on success and -1 after an alert. InspectData must run first, since it sets
		/// f_date, checks the category and checks that the numbers parse.
		/// </summary>
		private int EditBooks()
		{   
			string sql=String.Format("DELETE  FROM 协同办公_图书明细 WHERE 图书编号={0}",int.Parse(ViewState["Bookid"].ToString()));
			string xDeleteSql=sql;
			sql="SELECT 图书编号 FROM 协同办公_图书明细 WHERE 书名='{0}' AND 作者='{1}' AND 出版社='{2}' AND 出版日期='{3}' AND 图书编号<>{4}";
			sql=String.Format(sql,txtBookName.Text.Trim().Replace("'","''"),txtAuthor.Text.Trim().Replace("'","''"),txtPublicHouse.Text.Trim().Replace("'","''"),f_date,int.Parse(ViewState["Bookid"].ToString()));
			if(ff_database.ExecuteSelectCommand(sql,"result")>0)
			{
				JSUtil.Alert(this,"[图书]已经存在，请重新输入！");
				return -1;
			}
			// Clears the rows the duplicate check left in the shared data set.
			ff_database.theDataSet.Tables["result"].Clear();
            
			int xBookID=int.Parse(ViewState["Bookid"].ToString()); //沿用原图书编号

			//取得类别编号
			sql=" SELECT 协同办公_图书类别.类别编号 ";
			sql+=" FROM     协同办公_图书类别 ";
			sql+=String.Format(" WHERE 协同办公_图书类别.类别名称 ='{0}'",txtClassName.Text.Trim().Replace("'","''"));

			ff_database.ExecuteSelectCommand(sql,"classid");
			DataTable xTable=ff_database.theDataSet.Tables["classid"];	
			// Only the first matching category row is used; InspectData has already passed the
			// name through IVUtil.InspectBookCatalogue.
			int xBookClassID=int.Parse(xTable.Rows[0]["类别编号"].ToString());

			sql="INSERT INTO  协同办公_图书明细(图书编号,类别编号,书名,作者,出版社,出版日期,ISBN号,所属部门,存放地点,备注,内容简介,借阅状态,借阅范围,借阅人,价格,数量) VALUES ({0},{1},N'{2}',N'{3}',N'{4}','{5}',N'{6}',N'{7}',N'{8}','{9}','{10}',N'{11}',N'{12}',N'{13}',{14},{15})";
			// Borrow state is stored as the list index and range as the item text. An empty price
			// or quantity becomes 0, e.g. price "" and quantity "3" end the values list with 0,3.
			sql=String.Format(sql,xBookID,xBookClassID,txtBookName.Text.Trim().Replace("'","''"),txtAuthor.Text.Trim().Replace("'","''"),txtPublicHouse.Text.Trim().Replace("'","''"),f_date,txtISBN.Text.Trim().Replace("'","''"),txtDepartment.Text.Trim().Replace("'","''"),txtPlace.Text.Trim().Replace("'","''"),txtRemark.Text.Trim().Replace("'","''"),txtBriefContent.Text.Trim().Replace("'","''"),ddlBorrowState.SelectedIndex,ddlBorrowRange.SelectedItem.Text,txtBorrowMan.Text.Trim().Replace("'","''"),(txtPrice.Text.Trim()=="")?0:float.Parse(txtPrice.Text.Trim()),(txtNum.Text.Trim()=="")?0:float.Parse(txtNum.Text.Trim()));
			try
			{   
				// XACT_ABORT ON makes any run-time error roll back the whole transaction, so a
				// failing INSERT also undoes the DELETE and the old row remains.
				sql="SET XACT_ABORT ON; BEGIN TRAN; "+xDeleteSql+"; "+sql+"; COMMIT TRAN;";
				ff_database.ExecuteInsertCommand(sql);
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress,String.Format("增加[协同办公_图书明细]，图书名称='{0}'",txtBookName.Text));
			}
			catch(Exception error)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n"+error.Message);
				return -1;
			}
			return 0;
		}
		#endregion

		#region InspectData - 检查各表单内容的正确性
		/// <summary>
		/// Checks the fields in form order and stops at the first failure with an alert, usually
		/// focusing the faulty box; it returns 0 when everything passes. The optional fields
		/// (department, date, price, quantity) are checked only when filled.
		/// </summary>
		private int InspectData()
		{
			if(txtBookName.Text=="")
			{
				JSUtil.Alert(this,"[书名]不能为空，请填写！");
           
				return -1;
			}
			if(txtClassName.Text=="")
			{
				JSUtil.Alert(this,"[图书类别]不能为空，请填写！");
				return -1;
			}
			if(!IVUtil.InspectBookCatalogue(txtClassName.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"您输入的[图书类别]有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtClassName.focus();\n window.document.all.txtClassName.select();");
				return -1;
			}

			if(txtDepartment.Text!="")
			{
				if(!IVUtil.InspectDepartmentName(txtDepartment.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的[部门]有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtDepartment.focus();\n window.document.all.txtDepartment.select();");
					return -1;
				}
			}
			
			if(txtPublishDate.Text!="")
			{
				// f_date is set before validation; InspectDatePro may rewrite it through ref, and
				// EditBooks uses that value.
				f_date=txtPublishDate.Text;
				if(!IVUtil.InspectDatePro(ref f_date))
				{
					JSUtil.Alert(this,"您输入的[出版日期]有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtPublishDate.focus();\n window.document.all.txtPublishDate.select();");
					return -1;
				}
			}
			
			if(txtPrice.Text!="")
			{
				try
				{
					// Parsing here only proves the text is a number; EditBooks parses it again to
					// build the INSERT.
					float.Parse(txtPrice.Text.ToString());
				}
				catch
				{
					JSUtil.Alert(this,"[定价]输入有误！");
					JAUtil.Select(this,"window.document.all.txtPrice");
					return -1;
				}

			}
			if(txtNum.Text!="")
			{
				try
				{
					float.Parse(txtNum.Text.ToString());
				}
				catch
				{
					JSUtil.Alert(this,"[数量]输入有误！");
					JAUtil.Select(this,"window.document.all.txtNum");
					return -1;
				}

			}
			return  0;
		}
		#endregion

		#region OnInit - 重载OnInit，用来初始化各个控件的OnCommand。
		
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent - 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtDepartment.TextChanged += new System.EventHandler(this.txtDepartment_TextChanged);
			this.ddlBorrowState.SelectedIndexChanged += new System.EventHandler(this.ddlBorrowState_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Toolbar1_ButtonClick - 工具栏删除等按钮公用事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()== "ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);
			if (sender.ToString()== "ToolbarButton - btnSave")
			{ 
				// The order matters: EditBooks relies on these checks and on the f_date that
				// InspectData sets.
				if(InspectData()==-1)
					return;
				if(EditBooks()==-1)  //添加图书进书库
					return;
				// ShowAll is left in Session for the list page, and the dialog's return value
				// SubmitForm is set before the window closes.
				Session.Add("Event","ShowAll");//在显示前在定位事件中实现回调
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);

			}
			
		}
		#endregion

		#region txtDepartment_TextChanged - 值改变
		/// <summary>
		/// Treats the box text as a department ID. An invalid ID raises an alert and leaves the
		/// text as typed; a valid one is replaced by the department name, which InspectData later
		/// checks by name.
		/// </summary>
		private void txtDepartment_TextChanged(object sender, System.EventArgs e)
		{
			if(txtDepartment.Text!="")
			{
				if(!IVUtil.InspectDepartmentID(txtDepartment.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的部门有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtDepartment.focus();\n window.document.all.txtDepartment.select();");
					return;
				}
				else
				{
					txtDepartment.Text=GNUtil.GetDepartmentName(txtDepartment.Text.ToString().Trim());
				}
			}
		}
		#endregion

		#region txtBorrowState_TextChanged - 值改变
		/// <summary>
		/// A state of 未借出 makes the borrower box read-only; any other state lets it be edited.
		/// </summary>
		private void ddlBorrowState_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlBorrowState.SelectedItem.Text=="未借出")
			{
				txtBorrowMan.ReadOnly=true;
			}
			else
			{
				txtBorrowMan.ReadOnly=false;
			}
		}
		#endregion
	}
}
