/*
 * Shows one client-product key in read-only boxes, or lets the user enter a new key and passes it
 * to the below frame for saving. The left frame posts strLeft as "year;client;product;currency",
 * which is split and shown with the client and product names looked up; an empty strLeft clears
 * the form. Event=Add clears and unlocks the inputs. Event=AddSave validates them, rejects a key
 * that already exists, and passes the key to the below frame through Session["txtValue"]. Session
 * values under ClientID, BomID or Currency are applied once through the matching TextChanged
 * handler and then removed.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

using brametra;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// clientproduct_main 的摘要说明。
	/// </summary>
	public class clientproduct_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtClientName;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtProductName;

        private SqlConnection sqlConnection1 = 
	        new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 返回登陆页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();    //停止页面的执行，并引发EndRequest事件			
				return;
			}
			#endregion

			// The form starts locked and empty, and the inputs unlock only through Event=Add.
			if(!IsPostBack)
			{
				DisableAll();
				SetNone();
			}

			if(Request.QueryString["strLeft"] != null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					JSUtil.ExecuteBlock(this,"clientproduct_main.action=\"clientproduct_main.aspx\"");
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"clientproduct_main.action=\"clientproduct_main.aspx\"");
					string strTemp = Request.QueryString["strLeft"];
					// There is no count check here; SetValue reads indexes 0-3, so strLeft must
					// contain at least four parts.
					string[] strValue = strTemp.Split(new Char[] {';'});
					ShowAll(strValue);
				}
			}

			EventDealWith();

			// Each session value is used once: it is copied into its box, run through the same
			// handler a typed change would use (that handler does not read the null sender or
			// args), then removed so a later request does not apply it again.
			if(Session["ClientID"] != null)
			{
				txtClientID.Text = Session["ClientID"].ToString().Trim();
				this.txtClientID_TextChanged(null, null);
				Session.Remove("ClientID");
			}
			
			if(Session["BomID"] != null)
			{
				txtProductID.Text = Session["BomID"].ToString().Trim();
				this.txtProductID_TextChanged(null, null);
				Session.Remove("BomID");
			}
			
			if(Session["Currency"] != null)
			{
				txtCurrency.Text = Session["Currency"].ToString().Trim();
				this.txtCurrency_TextChanged(null, null);
				Session.Remove("Currency");				
			}
		}
	
		#region EventDealWith
		private void EventDealWith()
		{
			//1、通过Request.QueryString["Event"]来截获对页面有何动作。
			if(Request.QueryString["Event"] != null)
			{
				//2、如果有Event参数的话，就根据这个参数值的不同来进行相应的动作
				switch (Request.QueryString["Event"].ToString())
				{
					// The year reaches int.Parse only after InspectSaveData has accepted it
					// through InspectYear.
					case "AddSave" :
					{
						JSUtil.ExecuteBlock(this,"clientproduct_main.action=\"clientproduct_main.aspx\"");

						if(InspectSaveData() == false) 
						{
							return;
						}
						
						//如果该记录不存在，则在单据明细中体现出来
						if(InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtClientID.Text.ToString().Trim(),txtProductID.Text.Trim(),txtCurrency.Text.ToString().Trim()) == false)
						{
							// The client ID is stored in the GetPrePrefix form, not the short form
							// shown in the box, and the below page is posted Event=AddSave to pick
							// it up.
							string[] strArray = new string[4];
							strArray[0] = txtYear.Text.ToString().Trim();														
							strArray[1] = GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
							strArray[2] = txtProductID.Text.ToString().Trim();
							strArray[3] = txtCurrency.Text.ToString().Trim();                        						
							
							Session.Add("txtValue", strArray);
						
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientproduct_below.action=\"clientproduct_below.aspx?Event=AddSave\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientproduct_below");
						}
						else
						{
							// For a duplicate key, nothing is sent to the below frame.
							JSUtil.Alert(this,"资料重复，请重新输入！");
							return;
						}
						return;
					}
					case "Add" :
					{
						JSUtil.ExecuteBlock(this,"clientproduct_main.action=\"clientproduct_main.aspx\"");
						SetNone();
						EnabledAll();
						Session["Event"] = null;
						break;
					}
					case "ShowAll" :
					{
						JSUtil.ExecuteBlock(this,"clientproduct_main.action=\"clientproduct_main.aspx\"");
						string[] strArray = new string[4];
						strArray[0] = txtYear.Text.ToString().Trim();
						strArray[1] = GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
						strArray[2] = txtProductID.Text.ToString().Trim();
						strArray[3] = txtCurrency.Text.ToString().Trim();
						ShowAll(strArray);
						break;
					}
				}								
			}
		}
		#endregion
		
		#region EnabledAll
		private void EnabledAll()
		{
			txtCurrency.ReadOnly = false;
			txtCurrency.BackColor = Color.White;
			txtYear.ReadOnly = false;
			txtYear.BackColor = Color.White;
			// This takes the first four characters of the short date, which is the year only when
			// the culture's short date pattern begins with a four-digit year.
			txtYear.Text = System.DateTime.Today.ToShortDateString().Substring(0,4);
			txtClientID.BackColor = Color.White;
			txtClientID.ReadOnly = false;
			// Name boxes stay read-only even in entry mode because the TextChanged handlers fill
			// them from the IDs.
			txtClientName.BackColor = Color.Silver;
			txtClientName.ReadOnly = true;
			txtProductID.ReadOnly = false;
			txtProductID.BackColor = Color.White;
			txtProductName.BackColor = Color.Silver;
			txtProductName.ReadOnly = true;
		}
		#endregion

		#region DisableAll
		private void DisableAll()
		{
			txtCurrency.ReadOnly = true;
			txtCurrency.BackColor = Color.Silver;
			txtYear.ReadOnly = true;
			txtYear.BackColor = Color.Silver;
			txtClientID.BackColor = Color.Silver;
			txtClientID.ReadOnly = true;
			txtClientName.BackColor = Color.Silver;
			txtClientName.ReadOnly = true;
			txtProductID.ReadOnly = true;
			txtProductID.BackColor = Color.Silver;
			txtProductName.BackColor = Color.Silver;
			txtProductName.ReadOnly = true;
		}
		#endregion

		#region SetNone
		private void SetNone()
		{
			txtCurrency.Text = "";
			txtClientID.Text= "";
			txtClientName.Text= "";			
			txtProductID.Text= "";
			txtProductName.Text= "";
			txtYear.Text = "";
		}
		#endregion
			
		#region ShowAll
		/// <summary>
		/// The inputs are locked before they are filled, so a displayed record cannot be edited in
		/// place.
		/// </summary>
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}
		#endregion

		#region SetValue

		/// <summary>
		/// strTemp[1] is the client ID as stored: the ID box shows its short name, and the name box
		/// shows the client name looked up from it.
		/// </summary>
		private void SetValue(string[] strTemp)
		{
			txtYear.Text = strTemp[0];
			txtClientID.Text = GNUtil.GetClientIDShortName(strTemp[1]);
			txtClientName.Text = GNUtil.GetClientName(strTemp[1].Trim());
			txtProductID.Text = strTemp[2];
			txtProductName.Text = GNUtil.GetProductNameByProductID(strTemp[2].Trim());
			txtCurrency.Text = strTemp[3];				
		}
		#endregion

		#region 数据检查
		/// <summary>
		/// Checks the client, product, currency and year in that order and stops at the first
		/// failure. The failing box is focused with its text selected so the user can retype it.
		/// </summary>
		private bool InspectSaveData()
		{
			
			if(IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())) == false)
			{
				JSUtil.Alert(this," 输入有误！");
				//编辑框文字被选中
				JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select(); " );
				return false;
			}	
			
			if(IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this," 输入有误！");
				//编辑框文字被选中
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			}	

			if(IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this," 输入有误！");
				//编辑框文字被选中
				JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select();");
				return false;
			}	
			
			if(IVUtil.InspectYear(txtYear.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this," 输入有误！");
				//编辑框文字被选中
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}	
			
			return true;
		}

		#endregion

		#region 查询是否有相同资料记录
		/// <summary>
		/// Returns true when the table already has a row for this key. The year is formatted as an
		/// int, so it needs no quotes, while the three text values go through SqlQuote. A result
		/// below 1 from ExecuteSelectCommand counts as no match.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strClientID, string strProductID,string strCurrency)
		{
			bool blnResult = false;
			strClientID = GNUtil.GetPrePrefix(strClientID);
			string strSelectCommand ;
			strSelectCommand = @"select  *  from   销售订单_客户产品  where 年={0} and 客户编号='{1}' and 物料编号='{2}' and  货币名称='{3}'" ;
			strSelectCommand = string.Format(strSelectCommand ,iYear,SqlQuote(strClientID) , SqlQuote(strProductID) , SqlQuote(strCurrency));

			DBZenberia dbhexie ;
			dbhexie = new DBZenberia();
			if(dbhexie.ExecuteSelectCommand(strSelectCommand, "销售订单_客户产品") < 1)
			{
				return blnResult;				
			}
			return true;
		}
		#endregion

		#region SqlQuote
		/// <summary>
		/// Doubles each single quote so the value stays inside its SQL literal; for example, A'B
		/// becomes A''B. Null is returned unchanged, and string.Format writes null as an empty
		/// string.
		/// </summary>
		private static string SqlQuote(string strValue)
		{
			if(strValue == null)
			{
				return null;
			}
			return strValue.Replace("'", "''");
		}
		#endregion
		
		#region OnInit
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
			this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
			this.txtClientID.TextChanged += new System.EventHandler(this.txtClientID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtProductID.TextChanged += new System.EventHandler(this.txtProductID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.clientproduct_main_Init);

		}
		#endregion

		#region txtClientID_TextChanged
		/// <summary>
		/// Empty text clears only the client name and leaves the currency unchanged. Invalid text
		/// triggers an alert and leaves every field as it was. Valid text is rewritten into the
		/// short form, the name and currency are filled in, and focus moves to the product box.
		/// </summary>
		private void txtClientID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtClientID.Text != "")
			{
				if(IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())) == false)
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					//编辑框文字被选中
					JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select();");
					return ;
				}			
				
				//重新组织txtClientID.Text中的内容
				txtClientID.Text = GNUtil.GetClientIDShortName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				txtClientName.Text = GNUtil.GetClientName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));

				//由于客户和币别一一对应，所以只要录入客户编号，那么币别自动出现。
				txtCurrency.Text = GNUtil.GetCurrencyName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));

				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();");

			}
			else
			{
				txtClientName.Text = "";
			}
	}
		#endregion

		#region txtProductID_TextChanged
		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{

            // Empty text clears the product name. Invalid text triggers an alert and keeps the
            // previous name.
            if (txtProductID.Text != "")
            {
                if (IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()) == false)
                {
                    JSUtil.Alert(this, "您输入的产品编号有误！");
                    //编辑框文字被选中
                    JSUtil.ExecuteStartup(this, "window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
                    return;
                }

                txtProductName.Text = GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());

                //实现txtProductID_TextChanged事件后，光标移动到明细第2列第1行
                JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].clientproduct_below.document.all['Row'+'0'+'Column'+'1'].focus();");
            }
            else
            {
                txtProductName.Text = "";
            }
	}
		#endregion

		#region txtCurrency_TextChanged
		/// <summary>
		/// Currency and year only validate, because they have no derived fields. Empty text passes
		/// here and is caught by InspectSaveData on save.
		/// </summary>
		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{

			if(txtCurrency.Text != "")
			{
				if(IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()) == false)
				{
					JSUtil.Alert(this,"您输入的币别有误！");
					//编辑框文字被选中
					JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select(); ");
					return ;
				}			
			}
		}
		#endregion

		#region txtYear_TextChanged
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{

			if(txtYear.Text != "")
			{
				if(IVUtil.InspectYear(txtYear.Text.ToString().Trim()) == false)
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					//编辑框文字被选中
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
					return ;
				}			
			}

		}
		#endregion

		#region clientproduct_main_Init
		/// <summary>
		/// These attributes are added in Init, so every response renders the double-click calls and
		/// tooltips on the three picker boxes.
		/// </summary>
		private void clientproduct_main_Init(object sender, System.EventArgs e)
		{
			txtClientID.Attributes.Add("Ondblclick","dblClickClientID()");
			txtClientID.Attributes.Add("title","双击选择"); 

			txtProductID.Attributes.Add("Ondblclick","dblClickProductID()");
			txtProductID.Attributes.Add("title","双击选择"); 

			txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
			txtCurrency.Attributes.Add("title","双击选择"); 
		}
		#endregion
	}
}
