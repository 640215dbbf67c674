/*
 * Shows one employee's clock times in a centered grid, one column per shift from the schedule
 * settings, after a date column. During Init the page reads schedule row 0 and adds a bound column
 * for each header. On Load, when the thingNumber session key is set, ShowAll rebuilds the same
 * header names, binds one blank row whose columns carry those names, and ShowAllAccount writes the
 * times into that row. ListHead fills the shared Table field with the schedule, and ShowAllAccount
 * later replaces it with clock records.
 */
using System; 
using System.Data; 
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.Office.ComManage 
{

 
 
 public class attend_Particular_Query_below : System.Web.UI.Page 
 {
    protected System.Data.DataTable Tablew = new DataTable();
    /// <summary>
    /// Holds the schedule after ListHead and the clock records after ShowAllAccount, so ShowAll
    /// must read its headers before it calls ShowAllAccount.
    /// </summary>
    protected System.Data.DataTable Table = new DataTable();
	protected string[] strShowFields;					//显示列名
    protected SqlConnection sqlConnection1 = new SqlConnection(
        ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
      protected brametra.CustomControl.DataGridPro DataGridPro1;




    private void Page_Load(object sender, System.EventArgs e)
   {
      // The session value is read as a string array, with the department name at index 0 and the
      // employee name at index 1.
      if(Session["thingNumber"]!=null&&Session["thingNumber"].ToString()!="")
     {
         ShowAll();
     }
     
     
     }

    /// <summary>
    /// Binds DT first, because binding creates the items, then centers every cell of every item.
    /// </summary>
    private void ShowDataGrid(DataTable DT)
    {
        DataGridPro1.DataSource = DT;
        DataGridPro1.DataBind();
        for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
        {
            for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
            {
                DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");
            }
        }
    }
    private void ShowAll()
    {
        
        ListHead();
        // TI is the grid column count: the date column plus one per shift, chosen by the first of
        // schedule columns 14 down to 9 that passes its check.
        int TI=0;
        if (Table.Rows[0][14] != null || Table.Rows[0][14].ToString() != "")
        {
            TI = 7;
        }
        else if (Table.Rows[0][13] != null || Table.Rows[0][13].ToString() != "")
        {
            TI = 6;
        }
        else if (Table.Rows[0][12] != null || Table.Rows[0][12].ToString() != "")
        {
            TI = 5;
        }
        else if (Table.Rows[0][11] != null || Table.Rows[0][11].ToString() != "")
        {
            TI = 4;
        }
        else if (Table.Rows[0][10] != null || Table.Rows[0][10].ToString() != "")
        {
            TI = 3;
        }
        else if (Table.Rows[0][9] != null || Table.Rows[0][9].ToString() != "")
        {
            TI = 2;
        }
        strShowFields = new string[TI];  //显示列名	
        // In T-SQL, name='' selects an empty string under the alias name, so each column is named
        // exactly like the DataField the Init handler set.
        strShowFields[0] = "日期=''";  //显示列名	

        for (int I=1; I < TI; I++)
        {
            // Example: if schedule column 9 holds 1 and column 3 holds 08:30, the alias becomes
            // [上班(08:30)]; the brackets let the name hold parentheses.
            strShowFields[I] = "[" + Table.Rows[0][I+8].ToString().Replace("1", "上班").Replace("2", "下班") + "(" + Table.Rows[0][I+2].ToString() + ")]=''";  //显示列名	
        }


        // Every selected value is an empty string, so distinct gives one blank row when the join
        // matches any rows and none when it matches nothing.
        string sqlStr = "select distinct " + strShowFields[0];//加上第一个显示列
        //循环加上其余的显示列
        for (int i = 1; i <= strShowFields.GetUpperBound(0); i++)
        {

            sqlStr = sqlStr + "," + strShowFields[i];

        }


        sqlStr = sqlStr + "  from  协同办公_考勤登记,基础信息_员工编号,基础信息_部门编号 ";
        sqlStr = sqlStr + " where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
        sqlStr = sqlStr + " and 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号";
        DBZenberia thedb = new DBZenberia();
		thedb.ExecuteSelectCommand(sqlStr,"销售订单_地区商品");
        ShowDataGrid(thedb.theDataSet.Tables["销售订单_地区商品"]);

        // Runs after binding, so the blank row already exists as grid item 0 to be written into.
        ShowAllAccount();
    }

    /// <summary>
    /// Looks up the account of the session's employee within the named department, then writes that
    /// account's clock times into grid item 0.
    /// </summary>
    private void ShowAllAccount()
    {
        string sqlStr = "select distinct 基础信息_员工编号.用户帐号";
        sqlStr = sqlStr + "  from  协同办公_考勤登记,基础信息_员工编号,基础信息_部门编号 ";
        sqlStr = sqlStr + " where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
        sqlStr = sqlStr + " and 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号";
        // Quotes are doubled so that each name stays inside its SQL string literal.
        sqlStr = sqlStr + String.Format(" and 基础信息_员工编号.员工姓名='{0}'", ((string[])Session["thingNumber"])[1].ToString().Replace("'", "''"));
        sqlStr = sqlStr + String.Format(" and 基础信息_部门编号.部门名称='{0}'", ((string[])Session["thingNumber"])[0].ToString().Replace("'", "''"));
            DBZenberia  theDB = new DBZenberia();
			theDB.ExecuteSelectCommand(sqlStr, "销售订单_地区商品");
			
			Tablew = theDB.theDataSet.Tables["销售订单_地区商品"];
			// With no matching account, the grid keeps its blank row.
			if(Tablew.Rows.Count < 1)
			{
				return;
			}
            sqlStr = "select 上下班登记次序,上下班登记时间 ";
            sqlStr = sqlStr + String.Format(" from 协同办公_上下班登记 where 用户帐号='{0}'", Tablew.Rows[0][0].ToString().Replace("'", "''"));
            sqlStr = sqlStr + " order by 上下班登记次序";
            theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(sqlStr, "销售订单_地区商品");

            Table = theDB.theDataSet.Tables["销售订单_地区商品"];
         for( int I=0;I<Table.Rows.Count;I++)
         {
             // Cell I+1 receives the time part of the formatted time. The row count
             // must stay below the column count or the cell index overflows.
             DataGridPro1.theDataGrid.Items[0].Cells[I + 1].Text = Table.Rows[I][1].ToString().Split(' ')[1];
         }
         // The date part of the first record goes in the date column.
         DataGridPro1.theDataGrid.Items[0].Cells[0].Text = Table.Rows[0][1].ToString().Split(' ')[0];
               
   }

    /// <summary>
    /// Loads every schedule settings row. Callers use only row 0: columns 3 to 8 give the text in
    /// parentheses, and columns 9 to 14 give the codes that become 上班 or 下班.
    /// </summary>
    private void ListHead()
    {
        string sSql = " select * from 协同办公_排班设置 ";
        DBZenberia theDB = new DBZenberia();
        theDB.ExecuteSelectCommand(sSql, "协同办公_排班设置");
        Table = theDB.theDataSet.Tables["协同办公_排班设置"];           
    }

   override protected void OnInit(EventArgs e)
   {
    InitializeComponent();
    base.OnInit(e);
   }
				
   /// <summary>
   /// The Init handler attached here runs when base.OnInit raises Init, so the columns exist before
   /// Page_Load binds data.
   /// </summary>
   private void InitializeComponent()
   {    
    this.Load += new System.EventHandler(this.Page_Load);
    this.Init += new System.EventHandler(this.attend_Particular_Query_below_Init);

   }
   /// <summary>
   /// The header text and the DataField share one string, which must match the aliases ShowAll
   /// selects.
   /// </summary>
   private void attend_Particular_Query_below_Init(object sender, EventArgs e)
   {

     ListHead();
        int TI=0;
        DataGridPro1.Align  = DataGridPro.GridAlign.Full; 
        DataGridPro1.bAllowSelection = false;
        if (Table.Rows[0][14] != null || Table.Rows[0][14].ToString() != "")
        {
            TI = 7;
            // One width of 100 per grid column, so the count matches TI.
            DataGridPro1.szColumnsWidth = "100,100,100,100,100,100,100";
        }
        else if (Table.Rows[0][13] != null || Table.Rows[0][13].ToString() != "")
        {
            TI = 6;
            DataGridPro1.szColumnsWidth = "100,100,100,100,100,100";
        }
        else if (Table.Rows[0][12] != null || Table.Rows[0][12].ToString() != "")
        {
            TI = 5;
            DataGridPro1.szColumnsWidth = "100,100,100,100,100";
        }
        else if (Table.Rows[0][11] != null || Table.Rows[0][11].ToString() != "")
        {
            TI = 4;
            DataGridPro1.szColumnsWidth = "100,100,100,100";
        }
        else if (Table.Rows[0][10] != null || Table.Rows[0][10].ToString() != "")
        {
            TI = 3;
            DataGridPro1.szColumnsWidth = "100,100,100";
        }
        else if (Table.Rows[0][9] != null || Table.Rows[0][9].ToString() != "")
        {
            TI = 2;
            DataGridPro1.szColumnsWidth = "100,100";
        }
        strShowFields = new string[TI];  //显示列名	
        strShowFields[0] = "日期";  //显示列名	

        for (int I = 1; I < TI; I++)
        {
            // Builds the same name ShowAll builds, without the brackets and the ='' suffix.
            strShowFields[I] = Table.Rows[0][I + 8].ToString().Replace("1", "上班").Replace("2", "下班") + "(" + Table.Rows[0][I + 2].ToString() + ")";  //显示列名	
        }

         

        //为DataGrid添加显示字段列
        for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
        {
            //首先创建一个boundcolumn对象实例
            System.Web.UI.WebControls.BoundColumn myBoundColumn = new  System.Web.UI.WebControls.BoundColumn();
            //设置应该列标题为strShowFields数组依次列元素
            myBoundColumn.HeaderText = strShowFields[i];
            //设置绑定列的数据字段为strShowFields数组依次列元素
            myBoundColumn.DataField = strShowFields[i];

            myBoundColumn.HeaderStyle.CssClass   = "CommonCenter";
                

            //把该列添加到grid的列集合中   
            DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
        }
   }


 }
}
