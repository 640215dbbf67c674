/*
 * Shows one record's year, department number, product code and class name as the middle frame, fed
 * by the left page and the toolbar. A non-empty strLeft query value of the form
 * year;department;code fills the fields and locks them, and an empty one clears them. The Event
 * query value selects a mode. Add unlocks the fields and presets the current year. AddSave
 * validates the fields, checks for a duplicate row, and hands the three values to the below frame
 * through Session txtValue. The session keys ClassID, strDepartmentID and BomID each inject a
 * picked value once and are then removed.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///部门每月的商品折扣表主页
	/// </summary>
	public class branchclassgrade_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label txtYearName;
		protected System.Web.UI.WebControls.Label txtclassName;
		protected System.Web.UI.WebControls.Label txtproductName;
		protected System.Web.UI.WebControls.TextBox txtdepartmentID;
		protected System.Web.UI.WebControls.TextBox txtproductID;
		protected System.Web.UI.WebControls.TextBox txtclassID;
		protected System.Web.UI.WebControls.TextBox txtYearID;
		protected System.Web.UI.WebControls.Label txtDepartmentName;

		//加载页面事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// On a first request the fields start locked and empty.
				Enabledtxt();
				setNull();
			}


			// A strLeft that is present but blank is the left page's signal to clear the form.
			if(Request.QueryString["strLeft"] != null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					JSUtil.ExecuteBlock(this,"branchclassgrade_main.action=\"branchclassgrade_main.aspx\"");
					setNull();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"branchclassgrade_main.action=\"branchclassgrade_main.aspx\"");

					string strLeft = Request.QueryString["strLeft"];
					string[] strTemp = new string[3];
					
					char c = Convert.ToChar(3);
					
					// Either ';' or the character with code 3 separates the parts; SetValue needs
					// at least three of them.
					strTemp = strLeft.Split(new char[2]{';',c});
					ShowAll(strTemp);
				}
			}

			//处理事件
			EventDealwith();

			// Each key is applied once and then removed. The TextChanged handlers are called
			// directly to validate the value and refresh the class name. BomID is handled after
			// ClassID, so it wins when both are set.
			if(Session["ClassID"] != null)
			{
				txtproductID.Text = Session["ClassID"].ToString().Trim();
				txtProductID_TextChanged(null,null);

				Session.Remove("ClassID");
			}
			
			if(Session["strDepartmentID"] != null)
			{
				txtdepartmentID.Text = Session["strDepartmentID"].ToString().Trim();
				txtDepartmentID_TextChanged(null,null);

				Session.Remove("strDepartmentID");
			}			

			if(Session["BomID"] != null)
			{
				txtproductID.Text = Session["BomID"].ToString().Trim();
				txtProductID_TextChanged(null,null);

				Session.Remove("BomID");
			}	
		}
		#region 处理事件
		private void EventDealwith()
		{
			if(Request.QueryString["Event"] != null)
			{				
				switch(Request.QueryString["Event"].ToString())
				{
					// Redisplays the current field values and locks them again.
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"branchclassgrade_main.action=\"branchclassgrade_main.aspx\"");
						string[] txt = new string[3];
						
						txt[0] = txtYearID.Text.ToString().Trim();
						txt[1] = txtdepartmentID.Text.ToString().Trim();
						txt[2] = txtproductID.Text.ToString().Trim();

					    ShowAll(txt);
						break;
					case "Add":
						Disabledtxt();
						JSUtil.ExecuteBlock(this,"branchclassgrade_main.action=\"branchclassgrade_main.aspx\"");
						setNull();
						// The year comes from the first four characters of the short date, which
						// works only when that format starts with a four-digit year.
						txtYearID.Text = System.DateTime.Today.ToShortDateString().Substring(0,4);
						break;
					case "AddSave":						
						JSUtil.ExecuteBlock(this,"branchclassgrade_main.action=\"branchclassgrade_main.aspx\"");

						//检测输入的数据
						if(InspectSaveData())
						{
							//检测是否重复记录
							if(!InspectRepeatRecord(int.Parse(txtYearID.Text.ToString().Trim()),txtdepartmentID.Text.ToString().Trim(),txtproductID.Text.ToString().Trim()))
							{
								string[] str = new string[3];
						
								str[0] = txtYearID.Text.ToString().Trim();
								str[1] = txtdepartmentID.Text.ToString().Trim();
								str[2] = txtproductID.Text.ToString().Trim();

								// The three values reach the below frame through the session, and
								// that page is then posted with Event=AddSave.
								Session.Add("txtValue",str);

								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].branchclassgrade_below.action=\"branchclassgrade_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].branchclassgrade_below");
							}
							else
							{
								//数据重复
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;
				}
			}
		}
		#endregion

		#region 对Disable属性的设置
		/// <summary>
		/// Makes all four boxes read-only with a silver background.
		/// </summary>
		private void DisableAll()
		{
			txtproductID.ReadOnly = true;
			txtproductID.BackColor = System.Drawing.Color.Silver;

			txtclassID.BackColor = System.Drawing.Color.Silver;
			txtclassID.ReadOnly = true;

			txtYearID.ReadOnly = true;
			txtYearID.BackColor = System.Drawing.Color.Silver;
			
			txtdepartmentID.BackColor = System.Drawing.Color.Silver;
			txtdepartmentID.ReadOnly = true;
		}
		#endregion
		
		#region 传值信息
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		/// <summary>
		/// The array must hold year, department and product code in that order, and the class name
		/// is looked up from the product code.
		/// </summary>
		private void SetValue(string[] strTemp)
		{
			txtYearID.Text = strTemp[0];
			txtdepartmentID.Text = strTemp[1];			
			txtproductID.Text = strTemp[2];
			txtclassID.Text = GNUtil.GetClassNameByProductClass(strTemp[2].Trim());
		}
		#endregion

		#region 对Disable属性的设置
		/// <summary>
		/// Despite its name, this locks all four boxes, in the same way DisableAll does.
		/// </summary>
		private void Enabledtxt()
		{
			txtdepartmentID.ReadOnly = true;
			txtdepartmentID.BackColor = System.Drawing.Color.Silver;

			txtproductID.BackColor = System.Drawing.Color.Silver;
			txtYearID.BackColor = System.Drawing.Color.Silver;
			txtclassID.BackColor = System.Drawing.Color.Silver;

			txtproductID.ReadOnly = true;
			txtYearID.ReadOnly = true;
			txtclassID.ReadOnly = true;
		}
		#endregion

		#region 清空txt文本框信息
		/// <summary>
		/// Clears only the four text boxes; the labels are left untouched.
		/// </summary>
		private void setNull()
		{
			txtdepartmentID.Text = "";
			txtproductID.Text = "";
			txtYearID.Text = "";
			txtclassID.Text = "";
		}
		#endregion
		
		#region Disable属性的设置
		/// <summary>
		/// Unlocks the year, department, product and class boxes for input. The year and class
		/// boxes keep a silver background.
		/// </summary>
		private void Disabledtxt()
		{
			txtdepartmentID.ReadOnly = false;
			txtproductID.ReadOnly = false;
			txtYearID.ReadOnly = false;


			txtdepartmentID.BackColor = System.Drawing.Color.White;
			txtproductID.BackColor = System.Drawing.Color.White;
			txtYearID.BackColor = System.Drawing.Color.Silver;
			txtclassID.BackColor = System.Drawing.Color.Silver;

			txtclassID.ReadOnly = false;
		}
		#endregion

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.branchclassgrade_main_Init);

		}

		#region 检测每项输入的数据的合法性
		/// <summary>
		/// 检测每项输入的数据的合法性
		/// </summary>
		/// <returns></returns>
		private bool InspectSaveData()
		{
			if(!IVUtil.InspectDepartmentID(txtdepartmentID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtdepartmentID.focus();\n window.document.all.txtdepartmentID.select(); ");
				return false;
			}			

			if(!IVUtil.InspectProductClass(txtproductID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtproductID.focus();\n window.document.all.txtproductID.select();");
				return false;
			}

			if(!IVUtil.InspectYear(txtYearID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYearID.focus();\n window.document.all.txtYearID.select();");
				return false;
			}

			return true ;
		}
		#endregion

		#region 检测是否有相同的记录
		/// <summary>
		/// 检测是否有相同的记录
		/// </summary>
		/// <param name="iYear"></param>
		/// <param name="strDepartmentID"></param>
		/// <param name="strProductClass"></param>
		/// <returns></returns>
		private bool InspectRepeatRecord(int iYear,string strDepartmentID,string strProductClass)
		{
			bool bValue = false;

			// String values have each ' doubled before being placed inside quotes, and the year is
			// inserted as an integer. The method returns true when the select reports one row or
			// more.
			string TempStr = string.Format("select  *  from   销售订单_部门商品  where 年={0} and 部门编号='{1}' and  商品代码='{2}'",iYear,strDepartmentID.Replace("'","''"),strProductClass.Replace("'","''"));				
			
			DBZenberia DD = new DBZenberia();

			if(DD.ExecuteSelectCommand(TempStr,"销售订单_部门商品") < 1)
			{
				return bValue;
			}
			else
			{
				return true;
			}
		}
		#endregion 

		#region 部门编号
		private void txtDepartmentID_TextChanged(object sender, System.EventArgs e)
		{
			// Empty input is ignored. Invalid input raises an alert and selects the box. Valid
			// input moves focus to the product box.
			if(txtdepartmentID.Text != "")
			{
				//验证部门编号
				if(!IVUtil.InspectDepartmentID(txtdepartmentID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的部门编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtdepartmentID.focus();\n window.document.all.txtdepartmentID.select();");
					return;
				}

				JSUtil.ExecuteStartup(this,"window.document.all.txtproductID.focus();");
			}
		}
		#endregion

		#region 产品类号
		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			// A valid code fills the class name and moves focus to the first editable cell of the
			// below frame's grid. An invalid code leaves the class name as it was and reselects
			// the box. An empty code clears the class name.
			if(txtproductID.Text != "")
			{
				//检测产品的格式是否正确
				if(IVUtil.InspectProductClass(txtproductID.Text.ToString().Trim()))
				{
					txtclassID.Text = GNUtil.GetClassNameByProductClass(txtproductID.Text.ToString().Trim());
				}
				else
				{
					JSUtil.Alert(this,"您输入的产品类别有误！");

					JSUtil.ExecuteStartup(this,"window.document.all.txtproductID.focus();\n window.document.all.txtproductID.select(); ");
					return;
				}
                JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].branchclassgrade_below.document.all['Row0Column1'].focus();");
			}
			else
			{
				txtclassID.Text = "";
			}
		}
		#endregion 

		#region 年
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// Only a non-empty, invalid year raises the alert.
			if(this.txtYearID.Text !="" && !IVUtil.InspectYear(txtYearID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"您输入的年份有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYearID.focus();\n window.document.all.txtYearID.select(); ");
			}
		}
		#endregion

		private void branchclassgrade_main_Init(object sender, System.EventArgs e)
		{
			//添加事件
			txtdepartmentID.Attributes.Add("Ondblclick","dblClickdepartmentID()");
			txtdepartmentID.Attributes.Add("title","双击选择");

			txtproductID.Attributes.Add("Ondblclick","dblClickproductID()");
			txtproductID.Attributes.Add("title","双击选择");
		}
	}
}
