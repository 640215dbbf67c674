/*
 * Adds a client category. On first load DropDownList1 is filled with the parent choices: "无父菜单"
 * (empty value), plus every category that starts with the two-character Session["MenuID"] prefix
 * and is shorter than the full code length. When Session["Event"] is "AddMenu", the page checks
 * the inputs and calls AddMenu. On success it stores the new code in EventArg and submits the left
 * frame; on failure it sets "brush" and submits the top frame. Code lengths per level come from a
 * rule string of digits, which GetEncodeLen sums and classValue matches to find the level.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Configuration;
namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// clientclass_add_frame 的摘要说明。
	/// </summary>
	public class clientclass_add_frame : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.TextBox TxtName;
    protected System.Web.UI.WebControls.TextBox txtNumber;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Data.SqlClient.SqlConnection sqlConnection1;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label LabelNumber;
    protected System.Web.UI.WebControls.DropDownList DropDownList1;

		private void Page_Load(object sender, System.EventArgs e)
		{
      // 在此处放置用户代码以初始化页面
      sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
      if(Session["uid"]==null || Session["uid"].ToString()=="")
      {
        Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
        Response.End();
        return;
      }
      
      if (!IsPostBack )
      { 
        string strMenuID ;
        SqlCommand cmd=new SqlCommand();
        cmd.Connection=sqlConnection1;
        // A MenuID shorter than two characters falls back to "00", so Substring(0,2) below cannot
        // fail.
        if(Session["MenuID"]!=null&&Session["MenuID"].ToString().Length>=2)
        {
          strMenuID =Session["MenuID"].ToString();
        }
        else
        {
          strMenuID ="00";
        }
       
        sqlConnection1.Open();
        // GetEncodeLen needs the connection already open, and it also writes the code pattern into
        // LabelNumber. Only codes shorter than the full length can be parents; for example, rule
        // "223" sums to 7, so parents have at most 6 characters.
        cmd.CommandText=string.Format("select 分类编号,分类名称 from 基础信息_客户分类 where len(分类编号)<{0} and (分类编号 like @Prefix+'%')",GetEncodeLen()); 
        cmd.Parameters.Add(new SqlParameter("@Prefix",strMenuID.Substring(0,2)));
        SqlDataReader reader=cmd.ExecuteReader();
        ListItem li =new ListItem("无父菜单","");
       
        DropDownList1.Items.Add(li);
        txtNumber.Text="";
        // i starts at 1 because item 0 is the no-parent entry. A row whose code equals MenuID is
        // preselected and copied into the number box.
        int i=1;
        while (reader.Read())
        {
          li =new ListItem(reader[1].ToString(),reader[0].ToString());
          DropDownList1.Items.Add(li);
          if(reader[0].ToString()==strMenuID)
          {
            DropDownList1.SelectedIndex=i;
            txtNumber.Text=strMenuID ;
          }
          i++;
        }
        reader.Close();
        sqlConnection1.Close();
      }
      if(Session["Event"]!=null)
      {
        switch(Session["Event"].ToString())
        {
          // 增加菜单
          case "AddMenu":
            {
              if(TxtName.Text=="" || txtNumber.Text=="")
              {
                JSUtil.Alert(this,"分类编号与分类名称不能为空！");
                Session.Add("Event","brush");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientclass_top");
                return;
              }
              string strMenuID=AddMenu();
              if (strMenuID=="")
              {
                Session.Add("Event","brush");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientclass_top");
                return;
              }
              Session.Add("Event","AddMenu");
              Session.Add("EventArg",strMenuID);
              //刷新左边frame
              JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].clientclass_left");
              break;
            }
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
     // 增加菜单
    protected string  AddMenu()
    {
      SqlCommand cmd=new SqlCommand();
      SqlCommand cmdd=new SqlCommand();
      cmdd.Connection=sqlConnection1;
      cmd.Connection=sqlConnection1;
      // The number must start with the chosen parent's code, and the empty no-parent value accepts
      // any number. For example, with parent "01", "0103" passes but "0203" and "0" are rejected.
      if(txtNumber.Text.Length<DropDownList1.SelectedItem.Value.Length || DropDownList1.SelectedItem.Value!=txtNumber.Text.Substring(0,DropDownList1.SelectedItem.Value.Length))
      {
        JSUtil.Alert(this,"你输入的编号不符合编码规则?");
        return "";
      }
     
      sqlConnection1.Open();
      cmd.CommandText="select 分类编号 from 基础信息_客户分类 where 分类编号=@Number";
      cmd.Parameters.Add(new SqlParameter("@Number",txtNumber.Text.ToString()));
      SqlDataReader dr=cmd.ExecuteReader();
      if(dr.Read())
      {
        dr.Close();
        sqlConnection1.Close();
        JSUtil.Alert(this,new ZenberiaDataBase().Info(1048));
        return "";
      }
      dr.Close();
      int k=0;
      // classValue returns the level, counting from 1, and sets k to 1 when the code is at the
      // last level. It returns -1, after showing an alert, when no level fits.
      int k1=classValue( ref k);
      if(k1==-1)
      {
        sqlConnection1.Close();
        return "";
      }
      cmdd.CommandText="insert  into 基础信息_客户分类(分类编号,分类名称,分类级次,末级标志) values (@Number,@Name,@Level,@Last)";
      cmdd.Parameters.Add(new SqlParameter("@Number",txtNumber.Text));
      cmdd.Parameters.Add(new SqlParameter("@Name",TxtName.Text));
      cmdd.Parameters.Add(new SqlParameter("@Level",k1.ToString()));
      cmdd.Parameters.Add(new SqlParameter("@Last",k.ToString()));
      try
      {
        cmdd.ExecuteNonQuery();
      }
      catch(System.Exception ee)
      {
        JSUtil.Alert(this,"增加菜单出错或不能加入，请重新再试！"+ee.Message);
        sqlConnection1.Close();
        return "";
      }
     
      // The new row's 自动编号 is read back only for the log entry; the method returns the number as
      // typed.
      cmd.CommandText="select 自动编号 from 基础信息_客户分类 where 分类编号=@Number";
      SqlDataReader sdr =cmd.ExecuteReader();
      if(sdr.Read())
      {
       DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,15, sdr[0].ToString(), "增加客户分类成功！");
      }
      sdr.Close();
      sqlConnection1.Close();
      return txtNumber.Text;
    }

    // 自动编码添加
    protected int classValue(ref int k1)
    {
      
      SqlCommand cmd=new SqlCommand();
      cmd.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号='5A9EEEE8-BDF8-4408-A974-FF2DED503B9E'";
      cmd.Connection= sqlConnection1;
      SqlDataReader reader=cmd.ExecuteReader();
      string nValue="";
      if(reader.Read())
      {
        nValue=reader[0].ToString();
      }
      reader.Close();
      int nlen=txtNumber.Text.Length ;//分类编码的总长度
      int levelValue=nlen-DropDownList1.SelectedItem.Value.Length; //上一次分类编号的长度
      // Each level's digit is subtracted from the code length, and a level matches when the length
      // reaches exactly zero and that digit equals the part added beyond the parent. Take rule
      // "223", parent "01" and number "0103": nlen goes 4, 2, 0 at i=1, and levelValue 2 equals
      // the digit 2, so the level is 2 and k stays 0.
      for(int i=0;i<nValue.Length ;i++)
      {
        if(i==nValue.Length-1)
        {
          k1=1;
        }
        nlen=nlen-((int)(nValue[i]))+48; //字符型转换为数值型
  
        if (nlen==0&&levelValue==((int)(nValue[i]))-48) //上一次分类编号的长度相等
        {
          return i+1;
        }
        
      }
      JSUtil.Alert(this,"你输入的编号不符合编码规则?");
      return -1;
    }

    // 获得分类编码的长度
    protected int GetEncodeLen()
    {
      SqlCommand cmd=new SqlCommand();
      cmd.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号='5A9EEEE8-BDF8-4408-A974-FF2DED503B9E'";
      cmd.Connection= sqlConnection1;
      SqlDataReader reader=cmd.ExecuteReader();
      string nValue="";
      if(reader.Read())
      {
        nValue=reader[0].ToString();
      }
      reader.Close();
      int nlen=0;
      for(int i=0;i<nValue.Length ;i++)
      {
        // A character minus 48 is its digit value, so "223" sums to 7. The loop below appends one
        // "*" per position and a space after each level: "** ** *** ".
        nlen+=((int)(nValue[i]))-48; //字符型转换为数值型
      }
      for(int i=0;i<nValue.Length ;i++)
      {
        for(int j=0;j<((int)(nValue[i]))-48;j++)
        {
          LabelNumber.Text+="*";
        }
        LabelNumber.Text+=" ";
      }
      return nlen ;
    }
    private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Picking a parent puts its code in the number box as the start of the new number.
      txtNumber.Text=DropDownList1.SelectedItem.Value;
    }

	}
}
