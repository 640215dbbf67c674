/*
 * Header frame for choosing a production order line and step. Each request takes one of three
 * paths, checked in order. A db=true request opens the order chooser dialog. A session "strRow"
 * array of order, line and process fills TextBox1, TextBox2 and TextBox6, and TextBox_Init looks
 * up the remaining details. Otherwise, a session Event of "Query_m" checks the inputs and points
 * frame_b at rolemateriel_b.aspx with strNum. Users without a session uid are sent to the login
 * page.
 */
using System;

using System.Configuration;
using System.Data.SqlClient ;
using System.Data ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI.WebControls;
using Microsoft.Web.UI;
using System.Web.UI.HtmlControls;


namespace brametra.Production.Query
{
	/// <summary>
	/// rolemateriel_m 的摘要说明。
	/// </summary>
	public class rolemateriel_m : System.Web.UI.Page
	{

        //建立connection.
        private SqlConnection sqlconnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// TextBox1 holds the order number, TextBox2 the line and TextBox6 the process value;
        /// TextBox3 to TextBox5 and TextBox7 are filled by TextBox_Init.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.TextBox TextBox5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox TextBox6;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.TextBox TextBox7;

 
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面

            if (Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");   
                Response.End();
            }


            if(Request.QueryString["db"]=="true")
            {
                //Cancel Log
                JSUtil.ExecuteBlock(this, "window.document.rolemateriel_m.action='rolemateriel_m.aspx?bl=false';");
                //Initialize global variable
                JSUtil.ExecuteBlock(this, "window.document.rolemateriel_m.action='rolemateriel_m.aspx?db=false';");

                // The txtdb value is passed on, but the same dialog opens whichever box was
                // double-clicked.
                OnDbclick(Request.QueryString["txtdb"]) ;
            }
            else if((Session["strRow"] !=null)
                &&(Session["strRow"].ToString()!="")
                )
            {

                // Session "strRow" must be a string array with at least three items; any other
                // type fails the cast.
                this.TextBox1.Text = ((string[])Session["strRow"])[0].ToString();
                this.TextBox2.Text = ((string[])Session["strRow"])[1].ToString();
                this.TextBox6.Text = ((string[])Session["strRow"])[2].ToString();

                // Removed right after reading, so the next load does not refill the boxes and redo
                // the lookup.
                Session.Remove("strRow");

                TextBox_Init(this.TextBox1.Text.ToString(),this.TextBox2.Text.ToString(),this.TextBox6.Text.ToString());
            }
            else if (Session["Event"]!=null) 
            {
               
               string strEvent = Session["Event"].ToString() ;
                switch(strEvent)
                {
                    case "Query_m":       
                        Session.Remove("Event") ; 
                    
                        // Only order and line are required. An empty process still builds a
                        // three-part value such as "P001,10,", whose last part is empty.
                        if((this.TextBox1.Text.ToString() == "")
                            ||(this.TextBox2.Text.ToString() == "")
                           )
                        {
                            JSUtil.Alert(this,"请输入完整的信息！");
                             return; 
                        }

                        string strNum;
                        string[] str={ this.TextBox1.Text.ToString(),
                                         ",",
                                         this.TextBox2.Text.ToString(),
                                         ",",
                                         this.TextBox6.Text.ToString()
                                     }; 
                       
                       
                        strNum = str[0]+str[1]+str[2]+str[3]+str[4];                 
           
                       // UrlEncode leaves single quotes as they are, so each is replaced by %27 to
                       // keep the value from closing the single-quoted script string.
                       JSUtil.ExecuteBlock(this,"parent.frames['frame_b'].location='rolemateriel_b.aspx?strNum="+Server.UrlEncode(strNum).Replace("'", "%27")+"';");

                        break ;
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

        /// <summary>
        /// Takes item code, quantity and completion date from the first matching row of 生产控制_任务工序.
        /// It then looks up the process value as a code in 工艺路线_工序隶属 to get the name for TextBox7.
        /// With no task row, it closes everything and returns, leaving the detail boxes unchanged.
        /// </summary>
        private void TextBox_Init(string str1, string str2,string str3)
        {           
        
            SqlCommand scommand = new SqlCommand() ;

            sqlconnection1.Open() ;                       

            //得到数据
            scommand.CommandText = " select 物料编号 , 生产数量 , 完工日期 from 生产控制_任务工序 where" +
                                   "(工序名称=@ProcessName) and"+
                                    "( 生产订单号 =@OrderNo ) and"+
                                    "( 生产订单行号 =@OrderLine ) "; 
            scommand.Parameters.Add("@ProcessName", SqlDbType.NVarChar).Value = str3.ToString();
            scommand.Parameters.Add("@OrderNo", SqlDbType.NVarChar).Value = str1.ToString();
            scommand.Parameters.Add("@OrderLine", SqlDbType.NVarChar).Value = str2.ToString();

            scommand.Connection = sqlconnection1; 

            SqlDataReader dreader = scommand.ExecuteReader() ; 
           
            // Only the first matching row is read; any further rows are ignored.
            if(dreader.Read())
            {
                this.TextBox3.Text =  dreader.GetValue(0).ToString();
                this.TextBox4.Text =  dreader.GetValue(1).ToString();
                this.TextBox5.Text =  dreader.GetValue(2).ToString();

            }
            else
            {
                dreader.Close() ;
                sqlconnection1.Close();
                return;
            }

            // The first reader must be closed before the same connection can run the second query.
            dreader.Close() ;             

            //得到工序名称
            scommand.CommandText=" select 工序名称 from 工艺路线_工序隶属 where ( 工序编号 =@ProcessName )" ;
            // The command keeps all three parameters, but this text uses only @ProcessName,
            // compared against the process code.
            dreader = scommand.ExecuteReader();

            if (dreader.Read())
            {
                this.TextBox7.Text =  dreader.GetValue(0).ToString();
            
            }

            sqlconnection1.Close();      

         }

        //dbclick

        private void OnDbclick(string str)
        {
            //打开选择生产订单号和行号窗体        
            JSUtil.OpenDialog(this, "../Working/editworking_select_producenum_dialog.aspx",500,400, "rolemateriel_m");
        }

	}
}
