/*
 * Main frame of the department-product editor. It shows or collects one key made of a year, a
 * department number and a product number, with the department and product names looked up beside
 * them. The key arrives from branch_left as the query value strLeft, or from the selection dialogs
 * through Session["strDepartmentID"] and Session["BomID"], which are used and removed on the next
 * load. An Event query value drives the actions. Add clears the fields and opens them for input.
 * AddSave validates the input, rejects a key already in 销售订单_部门产品 and otherwise hands the key to
 * branch_below through Session["txtValue"]. ShowAll redisplays the current key read-only.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// branch_main 的摘要说明。
	/// </summary>
	public class branch_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.TextBox txtProductName;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtDepartmentName;

		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				// A first load shows empty, locked fields until a key or an event arrives.
				DisableAll();
				SetNone();
			}

			// strLeft is set by branch_left: it is empty after a delete, or holds the selected key
			// joined by semicolons.
			if(Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					// Resetting the form action drops the query string, so the next submit does
					// not repeat it.
					JSUtil.ExecuteBlock(this,"branch_main.action=\"branch_main.aspx\"");
		
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"branch_main.action=\"branch_main.aspx\"");
					string strTemp=Request.QueryString["strLeft"];
					string[] strChar=strTemp.Split(';');			
					// SetValue reads indexes 0 to 2, so strLeft must hold three parts.
					ShowAll(strChar);
				}
			
			}
			EventDealWith();
			//如果是通过搜索按钮返回来的
			if(Session["BomID"]!=null)
			{
				this.txtProductID.Text=Session["BomID"].ToString().Trim();
				// The change handler is called directly to validate the returned number and look
				// up its name. Removing the key afterwards keeps a later load from applying it
				// again.
				this.txtProductID_TextChanged(null,null);
				Session.Remove("BomID");
			}
			if(Session["strDepartmentID"]!=null)
			{
				this.txtDepartmentID.Text=Session["strDepartmentID"].ToString().Trim();
				this.txtDepartmentID_TextChanged(null,null);
				Session.Remove("strDepartmentID");
			}
		}

		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				string[] strTemp;
				switch(Request.QueryString["Event"].ToString())
				{
					//新增加界面的“确定”按钮点下之后发生的事情
					case "AddSave":
						JSUtil.ExecuteBlock(this,"branch_main.action=\"branch_main.aspx\"");
						//检查是否有不合法输入
						if(!InspectSaveData())
						{
							break;
						}
						// int.Parse runs only after InspectSaveData has accepted the year through
						// IVUtil.InspectYear.
						if(InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtDepartmentID.Text.ToString().Trim(),txtProductID.Text.ToString().Trim()))
						{
							JSUtil.Alert(this,"资料重复，请重新输入！");
							break;
						}
						else
						{
							//带着参数与New子窗体通讯，以执行新增操作。。
							 strTemp=new string[3];
							strTemp[0] = txtYear.Text.ToString().Trim();
							strTemp[1] =txtDepartmentID.Text.ToString().Trim();
							strTemp[2]=txtProductID.Text.ToString().Trim();
							// The key is left in Session["txtValue"] for the below frame, which is
							// then submitted with Event=AddSave.
							Session.Add("txtValue",strTemp);

							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].branch_below.action=\"branch_below.aspx?Event=AddSave\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].branch_below");
							break;
						}
				
					//新增加记录
					case "Add":
						JSUtil.ExecuteBlock(this,"branch_main.action=\"branch_main.aspx\"");
						//为新增加做准备，清空控件，并设置可编辑状态
						SetNone();
						EnabledAll();
						Session["Event"]=null;
						break;
					//显示整个DATAGRID的内容
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"branch_main.action=\"branch_main.aspx\"");
						strTemp=new string[3];
						strTemp[0]=txtYear.Text.ToString().Trim();
						// The key is rebuilt from the current boxes, so ShowAll refreshes the
						// looked-up names and locks the fields.
						strTemp[1]=txtDepartmentID.Text.ToString().Trim();
						strTemp[2]=txtProductID.Text.ToString().Trim();
						ShowAll(strTemp);
						break;
					default:
						break;
				}
			}
		}




		/// <summary>
		/// 控件设置为可编辑状态
		/// </summary>
		private void EnabledAll()
		{
			txtProductID.ReadOnly=false;
			txtProductID.BackColor=Color.White;
			txtProductName.BackColor=Color.Silver;
			txtProductName.ReadOnly=true;
			txtYear.ReadOnly=false;
			txtYear.BackColor=Color.White;
			// The year is prefilled from the first four characters of today's short date string.
			txtYear.Text=DateTime.Today.ToShortDateString().Substring(0,4);
			
			txtDepartmentID.BackColor=Color.White;
			txtDepartmentID.ReadOnly=false;
			txtDepartmentName.BackColor=Color.Silver;
			txtDepartmentName.ReadOnly=true;
		}

		/// <summary>
		/// 控件设置为不可编辑状态
		/// </summary>
		private void DisableAll()
		{
			txtProductID.ReadOnly=true;
			txtProductID.BackColor=Color.Silver;
			txtProductName.BackColor=Color.Silver;
			txtProductName.ReadOnly=true;
			txtYear.ReadOnly=true;
			txtYear.BackColor=Color.Silver;

			txtDepartmentID.BackColor=Color.Silver;
			txtDepartmentID.ReadOnly=true;
			txtDepartmentName.BackColor=Color.Silver;
			txtDepartmentName.ReadOnly=true;
		}


		/// <summary>
		/// 把相关字段的值清掉
		/// </summary>
		private void SetNone()
		{

			txtProductID.Text="";
			txtProductName.Text="";
			txtDepartmentID.Text="";
			txtDepartmentName.Text="";
			txtYear.Text="";
		}


		/// <summary>
		/// 根据传入的参数显示主键相关的内容
		/// </summary>
		private void ShowAll(string[] strTemp)
		{
			// Shown keys are read-only; only the Add event makes the fields editable.
			DisableAll();
			SetValue(strTemp);
		}

		/// <summary>
		/// 根据传入的参数显示主键相关的内容
		/// </summary>
		private void SetValue(string[] strTemp)
		{
			txtYear.Text=strTemp[0];
			txtDepartmentID.Text=strTemp[1];
			// Names come from GNUtil lookups on the trimmed numbers, while the numbers themselves
			// are shown as passed.
			txtDepartmentName.Text=GNUtil.GetDepartmentName(strTemp[1].Trim());
			txtProductID.Text=strTemp[2];
			txtProductName.Text=GNUtil.GetProductNameByProductID(strTemp[2].Trim());
		}


			



		/// <summary>
		/// 检查是否有不合法输入
		/// </summary>
		//检测保存的数据是否符合条件
		private bool InspectSaveData()
		{
			// Checks run in the order department, product, year. The first failure shows an alert,
			// puts focus on that field and stops.
			if(!IVUtil.InspectDepartmentID(txtDepartmentID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
                JSUtil.ExecuteStartup(this,"window.document.all.txtDepartmentID.focus();\n window.document.all.txtDepartmentID.select(); ");
				return false;
			}

			if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
                JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			}

			if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
                JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
                return false;
			}
			return true;
		}


		/// <summary>
		/// 检测年、部门编号和物料编号在数据库中是否已经存在
		/// true－有记录,不可以输入重复记策
		/// false－无记录,可以输入
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strDepartmentID,string strProductID)
		{
			bool bFlag=false;
			// Single quotes in the two text values are doubled so each stays inside its SQL string
			// literal, and the year is formatted as a number.
			string SQLString=string.Format("select  *  from   销售订单_部门产品  where 年={0} and 部门编号='{1}' and  物料编号='{2}'",
				iYear,strDepartmentID.Replace("'","''"),strProductID.Replace("'","''"));
			DBZenberia connection=new DBZenberia();
			// Any result below 1 counts as no existing row, so the insert may go ahead.
			if(connection.ExecuteSelectCommand(SQLString,"销售订单_部门产品")<1)
			{
				//没有记录，所以可以插入
				return bFlag;
			}
			else
			{
				//有记录，所以不可以插入
				return true;
			}
			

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtProductID.TextChanged += new System.EventHandler(this.txtProductID_TextChanged);
			this.txtDepartmentID.TextChanged += new System.EventHandler(this.txtDepartmentID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.branch_main_Init);

		}
		#endregion

		private void branch_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking these boxes calls the page scripts dblClickDepartmentID and
			// dblClickProductID, and the title text tells the user to double-click.
			txtDepartmentID.Attributes.Add("Ondblclick","dblClickDepartmentID()"); 
			txtDepartmentID.Attributes.Add("title","双击选择"); 
			txtProductID.Attributes.Add("Ondblclick","dblClickProductID()"); 
			txtProductID.Attributes.Add("title","双击选择"); 
		}

		private void txtDepartmentID_TextChanged(object sender, System.EventArgs e)
		{
			//检查各字段值的合法性

			if(txtDepartmentID.Text=="")
			{
				// An empty number clears the name without any check.
				txtDepartmentName.Text="";
				return;
			}

			if(!IVUtil.InspectDepartmentID(txtDepartmentID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"您输入的部门编号有误！");
                JSUtil.ExecuteStartup(this,"window.document.all.txtDepartmentID.focus();\n window.document.all.txtDepartmentID.select();");
				return;
			}
			// For a valid number the name is filled in and focus moves on to the product ID box.
			txtDepartmentName.Text=GNUtil.GetDepartmentName(txtDepartmentID.Text.ToString().Trim());
			JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();");
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			//检查各字段值的合法性
			if(txtYear.Text!="")
			{
				// An empty year is accepted here; InspectSaveData checks it again on save.
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
                    JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
                    return;
				}
			}
		}

		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			//检查各字段值的合法性
			if(txtProductID.Text=="")
			{
				txtProductName.Text="";
				return;
			}
			if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"您输入的产品编号有误！");
                JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
				return;
			}
			txtProductName.Text=GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
			// Focus moves to the element named Row0Column1 in the below frame's document.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].branch_below.document.all['Row'+'0'+'Column'+'1'].focus();");
		}
	}
}
