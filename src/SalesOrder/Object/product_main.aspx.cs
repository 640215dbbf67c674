/*
 * Shows one product-year pair in a frame and lets the user add one. Each request first checks the
 * login in Session "uid". It then reads the query string: "strLeft" fills the boxes read-only, and
 * "Event" runs Add, AddSave or ShowAll. A pending Session "BomID" is applied last, so it overrides
 * what the events put in the product box. On AddSave the data is checked, then handed to the lower
 * frame's product_below form through Session "txtValue", and that frame does the save.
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
	/// product_main 的摘要说明。
	/// </summary>
	public class product_main : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty "uid" sends the user to the login page. Response.End stops the
			// request, so none of the code below runs for it.
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Only the first request locks and clears the boxes. Postbacks keep the values and
			// read-only state the controls carry over.
			if(!IsPostBack)
			{
				DisableAll();
				SetNone();
			}

			//从Left加载详细内容时
			if(Request.QueryString["strLeft"]!=null)
			{
				// Each branch points the client form back at plain product_main.aspx, so the next
				// submit posts without this query string.
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					JSUtil.ExecuteBlock(this,"product_main.action=\"product_main.aspx\"");
					SetNone();
				}
				else
				{
					// 用字符串数组传值
					// 一串以"；"相连的字符串，通过split方法的返回值为字符串数组
					// 字符串数组依次对应"年份"、"产品编号"等资料
					JSUtil.ExecuteBlock(this,"product_main.action=\"product_main.aspx\"");
					string strTemp = Request.QueryString["strLeft"];
					// The value looks like "2005;A001": part 0 is the year and part 1 the product
					// ID. ShowAll reads both, so it needs at least two parts.
					string [] strTempArr = strTemp.Split(';');
					ShowAll(strTempArr);
				}
			}


			//事件处理
			EventDealWith();

			//BOM设计中新建产品时，放入新建的货物ID
			if(Session["BomID"]!=null)
			{				
				// This runs after EventDealWith, so a Bom product ID overrides the empty box left
				// by "Add". The TextChanged handler is called directly to fill the product name.
				// It ignores its arguments, so null is passed for them. The key is removed so it
				// is applied once.
				txtProductID.Text = Session["BomID"].ToString().Trim();
				
				//调用货物ID变化的处理方法，获得货物名称 放入右边文本框中
				txtProductID_TextChanged(null,null);				
				Session.Remove("BomID");
			}


		}

		/// <summary>
		/// The Event query value is checked on every request, postbacks included. Unknown values do
		/// nothing.
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				
				switch(Request.QueryString["Event"].ToString())
				{
					// int.Parse relies on InspectSaveData having accepted the year first.
					case "AddSave":
						JSUtil.ExecuteBlock(this,"product_main.action=\"product_main.aspx\"");

						//检验保存资料是否正确
						if(InspectSaveData())
						{
							//检查资料有否重复
							if(!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtProductID.Text.ToString().Trim()))
							{
								string [] arrValue = new string[2];
								arrValue[0] = txtYear.Text.ToString().Trim();
								arrValue[1] = txtProductID.Text.ToString().Trim();
								// The lower frame reads this two-item array (year, product ID)
								// when it handles Event=AddSave.
								Session.Add("txtValue",arrValue);

								//保存资料子窗口
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].product_below.action=\"product_below.aspx?Event=AddSave\";");
								// The startup script first sets the lower frame's form action to
								// AddSave and then submits that form.
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].product_below");
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;

					// Clears the boxes, unlocks year and ID, fills in the current year, and drops
					// any pending Session "Event".
					case "Add":
						JSUtil.ExecuteBlock(this,"product_main.action=\"product_main.aspx\"");
						SetNone();
						EnabledAll();
						Session["Event"] = null;
						break;

					// Redisplays the current year and ID locked, with the product name looked up
					// again.
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"product_main.action=\"product_main.aspx\"");
						string [] arrTemp = new string[2];
						arrTemp[0] = txtYear.Text.ToString().Trim();
						arrTemp[1] = txtProductID.Text.ToString().Trim();
						ShowAll(arrTemp);
						break;
					default:
						break;
				}

			}
		}

		//可编辑资料面板
		private void EnabledAll()
		{
			txtProductID.ReadOnly = false;
			txtProductID.BackColor = Color.White;
			txtProductName.BackColor = Color.Silver;
			txtProductName.ReadOnly = true;
			txtYear.ReadOnly = false;
			txtYear.BackColor = Color.White;
			// Takes the first four characters of the short date string. These are the year only
			// when the culture's short date pattern begins with a four-digit year.
			txtYear.Text = DateTime.Today.ToShortDateString().Substring(0,4);
		}

		//面板不可编辑
		private void DisableAll()
		{
			txtProductID.ReadOnly = true;
			txtProductID.BackColor = Color.Silver;
			txtProductName.BackColor = Color.Silver;
			txtProductName.ReadOnly = true;
			txtYear.ReadOnly = true;
			txtYear.BackColor = Color.Silver;		

		}

		private void SetNone()
		{
			//清空年份、产品编号、产品名称的资料
			txtProductID.Text = "";
			txtProductName.Text = "";
			txtYear.Text = "";
		}

		/// <summary>
		/// Locks the boxes before filling them, so a shown record is read-only.
		/// </summary>
		private void ShowAll(string[] strTemp)
		{	
			DisableAll();
			SetValue(strTemp);
		}

		//给面板上的文本框赋值
		private void SetValue(string[] strTemp)
		{
			txtYear.Text = strTemp[0];
			txtProductID.Text = strTemp[1];
			// The name is always looked up from the ID, never taken from the caller.
			txtProductName.Text =GNUtil.GetProductNameByProductID(strTemp[1].Trim());
			
		}

		//保存按钮时，检验数据正确性
		private bool InspectSaveData()
		{
			//检验产品编号
			if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			}

			//检验年份
			if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim() ))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
			
			return true;
		}

		//按新增按钮时，检验是否有重复数据
		private bool InspectRepeatRecord(int iYear,string strProductID)
		{
			bool boolTemp = false;
		
			// The year goes in as a bare number. The product ID is quoted with single quotes
			// doubled, so O'B becomes 'O''B'.
			string SQLString = string.Format("select  *  from   销售订单_产品分析  where 年={0} and  物料编号='{1}'",iYear,strProductID.Replace("'","''"));
		
			DBZenberia dbZenberia = new DBZenberia();
		
			// A result below 1 counts as no match. Any other result reports a duplicate.
			if(dbZenberia.ExecuteSelectCommand(SQLString,"销售订单_产品分析") <1)
			{
				return boolTemp;
			}
		
			return boolTemp = true;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so product_main_Init is attached before the
		/// Init event is raised.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
			this.txtProductID.TextChanged += new System.EventHandler(this.txtProductID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.product_main_Init);
		}
		#endregion

		/// <summary>
		/// Double-clicking the product ID box calls the client function dblClickProductID. The
		/// title gives a tooltip.
		/// </summary>
		private void product_main_Init(object sender, System.EventArgs e)
		{
			txtProductID.Attributes.Add("Ondblclick","dblClickProductID()");	
			txtProductID.Attributes.Add("title","双击选择");
		}

		/// <summary>
		/// An empty ID clears the name. An invalid ID alerts and reselects the box. A valid ID
		/// fills the name and moves focus to the cell 'Row0Column1' in the lower frame.
		/// </summary>
		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtProductID.Text!="")
			{
				if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
				{	
					JSUtil.Alert(this,"您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
				}
				else
				{
					//获取产品名称
					txtProductName.Text =GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].product_below.document.all['Row'+'0'+'Column'+'1'].focus();");

				}
			}
			else
			{
				txtProductName.Text ="";				
			}
		}

		/// <summary>
		/// Only checks a non-empty year. The text itself is never changed here.
		/// </summary>
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			if(txtYear.Text!="")
			{
				//检验年份
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim() ))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
			}
		}
	}
}
