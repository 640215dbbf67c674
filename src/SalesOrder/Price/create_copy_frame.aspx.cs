/*
 * Lets the user choose the number for a copied quote, either generated from the QUO number prefix
 * assigned to the signed-in user or typed by hand. Page_Load reads the prefix and its current
 * counter from the numbering table and builds a nine-character number. If that number is already
 * used by an existing quote, the stored counter is bumped until a free number is found. The prefix
 * and counter live in ViewState between postbacks, and a disabled txtNewQuoteID marks a generated
 * number. On OK the number is validated and placed in Session["strNewQuoteID"], the counter is
 * advanced for generated numbers, and the parent window is closed.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.SalesOrder.Price
{
	public class create_copy_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtNewQuoteID;
		/// <summary>
		/// Each helper closes this shared connection before opening it, because SqlConnection.Open
		/// throws on a connection that is already open, and closes it again when done.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region method
		/// <summary>
		/// Takes the first QUO prefix assigned to Session["uid"] whose counter has not reached its
		/// end number. Without one, it returns leaving txtNewQuoteID untouched and nothing in
		/// ViewState.
		/// </summary>
		private void ShowData()
		{
			string strPrefix=null,strNewQuoteID=null;
			int iCurrentID=0;
	
			SqlDataReader dr;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();

			sqlCommand1.CommandText="SELECT   A.前缀   FROM 系统数据_单据用户 A INNER JOIN   系统数据_单据编号 B ON A.前缀 = B.前缀    WHERE (B.当前编号 <> B.结束编号)  and   A.组别='QUO' and  A.用户帐号=@uid";
			sqlCommand1.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
			dr =sqlCommand1.ExecuteReader();   			//读赋值
			if(dr.Read())
			{
				strPrefix=dr[0].ToString().Trim();
				ViewState.Add("strPrefix",strPrefix);
				txtPrefix.Text=dr[0].ToString().Trim();
			}
			dr.Close();

			if(strPrefix==null)
			{
				sqlConnection1.Close();
				return ;
			}
			sqlCommand1.CommandText="select  当前编号  from  系统数据_单据编号   where  组别='QUO' and 前缀=@prefix";//取当前编号
			sqlCommand1.Parameters.Add(new SqlParameter("@prefix",strPrefix));
			dr =sqlCommand1.ExecuteReader();   			//读赋值
			if(dr.Read())     
			{
				iCurrentID=int.Parse(dr[0].ToString().Trim());
				ViewState.Add("iCurrentID",iCurrentID);
				strNewQuoteID=strPrefix;
				// Zero padding brings prefix plus counter to nine characters: prefix QA with
				// counter 57 gives 9-2-2=5 zeros, so QA0000057. If prefix and digits already
				// exceed nine, the loop does not run and the result is longer, which the OK
				// handler's length check refuses.
				int iLength=9-strPrefix.Length-iCurrentID.ToString().Length;
				for(int i=0;i<iLength;i++)
				{
					strNewQuoteID+="0";
				}
				strNewQuoteID+=iCurrentID.ToString();
			}
			dr.Close();

			txtNewQuoteID.Text=strNewQuoteID;
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns false if any character is outside ASCII 0-9, a-z or A-Z, so spaces, dashes or
		/// full-width letters fail. An empty string passes, but the OK handler rejects empty input
		/// first.
		/// </summary>
		private bool InspectQuoteID(string strTemp)
		{   //检测出 ＯＲＤＥＲ２００５０８０２　以外的字符
			bool bln=true;
			for(int i=0;i<strTemp.Length;i++)
			{
				if((strTemp[i]<'0' || strTemp[i]>'9'))
				{
					if((strTemp[i]<'a' || strTemp[i]>'z'))
					{
						if((strTemp[i]<'A' || strTemp[i]>'Z'))
						{
							bln=false;
						}
					}
				}
			}
			return bln;
		}

		/// <summary>
		/// Used on OK to refuse a number that already exists in the quote header table; it reports
		/// true whenever the lookup returns a row.
		/// </summary>
		private bool InspectRepeatQuoteID(string strQuoteID)
		{
			bool bln=false;
			SqlDataReader dr;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();
			sqlCommand1.CommandText="select  报价单号  from  销售订单_报价主表  where  报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			dr =sqlCommand1.ExecuteReader();   
			if(dr.Read())
			{
				if(dr.ToString().Trim()!="")
				{
					bln=true;
				}
			}
			dr.Close();
			sqlConnection1.Close();
			return bln;
		}

		private bool RepeatQuoteID(string strQuoteID)
		{
			bool bln=false;
			SqlDataReader dr;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();
			
			sqlCommand1.CommandText="select  报价单号   from  销售订单_报价主表   where   报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			dr =sqlCommand1.ExecuteReader();   			
			if(dr.Read())          //判断是否有此报价单
			{
				if(dr[0].ToString().Trim()!="")
				{
					bln=true;             //有不能用此编号
				}
			}
			dr.Close();
			sqlConnection1.Close();
			return bln;
		}

		/// <summary>
		/// Shows the next free number for a prefix in txtNewQuoteID. It returns false and leaves
		/// the box unchanged when the prefix has no QUO counter row or the counter is blank.
		/// </summary>
		private bool GetNewQuoteIDByPrefix(string strPrefix)
		{
			bool bIs=false;
			int iCurrentID=-1;
			string strNewQuoteID=null;

			SqlDataReader dr;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();

			sqlCommand1.CommandText="select  当前编号  from  系统数据_单据编号  where 组别='QUO' and  前缀=@prefix";
			sqlCommand1.Parameters.Add(new SqlParameter("@prefix",strPrefix));
			dr =sqlCommand1.ExecuteReader();   			//生成运行编号
			if(dr.Read())     
			{
				if(dr[0].ToString()!="")
				{
					bIs=true;
					iCurrentID=int.Parse(dr[0].ToString().Trim());
					ViewState.Add("iCurrentID",iCurrentID);
					ViewState.Add("strPrefix",strPrefix);
				}
				strNewQuoteID=strPrefix;
				int iLength=9-strPrefix.Length-iCurrentID.ToString().Length;
				for(int i=0;i<iLength;i++)
				{
					strNewQuoteID+="0";
				}
				strNewQuoteID+=iCurrentID.ToString();
			}
			dr.Close();
			sqlConnection1.Close();

			if(!bIs)
			{
				return bIs;
			}

			// When the number is taken, the counter is incremented in the database and the method
			// calls itself, walking 57, 58, 59 and so on until a free number appears. The inner
			// call sets the text and ViewState, and its result is not used.
			if(RepeatQuoteID(strNewQuoteID)) //防止触发ONCHANGE事件出现，在ONINIT中，若原存在即跳出。
			{//跳过这一步
				AddCurrentID();
				GetNewQuoteIDByPrefix(strPrefix);
			}
			else
			{
				txtNewQuoteID.Text=strNewQuoteID;
			}
			return bIs;
		}

		/// <summary>
		/// Writes the ViewState counter plus one to the ViewState prefix's row. Both entries must
		/// already be set by ShowData or GetNewQuoteIDByPrefix, or the unboxing cast or ToString
		/// throws. A failed update only shows an alert.
		/// </summary>
		private void AddCurrentID()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();

			int i=(int)ViewState["iCurrentID"];
			i++;
			sqlCommand1.CommandText=string.Format(" update  系统数据_单据编号  set  当前编号={0}  where  组别='QUO' and  前缀=@prefix",i);
			sqlCommand1.Parameters.Add(new SqlParameter("@prefix",ViewState["strPrefix"].ToString()));
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				sqlConnection1.Close();
				return ;
			}
			sqlConnection1.Close();
		}
		#endregion

		#region event function
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}

			// A prefix handed over in Session["strPrefixID"] is used once. The number box is
			// disabled to mark a generated number, and the key is removed so later postbacks fall
			// through.
			if(Session["strPrefixID"]!=null)
			{
				txtPrefix.Text=Session["strPrefixID"].ToString();
				txtNewQuoteID.Enabled=false;
				GetNewQuoteIDByPrefix(Session["strPrefixID"].ToString());
				Session.Remove("strPrefixID");
				return ;
			}

			if(!IsPostBack)
			{
				txtPrefix.Attributes.Add("Ondblclick","dblClick()");
				txtPrefix.Attributes.Add("onkeydown","txt_Onclick(this)");
				ShowData();
			}

			// On every request with a prefix, including first load right after ShowData, the
			// number is rebuilt so it reflects the current counter.
			if(txtPrefix.Text.Trim()!="")  //简化，一单据用户只可有一组别为QUO
			{
				GetNewQuoteIDByPrefix(txtPrefix.Text.ToString().Trim());
				return ;
			}

			// Without a prefix, the number box is cleared and reopened for manual entry.
			if(txtNewQuoteID.Enabled!=true)
			{
				txtNewQuoteID.Text="";
				txtNewQuoteID.Enabled=true;
			}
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
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region toolbar
		/// <summary>
		/// Buttons are told apart by the sender's string form, so these comparisons depend on the
		/// toolbar button's ToString text.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{   
				if(txtNewQuoteID.Text.Trim()=="")
				{
					JSUtil.Alert(this,"新报价单号不能为空！");
					return;
				}
				// The checks run in order: not empty, at most nine characters, letters and digits
				// only, and not already used. The first failure alerts and stops.
				if(txtNewQuoteID.Text.ToString().Trim().Length>9)
				{
					JSUtil.Alert(this,"您输入的新报价单号位数过大！(应不大于9)");
					return;
				}
				if(!InspectQuoteID(txtNewQuoteID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的新报价单号有误！");
					return;
				}
				if(InspectRepeatQuoteID(txtNewQuoteID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的新报价单号重复！");
					return;
				}

				Session.Add("strNewQuoteID",txtNewQuoteID.Text.ToString().Trim());
				// Only a generated number (box disabled, with prefix and counter in ViewState)
				// consumes the counter; a typed number leaves it unchanged.
				if(txtNewQuoteID.Enabled!=true && ViewState["strPrefix"]!=null && ViewState["iCurrentID"]!=null)
				{   //用的是自动编号
					AddCurrentID();
				}

				string strScript="";
				// The return value SubmitForm and the closing of the parent window run as startup
				// script in the browser.
				strScript+="window.returnValue='SubmitForm';\n";
				strScript+="window.parent.close()";
				JSUtil.ExecuteStartup(this,strScript);
			}
			
		}
		#endregion
	}
}
