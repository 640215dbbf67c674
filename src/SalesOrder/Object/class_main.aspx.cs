/*
 * Shows and edits one year and product-class record in frame_main. A non-empty strLeft of the form
 * "year;class" shows that record read-only with its class name looked up, and an empty one clears
 * the fields. The Event value "Add" clears and unlocks year and class, "AddSave" validates,
 * rejects a pair already in 销售订单_商品代码 and otherwise puts the pair in Session["txtValue"] and
 * submits class_below with Event=AddSave, and "ShowAll" shows the current values locked again. A
 * class picked in the class_choose dialog arrives through Session["ClassID"].
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// class_main 的摘要说明。
	/// </summary>
	public class class_main : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected System.Web.UI.WebControls.TextBox txtProductClass;
		protected System.Web.UI.WebControls.Label Label3;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")//未登陆时 直接登陆
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// A first load starts locked and empty; later states come from strLeft and Event.
			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}

			//处理从左侧传过来的字符串信息

			if (Request.QueryString["strLeft"] != null)
			{
				// An empty strLeft is what class_left sends after a delete.
				if (Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					//改变提交表单的url
					JSUtil.ExecuteBlock(this,"class_main.action=\"class_main.aspx\"");
					
					SetNone();
				}
				else
				{
					//用于改变提交表单的url
					JSUtil.ExecuteBlock(this,"class_main.action=\"class_main.aspx\"");

					//将字符串进行分割

					string strTemp = Request.QueryString["strLeft"];

					// SetValue reads arr[0] as the year and arr[1] as the product class.
					string[] arr = strTemp.Split(';');
					ShowAll(arr);
				}
				
			}

			//处理传过来的事件

			EventDealWith();

			//得到所要添加的产品类别
			if (Session["ClassID"] != null)
			{
				// Applied once: the class name is looked up by calling the TextChanged handler
				// directly, and the entry is removed so a later load does not apply it again.
				txtProductClass.Text = Session["ClassID"].ToString().Trim();
				txtProductClass_TextChanged(null,null);
				Session.Remove("ClassID");
			}

			


		}

		#region 处理业务逻辑
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						//用于改变提交表单的url
						JSUtil.ExecuteBlock(this,"class_main.action=\"class_main.aspx\"");

						// Validation runs first, so int.Parse below is reached only with a year
						// that IVUtil.InspectYear accepted.
						if (InspectSaveData())
						{
							
							//判断资料是否重复
							if (!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtProductClass.Text.ToString().Trim()))
							{
								//向session中添加值
								string [] txtValue = new string[2];//建立数组

								txtValue[0] = txtYear.Text.ToString().Trim();
								txtValue[1] = txtProductClass.Text.ToString().Trim();

								// This page writes no record itself; the pair reaches class_below
								// through Session["txtValue"] before that frame is submitted with
								// Event=AddSave.
								Session.Add("txtValue",txtValue);

								//right 的提交table的form将提交


								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].class_below.action=\"class_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].class_below");
								
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;
					case "Add":
						//用于改变提交表单的url
						JSUtil.ExecuteBlock(this,"class_main.action=\"class_main.aspx\"");

						SetNone();
						EnabledAll();
						Session["Event"] = null;
						break;
					case "ShowAll":
						//用于改变提交表单的url
						JSUtil.ExecuteBlock(this,"class_main.action=\"class_main.aspx\"");

						// Reuses the values the text boxes posted, so the same record stays shown,
						// now locked.
						string[] str = new string[2];

						str[0] = txtYear.Text.ToString().Trim();
						str[1] = txtProductClass.Text.ToString().Trim();

						ShowAll(str);
						break;

					default:
						return;
				}
			}

		}



		#endregion

		#region 设置不可用和刷新等方法
		private void EnabledAll()
		{
			//将产品类别，年度可用
			
			txtProductClass.ReadOnly = false;
			txtProductClass.BackColor = System.Drawing.Color.White;

			
			txtClassName.BackColor = System.Drawing.Color.Silver;
			txtClassName.ReadOnly = true;
			
			txtYear.ReadOnly = false;
			txtYear.BackColor = System.Drawing.Color.White;

			// Takes the first four characters of the culture-dependent short date, which is the
			// year only when that format begins with a four-digit year, as in 2005-3-1 giving
			// 2005.
			txtYear.Text = DateTime.Today.ToShortDateString().Substring(0,4);
		}

		/// <summary>
		/// The class name box is read-only in both states; it is only filled by lookup.
		/// </summary>
		private void DisableAll()
		{
			//将产品类别，类别名称，年度置灰色

			txtProductClass.ReadOnly = true;
			txtProductClass.BackColor = System.Drawing.Color.Silver;

			txtClassName.BackColor = System.Drawing.Color.Silver;
			txtClassName.ReadOnly = true;
			
			txtYear.ReadOnly = true;
			txtYear.BackColor = System.Drawing.Color.Silver;
		}
		

		private void SetNone()
		{
			//将产品类别，类别名称，年度 清空
			txtProductClass.Text = "";
			
			txtClassName.Text = "";
			
			txtYear.Text = "";
		}

		private void ShowAll(string [] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		/// <summary>
		/// Takes the year from strTemp[0] and the class from strTemp[1], then fills the class name
		/// from GNUtil using the trimmed class.
		/// </summary>
		private void SetValue(string[] strTemp)
		{
			txtYear.Text = strTemp[0];
			txtProductClass.Text = strTemp[1];

			txtClassName.Text = GNUtil.GetClassNameByProductClass(strTemp[1].Trim());
		}
		#endregion

		#region 判断主记录是否输入正确
		/// <summary>
		/// Checks the product class before the year and stops at the first failure, alerting, then
		/// focusing and selecting the bad box through startup script before returning false.
		/// </summary>
		private bool InspectSaveData()
		{
			

			//检查产品类别
			if (!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select();");
				return false;
			}
					
			//检查年度
			if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
			
			return true;
		}

		#endregion

		#region 判断主记录是否重复
		/// <summary>
		/// Returns true when ExecuteSelectCommand reports more than zero rows for the pair; single
		/// quotes in the class are doubled before formatting, so A'1 becomes A''1.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strProductClass)
		{
			bool blnTemp = false;

			string comm = string.Format("select  *  from   销售订单_商品代码  where 年={0} and  商品代码='{1}'",iYear,strProductClass.Replace("'","''"));

			DBZenberia d = new DBZenberia();

			if (d.ExecuteSelectCommand(comm,"销售订单_商品代码") <= 0)
			{
				return blnTemp;
			}

			return true;
		}
		#endregion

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtProductClass.TextChanged += new System.EventHandler(this.txtProductClass_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.class_main_Init);

		}
		#endregion

		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 页面初始化
		private void class_main_Init(object sender, System.EventArgs e)
		{
			// A double-click on the class box runs the client function dblClickProductClass, and
			// the title attribute shows a hint.
			this.txtProductClass.Attributes.Add("Ondblclick","dblClickProductClass()");
			this.txtProductClass.Attributes.Add("title","双击选择");
		}

		#endregion

		#region 当产品类别改变时 类别名称自动变化
		/// <summary>
		/// Runs on a postback where the box text changed, and is also called directly from
		/// Page_Load for a dialog pick. A valid class fills the class name and moves focus to cell
		/// Row0Column1 in class_below; an invalid one alerts and leaves the name as it was; empty
		/// text clears the name.
		/// </summary>
		private void txtProductClass_TextChanged(object sender, System.EventArgs e)
		{
			if (txtProductClass.Text != "")
			{

				//使用InspectProductClass方法检查所输入的产品类别的正确性
				if (!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的产品类别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select(); ");
				}
				else
				{
					//将类别名称显示

					txtClassName.Text = GNUtil.GetClassNameByProductClass(txtProductClass.Text.ToString().Trim());
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].class_below.document.all['Row'+'0'+'Column'+'1'].focus();");

				}
				
			}
			else
			{
				txtClassName.Text = "";
			}
		}

		#endregion

		#region 年度改变时
		/// <summary>
		/// Only checks the year: empty text is skipped, and an invalid value alerts and reselects
		/// the box.
		/// </summary>
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			//使用InspectYear方法检查所输入的年度的正确性
			if (txtYear.Text != "")
			{
				if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
			}
		}
		#endregion
	}
}
