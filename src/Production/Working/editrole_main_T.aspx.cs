/*
 * Header page for adding a production task. It collects an order number and an order row in
 * TextBox1/2 and shows the matching material and quantity in TextBox3/4. Page_Load checks, in
 * turn, for a ProductionID hand-off, a double-click or blur signalled in the query string, a
 * strNumber pair to load, and commands in Session["Event"]; the first three branches end the load
 * early. Adding starts with bg_Add, which unlocks the key fields and passes the command to
 * frame_main_B, and ends with end_Add, which checks the pair and sends it to that frame in the
 * URL.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_T 的摘要说明。
	/// </summary>
	public class editrole_main_T : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting each time the page object is
		/// created. The queries in this page go through DBZenberia instead.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否登录
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

		    //生产订单与任务工序的传值
			if (Session["ProductionID"] != null) 
			{
				// RowID is expected alongside ProductionID. Both are consumed, and the load stops
				// here so no later branch overwrites them.
				TextBox1.Text= Session["ProductionID"].ToString() ;
				TextBox2.Text= Session["RowID"].ToString() ;
				Session.Remove("ProductionID");
				Session.Remove("RowID");				
				return;
			}

			// Both scripts rewrite the form action, and the second leaves db=false so the next
			// post is not taken as another double-click.
			if (Request.QueryString["db"] == "true")
			{
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_T.action=\"editrole_main_T.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_T.action=\"editrole_main_T.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);
				return;
			}
			else if(Request.QueryString["bl"]=="true")//实现光标离开产生的事件，得到响应
			{
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_T.action=\"editrole_main_T.aspx?bl=false\";");
				OnBlur(Request.QueryString["txtbl"]);
				return;
			}
			

			// A strNumber of the form "order,row" loads that task into the boxes. The action is
			// then reset to strNumber=null, a value this check skips.
			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="null")
			{
				Control_Init(Request.QueryString["strNumber"]);
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_T.action=\"editrole_main_T.aspx?strNumber=null\";");
			}

			// On the first GET all four boxes start locked and grey; bg_add later unlocks the key
			// pair.
			if(!this.Page.IsPostBack)
			{
				TextBox1.ReadOnly=true;
				TextBox1.BackColor=System.Drawing.Color.Silver;
				TextBox2.ReadOnly=true;
				TextBox2.BackColor=System.Drawing.Color.Silver;
				TextBox3.ReadOnly=true;
				TextBox3.BackColor=System.Drawing.Color.Silver;
				TextBox4.ReadOnly=true;
				TextBox4.BackColor=System.Drawing.Color.Silver;
			}

			//得到传来的按钮信号
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
					{
					case "bg_Add":
						Session.Remove("Event");
						bg_add();
						break;
					case "end_Add":
						Session.Remove("Event");
						end_add();
						break;
					// btnExit2 and All_Ok both just clear the boxes.
					case "btnExit2":
						Exit2();
						Session.Remove("Event");
						break;
					case "All_Ok":
						Session.Remove("Event");
						Exit2();
						break;
					default:
						break;
				}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Exit2()
		{
			TextBox1.Text="";
			TextBox2.Text="";
			TextBox3.Text="";
			TextBox4.Text="";
			TextBox2.BackColor = System.Drawing.Color.Silver;
			TextBox1.BackColor = System.Drawing.Color.Silver;
		}
		
		private void OnDBClick(string DBclick)
		{
			switch(DBclick)
			{
				case "TextBox1":
					JSUtil.OpenDialog(this, "update_selectproducenum_dialog.aspx",550,300,"editrole_main_T");
					break;
				default:
					break;
			}
		}

		private void OnBlur(string blur)
		{
			switch(blur)
			{
				case "TextBox1":
				{
					if(TextBox1.Text != null)
						Judge_in_order(TextBox1.Text.ToString().Trim());
				}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Looks up the approved order. Single quotes are doubled so the number stays inside the
		/// SQL string literal. The first row's material number and quantity fill TextBox3/4; with
		/// no row, an alert is shown and the boxes keep their values.
		/// </summary>
		private void Judge_in_order(string textbox)
		{
			string strSql = "SELECT  物料编号, 生产数量  FROM 生产控制_已审订单 WHERE ( 生产订单号 ='"+textbox.Replace("'","''")+"' )  " ;
			DBZenberia GClass_DB = new DBZenberia();
			if(GClass_DB.ExecuteSelectCommand(strSql,"生产控制_已审订单")>=1)
			{
				System.Data.DataTable _Table = GClass_DB.theDataSet.Tables["生产控制_已审订单"];
				TextBox3.Text = _Table.Rows[0][0].ToString();
				TextBox4.Text = _Table.Rows[0][1].ToString();
			}
			else
			{
				JSUtil.Alert(this, "已审定单中订单不存在！");
			}
		}

		/// <summary>
		/// Unlocks the key fields, then puts bg_Add back into Session, since Page_Load just removed
		/// it, so the submitted frame_main_B page sees the same command.
		/// </summary>
		private void bg_add()
		{
			
			TextBox1.BackColor=System.Drawing.Color.White;
			TextBox1.ReadOnly=false;
			TextBox2.BackColor=System.Drawing.Color.White;
			TextBox2.ReadOnly=false;
			Session.Add("Event","bg_Add");
			JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].editrole_main_B");
		}

		/// <summary>
		/// Shows an alert for each empty key field, or returns when the task already exists.
		/// Otherwise it locks the pair and hands it to frame_main_B.
		/// </summary>
		private void end_add()
		{
			//判断定单号和和行号不能为空
			if(TextBox1.Text==""||TextBox2.Text=="")
			{
				if(TextBox1.Text=="")
					JSUtil.Alert(this,"请输入生产定单号！");
				if(TextBox2.Text=="")
					JSUtil.Alert(this,"请输入行号！");
				return ;
			}
			//判断是否在订单表中存在
			if(judge_In_Orders())
				return ;

			TextBox1.BackColor=System.Drawing.Color.Silver;
			TextBox1.ReadOnly=true;

			TextBox2.BackColor=System.Drawing.Color.Silver;
			TextBox2.ReadOnly=true;

			Session.Add("Event","end_Add");
			string strNumber =null;
			// Concatenating onto a null string yields just the pair, so order P1 row 2 gives
			// "P1,2", the format Control_Init splits.
			strNumber = strNumber+TextBox1.Text+","+TextBox2.Text;

			// The pair is URL-encoded with the request's encoding, and ' becomes %27 so it cannot
			// end the single-quoted script string.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_B\"].location='editrole_main_B.aspx?strNumber="+HttpUtility.UrlEncode(strNumber, Request.ContentEncoding).Replace("'","%27")+"'");

		}

		/// <summary>
		/// 判断要增加的生产定单号和行号是否在任务工序表中存在
		/// </summary>
		/// <returns></returns>
		private bool judge_In_Orders()
		{
			// Returns true, after an alert, when any task row has this order number and row. Both
			// values are trimmed and quote-doubled before matching.
			string strSql = " SELECT  *  FROM  生产控制_任务工序 WHERE  生产订单号 ='"+TextBox1.Text.ToString().Trim().Replace("'","''")+
				"' and 生产订单行号= '"+TextBox2.Text.ToString().Trim().Replace("'","''")+"'";
			DBZenberia GClass_DB = new DBZenberia();
			if(GClass_DB.ExecuteSelectCommand(strSql,"生产控制_任务工序")>=1)
			{
				JSUtil.Alert(this,"任务工序中定单已存在！");
				return true;
			}
			else
				return false;
		}
		
		/// <summary>
		/// 两个表的传值，将订单中的值传到任务工序中
		/// </summary>
		/// <param name="str"></param>
		private void Control_Init(string str)
		{
			// str must contain a comma: element 0 is the order number and element 1 the row, and a
			// missing element 1 throws. Only the first matching row is shown; with no match, the
			// boxes stay as they are.
			string [] numberofControl=str.Split(',');
			string strSql = " SELECT DISTINCT  生产控制_任务工序.生产订单号 ,"+
				                              " 生产控制_任务工序.生产订单行号 ,"+
				                              " 生产控制_任务工序.物料编号 , "+
					                               " 生产控制_任务工序.生产数量" ;
			strSql += " FROM 生产控制_任务工序 WHERE ( 生产控制_任务工序.生产订单号 = '"+
				numberofControl[0].Replace("'","''")+"' ) and  ( 生产控制_任务工序.生产订单行号 = '"+numberofControl[1].Replace("'","''")+"')" ;
			
			strSql += " ORDER BY 生产控制_任务工序.生产订单号     ASC,"+
				"    生产控制_任务工序.生产订单行号          ASC  " ;

			DBZenberia GClass_DB = new DBZenberia();
			if(GClass_DB.ExecuteSelectCommand(strSql,"生产控制_任务工序")<1)
				return ;

			System.Data.DataTable _Table = GClass_DB.theDataSet.Tables["生产控制_任务工序"];
			TextBox1.Text=_Table.Rows[0]["生产订单号"].ToString();
			TextBox2.Text=_Table.Rows[0]["生产订单行号"].ToString();
			TextBox3.Text=_Table.Rows[0]["物料编号"].ToString();
			TextBox4.Text=_Table.Rows[0]["生产数量"].ToString();
		}
	}
}
