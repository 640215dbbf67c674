/*
 * Backs a form that validates one book and inserts it. Page_Load fills the category, department
 * and date boxes from Session values that picker pages set, then consumes each value once. Save
 * runs InspectData, which may rewrite f_date, and then AddBooks, which rejects duplicates, numbers
 * the book, finds its category number and inserts the row. Success switches to a saved view that
 * Continue undoes.
 */
namespace brametra.Office.InnerResource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

	public class booksliterature_add_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtBookName;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtNum;
		protected System.Web.UI.WebControls.TextBox txtAuthor;
		protected System.Web.UI.WebControls.TextBox txtPlace;
		protected System.Web.UI.WebControls.TextBox txtPrice;
		protected System.Web.UI.WebControls.TextBox txtPublicHouse;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected System.Web.UI.WebControls.TextBox txtDepartment;
		protected System.Web.UI.WebControls.TextBox txtPublishDate;
		protected System.Web.UI.WebControls.TextBox txtISBN;
		protected System.Web.UI.WebControls.TextBox txtBriefContent;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtBorrowMan;
		protected System.Web.UI.WebControls.DropDownList ddlBorrowRange;
		protected System.Web.UI.WebControls.DropDownList ddlBorrowState;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset4;
		protected System.Web.UI.WebControls.Label LbeInfo1;
		protected System.Web.UI.WebControls.Label LbeInfo2;
		protected System.Web.UI.WebControls.Label LbeInfo3;
		protected System.Web.UI.WebControls.Label Label14;
		// 声明数据访问层对象
		protected DBZenberia ff_database=new DBZenberia();
		/// <summary>
		/// The publish date as InspectData leaves it. A new page object serves each request, so
		/// this is null unless InspectData set it during the same postback.
		/// </summary>
		protected string f_date;

		/// <summary>
		/// The save and continue loops walk index 0 to 12 through both enums, so positions need not
		/// match, but each enum must hold exactly 13 names that are control IDs on the page.
		/// Label13 is absent, so Label14 is the thirteenth.
		/// </summary>
		private enum Lbe{Label1=0,Label2,Label3,Label4,Label5,Label6,Label7,Label8,Label9,Label10,Label11,Label12,Label14}
		private enum TxtBox{txtBookName=0,txtBorrowMan,txtRemark,txtBriefContent,txtISBN,txtPublishDate,
							txtDepartment,txtClassName,txtPublicHouse,txtPrice,txtPlace,txtAuthor,txtNum}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// On the first request the saved-view messages are hidden and Continue (继续) is
				// disabled, so only Save can be used.
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				ViewState["AddSuccess"] = null ;
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
			}		
			
			// 在父窗口是否有部门被选择
			if(Session["strDepartmentID"]!=null)
			{
				// Setting Text in code raises no TextChanged event, so the handler is called
				// directly to check the ID and replace it with the department name.
				txtDepartment.Text=Session["strDepartmentID"].ToString().Trim();
				this.txtDepartment_TextChanged(null,null);
				// Removing the key makes the handoff one-shot; otherwise every later postback
				// would overwrite what the user typed.
				Session.Remove("strDepartmentID");
			}	
			
			// 在父窗口是否有图书类别被选择
			if(Session["BookClassID"]!=null)
			{
				// booksliterature_class_main's double-click stores a category name under
				// BookClassID. InspectData and the lookup in AddBooks both expect a name.
				txtClassName.Text=Session["BookClassID"].ToString().Trim();
				Session.Remove("BookClassID");
			}	
			
			// 在父窗口是否有日期被选择
			if(Session["Date"]!=null)
			{
				txtPublishDate.Text = Session["Date"].ToString();
				Session["Date"] = null;
			}
		}

		/// <summary>
		/// Returns 0 on success, or -1 after an alert. It must follow InspectData in the same
		/// request, because it uses f_date and parses the price and quantity that InspectData has
		/// already tested.
		/// </summary>
		private int AddBooks()
		{
			//检查数据是否已经存在
			string sqlHeader = "SELECT 图书编号 FROM 协同办公_图书明细 WHERE 书名='{0}' AND 作者='{1}' AND 出版社='{2}' AND 出版日期='{3}'";
			// A book is a duplicate when title, author, publisher and publish date all match.
			// Single quotes are doubled so that a title such as It's becomes It''s inside the
			// literal.
			string sqlSelectStr = string.Format(sqlHeader ,txtBookName.Text.Trim().Replace("'","''"),
				txtAuthor.Text.Trim().Replace("'","''"),txtPublicHouse.Text.Trim().Replace("'","''"),f_date);

			if (ff_database.ExecuteSelectCommand(sqlSelectStr,"result") > 0)
			{
				JSUtil.Alert(this, "[图书]已经存在，请重新输入！");
				return -1;
			}

			ff_database.theDataSet.Tables["result"].Clear();

			//得到图书编号
			int BookID=1;
			// The new number is the highest existing one plus one, so a top row of 41 gives 42. An
			// empty table keeps the default 1.
			ff_database.ExecuteSelectCommand("select top 1 * from 协同办公_图书明细 order by 图书编号 desc","bookid");
			DataTable tmpdt=ff_database.theDataSet.Tables["bookid"];
			if(tmpdt.Rows.Count>0)
			{
				BookID=int.Parse(tmpdt.Rows[0]["图书编号"].ToString());
				BookID ++ ;
			}

			//得到类别编号
			sqlSelectStr = " SELECT 协同办公_图书类别.类别编号 ";
			sqlSelectStr += " FROM     协同办公_图书类别 ";
			sqlSelectStr += string.Format(" WHERE 协同办公_图书类别.类别名称 ='{0}'",txtClassName.Text.Trim().Replace("'","''")) ;

			ff_database.ExecuteSelectCommand(sqlSelectStr,"classid");
			tmpdt=ff_database.theDataSet.Tables["classid"];
			// Rows[0] needs the category name to match a row; in the save path InspectData has
			// checked the name first.
			int ClassId=int.Parse(tmpdt.Rows[0]["类别编号"].ToString());

			//向图书明细表中插入数据
			sqlHeader="INSERT INTO  协同办公_图书明细(图书编号,类别编号,书名,作者,出版社,出版日期,ISBN号,所属部门,存放地点,备注,内容简介,借阅状态,借阅范围,借阅人,价格,数量)" +
				" VALUES ({0},{1},N'{2}',N'{3}',N'{4}','{5}',N'{6}',N'{7}',N'{8}','{9}','{10}',N'{11}',N'{12}',N'{13}',{14},{15})";
			// Borrow state is stored as the dropdown's index, while borrow range is stored as the
			// item's text. An empty price or quantity becomes 0.
			sqlSelectStr = string.Format(sqlHeader,BookID,ClassId,txtBookName.Text.Trim().Replace("'","''"),txtAuthor.Text.Trim().Replace("'","''"),txtPublicHouse.Text.Trim().Replace("'","''"),
				f_date,txtISBN.Text.Trim().Replace("'","''"),txtDepartment.Text.Trim().Replace("'","''"),txtPlace.Text.Trim().Replace("'","''"),txtRemark.Text.Trim().Replace("'","''"),txtBriefContent.Text.Trim().Replace("'","''"),ddlBorrowState.SelectedIndex,ddlBorrowRange.SelectedItem.Text.Replace("'","''"),
				txtBorrowMan.Text.Trim().Replace("'","''"),(txtPrice.Text.Trim()==""?0:float.Parse(txtPrice.Text.Trim())),(txtNum.Text.Trim()==""?0:float.Parse(txtNum.Text.Trim())));
			try
			{
				ff_database.ExecuteInsertCommand(sqlSelectStr);
				// An exception from either the insert or the log write reaches the catch and
				// returns -1.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,String.Format("增加[协同办公_图书明细]，图书名称='{0}'",txtBookName.Text));
			}
			catch (Exception Err)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n" + Err.Message);
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Checks the fields in order and stops at the first problem. Name and category are
		/// required; department, date, price and quantity are checked only when filled in.
		/// </summary>
		private int InspectData()
		{
			//判断[书名]
			if(txtBookName.Text=="")
			{
				JSUtil.Alert(this,"[书名]不能为空，请填写！");
				return -1;
			}
			
			//判断[图书类别]
			if(txtClassName.Text=="")
			{
				JSUtil.Alert(this,"[图书类别]不能为空，请填写！");
				return -1;
			}
			else
			{
				if (!IVUtil.InspectBookCatalogue(txtClassName.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的[图书类别]有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtClassName.focus();\n window.document.all.txtClassName.select();");
					return -1;
				}
			}

			//判断部门
			if(txtDepartment.Text!="")
			{
				// The box holds a name at this point because txtDepartment_TextChanged replaces a
				// typed ID with it, so the check is by name.
				if (!IVUtil.InspectDepartmentName(txtDepartment.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的[部门]有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtDepartment.focus();\n window.document.all.txtDepartment.select();");
					return -1;
				}
			}
		
			//判断[出版日期]
			if(txtPublishDate.Text !="")
			{
				f_date = txtPublishDate.Text;
				// f_date is passed by ref, so the check may hand back a rewritten date, and
				// AddBooks reads f_date rather than the box.
				if(!IVUtil.InspectDatePro(ref f_date))
				{
					JSUtil.Alert(this,"您输入的[出版日期]有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtPublishDate.focus();\n window.document.all.txtPublishDate.select();");
					return -1;
				}
			}
		
			//判断[定价] [数量]
			if(txtPrice.Text!="")
			{
				try
				{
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

			return 0;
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			txtClassName.TextChanged += new System.EventHandler(this.txtClassName_TextChanged);
			txtDepartment.TextChanged += new System.EventHandler(this.txtDepartment_TextChanged);
			ddlBorrowState.SelectedIndexChanged += new System.EventHandler(this.ddlBorrowState_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.booksliterature_add_main_Init);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by their ToString text, so changing a button ID changes the
		/// string to compare.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				if (ViewState["AddSuccess"] != null)
				{
					// Set only after a successful save. This is the Event/ShowAll pair that
					// booksliterature_class_main answers by reloading its rows.
					Session.Add("Event","ShowAll");
				}

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//保证父窗口回刷
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if(InspectData()==-1)
				{
					return;
				}

				if(AddBooks()== -1)
				{
					return;
				}

				// Enum names become control IDs for FindControl; for example, i = 12 yields
				// Label14 and txtNum.
				for(int i=0;i<13;i++)
				{
					TextBox tmpctl=(TextBox)(FindControl(((TxtBox)i).ToString()));
					tmpctl.Visible=false;
					Label tmplbl=(Label)(FindControl(((Lbe)i).ToString()));
					tmplbl.Visible=false;
				}
				ddlBorrowRange.Visible=false;
				ddlBorrowState.Visible=false;
				fieldset1.Visible=false;
				fieldset2.Visible=false;
				fieldset3.Visible=false;
				fieldset4.Visible=false;

				LbeInfo1.Visible=true;
				LbeInfo2.Visible=true;
				LbeInfo3.Visible=true;

				ViewState.Add("AddSuccess","True");

				UIUtil.EnableToolbarButton(Toolbar1,"继续",true);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",false);
			}

			if(sender.ToString()== "ToolbarButton - btnNext")
			{
				// Continue reverses the saved view. It shows and empties every text box, resets
				// both dropdowns and enables Save again.
				for(int i=0;i<13;i++)
				{
					TextBox tmpctl=(TextBox)(FindControl(((TxtBox)i).ToString()));
					tmpctl.Visible=true;
					tmpctl.Text="";
					Label tmplbl=(Label)(FindControl(((Lbe)i).ToString()));
					tmplbl.Visible=true;
				}
				ddlBorrowRange.Visible=true;
				ddlBorrowRange.SelectedIndex=0;
				ddlBorrowState.Visible=true;
				ddlBorrowState.SelectedIndex=0;
				fieldset1.Visible=true;
				fieldset2.Visible=true;
				fieldset3.Visible=true;
				fieldset4.Visible=true;

				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;

				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",true);
			}
		}

		/// <summary>
		/// Runs on every request and attaches client-side handlers by script function name: key
		/// events on price and quantity, and double-click on the three boxes that Page_Load fills
		/// from Session.
		/// </summary>
		private void booksliterature_add_main_Init(object sender, System.EventArgs e)
		{
			txtPrice.Attributes.Add("OnKeyDown","MyOnKeyDown()");
			txtPrice.Attributes.Add("OnKeyUp","MyOnKeyUp()");
			txtNum.Attributes.Add("OnKeyDown","MyOnKeyDown()");
			txtNum.Attributes.Add("OnKeyUp","MyOnKeyUp()");
			
			txtClassName.Attributes.Add("OnDblClick","txtClassName_DblClick()");
			txtDepartment.Attributes.Add("OnDblClick","txtDepartment_DblClick()");
			txtPublishDate.Attributes.Add("OnDblClick","txtPublishDate_DblClick()");
		}

		/// <summary>
		/// Expects a department ID. A valid ID is replaced by the department's name; an invalid one
		/// gets an alert and the text is left as typed.
		/// </summary>
		private void txtDepartment_TextChanged(object sender, System.EventArgs e)
		{
			if(txtDepartment.Text!="")
			{
				if(!IVUtil.InspectDepartmentID(txtDepartment.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的部门编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtDepartment.focus();\n window.document.all.txtDepartment.select();");
					return;
				}
				txtDepartment.Text=GNUtil.GetDepartmentName(txtDepartment.Text.ToString().Trim());
			}

		}

		/// <summary>
		/// Only warns about an unknown category. InspectData repeats the check and blocks the save.
		/// </summary>
		private void txtClassName_TextChanged(object sender, System.EventArgs e)
		{
			if (txtClassName.Text != "")
			{
				if (!IVUtil.InspectBookCatalogue(txtClassName.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的图书类别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtClassName.focus();\n window.document.all.txtClassName.select();");
				}
			}

		}

		/// <summary>
		/// The state 未借出 makes the borrower box read-only; any other state lets a borrower be
		/// entered.
		/// </summary>
		private void ddlBorrowState_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlBorrowState.SelectedItem.Text=="未借出")
			{
				txtBorrowMan.ReadOnly =true;
			}
			else
			{
				txtBorrowMan.ReadOnly =false;
			}
		}
	}
}
