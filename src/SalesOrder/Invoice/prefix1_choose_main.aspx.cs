/*
 * Lists the SHP-group document-number prefixes that the signed-in user may use and that are not
 * yet exhausted, and returns the one picked by double-click. ShowAll first reads the allowed
 * prefixes, then builds a parameterized OR filter from them, fills the grid and keeps the full
 * result in view state. ShowSearchResult filters a copy of that table by a key left in session.
 * Page_Load dispatches on a session Event value and clears it after use. A double-click stores the
 * prefix in session and closes the dialog with the return value SubmitForm.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;


namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// prefix1_choose_main 的摘要说明。
	/// </summary>
	public class prefix1_choose_main : System.Web.UI.Page
	{
    /// <summary>
    /// Gets its four bound columns in prefix_choose_main_Init and its column widths on the first
    /// request.
    /// </summary>
    protected brametra.CustomControl.DataGridPro DataGridPro1;
    #region //以下是事件响应函数


    //显示全部
    private void ShowAll()
    {               
      // These names are the selected columns and must match the DataField of the bound columns
      // added in prefix_choose_main_Init.
      string[] strSelectFields={"前缀","当前编号","说明","结束编号"};

      SqlCommand m_sqlCommand  = new SqlCommand();
       
      m_sqlCommand.Connection=sqlConnection1; 

      DataSet  ds = new DataSet();
      DataTable dt;
      SqlDataAdapter myCommand = new SqlDataAdapter();
      myCommand.SelectCommand = m_sqlCommand;


       
      // Calling Close before Open avoids the exception that Open throws on a connection that is
      // already open.
      sqlConnection1.Close();
      sqlConnection1.Open();

      //取出有权限的前缀
      int p=0;
      string sfirst_all=null;
      // A prefix is listed only while its current number differs from its end number, and only
      // when it is mapped to this user in group SHP.
      m_sqlCommand.CommandText="SELECT   A.前缀   FROM 系统数据_单据用户 A INNER JOIN   系统数据_单据编号 B ON A.前缀 = B.前缀";
      m_sqlCommand.CommandText+="  where   (B.当前编号 <> B.结束编号)  and   A.组别='SHP'  ";
      m_sqlCommand.CommandText+=@"   and  A.用户帐号=@uid";
      m_sqlCommand.Parameters.Add("@uid",SqlDbType.VarChar).Value=Session["uid"].ToString();
      
      SqlDataReader Reader;
      Reader=m_sqlCommand.ExecuteReader();
      // The prefixes are joined into one comma-separated string, so A, B and C become "A,B,C",
      // which is split again below.
      while(Reader.Read())
      {
        if(p==0)
        {
          sfirst_all=Reader[0].ToString().Trim();
        }
        else
        {
          sfirst_all=sfirst_all+","+Reader[0].ToString().Trim();
        }
        p=p+1;
      }
      Reader.Close(); 
      sqlConnection1.Close();
      m_sqlCommand.Parameters.Clear();

      string sSearchCondition=null;  
      if(sfirst_all!=null)
      {
        string[] sfirst=sfirst_all.Split(',');
        // Each prefix adds one clause pairing @prefixN with group SHP, joined by OR. SQL binds AND
        // tighter than OR, so each prefix stays paired with its group test.
        sSearchCondition=" 前缀= @prefix0 and  组别='SHP' ";
        m_sqlCommand.Parameters.Add("@prefix0",SqlDbType.VarChar).Value=sfirst[0];
        for(int i=1;i<=sfirst.GetUpperBound(0);i++)
        {           
          sSearchCondition=sSearchCondition+@"or 前缀= @prefix"+i.ToString()+@" and    组别='SHP' ";
          m_sqlCommand.Parameters.Add("@prefix"+i.ToString(),SqlDbType.VarChar).Value=sfirst[i];
        }        
      }

      // With no allowed prefix, the grid is left unbound and nothing is kept in view state.
      if(sSearchCondition==null)
      {
        return ;
      }

      m_sqlCommand.CommandText="select "+strSelectFields[0];
      for(int j=1;j<=strSelectFields.GetUpperBound(0);j++)
      {
        m_sqlCommand.CommandText=m_sqlCommand.CommandText+@","+strSelectFields[j];
      }

      m_sqlCommand.CommandText+=string.Format(@" from  系统数据_单据编号   where {0}    ",sSearchCondition);
      sqlConnection1.Close();
      sqlConnection1.Open();
      // The select command already carries the @prefixN parameters added above, so Fill runs the
      // filtered query.
      myCommand.Fill(ds);

      dt = ds.Tables[0]; 
      sqlConnection1.Close();
      // The unfiltered table is also stored in view state under tblShowBom, so ShowSearchResult
      // can filter it without querying again.
      DataGridPro1.DataSource = dt;
      DataGridPro1.DataBind();
      //保存在全局变量中
      ViewState.Add("tblShowBom",dt);  

      return;

    }

    //双击事件
    private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex )
    {
      // The prefix is read from cell 0 of the clicked row and stored in session under strPrefixID.
      // The script then closes the dialog's parent window with the return value SubmitForm.
      int index = iMouseDblClickedRowIndex;		

			string strIndex = ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[0].Text.Trim().ToString();

			Session.Add("strPrefixID",strIndex);


			string strScript="";
			strScript+="window.returnValue='SubmitForm';\n";
			strScript+="window.parent.close()";
			JSUtil.ExecuteStartup(this,strScript);     
    
    }

    //显示搜索的结果
    private void ShowSearchResult()
    {
      // Filters a copy, so the stored full table stays intact for later searches. A row is kept
      // when any column's text contains the key. Removing row i shifts the next row into position
      // i, so the index steps back to avoid skipping it.
      if(ViewState["tblShowBom"] == null)
        return;

      DataTable dt = ((DataTable)ViewState["tblShowBom"]).Copy();

      string strSearchKey = null;
      bool bIsValid = false;
      if(Session["EventArg"] != null)
      {
        strSearchKey = Session["EventArg"].ToString();
      }

      for(int i = 0; i < dt.Rows.Count; ++i)
      {
        bIsValid = false;
        for(int j = 0; j < dt.Columns.Count; ++j)
        {
          
          if( dt.Rows[i][j].ToString().IndexOf( strSearchKey ) != -1 )
          {
            bIsValid = true;
            break;
          }          
        }
        if(bIsValid == false)
        {
          dt.Rows.RemoveAt(i);
          --i;
        }
      }

      DataGridPro1.DataSource = dt;
      DataGridPro1.DataBind();
    }
    #endregion

    protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);   
		

    private void Page_Load(object sender, System.EventArgs e)
    {
      if( (Session["uid"] == null) || (Session["uid"].ToString() == "") )
      {
        Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
        Response.End();
      }       
    
      //绑定响应函数
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);



      // Column widths are given in the order of the four bound columns.
      if(!IsPostBack)
      {      
        DataGridPro1.szColumnsWidth="60,80,180,80";       
        ShowAll();
      }


      // Session Event carries the toolbar frame's command; clearing it after handling keeps a
      // later load from repeating the action.
      if(Session["Event"] != null)
      {
          switch (Session["Event"].ToString() )
          {
            case "ShowAll":
              ShowAll();
              //还原
              Session["Event"] = null;
              break;
            case "Search":
              ShowSearchResult();
              Session["Event"] = null;
              break;
            default:
              break;
          }
      }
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
      this.ID="prefix1_choose_main";
      this.Load += new System.EventHandler(this.Page_Load);
      this.Init += new System.EventHandler(this.prefix_choose_main_Init);

    }
    #endregion
    

    /// <summary>
    /// Runs during Init, so the bound columns exist before ShowAll binds data. Each label is both
    /// the header and the DataField, and multi-selection is switched off.
    /// </summary>
    private void prefix_choose_main_Init(object sender, System.EventArgs e)
    {
      
      string[] strLabel={"前缀","当前编号","说明","结束编号"};
      DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;  
      DataGridPro1.bAllowMultiSelection=false;
      for(int i=0;i<=strLabel.GetUpperBound(0);i++)
      {
        BoundColumn dsc = new BoundColumn();
        dsc.HeaderText= strLabel[i];
        dsc.DataField= strLabel[i];
        DataGridPro1.theDataGrid.Columns.Add(dsc);
      }       
    }
	}
}
