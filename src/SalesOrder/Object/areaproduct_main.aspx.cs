/*
 * Shows and edits one area-product key (year, area ID and product ID), with the area and product
 * names looked up from the IDs. Page_Load turns away requests without a session uid and locks and
 * clears the fields on first load. It then applies strLeft from the left frame: an empty value
 * clears the form, and any other value is split on ';' and shown read-only. Event commands follow:
 * Add unlocks the inputs and proposes the current year; AddSave validates, rejects a key already
 * in the table, stores the key in Session["txtValue"] and resubmits the below frame with
 * Event=AddSave; ShowAll redisplays the current boxes. Last, an area or product ID left in session
 * by the selection page is filled in, checked through its TextChanged handler and removed.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration; 

namespace brametra.SalesOrder.Object
{
	public class areaproduct_main : System.Web.UI.Page
	{
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;		
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.TextBox txtAreaID;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtAreaName;
		protected System.Web.UI.WebControls.TextBox txtProductName;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//进入之前首先用Session判断是否是合法用户
			if( Session["uid"] == null || Session["uid"].ToString() =="" ) 
			{		
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();  
				return; //不出现要求登陆的情况
			}

			//首次运行时才绑定控件
			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}

			//获取主窗口传过来的参数，并显示在相应文本框
			if (Request.QueryString["strLeft"]!=null)
			{
				// An empty value is what the left frame sends after a delete, so the form is
				// cleared.
				if (Request.QueryString["strLeft"].ToString().Trim()=="" )
				{
					//--------------------因为NotifyClient采用了.net框架的方法来产生的事件，/
					//-------------因此原页面上的script不能被设置为Runat=Server/
					//---修改的时候一定要小心，否则就无法访问window的prompt方法
					JSUtil.ExecuteBlock(this,"areaproduct_main.action=\"areaproduct_main.aspx\"");
					SetNone();
				}
				else
				{
					//--------------------因为NotifyClient采用了.net框架的方法来产生的事件，/
					//-------------因此原页面上的script不能被设置为Runat=Server/
					//---修改的时候一定要小心，否则就无法访问window的prompt方法
					JSUtil.ExecuteBlock(this,"areaproduct_main.action=\"areaproduct_main.aspx\"");
					//分离出参数
					string strTemp=Request.QueryString["strLeft"];	
					string [] strV;
					char[] charV = new char[] {';'} ;
					// SetValue reads indexes 0 to 2, so strLeft must contain at least two
					// semicolons or an IndexOutOfRangeException is thrown.
					strV = strTemp.Split(charV);               //分割

					//显示在文本框
					ShowAll(strV);					
				}
			}

			//对客户端发送过来的事件进行处理 。应放在Page_Load的最后一行
			EventDealWith();

			//与帮助选择页面进行数据交换，判断是填充地区还是填充产品编号
			if(Session["AreaID"]!=null)
			{
				txtAreaID.Text=Session["AreaID"].ToString().Trim();
				// Setting Text from code does not raise TextChanged, so the handler is called
				// directly to check the ID and fill the name; it uses neither argument.
				txtAreaID_TextChanged(null,null);
				Session.Remove("AreaID");//使用后马上删除（见原型页面）,是为了处理多次使用情况。
			}
			if(Session["BomID"]!=null)
			{
				// Product IDs arrive under the BomID key and go through the same check-and-fill
				// path as area IDs.
				txtProductID.Text=Session["BomID"].ToString().Trim();
				txtProductID_TextChanged(null,null);
				Session.Remove("BomID");
				return;
			}


		}
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Add":
						JSUtil.ExecuteBlock(this,"areaproduct_main.action=\"areaproduct_main.aspx\"");
						// The fields are cleared before they are unlocked, so a new entry starts
						// empty apart from the proposed year.
						SetNone();
						EnabledAll();
						Session["Event"] = null;	
						break;
					case "AddSave":
						JSUtil.ExecuteBlock(this,"areaproduct_main.action=\"areaproduct_main.aspx\"");
						//保存之前要输入检查
						if(InspectSaveData())
						{
							//重复性输入检查
							if(InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtAreaID.Text.ToString().Trim(),txtProductID.Text.ToString().Trim()))
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
								// Returning here skips the below-frame submit, so nothing is
								// saved; Page_Load still goes on to the session checks.
								return;
							}

							//将需要写入数据库的主键值放入Session["txtValue"]中，客户端需要客户目标去哪里取
							string[] strV=new string[3];
							strV[0]=txtYear.Text.ToString().Trim();
							strV[1]=txtAreaID.Text.ToString().Trim();
							strV[2]=txtProductID.Text.ToString().Trim();
							// Session.Add replaces any key stored earlier under txtValue.
							Session.Add("txtValue",strV);

							//向下属页面发送本页面需要可写入数据库的数据
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areaproduct_below.action=\"areaproduct_below.aspx?Event=AddSave\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaproduct_below");
						}
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"areaproduct_main.action=\"areaproduct_main.aspx\"");
						// Rebuilds the key from the current boxes rather than from strLeft and
						// shows it read-only.
						string[] strV2=new string[3];
						strV2[0]=txtYear.Text.ToString().Trim();
						strV2[1]=txtAreaID.Text.ToString().Trim();
						strV2[2]=txtProductID.Text.ToString().Trim();
						ShowAll(strV2);
						break;
					default:
						break;
				}
			}	
		}		

		#region 控制主页面的可写状态
		private void EnabledAll()
		{
			// Only the three key fields become editable; both name fields stay read-only because
			// they are always filled from the IDs.
			txtProductID.ReadOnly=false;
			txtProductID.BackColor=Color.White;

			txtProductName.BackColor=Color.Silver;
			txtProductName.ReadOnly=true;

			txtYear.ReadOnly=false;
			txtYear.BackColor=Color.White;
			// Takes the first four characters of today's short date, which is the year only when
			// the culture's short date pattern starts with a four-digit year, such as yyyy-M-d.
			txtYear.Text=DateTime.Today.ToShortDateString().Substring(0,4);

			txtAreaID.BackColor=Color.White;
			txtAreaID.ReadOnly=false;

			txtAreaName.BackColor=Color.Silver;
			txtAreaName.ReadOnly=true;


		}
		private void DisableAll()
		{
			// Every field is locked and greyed; this runs on first load and whenever a key is
			// shown through ShowAll.
			txtProductID.ReadOnly=true;
			txtProductID.BackColor=Color.Silver;

			txtProductName.BackColor=Color.Silver;
			txtProductName.ReadOnly=true;			

			txtYear.ReadOnly=true;
			txtYear.BackColor=Color.Silver;

			txtAreaID.BackColor=Color.Silver;
			txtAreaID.ReadOnly=true;

			txtAreaName.BackColor=Color.Silver;
			txtAreaName.ReadOnly=true;

		}		
		private void SetNone()
		{
			txtProductID.Text="";
			txtProductName.Text="";
			txtAreaID.Text="";
			txtAreaName.Text="";
			txtYear.Text="";
		}
		#endregion

		//从左边选中
		private void ShowAll(string[] strTemp)
		{
			// Locks the fields first and then fills them, so a displayed key cannot be edited.
			DisableAll();
			SetValue(strTemp);
		}
		private void SetValue(string[] strTemp)
		{
			//-------------全部设置-------------------//
			txtYear.Text=strTemp[0];//先填年份
			
			txtAreaID.Text=strTemp[1];
			// Names are looked up from the trimmed IDs, while the ID boxes keep the raw split
			// values.
			txtAreaName.Text=GNUtil.GetAreaNameByAreaID(strTemp[1].Trim());
			
			txtProductID.Text =strTemp[2];
			txtProductName.Text=GNUtil.GetProductNameByProductID(strTemp[2].Trim());


		}
		/// <summary>
		/// Checks the area ID, then the product ID, then the year; the first invalid field gets an
		/// alert and focus, and the fields after it are not checked.
		/// </summary>
		private bool InspectSaveData()
		{
			//年份、地区编号、产品编号
			//地区编号.Text
			if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
				return false;
			}			

			//产品编号.Text
			if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			}

			//年份.Text
			if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}						

			return true;
		}
		private bool InspectRepeatRecord(int iYear,string strAreaID,string strProductID)
		{
			bool bRepeat=false;

			// The year goes in as an unquoted number and each single quote in the IDs is doubled,
			// so an ID O'K appears as 'O''K' in the SQL text.
			string strSql=string.Format("select  *  from   销售订单_地区产品  where 年={0} and 地区编号='{1}' and  物料编号='{2}'",iYear,strAreaID.Replace("'","''"),strProductID.Replace("'","''"));

			DBZenberia dbh =new DBZenberia();
			// The return value is treated as a row count: fewer than one row means no duplicate,
			// and one or more means the key already exists.
			if(dbh.ExecuteSelectCommand(strSql,"销售订单_地区产品")<1)
			{
				return bRepeat;
			}

			return true;

		}
		#region Web Form 设计器生成的代码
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
			this.txtProductID.TextChanged += new System.EventHandler(this.txtProductID_TextChanged);
			this.txtAreaID.TextChanged += new System.EventHandler(this.txtAreaID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areaproduct_main_Init);

		}
		#endregion

		//------------------------客户端后台处理的事件响应函数－－－－－－－
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			//首先检查是否为空
			if(txtYear.Text!="")
			{
				//----------简单检查年份---------
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					// An empty year passes without a message; only a non-empty year that fails
					// InspectYear gets an alert and focus.
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
					return;
				}						
			}
		}

		/// <summary>
		/// Runs on a postback whose posted area ID differs, and also directly from Page_Load for a
		/// picked ID. A valid ID fills the area name and moves focus to the product ID; an invalid
		/// one alerts and leaves the name unchanged; an empty one clears the name.
		/// </summary>
		private void txtAreaID_TextChanged(object sender, System.EventArgs e)
		{
			//首先检查是否为空
			if(txtAreaID.Text!="")
			{
				//地区编号是否有效
				if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的地区编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select();");
					return;
				}
				else//有效
				{
					//反填地区名称，并且将焦点下移，这里应该非常注意
					txtAreaName.Text=GNUtil.GetAreaNameByAreaID(txtAreaID.Text.ToString().Trim());
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();");					
				}
			}
			else//清空地区名称
			{
				txtAreaName.Text="";
			}							
		}

		/// <summary>
		/// Follows the same check-and-fill pattern as the area handler; a valid product ID moves
		/// focus to the Row0Column1 cell of the below frame.
		/// </summary>
		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			//首先检查是否为空
			if(txtProductID.Text!="")
			{
				//产品编号是否输入有误
				if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
					return;
				}
				else//有效
				{
					//反填料产品名称
					txtProductName.Text=GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areaproduct_below.document.all['Row'+'0'+'Column'+'1'].focus();");					
				}
			}
			else
			{
				txtProductName.Text="";
			}							
		}

		/// <summary>
		/// Attributes added here are rendered on every request, so double-clicking either ID box
		/// calls its client function and hovering shows the hint.
		/// </summary>
		private void areaproduct_main_Init(object sender, System.EventArgs e)
		{

			//添加ONDblClick事件
			this.txtAreaID.Attributes.Add("Ondblclick","dblClickAreaID()");
			this.txtAreaID.Attributes.Add("title","双击选择");

			this.txtProductID.Attributes.Add("Ondblclick","dblClickProductID()");
			this.txtProductID.Attributes.Add("title","双击选择");
		}

	}
}
